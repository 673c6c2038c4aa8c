/*
 * Holds a polyline segment as an ordered list of points joined by straight lines, either copied
 * from a WPF PolyLineSegment or filled directly. Text output writes the points as an array.
 * Scaling replaces each point by index, and point extraction appends copies of all of them, in
 * order, to the figure's list.
 */
using System.Globalization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Windows;

namespace Infragistics
{
    /// <summary>
    /// Represents a PolylineSegment, docs for Silverlight PolylineSegment.
    /// </summary>
    [System.Runtime.CompilerServices.DontObfuscate]
    public class PolylineSegmentData : SegmentData
    {
        /// <summary>
        /// Instantiates PolylineSegment.
        /// </summary>
        public PolylineSegmentData()
            : base()
        {
            // An empty, non-null list lets every method run with zero points: the text becomes an
            // empty array and nothing is appended.
            Points = new List<PointData>();
        }

        internal PolylineSegmentData(PolyLineSegment poly)
            : this()
        {
            // Runs after the default constructor has created the list, and adds the points in the
            // WPF segment's order.
            for (int i = 0; i < poly.Points.Count; i++)
            {
                Points.Add(PointData.FromPoint(poly.Points[i]));
            }
        }

        /// <summary>
        /// Returns the type of this geometry, specificially returns "Polyline".
        /// </summary>
        public override string Type
        {
            get { return "Polyline"; }
        }

        /// <summary>
        /// Returns the points that comprise this polyline.
        /// </summary>
        public List<PointData> Points { get; set; }
                
        /// <summary>
        /// Allow subclasess to specialize their serialization.
        /// </summary>
        protected override string SerializeOverride()
        {
            StringBuilder sb = new StringBuilder();

            //bound to an array of points, and we need to separate them by commas
            sb.AppendLine("points: [");
            // Each point is written as "{ x: .., y: ..}" with ", " before all but the first, so
            // (1,2) and (3,4) give "{ x: 1, y: 2}, { x: 3, y: 4}".
            for (int i = 0; i < this.Points.Count; i++)
            {
                if (i != 0)
                {
                    sb.Append(", ");
                }

                sb.Append("{ x: " + Points[i].X.ToString(CultureInfo.InvariantCulture) + ", y: " + Points[i].Y.ToString(CultureInfo.InvariantCulture) + "}");
            }
            sb.AppendLine("]");

            return sb.ToString();
        }

        /// <summary>
        /// Recursively scales all points by a given rectangle's size and position.
        /// IE newPoint = (oldPoint - Left) / Width
        /// The intent is to take a viewport and return scale data based on where it is within the viewport.
        /// </summary>
        public override void ScaleByViewport(RectData viewport)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                // Assigning by index keeps the list's order and count while putting in new scaled
                // points. With Left 0 and Width 10, an X of 5 becomes 0.5.
                Points[i] = new PointData((Points[i].X - viewport.Left) / viewport.Width, (Points[i].Y - viewport.Top) / viewport.Height);
            }
        }

		/// <summary>
		/// Allows subclasses to populate the list of points that explicitly define this geometry.
		/// </summary>
        public override void GetPointsOverride(List<PointData> current, GetPointsSettings settings)
        {
           // Appends every point with no marker, so these points simply continue the figure's run
           // after whatever came before.
           for (int i = 0; i < Points.Count; i++)
           {
               current.Add(new PointData(Points[i].X, Points[i].Y)); 
           }
        }
    }
}
