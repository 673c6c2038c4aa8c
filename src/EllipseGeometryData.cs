/*
 * Holds an ellipse as a center and two radii and supports text output, in-place viewport scaling
 * and point extraction. Point extraction reports only the center, so anything reading the point
 * lists sees an ellipse as a single point, not as its outline.
 */
using System.Globalization;
using System;
using System.Collections.Generic;
using System.Windows.Shapes;
using System.Windows.Media;

namespace Infragistics
{
    /// <summary>
    /// Represents a EllipseGeometry. Also see docs for Silverlight Ellipse Geometry
    /// </summary>
	[System.Runtime.CompilerServices.DontObfuscate]
    public class EllipseGeometryData : GeometryData
    {
        /// <summary>
        /// Returns the type of this geometry, specificially returns "Ellipse".
        /// </summary>
        public override string Type
        {
            get { return "Ellipse"; }
        }

        /// <summary>
        /// X position of the center of this ellipse.
        /// </summary>
        public double CenterX { get; set; }

        /// <summary>
        /// Y position of the center of this ellipse.
        /// </summary>
        public double CenterY { get; set; }

        /// <summary>
        /// Radius, in X, of this ellipse.
        /// </summary>
        public double RadiusX { get; set; }

        /// <summary>
        /// Radius, in Y, of this ellipse.
        /// </summary>
        public double RadiusY { get; set; }

        /// <summary>
        /// Allow subclasess to specialize their serialization.
        /// </summary>
        protected override string SerializeOverride()
        {
            // A center of (5, 5) with radii 2 and 3 yields "centerX: 5, centerY: 5, radiusX: 2,
            // radiusY: 3".
            return string.Format(CultureInfo.InvariantCulture, "centerX: {0}, centerY: {1}, radiusX: {2}, radiusY: {3}", CenterX, CenterY, RadiusX, RadiusY);
        }

        /// <summary>
        /// Recursively scales all points by a given rectangle's size and position.
        /// IE newPoint = (oldPoint - Left) / Width
        /// The intent is to take a viewport and return scale data based on where it is within the viewport.
        /// </summary>
        public override void ScaleByViewport(RectData viewport)
        {
            // The center is translated and then divided, but the radii are only divided because
            // they are lengths. With viewport Top 50 and Height 100, a CenterY of 100 becomes 0.5
            // and a RadiusY of 20 becomes 0.2.
            CenterX = (CenterX - viewport.Left) / viewport.Width;
            CenterY = (CenterY - viewport.Top) / viewport.Height;

            RadiusX /= viewport.Width;
            RadiusY /= viewport.Height;
        }

		/// <summary>
		/// Allows subclasses to populate the list of points that explicitly define this geometry.
		/// </summary>
        public override void GetPointsOverride(List<List<PointData>> points, GetPointsSettings settings)
        {
            // One new list is added that holds only the center; the radii and settings are not
            // read.
            List<PointData> current = new List<PointData>();
            points.Add(current);
            current.Add(new PointData(CenterX, CenterY));
        }
	}
}
