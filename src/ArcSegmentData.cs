/*
 * Holds an elliptical arc segment as its end point, the radii SizeX and SizeY, a rotation angle,
 * and the large-arc and direction flags, either copied from a WPF ArcSegment or set directly. Text
 * output writes all six values. Scaling maps the end point and the radii into the viewport, and
 * point extraction reports only the end point.
 */
using System.Globalization;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Infragistics
{
    /// <summary>
    /// Represents an ArcSegment. Also see docs for Silverlight ArcSegment.
    /// </summary>
    [System.Runtime.CompilerServices.DontObfuscate]
    public class ArcSegmentData : SegmentData
    {
        /// <summary>
        /// Instantiates ArcSegment.
        /// </summary>
        public ArcSegmentData() 
            : base()
        {
            // The defaults are a NaN end point, a small arc and a counter-clockwise sweep; SizeX
            // and SizeY stay at zero.
            Point = new PointData(double.NaN, double.NaN);
            IsLargeArc = false;
            IsCounterClockwise = true;
            this.RotationAngle = 0.0;
        }

        /// <summary>
        /// Does not call the default constructor, so every value here comes from the WPF arc.
        /// </summary>
        internal ArcSegmentData( ArcSegment arc )
        {
            Point = PointData.FromPoint( arc.Point );
            IsLargeArc = arc.IsLargeArc;
            // Only Counterclockwise maps to true; Clockwise maps to false.
            IsCounterClockwise = arc.SweepDirection == SweepDirection.Counterclockwise;
            this.SizeX = arc.Size.Width;
            this.SizeY = arc.Size.Height;
            this.RotationAngle = arc.RotationAngle;
        }

        /// <summary>
        /// Returns the type of this segment(Arc).
        /// </summary>
        public override string Type
        {
            get { return "Arc"; }
        }

        /// <summary>
        /// Returns the point associated with this Arc segment.
        /// </summary>
        public PointData Point { get; set; }

        /// <summary>
        /// Returns whether the arc is large.
        /// </summary>
        public bool IsLargeArc { get; set; }

        /// <summary>
        /// Returns true when drawn in a counter clockwise direction.
        /// </summary>
        public bool IsCounterClockwise { get; set; }

        /// <summary>
        /// Returns the size of the arc in the X axis.
        /// </summary>
        public double SizeX { get; set; }

        /// <summary>
        /// Returns the size of the arc in the Y axis.
        /// </summary>
        public double SizeY { get; set; }

        /// <summary>
        /// Returns the rotation angle of the arc.
        /// </summary>
        public double RotationAngle { get; set; }

        /// <summary>
        /// Allow subclasess to specialize their serialization.
        /// </summary>
        protected override string SerializeOverride()
        {
            //IE9 sometimes throws internalerrors when passing True/False (note the first is capitalized)
            string isLargeArc = IsLargeArc ? "true" : "false";
            string isCounterClockwise = IsCounterClockwise ? "true" : "false";
           
            // An arc to (10, 0) with radii 5 and 5, small, counter-clockwise and unrotated gives
            // "point: { x: 10, y: 0 }, isLargeArc: false, isCounterClockwise: true, sizeX: 5,
            // sizeY: 5, rotationAngle: 0".
            return "point: { x: " + Point.X.ToString(CultureInfo.InvariantCulture) + ", y: " + Point.Y.ToString(CultureInfo.InvariantCulture) + " }, isLargeArc: "
                + isLargeArc
                + ", isCounterClockwise: " + isCounterClockwise
                + ", sizeX: " + this.SizeX.ToString(CultureInfo.InvariantCulture)
                + ", sizeY: " + this.SizeY.ToString(CultureInfo.InvariantCulture)
                + ", rotationAngle: " + this.RotationAngle.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Recursively scales all points by a given rectangle's size and position.
        /// IE newPoint = (oldPoint - Left) / Width
        /// The intent is to take a viewport and return scale data based on where it is within the viewport.
        /// </summary>
        public override void ScaleByViewport(RectData viewport)
        {
            // The end point is translated and then divided, while the radii are only divided; the
            // rotation angle and the flags are left unchanged. With Width 200, a SizeX of 50
            // becomes 0.25.
            Point = new PointData((Point.X - viewport.Left) / viewport.Width, (Point.Y - viewport.Top) / viewport.Height);
            this.SizeX /= viewport.Width;
            this.SizeY /= viewport.Height;
        }

		/// <summary>
		/// Allows subclasses to populate the list of points that explicitly define this geometry.
		/// </summary>
        public override void GetPointsOverride(List<PointData> current, GetPointsSettings settings)
        {
            // Only the end point is added and the curve between is not sampled, so an arc adds one
            // point to the figure's list.
            current.Add(new PointData(Point.X, Point.Y));
        }
    }
}
