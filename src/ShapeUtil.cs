/*
 * Deep-copies WPF shapes. The Shape overload dispatches to a per-type overload, which copies that
 * type's own geometry values and then calls DuplicateShapeProperties for the stroke, fill, layout
 * and transform values all shapes share. Point and dash collections are rebuilt element by
 * element, so the copy can be edited without touching the source. Each new shape belongs to no
 * parent.
 */
using System.Windows.Media;
using System.Windows.Shapes;

namespace Infragistics
{
    /// <summary>
    /// Provides useful static methods for working with shapes.
    /// </summary>
    public static class ShapeUtil
    {
        /// <summary>
        /// Creates a new shape that is based on the specified one.
        /// </summary>
        /// <param name="shape">The source shape.</param>
        /// <returns>A copy of the shape.</returns>
        public static Shape Duplicate(this Shape shape)
        {
            //Ellipse
            Ellipse ellipseShape = shape as Ellipse;
            if (ellipseShape != null)
            {
                // The cast result has a more specific static type, so overload resolution picks
                // the per-type method; passing the Shape itself would call this method again.
                return Duplicate(ellipseShape);
            }

            //Line
            Line lineShape = shape as Line;
            if (lineShape != null)
            {
                return Duplicate(lineShape);
            }

            //Rectangle
            Rectangle rectangleShape = shape as Rectangle;
            if (rectangleShape != null)
            {
                return Duplicate(rectangleShape);
            }

            //Polygon
            Polygon polygonShape = shape as Polygon;
            if (polygonShape != null)
            {
                return Duplicate(polygonShape);
            }

            //Polyline
            Polyline polylineShape = shape as Polyline;
            if (polylineShape != null)
            {
                return Duplicate(polylineShape);
            }

            //Path
            Path pathShape = shape as Path;
            if (pathShape != null)
            {
                return Duplicate(pathShape);
            }

            // A null shape, or any shape type not tested above, yields null.
            return null;
        }

        /// <summary>
        /// Creates a new ellipse that is based on an existing one.
        /// </summary>
        /// <param name="ellipse">The original ellipse.</param>
        /// <returns>A copy of the original ellipse.</returns>
        public static Ellipse Duplicate(this Ellipse ellipse)
        {
            Ellipse newEllipse = new Ellipse();
            // An Ellipse gets only the properties copied by the shared helper.
            DuplicateShapeProperties(newEllipse, ellipse);
            return newEllipse;
        }

        /// <summary>
        /// Creates a new line that is based on an existing one.
        /// </summary>
        /// <param name="line">The original line.</param>
        /// <returns>A copy of the original line.</returns>
        public static Line Duplicate(this Line line)
        {
            // Line endpoints are plain doubles, copied by value before the shared properties.
            Line newLine = new Line()
            {
                X1 = line.X1,
                X2 = line.X2,
                Y1 = line.Y1,
                Y2 = line.Y2,
            };
            DuplicateShapeProperties(newLine, line);
            return newLine;
        }

        /// <summary>
        /// Creates a new rectangle that is based on an existing one.
        /// </summary>
        /// <param name="rectangle">The original rectangle.</param>
        /// <returns>A copy of the original rectangle.</returns>
        public static Rectangle Duplicate(this Rectangle rectangle)
        {
            // The corner radii are the only Rectangle-specific values copied.
            Rectangle newRectangle = new Rectangle()
            {
                RadiusX = rectangle.RadiusX,
                RadiusY = rectangle.RadiusY,
            };
            DuplicateShapeProperties(newRectangle, rectangle);
            return newRectangle;
        }

        /// <summary>
        /// Creates a new polygon that is based on an existing one.
        /// </summary>
        /// <param name="polygon">The original polygon.</param>
        /// <returns>A copy of the original polygon.</returns>
        public static Polygon Duplicate(this Polygon polygon)
        {
            // Points go through the PointCollection overload, so the copy gets its own collection;
            // a null Points stays null.
            Polygon newPolygon = new Polygon()
            {
                Points = polygon.Points.Duplicate(),
                FillRule = polygon.FillRule,
            };
            DuplicateShapeProperties(newPolygon, polygon);
            return newPolygon;
        }

        /// <summary>
        /// Creates a new polyline that is based on an existing one.
        /// </summary>
        /// <param name="polyline">The original polyline.</param>
        /// <returns>A copy of the original polyline.</returns>
        public static Polyline Duplicate(this Polyline polyline)
        {
            // Same as the polygon: the points are rebuilt into a new collection and the fill rule
            // is copied.
            Polyline newPolyline = new Polyline()
            {
                Points = polyline.Points.Duplicate(),
                FillRule = polyline.FillRule,
            };
            DuplicateShapeProperties(newPolyline, polyline);
            return newPolyline;
        }

        /// <summary>
        /// Creates a new path that is based on an existing one.
        /// </summary>
        /// <param name="path">The original path.</param>
        /// <returns>A copy of the original path.</returns>
        public static Path Duplicate(this Path path)
        {
            Path newPath = new Path();

            // The new path's geometry is whatever GeometryUtil.Duplicate returns for the source's
            // Data.
            Geometry geometry = GeometryUtil.Duplicate(path.Data);
            newPath.Data = geometry;

            DuplicateShapeProperties(newPath, path);
            return newPath;
        }

        /// <summary>
        /// Shared by every per-type overload, and called after each has set its geometry. Brushes
        /// and the render transform go through BrushUtil and TransformUtil; enum, double, Thickness
        /// and Point values are assigned directly.
        /// </summary>
        static void DuplicateShapeProperties(Shape newShape, Shape shape)
        {
            newShape.Fill = BrushUtil.Duplicate(shape.Fill);
            newShape.Stroke = BrushUtil.Duplicate(shape.Stroke);
            // Uses the DoubleCollection overload below, which keeps a null dash array null.
            newShape.StrokeDashArray = shape.StrokeDashArray.Duplicate();
            newShape.StrokeDashCap = shape.StrokeDashCap;
            newShape.StrokeDashOffset = shape.StrokeDashOffset;
            newShape.StrokeEndLineCap = shape.StrokeEndLineCap;
            newShape.StrokeLineJoin = shape.StrokeLineJoin;
            newShape.StrokeMiterLimit = shape.StrokeMiterLimit;
            newShape.StrokeStartLineCap = shape.StrokeStartLineCap;
            newShape.StrokeThickness = shape.StrokeThickness;

            //FrameworkElement
            newShape.HorizontalAlignment = shape.HorizontalAlignment;
            newShape.VerticalAlignment = shape.VerticalAlignment;
            newShape.Visibility = shape.Visibility;
            newShape.Margin = shape.Margin;
            newShape.Width = shape.Width;
            newShape.Height = shape.Height;

            newShape.Stretch = shape.Stretch;
            newShape.RenderTransform = TransformUtil.Duplicate(shape.RenderTransform);
            newShape.RenderTransformOrigin = shape.RenderTransformOrigin;
            newShape.IsHitTestVisible = shape.IsHitTestVisible;
        }

        /// <summary>
        /// Creates a new double collection that is based on an existing one.
        /// </summary>
        /// <param name="doubleCollection">The original double collection.</param>
        /// <returns>A copy of the original double collection.</returns>
        public static DoubleCollection Duplicate(this DoubleCollection doubleCollection)
        {
            // Null in gives null out, so a shape with no dash array keeps none.
            if (doubleCollection == null)
            {
                return null;
            }

            // A new collection starts unfrozen, so the copy is editable even when the source was
            // frozen.
            DoubleCollection newDoubleCollection = new DoubleCollection();

            foreach (double value in doubleCollection)
            {
                newDoubleCollection.Add(value);
            }

            return newDoubleCollection;
        }

        /// <summary>
        /// Creates a new point collection that is based on an existing one.
        /// </summary>
        /// <param name="pointCollection">The original point collection.</param>
        /// <returns>A copy of the original point collection.</returns>
        public static PointCollection Duplicate(this PointCollection pointCollection)
        {
            if (pointCollection == null)
            {
                return null;
            }

            // As with doubles, the new collection is unfrozen and holds the same points in the
            // same order.
            PointCollection newPointCollection = new PointCollection();

            // Point is a struct, so each Add stores an independent value.
            foreach (System.Windows.Point point in pointCollection)
            {
                newPointCollection.Add(point);
            }

            return newPointCollection;
        }
    }
}
