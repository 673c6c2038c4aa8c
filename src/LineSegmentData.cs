/*
 * Holds a single straight segment as the one end point it draws to. It can be built from a WPF
 * LineSegment, writes its point as text, rescales that point into a viewport, and appends it to
 * the figure's point list.
 */
using System.Globalization;
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;

namespace Infragistics
{
    /// <summary>
    /// Represents a LineSegment, also see docs for Silverlight LineSegment.
    /// </summary>
	[System.Runtime.CompilerServices.DontObfuscate]
    public class LineSegmentData : SegmentData
    {
        /// <summary>
        /// Instantiates LineSegment.
        /// </summary>
        public LineSegmentData()
            : base()
        {
            // The end point begins as NaN coordinates rather than null, so the methods below can
            // read it before a real value is set.
            Point = new PointData(double.NaN, double.NaN);
        }

        /// <summary>
        /// Runs the default constructor first, then replaces its NaN point with the WPF segment's
        /// point.
        /// </summary>
        internal LineSegmentData( LineSegment seg )
            : this()
        {
            Point = PointData.FromPoint( seg.Point );
        }

        /// <summary>
        /// Returns the type of this geometry, specificially returns "Line".
        /// </summary>
        public override string Type
        {
            get { return "Line"; }
        }

        /// <summary>
        /// Returns the end point of this line.
        /// </summary>
        public PointData Point { get; set; }
                
        /// <summary>
        /// Allow subclasess to specialize their serialization.
        /// </summary>
        protected override string SerializeOverride()
        {
            return "point: { x: " + Point.X.ToString(CultureInfo.InvariantCulture) + ", y: " + Point.Y.ToString(CultureInfo.InvariantCulture) + "}";
        }

        /// <summary>
        /// Recursively scales all points by a given rectangle's size and position.
        /// IE newPoint = (oldPoint - Left) / Width
        /// The intent is to take a viewport and return scale data based on where it is within the viewport.
        /// </summary>
        public override void ScaleByViewport(RectData viewport)
        {
            // With viewport Left 100, Top 50, Width 200 and Height 100, the point (200, 100)
            // becomes (0.5, 0.5).
            Point = new PointData((Point.X - viewport.Left) / viewport.Width, (Point.Y - viewport.Top) / viewport.Height);
        }

		/// <summary>
		/// Allows subclasses to populate the list of points that explicitly define this geometry.
		/// </summary>
        public override void GetPointsOverride(List<PointData> current, GetPointsSettings settings)
        {
            // Appends exactly one point to the figure's existing list rather than starting a new
            // list.
            current.Add(new PointData(Point.X, Point.Y)); 
        }
    }
}
