/*
 * Holds one figure of a path: a start point followed by an ordered list of segments. It can be
 * built from a WPF PathFigure by converting each known segment kind to its data type. Every
 * operation handles the start point itself and then forwards to the segments in order. For point
 * extraction the figure opens one list and every segment appends to it, so a figure's points stay
 * together.
 */
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace Infragistics
{
    /// <summary>
    /// Represents a PathFigure. Also see docs for Silverlight PathFigure.
    /// </summary>
	[System.Runtime.CompilerServices.DontObfuscate]
    public class PathFigureData : IVisualData
    {
        /// <summary>
        /// Instantiates PathFigure.
        /// </summary>
        public PathFigureData()
        {
            Segments = new List<SegmentData>();
			// The start point begins as NaN coordinates rather than null, so Serialize and
			// ScaleByViewport still process it until a real point is assigned.
			StartPoint = new PointData( double.NaN, double.NaN );
        }

        internal PathFigureData( PathFigure fig )
        {
            Segments = new List<SegmentData>();
            StartPoint = PointData.FromPoint( fig.StartPoint );
			for (int i = 0; i < fig.Segments.Count; i++)
			{
				var seg = fig.Segments[i];
                SegmentData segData = null;
                // Each known WPF segment kind maps to its data type. Any other kind leaves segData
                // null and is not added to Segments.
                if (seg is LineSegment)
                {
                    segData = new LineSegmentData((LineSegment)seg);
                }
                else if (seg is PolyLineSegment)
                {
                    segData = new PolylineSegmentData((PolyLineSegment)seg);
                }
                else if (seg is ArcSegment)
                {
                    segData = new ArcSegmentData((ArcSegment)seg);
                }
                else if (seg is PolyBezierSegment)
                {
                    segData = new PolyBezierSegmentData((PolyBezierSegment)seg);
                }
                else if (seg is BezierSegment)
                {
                    segData = new BezierSegmentData((BezierSegment)seg);
                }

                if (segData != null)
                    Segments.Add(segData);
			}
		}

        /// <summary>
        /// The starting location of this figure.
        /// </summary>
        public PointData StartPoint { get; set; }

        /// <summary>
        /// Gets or sets a collection of segments that comprise this figure.
        /// </summary>
        public List<SegmentData> Segments { get; set; }

        /// <summary>
        /// Serializes this renderable to a string used by VisualModelData to provide rendering instructions to JavaScriptEnginer
        /// </summary>
        public string Serialize()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("{");

            // A null start point is left out of the text entirely; the NaN default is not null, so
            // it is still written.
            if (StartPoint != null)
            {
                sb.AppendLine("startPoint: { x: " + StartPoint.X.ToString(CultureInfo.InvariantCulture) + ", y: " + StartPoint.Y.ToString(CultureInfo.InvariantCulture) + "}, ");
            }

            //bound to an array of segments, and we need to separate them by commas
            sb.AppendLine("segments: [");
            for (int i = 0; i < this.Segments.Count; i++)
            {
                if (i != 0)
                {
                    sb.Append(", ");
                }
                sb.Append(Segments[i].Serialize());
            }
            sb.AppendLine("]");

            sb.AppendLine("}");

            return sb.ToString();
        }

        internal void ScaleByViewport(RectData viewport)
        {
            if (StartPoint != null)
            {
                // A new PointData replaces the old one. With viewport Left 0 and Width 50, a start
                // X of 25 becomes 0.5.
                StartPoint = new PointData((StartPoint.X - viewport.Left) / viewport.Width, (StartPoint.Y - viewport.Top) / viewport.Height);
            }

            //scale all segments
            for (int i = 0; i < this.Segments.Count; i++)
            {
                this.Segments[i].ScaleByViewport(viewport);
            }
        }

        /// <summary>
        /// Allows subclasses to populate the list of points that explicitly define this geometry.
        /// </summary>
        public void GetPointsOverride(List<List<PointData>> points, GetPointsSettings settings)
        {
            List<PointData> current = new List<PointData>();
            points.Add(current);
            
            // The start point goes first unless IgnoreFigureStartPoint is set. A figure starting
            // at (0,0) with one line to (10,0) therefore gives [(0,0), (10,0)], or just [(10,0)]
            // when the flag is set.
            if (!settings.IgnoreFigureStartPoint)
            {
                current.Add(new PointData(StartPoint.X, StartPoint.Y));
            }

            for (int i = 0; i < this.Segments.Count; i++)
            {
                // Segments receive this figure's list, not the outer one, so they append to it
                // instead of starting new lists.
                this.Segments[i].GetPointsOverride(current, settings);
            }
        }
    }
}
