/*
 * Reads the appearance and geometry of live WPF shapes into the plain visual data types.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Infragistics
{
    /// <summary>
    /// Copies the look and geometry of WPF shapes into plain data objects. GetShapeAppearance fills
    /// a caller-supplied appearance, sending both stroke and fill through GetColor for a single
    /// color and through GetBrush for the fuller brush description. FromGeometry flattens a
    /// geometry into a list by recursing through AddGeometry. FromLineData covers Line, whose end
    /// points are its own properties rather than a Geometry.
    /// </summary>
    internal static class AppearanceHelper
    {
        /// <summary>
        /// Fills the appearance with the stroke, fill, thickness, visibility, opacity, canvas
        /// position and dashes of the shape.
        /// </summary>
        public static void GetShapeAppearance(PrimitiveAppearanceData appearance, Shape shape)
        {
            // A gradient stroke gets only its first stop's color here, while StrokeExtended keeps
            // the whole brush, but only when it is solid or linear.
            appearance.Stroke = GetColor(shape.Stroke);
            appearance.StrokeExtended = GetBrush(shape.Stroke);
            appearance.Fill = GetColor(shape.Fill);
            appearance.FillExtended = GetBrush(shape.Fill);
            appearance.StrokeThickness = shape.StrokeThickness;
            appearance.IsVisible = shape.Visibility == Visibility.Visible;
            appearance.Opacity = shape.Opacity;
            // An unset Canvas.Left or Canvas.Top comes back as NaN, and that value is stored as
            // is.
            appearance.CanvasLeft = Canvas.GetLeft(shape);
            appearance.CanvasTop = Canvas.GetTop(shape);
            appearance.CanvaZIndex = Canvas.GetZIndex(shape);
            // When there is no dash array, DashArray keeps whatever value the appearance already
            // had.
            if (shape.StrokeDashArray != null)
            {
                // ToList builds a new list, so later edits to the shape's dashes do not reach the
                // appearance.
                appearance.DashArray = shape.StrokeDashArray.ToList();
            }
            // The PenLineCap enum value is stored as its integer.
            appearance.DashCap = (int)shape.StrokeDashCap;
        }

        /// <summary>
        /// Returns the geometry data of a path's geometry; a geometry group gives its members.
        /// </summary>
        public static List<GeometryData> FromGeometry(Geometry geometry)
        {
            List<GeometryData> result = new List<GeometryData>();
            AddGeometry(result, geometry);
            return result;
        }

        /// <summary>
        /// Returns the geometry of a Line.
        /// </summary>
        public static List<GeometryData> FromLineData(Line line)
        {
            return new List<GeometryData>
            {
                new LineGeometryData { X1 = line.X1, Y1 = line.Y1, X2 = line.X2, Y2 = line.Y2 }
            };
        }

        /// <summary>
        /// Nested groups are walked depth first in child order, so group[ellipse, group[rect,
        /// line]] yields ellipse, rect, line. Any other geometry type adds nothing.
        /// </summary>
        private static void AddGeometry(List<GeometryData> result, Geometry geometry)
        {
            if (geometry is GeometryGroup)
            {
                foreach (Geometry child in ((GeometryGroup)geometry).Children)
                {
                    AddGeometry(result, child);
                }
            }
            else if (geometry is PathGeometry)
            {
                // Each PathGeometry becomes one entry that holds all of its figures, in order.
                PathGeometryData data = new PathGeometryData();
                foreach (PathFigure figure in ((PathGeometry)geometry).Figures)
                {
                    data.Figures.Add(new PathFigureData(figure));
                }
                result.Add(data);
            }
            else if (geometry is EllipseGeometry)
            {
                EllipseGeometry ellipse = (EllipseGeometry)geometry;
                result.Add(new EllipseGeometryData { CenterX = ellipse.Center.X, CenterY = ellipse.Center.Y, RadiusX = ellipse.RadiusX, RadiusY = ellipse.RadiusY });
            }
            else if (geometry is RectangleGeometry)
            {
                Rect rect = ((RectangleGeometry)geometry).Rect;
                result.Add(new RectangleGeometryData { X = rect.X, Y = rect.Y, Width = rect.Width, Height = rect.Height });
            }
            else if (geometry is LineGeometry)
            {
                LineGeometry line = (LineGeometry)geometry;
                result.Add(new LineGeometryData { X1 = line.StartPoint.X, Y1 = line.StartPoint.Y, X2 = line.EndPoint.X, Y2 = line.EndPoint.Y });
            }
        }

        /// <summary>
        /// A solid brush gives its color, and a gradient with at least one stop gives its first
        /// stop's color. A null brush, an empty gradient or any other brush gives null.
        /// </summary>
        private static ColorData GetColor(Brush brush)
        {
            if (brush is SolidColorBrush)
            {
                return ColorData.FromColor(((SolidColorBrush)brush).Color);
            }
            if (brush is GradientBrush && ((GradientBrush)brush).GradientStops.Count > 0)
            {
                return ColorData.FromColor(((GradientBrush)brush).GradientStops[0].Color);
            }
            return null;
        }

        private static BrushAppearanceData GetBrush(Brush brush)
        {
            if (brush is SolidColorBrush)
            {
                return new SolidBrushAppearanceData { ColorValue = ColorData.FromColor(((SolidColorBrush)brush).Color) };
            }
            // A radial gradient falls through to null here, even though GetColor still returns a
            // color for it.
            if (brush is LinearGradientBrush)
            {
                LinearGradientBrush linear = (LinearGradientBrush)brush;
                LinearGradientBrushAppearanceData data = new LinearGradientBrushAppearanceData
                {
                    StartX = linear.StartPoint.X,
                    StartY = linear.StartPoint.Y,
                    EndX = linear.EndPoint.X,
                    EndY = linear.EndPoint.Y
                };
                // Stops are copied in collection order, and their offsets are kept unchanged.
                foreach (GradientStop stop in linear.GradientStops)
                {
                    data.Stops.Add(new GradientStopAppearanceData { ColorValue = ColorData.FromColor(stop.Color), Offset = stop.Offset });
                }
                return data;
            }
            return null;
        }
    }
}
