/*
 * Holds a straight line as two end points and supports the same three operations as the other
 * geometry data types. It writes the four coordinates as text, rescales them in place into a
 * viewport, and yields a two-point list for point extraction.
 */
using System.Globalization;
using System;
using System.Collections.Generic;

namespace Infragistics
{
    /// <summary>
    /// Represents a LineGeometry. Also see docs for Silverlight Line Geometry
    /// </summary>
	[System.Runtime.CompilerServices.DontObfuscate]
    public class LineGeometryData : GeometryData
    {
        /// <summary>
        /// Returns the type of this geometry, specificially returns "Line".
        /// </summary>
        public override string Type
        {
            get { return "Line"; }
        }

        /// <summary>
        /// X of the first end point of this line.
        /// </summary>
        public double X1 { get; set; }

        /// <summary>
        /// Y of the first end point of this line.
        /// </summary>
        public double Y1 { get; set; }

        /// <summary>
        /// X of the scond end point of this line.
        /// </summary>
        public double X2 { get; set; }

        /// <summary>
        /// Y of the scond end point of this line.
        /// </summary>
        public double Y2 { get; set; }

        /// <summary>
        /// Allow subclasess to specialize their serialization.
        /// </summary>
        protected override string SerializeOverride()
        {
            // With ends (0,0) and (10,20) this yields "x1: 0, y1: 0, x2: 10, y2:20", using the
            // invariant culture's double-to-string conversion.
            return string.Format(CultureInfo.InvariantCulture, "x1: {0}, y1: {1}, x2: {2}, y2:{3}", X1, Y1, X2, Y2);
        }

        /// <summary>
        /// Recursively scales all points by a given rectangle's size and position.
        /// IE newPoint = (oldPoint - Left) / Width
        /// The intent is to take a viewport and return scale data based on where it is within the viewport.
        /// </summary>
        public override void ScaleByViewport(RectData viewport)
        {
            // Each coordinate is shifted by the viewport origin, divided by the viewport size, and
            // written back to its field. With Left 100 and Width 200, an X1 of 200 becomes 0.5.
            // Width and Height must be nonzero, or the results are infinite or NaN.
            X1 = (X1 - viewport.Left) / viewport.Width;
            Y1 = (Y1 - viewport.Top) / viewport.Height;

            X2 = (X2 - viewport.Left) / viewport.Width;
            Y2 = (Y2 - viewport.Top) / viewport.Height;
        }

		/// <summary>
		/// Allows subclasses to populate the list of points that explicitly define this geometry.
		/// </summary>
        public override void GetPointsOverride(List<List<PointData>> points, GetPointsSettings settings)
        {
            // Always adds one new list that holds exactly the two end points, first then second;
            // settings is not read.
            List<PointData> current = new List<PointData>();
            points.Add(current);

            current.Add(new PointData(X1, Y1));
            current.Add(new PointData(X2, Y2));
        }
    }
}
