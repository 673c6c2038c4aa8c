/*
 * Holds an axis-aligned rectangle as a corner plus a size and provides text output, in-place
 * viewport scaling and corner extraction. Both scaling and extraction treat X and Y as one corner,
 * with Width and Height extending from it.
 */
using System.Globalization;
using System;
using System.Collections.Generic;

namespace Infragistics
{
    /// <summary>
    /// Represents a RectGeometry. Also see docs for Silverlight Rect Geometry
    /// </summary>
	[System.Runtime.CompilerServices.DontObfuscate]
    public class RectangleGeometryData : GeometryData
    {
        /// <summary>
        /// Returns the type of this geometry, specificially returns "Rectangle".
        /// </summary>
        public override string Type
        {
            get { return "Rectangle"; }
        }

        /// <summary>
        /// The X value of this rectangle.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// The Y value of this rectangle.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// The width of this rectangle.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// The height of this rectangle.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Allow subclasess to specialize their serialization.
        /// </summary>
        protected override string SerializeOverride()
        {
            // A rectangle at (10, 20) sized 30 by 40 yields "x: 10, y: 20, width: 30, height: 40".
            return string.Format(CultureInfo.InvariantCulture, "x: {0}, y: {1}, width: {2}, height: {3}", X, Y, Width, Height);
        }

        /// <summary>
        /// Recursively scales all points by a given rectangle's size and position.
        /// IE newPoint = (oldPoint - Left) / Width
        /// The intent is to take a viewport and return scale data based on where it is within the viewport.
        /// </summary>
        public override void ScaleByViewport(RectData viewport)
        {
            // The corner is translated and then divided, while the size is only divided, because a
            // size has no origin to subtract. With viewport Left 100 and Width 200, an X of 150
            // becomes 0.25 and a Width of 50 becomes 0.25.
            X = (X - viewport.Left) / viewport.Width;
            Y = (Y - viewport.Top) / viewport.Height;
            Width /= viewport.Width;
            Height /= viewport.Height;
        }

		/// <summary>
		/// Allows subclasses to populate the list of points that explicitly define this geometry.
		/// </summary>
        public override void GetPointsOverride(List<List<PointData>> points, GetPointsSettings settings)
        {
            // Adds one new list of the four corners in order: top-left, top-right, bottom-right,
            // bottom-left when Y grows downward. The first corner is not repeated to close the
            // shape.
            List<PointData> current = new List<PointData>();
            points.Add(current);

            current.Add(new PointData(X, Y));
            current.Add(new PointData(X + Width, Y));
            current.Add(new PointData(X + Width, Y + Height));
            current.Add(new PointData(X, Y + Height));
        }
    }
}
