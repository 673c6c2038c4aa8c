/*
 * Holds a chain of cubic Bezier curves as one flat list of points, copied in order from a WPF
 * PolyBezierSegment. Text output writes the list as a points array. Scaling replaces each point by
 * index, and point extraction appends all of them, control points included, to the figure's list.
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
    /// Represents a PolyBezierSegment. Also see docs for Silverlight PolyBezierSegment.
    /// </summary>
    [System.Runtime.CompilerServices.DontObfuscate]
    public class PolyBezierSegmentData : SegmentData
    {
        /// <summary>
        /// Instantiates PolyBezierSegment.
        /// </summary>
        public PolyBezierSegmentData()
        {
            // Starts empty: an empty segment writes "points: [" and "]" and adds nothing to the
            // figure.
            Points = new List<PointData>();
        }

        internal PolyBezierSegmentData(PolyBezierSegment poly)
        {
            Points = new List<PointData>();
            // The points keep the WPF order, so two curves give six entries: control, control,
            // end, control, control, end.
            for (int i = 0; i < poly.Points.Count; i++)
            {
                Points.Add(PointData.FromPoint(poly.Points[i]));
            }
        }

        /// <summary>
        /// Returns the type of this segment(PolyBezierSpline)
        /// </summary>
        public override string Type
        {
            get { return "PolyBezierSpline"; }
        }

        /// <summary>
        /// Returns the points comprising this segment.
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
            // A comma goes before every point but the first, in the same format as the other
            // point-array writers.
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
                // With viewport Left 100, Top 50, Width 200 and Height 100, the point (300, 150)
                // becomes (1, 1), the viewport's far corner.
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
               // New PointData objects are appended, so the output lists do not hold the objects
               // stored in Points.
               current.Add(new PointData(Points[i].X, Points[i].Y)); 
           }
        }
    }
}
