/*
 * Holds one cubic Bezier segment as a list of three points, copied from a WPF BezierSegment as two
 * control points and then the end point. Text output and scaling walk the list and stop at the
 * first null entry. Point extraction appends every entry to the figure's list, so control points
 * appear alongside the path's other points.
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
    /// Represents a BezierSegment. Also see docs for Silverlight BezierSegment.
    /// </summary>
    [System.Runtime.CompilerServices.DontObfuscate]
    public class BezierSegmentData : SegmentData
    {
        /// <summary>
        /// Instantiates BezierSegment.
        /// </summary>
        public BezierSegmentData()
        {
            // Leaves the list empty, so a segment built this way writes an empty points array and
            // adds no points.
            Points = new List<PointData>();
        }

        /// <summary>
        /// Does not call the default constructor, so it creates its own list. Consumers of Points
        /// receive the order Point1, Point2, Point3.
        /// </summary>
        internal BezierSegmentData(BezierSegment segment)
        {
            Points = new List<PointData>();
            Points.Add(PointData.FromPoint(segment.Point1));
            Points.Add(PointData.FromPoint(segment.Point2));
            Points.Add(PointData.FromPoint(segment.Point3));
        }

        /// <summary>
        /// Returns the type of this segment(Bezier).
        /// </summary>
        public override string Type
        {
            get { return "Bezier"; }
        }

        /// <summary>
        /// Returns the points associated with this bezier segment.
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
            for (int i = 0; i < this.Points.Count; i++)
            {
                // A null entry ends the output at that point; with entries p0, null, p2, only p0
                // is written.
                if ( Points[i] == null )
                {
                    break;
                }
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
                // Scaling stops at the same first null, so entries after it keep their original
                // coordinates.
                if ( Points[i] == null )
                {
                    break;
                }
                Points[i] = new PointData((Points[i].X - viewport.Left) / viewport.Width, (Points[i].Y - viewport.Top) / viewport.Height);
            }
        }

		/// <summary>
		/// Allows subclasses to populate the list of points that explicitly define this geometry.
		/// </summary>
        public override void GetPointsOverride(List<PointData> current, GetPointsSettings settings)
        {
           for (int i = 0; i < Points.Count; i++)
           {
               // Every entry is copied, including both control points, so one Bezier segment adds
               // three points to the figure's list.
               current.Add(new PointData(Points[i].X, Points[i].Y)); 
           }
        }
    }
}
