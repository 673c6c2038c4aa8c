/*
 * Describes labels, brushes, colours, rectangles, points, sizes, shapes and geometry as plain data
 * objects, each of which writes itself as script object-literal text through Serialize. The
 * abstract bases BrushAppearanceData, PrimitiveVisualData and GeometryData write a type string and
 * the shared fields, then append whatever the subclass returns from SerializeOverride. Nested
 * objects, such as a brush inside a label, are written by calling the child's Serialize.
 * ScaleByViewport turns absolute canvas coordinates into fractions of a viewport rectangle: the
 * base scales the shared appearance first, then each shape subclass scales its own geometry.
 * GetPoints gathers a shape's outline as lists of points, one list per figure.
 */
using Infragistics.Controls;
using Infragistics.Controls.Charts;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using System;
using System.Linq.Expressions;

namespace Infragistics
{
    /// <summary>
    /// Holds the text and appearance of one chart label and serializes it as a single object
    /// literal whose last key is fontSize.
    /// </summary>
    [DontObfuscate]
    public class LabelAppearanceData : IVisualData
    {
        /// <summary>
        /// Required keys are always written, with null for a missing brush. Optional string keys
        /// are left out entirely when null, rather than written as null. Every line except fontSize
        /// ends with a comma, so any new key must be added before fontSize to keep the literal well
        /// formed.
        /// </summary>
        public string Serialize()
        {
            var sb = new StringBuilder();

            sb.AppendLine("{");
            // A null Text is written as an empty string, so the text key always holds a string;
            // backslashes, quotes and line breaks in the text are escaped.
            sb.AppendLine("text: \"" + (Text != null ? Text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n") : "") + "\", ");

            
            if (this.TextAlignment != null) 
            {
                sb.AppendLine("textAlignment: \"" + this.TextAlignment + "\", ");
            }

            if (this.TextWrapping != null)
            {
                sb.AppendLine("textWrapping: \"" + this.TextWrapping + "\", ");
            }


            // Both brush forms are written side by side, each as a nested literal or null: the
            // plain colour and the extended brush.
            sb.AppendLine("labelBrush: " + (LabelBrush != null ? LabelBrush.Serialize() : "null") + ", ");
            sb.AppendLine("labelBrushExtended: " + (LabelBrushExtended != null ? LabelBrushExtended.Serialize() : "null") + ", ");
            sb.AppendLine("angle: " + this.Angle.ToString(CultureInfo.InvariantCulture) + ", ");
            sb.AppendLine("marginLeft: " + this.MarginLeft.ToString(CultureInfo.InvariantCulture) + ", ");
            sb.AppendLine("marginRight: " + this.MarginRight.ToString(CultureInfo.InvariantCulture) + ", ");
            sb.AppendLine("marginTop: " + this.MarginTop.ToString(CultureInfo.InvariantCulture) + ", ");
            sb.AppendLine("marginBottom: " + this.MarginBottom.ToString(CultureInfo.InvariantCulture) + ", ");
            sb.AppendLine("opacity: " + this.Opacity.ToString(CultureInfo.InvariantCulture) + ", ");
            // Booleans are written as lowercase true and false so the text reads as script
            // literals. bool.ToString would give True and False.
            sb.AppendLine("visibility: " + (this.Visibility ? "true" : "false") + ", ");

            if (this.HorizontalAlignment != null)
            {
                sb.AppendLine("horizontalAlignment: \"" + this.HorizontalAlignment + "\", ");
            }

            if (this.VerticalAlignment != null)
            {
                sb.AppendLine("verticalAlignment: \"" + this.VerticalAlignment + "\", ");
            }

            if (this.Font != null)
            {
                sb.AppendLine("font: \"" + this.Font + "\",");
            }

            if (this.FontFamily != null)
            {
                // Double quotes inside the family name become single quotes so they cannot close
                // the quoted value early. For example, "My Font", serif is written as 'My Font',
                // serif.
                sb.AppendLine("fontFamily: \"" + this.FontFamily.Replace("\"", "'") + "\",");
            }

            if (this.FontWeight != null)
            {
                sb.AppendLine("fontWeight: \"" + this.FontWeight + "\",");
            }

            if (this.FontStyle != null)
            {
                sb.AppendLine("fontStyle: \"" + this.FontStyle + "\",");
            }

            if (this.FontStretch != null)
            {
                sb.AppendLine("fontStretch: \"" + this.FontStretch + "\",");
            }
            


            // fontSize closes the object and is the only key with no trailing comma.
            sb.AppendLine("fontSize: " + this.FontSize.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("}");

            return sb.ToString();
        }


        public string Text { get; set; }
        public string HorizontalAlignment { get; set; }
        public string VerticalAlignment { get; set; }
        public string TextAlignment { get; set; }
        public string TextWrapping { get; set; }
        public string TextPosition { get; set; }
        /// <summary>
        /// LabelBrush is a plain colour, while LabelBrushExtended can hold any BrushAppearanceData
        /// subclass. Each is serialized on its own.
        /// </summary>
        public ColorData LabelBrush { get; set; }
        public BrushAppearanceData LabelBrushExtended { get; set; }
        public double Angle { get; set; }
        public double Opacity { get; set; }
        /// <summary>
        /// Visibility is a flag here and is serialized as true or false, not as a visibility name.
        /// </summary>
        public bool Visibility { get; set; }
        public string Font { get; set; }
        public string FontFamily { get; set; }
        public double FontSize { get; set; }
        public string FontWeight { get; set; }
        public string FontStyle { get; set; }
        public string FontStretch { get; set; }
        public double MarginLeft { get; set; }
        public double MarginRight { get; set; }
        public double MarginTop { get; set; }
        public double MarginBottom { get; set; }
    }

    [DontObfuscate]
    public class VisualDataPixelScalingOptions
    {
    }

    [DontObfuscate]
    public class LabelAppearanceDataList : List<LabelAppearanceData>, IVisualData
    {
        /// <summary>
        /// Uses the same wrapper as the primitive list: each label literal goes inside "{ items: [
        /// ... ] }", separated by commas.
        /// </summary>
        public string Serialize()
        {
            var sb = new StringBuilder();
            sb.Append("{ items: [");
            for (int i = 0; i < this.Count; i++)
            {
                if (i != 0) { sb.Append(", "); }
                sb.Append(this[i].Serialize());
            }
            sb.Append("] }");

            return sb.ToString();
        }
    }

    /// <summary>
    /// Holds information about the appearance of a brush.
    /// </summary>
    [DontObfuscate]
    public abstract class BrushAppearanceData : IVisualData
    {
        /// <summary>
        /// Gets the type of the brush.
        /// </summary>
        public abstract string Type { get; }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            // The base writes the type tag and the subclass adds its own keys, e.g. a solid brush
            // gives { type: "solid", colorValue: { a: 255, r: 0, g: 0, b: 0} }. With the empty
            // default override, the text ends in ", " just before the closing brace.
            return "{ type: \"" + this.Type + "\", " + this.SerializeOverride() + " }";
        }

        /// <summary>
        /// Serializes the data associated with the specific type of brush.
        /// </summary>
        /// <returns></returns>
        protected virtual string SerializeOverride()
        {
            return "";
        }
    }

    /// <summary>
    /// Holds information about a color.
    /// </summary>
    [DontObfuscate]
    public class ColorData : IVisualData
    {
        /// <summary>
        /// Gets or sets the alpha.
        /// </summary>
        public int A { get; set; }

        /// <summary>
        /// Gets or sets the red.
        /// </summary>
        public int R { get; set; }

        /// <summary>
        /// Gets or sets the green.
        /// </summary>
        public int G { get; set; }

        /// <summary>
        /// Gets or sets the blue.
        /// </summary>
        public int B { get; set; }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            return "{ a: " + this.A + ", r: " + this.R + ", g: " + this.G + ", b: " + this.B + "}";
        }

        /// <summary>
        /// Copies the four byte channels of a WPF Color into ints, so values made here are always 0
        /// to 255.
        /// </summary>
        internal static ColorData FromColor(Color color)
        {
            return new ColorData
            {
                A = color.A,
                R = color.R,
                G = color.G,
                B = color.B
            };
        }

        internal Color ToColor()
        {
            // In an unchecked context the byte cast keeps only the low eight bits, so a channel
            // set to 256 becomes 0. Values that came from FromColor convert back unchanged.
            return new Color { A = (byte)this.A, R = (byte)this.R, G = (byte)this.G, B = (byte)this.B };
        }
    }

    /// <summary>
    /// Holding information about a rectangle.
    /// </summary>
    [DontObfuscate]
    public class RectData : IVisualData
    {
        /// <summary>
        /// Stores the values exactly as given. A negative width or height is not rejected, and a
        /// negative Width is what IsEmpty tests for.
        /// </summary>
        public RectData(double left, double top, double width, double height)
		{
            this.Left = left;
            this.Top = top;
            this.Width = width;
            this.Height = height;
		}

        /// <summary>
        /// Gets or sets the top of the rectangle.
        /// </summary>
        public double Top { get; set; }

        /// <summary>
        /// Gets or sets the left of the rectangle.
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// Gets or sets the width of the rectangle.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height of the rectangle.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            // Keys come out in the order top, left, width, height, although the constructor takes
            // left first.
            return "{ top: " + this.Top.ToString(CultureInfo.InvariantCulture) + ", left: " + this.Left.ToString(CultureInfo.InvariantCulture) + ", width: " + this.Width.ToString(CultureInfo.InvariantCulture) + ", height: " + this.Height.ToString(CultureInfo.InvariantCulture) + "}";
        }

        internal static RectData FromRect(Rect rect)
        {
            return new RectData(rect.Left, rect.Top, rect.Width, rect.Height);
        }

        /// <summary>
        /// The WPF Rect constructor throws for a negative width or height, so ToRect needs
        /// non-negative sizes, and RectData.Empty cannot be converted.
        /// </summary>
        internal Rect ToRect()
        {
            return new Rect(this.Left, this.Top, this.Width, this.Height);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        public bool IsEmpty
        {
            // Only Width is tested. Any negative width counts as empty, including the negative
            // infinity Empty uses, while a negative Height alone does not.
            get { return this.Width < 0; }
        }

        public static RectData Empty
        {
            // Follows the WPF Rect.Empty convention of positive-infinite position and
            // negative-infinite size. Each read returns a new instance, so changing one cannot
            // alter later Empty values.
            get { return new RectData(double.PositiveInfinity, double.PositiveInfinity, double.NegativeInfinity, double.NegativeInfinity); }

        }
    }

    /// <summary>
    /// A point holding just X and Y.
    /// </summary>
    [DontObfuscate]
    public class PointData : IVisualData
    {
        public PointData(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Gets or sets the x of the point.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the y of the point.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            return "{ x: " + this.X.ToString(CultureInfo.InvariantCulture) + ", y: " + this.Y.ToString(CultureInfo.InvariantCulture) + "}";
        }

        internal static PointData FromPoint(Point p)
        {
            return new PointData(p.X, p.Y);
        }

        internal Point ToPoint()
        {
            return new Point { X = this.X, Y = this.Y };
        }

        public static PointData Empty
        {
            // Marks a point with no value by setting both coordinates to positive infinity. Each
            // read returns a fresh object.
            get { return new PointData(double.PositiveInfinity, double.PositiveInfinity); }
        }

        /// <summary>
        /// Compares by value. Two Empty points are equal because infinity equals infinity, but a
        /// point holding NaN is never equal, not even to itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as PointData;
            if (other == null)
            {
                return false;
            }
            return other.X == this.X && other.Y == this.Y;
        }
    }

    /// <summary>
    /// A size.
    /// </summary>
    [DontObfuscate]
    public class SizeData : IVisualData
    {
        public SizeData(double width, double height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            return "{ width: " + this.Width.ToString(CultureInfo.InvariantCulture) + ", height: " + this.Height.ToString(CultureInfo.InvariantCulture) + "}";
        }

        internal static SizeData FromSize(Size p)
        {
            return new SizeData(p.Width, p.Height);
        }

        internal Size ToSize()
        {
            // The WPF Size constructor throws for a negative width or height, so ToSize needs both
            // to be non-negative. Infinite values are accepted.
            return new Size(this.Width, this.Height);
        }

        /// <summary>
        /// An empty size.
        /// </summary>
        public static SizeData Empty
        {
            // Uses positive infinity for both dimensions, unlike WPF Size.Empty, which uses
            // negative infinity. Calling ToSize on it gives an infinite Size.
            get { return new SizeData(double.PositiveInfinity, double.PositiveInfinity); }
        }
    }

    /// <summary>
    /// A single-colour brush. Its only extra key is colorValue, which is written as null when no
    /// colour is set.
    /// </summary>
    [DontObfuscate]
    public class SolidBrushAppearanceData : BrushAppearanceData
    {
        /// <summary>
        /// Gets the type of the brush.
        /// </summary>
        public override string Type
        {
            get { return "solid"; }
        }

        public ColorData ColorValue { get; set; }

        protected override string SerializeOverride()
        {
            return "colorValue: " + (this.ColorValue != null ? this.ColorValue.Serialize() : "null");
        }
    }

    [DontObfuscate]
    public class LinearGradientBrushAppearanceData : BrushAppearanceData
    {
        public LinearGradientBrushAppearanceData()
        {
            // Stops starts as an empty list, so a newly built brush serializes as an empty stops
            // array.
            Stops = new List<GradientStopAppearanceData>();
        }
        
        /// <summary>
        /// Gets the type of the brush.
        /// </summary>
        public override string Type
        {
            get { return "linear"; }
        }

        /// <summary>
        /// Start and end of the gradient axis. They are written exactly as stored, since brushes
        /// are not rescaled by ScaleByViewport.
        /// </summary>
        public double StartX { get; set; }

        public double StartY { get; set; }

        public double EndX { get; set; }

        public double EndY { get; set; }

        public List<GradientStopAppearanceData> Stops { get; set; }

        protected override string SerializeOverride()
        {
            var sb = new StringBuilder();
            // Keys are written in the order startX, endX, startY, endY, then the stops in list
            // order. A left-to-right gradient, for example, gives startX: 0, endX: 1, startY: 0,
            // endY: 0, stops: [{...}, {...}].
            sb.Append("startX: " + this.StartX.ToString(CultureInfo.InvariantCulture) + ", endX: " + this.EndX.ToString(CultureInfo.InvariantCulture) + ", startY: " + this.StartY.ToString(CultureInfo.InvariantCulture) + ", endY: " + this.EndY.ToString(CultureInfo.InvariantCulture));
            sb.Append(", stops: [");
            for (var i = 0; i < Stops.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(Stops[i].Serialize());
            }
            sb.Append("]");

            return sb.ToString();
        }
    }

    /// <summary>
    /// One gradient stop: a colour and its offset along the gradient axis. The colour is written as
    /// null when it is unset.
    /// </summary>
    [DontObfuscate]
    public class GradientStopAppearanceData : IVisualData
    {
        public ColorData ColorValue { get; set; }

        public double Offset { get; set; }

        public string Serialize()
        {
            return "{ colorValue: " + (this.ColorValue != null ? this.ColorValue.Serialize() : "null" )
                + ", offset: " + this.Offset.ToString(CultureInfo.InvariantCulture) + " }";
        }
    }

    /// <summary>
    /// Holds the shared stroke, fill, visibility and canvas placement of one drawn shape. Stroke
    /// and fill each keep both a plain colour and an extended brush.
    /// </summary>
    [DontObfuscate]
    public class PrimitiveAppearanceData : IVisualData
    {
        public ColorData Stroke { get; set; }
        public BrushAppearanceData StrokeExtended { get; set; }

        public ColorData Fill { get; set; }
        public BrushAppearanceData FillExtended { get; set; }

        public double StrokeThickness { get; set; }
        public bool IsVisible { get; set; }
        public double Opacity { get; set; }
        public double CanvasLeft { get; set; }
        public double CanvasTop { get; set; }
        /// <summary>
        /// Serialized under the key canvasZIndex.
        /// </summary>
        public int CanvaZIndex { get; set; }
        public List<double> DashArray { get; set; }
        public int DashCap { get; set; }


        /// <summary>
        /// Subtracts the viewport origin, then divides by the viewport size. With viewport Left 100
        /// and Width 200, a CanvasLeft of 150 becomes (150 - 100) / 200 = 0.25. StrokeThickness
        /// stays in absolute units. Each call rescales the current values, so calling it twice
        /// applies the transform twice. A viewport with zero width or height gives infinite or NaN
        /// positions.
        /// </summary>
        internal void ScaleByViewport(RectData viewport)
        {
            CanvasLeft = (CanvasLeft - viewport.Left) / viewport.Width;
            CanvasTop = (CanvasTop - viewport.Top) / viewport.Height;
        }

        public string Serialize()
        {
            var sb = new StringBuilder();

            // Writes every key in a fixed order, with brushes nested or set to null. dashCap comes
            // last, with no trailing comma.
            sb.AppendLine("{");
            sb.AppendLine("stroke: " + (this.Stroke != null ? this.Stroke.Serialize() : "null") + ", ");
            sb.AppendLine("fill: " + (this.Fill != null ? this.Fill.Serialize() : "null") + ", ");
            sb.AppendLine("strokeExtended: " + (this.StrokeExtended != null ? this.StrokeExtended.Serialize() : "null") + ", ");
            sb.AppendLine("fillExtended: " + (this.FillExtended != null ? this.FillExtended.Serialize() : "null") + ", ");
            sb.AppendLine("strokeThickness: " + this.StrokeThickness.ToString(CultureInfo.InvariantCulture) + ", ");
            sb.AppendLine("isVisible: " + (this.IsVisible ? "true" : "false") + ", ");
            sb.AppendLine("opacity: " + this.Opacity.ToString(CultureInfo.InvariantCulture) + ", ");
            sb.AppendLine("canvasLeft: " + this.CanvasLeft.ToString(CultureInfo.InvariantCulture) + ", ");
            sb.AppendLine("canvasTop: " + this.CanvasTop.ToString(CultureInfo.InvariantCulture) + ", ");
            sb.AppendLine("canvasZIndex: " + this.CanvaZIndex + ", ");
            sb.AppendLine("dashArray: null, ");
            sb.AppendLine("dashCap: " + this.DashCap);
            sb.AppendLine("}");

            return sb.ToString();
        }
    }

    /// <summary>
    /// Options passed unchanged through GetPoints to every GetPointsOverride, including the
    /// geometry objects of a path.
    /// </summary>
    [DontObfuscate]
    public class GetPointsSettings
    {
        public bool IgnoreFigureStartPoint { get; set; }
    }

    /// <summary>
    /// Holds information about shapes like rect, line, path, etc.
    /// </summary>
    [DontObfuscate]
    public abstract class PrimitiveVisualData : IVisualData
    {

        /// <summary>
        /// This constructor leaves Name, Tags and Appearance null. Only the named constructor
        /// creates the empty tag list and a fresh PrimitiveAppearanceData that Serialize,
        /// ScaleByViewport and tag filtering read.
        /// </summary>
        protected PrimitiveVisualData()
        {
        }

        protected PrimitiveVisualData(string name)
        {
            this.Name = name;
            this.Tags = new ShapeTags();
            this.Appearance = new PrimitiveAppearanceData();
        }

        public PrimitiveAppearanceData Appearance { get; set; }

        public ShapeTags Tags { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// A subclass appends one list of points per figure to the outer list it is given.
        /// GetPoints supplies a fresh outer list, while PathVisualData passes the same list on to
        /// each of its geometries.
        /// </summary>
        public abstract void GetPointsOverride(List<List<PointData>> points, GetPointsSettings settings);

        /// <summary>
        /// Gets the type of the primitive.
        /// </summary>
        public abstract string Type { get; }

        /// <summary>
        /// Base scaling changes only the appearance's canvas position. Subclasses call this first,
        /// then scale their own coordinates.
        /// </summary>
        public virtual void ScaleByViewport(RectData viewport)
        {
            Appearance.ScaleByViewport(viewport);
        }

        /// <summary>
        /// Returns the data points.
        /// </summary>
        /// <param name="settings">The settings controlling how the points are collected.</param>
        public List<List<PointData>> GetPoints(GetPointsSettings settings)
        {
            // Each call builds a new outer list, but the PointData objects inside it can be the
            // shape's own instances.
            var result = new List<List<PointData>>();
            GetPointsOverride(result, settings);

            return result;
        }

        public string Serialize()
        {
            var sb = new StringBuilder();

            sb.AppendLine("{");
            sb.AppendLine("appearance: " + (Appearance != null ? Appearance.Serialize() : "null") + ", ");
            // Tags are written as double-quoted strings, then come type and name. The subclass
            // fields follow on their own line, before the closing brace.
            sb.AppendLine("tags: [");
            for (var i = 0; i < Tags.Count; i++)
            {
                if (i != 0) { sb.Append(", "); }
                sb.Append("\"" + Tags[i] + "\"");
            }
            sb.AppendLine("],");
            sb.AppendLine("type: \"" + this.Type + "\", ");
            sb.AppendLine("name: \"" + Name + "\", ");

            // Subclass keys are appended with no separator of their own, which is why name ends
            // with a comma. With an empty override, that comma is the last thing before the brace.
            sb.AppendLine(this.SerializeOverride());


            sb.AppendLine("}");

            return sb.ToString();
        }

        protected virtual string SerializeOverride()
        {
            return "";
        }
    }

    /// <summary>
    /// Holds information about a rectangle.
    /// </summary>
    [DontObfuscate]
    public class RectangleVisualData : PrimitiveVisualData
    {
        /// <summary>
        /// Public construction names the shape rect1, while the internal constructor takes its name
        /// from the caller.
        /// </summary>
        public RectangleVisualData() : base("rect1") { }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the radius x.
        /// </summary>
        /// <value>The radius x.</value>
        public double RadiusX { get; set; }

        /// <summary>
        /// Gets or sets the radius y.
        /// </summary>
        /// <value>The radius y.</value>
        public double RadiusY { get; set; }

        /// <summary>
        /// Serializes the rectangle data.
        /// </summary>
        /// <returns></returns>
        protected override string SerializeOverride()
        {
            return "width: " + this.Width.ToString(CultureInfo.InvariantCulture) + ", height: " + this.Height.ToString(CultureInfo.InvariantCulture) + ", radiusX: " + this.RadiusX.ToString(CultureInfo.InvariantCulture) + ", radiusY: " + this.RadiusY.ToString(CultureInfo.InvariantCulture);
        }


        
        /// <summary>
        /// Copies the size and corner radii from a WPF Rectangle, then passes Appearance and the
        /// rectangle to AppearanceHelper.GetShapeAppearance.
        /// </summary>
        internal RectangleVisualData(string name, Rectangle rect) : base(name)
        {
            this.Width = rect.Width;
            this.Height = rect.Height;

            this.RadiusX = rect.RadiusX;
            this.RadiusY = rect.RadiusY;

            AppearanceHelper.GetShapeAppearance(this.Appearance, rect);
        }


        public override string Type
        {
            get { return "Rectangle"; }
        }

        /// <summary>
        /// Width and Height are sizes, so they are divided but not offset. In a viewport 200 wide,
        /// a width of 50 becomes 0.25 whatever the viewport's Left. Corner radii are not scaled.
        /// </summary>
        public override void ScaleByViewport(RectData viewport)
        {
            base.ScaleByViewport(viewport);
            Width /= viewport.Width;
            Height /= viewport.Height;
        }

        /// <summary>
        /// Builds one outline of four corners from the canvas position and size. It starts at the
        /// top-left and goes clockwise in screen coordinates, where y grows downward: (L,T),
        /// (L+W,T), (L+W,T+H), (L,T+H). The first corner is not repeated at the end. After
        /// ScaleByViewport, the corners come out as viewport fractions.
        /// </summary>
        public override void GetPointsOverride(List<List<PointData>> points, GetPointsSettings settings)
        {

            var list = new List<PointData>();
            points.Add(list);
            list.Add(new PointData(Appearance.CanvasLeft, Appearance.CanvasTop));
            list.Add(new PointData(Appearance.CanvasLeft + Width, Appearance.CanvasTop));
            list.Add(new PointData(Appearance.CanvasLeft + Width, Appearance.CanvasTop + Height));
            list.Add(new PointData(Appearance.CanvasLeft, Appearance.CanvasTop + Height));

            return;
        }
    }

    /// <summary>
    /// A list of shapes tags.
    /// </summary>
    [DontObfuscate]
    public class ShapeTags : List<string>
    {
    }

    /// <summary>
    /// Holds information about a line visual.
    /// </summary>
    [DontObfuscate]
    public class LineVisualData : PrimitiveVisualData
    {
        public override string Type
        {
            get { return "Line"; }
        }

        public LineVisualData()
            : base("line1")
        {
        }

        /// <summary>
        /// Copies the two endpoints from a WPF Line. They are kept separate from the appearance's
        /// canvas position.
        /// </summary>
        internal LineVisualData(string name, Line line)
            : base(name)
        {
            this.X1 = line.X1;
            this.Y1 = line.Y1;
            this.X2 = line.X2;
            this.Y2 = line.Y2;

            AppearanceHelper.GetShapeAppearance(this.Appearance, line);
           
        }

        /// <summary>
        /// Gets or sets the X1.
        /// </summary>

        public double X1 { get; set; }

        /// <summary>
        /// Gets or sets the Y1.
        /// </summary>

        public double Y1 { get; set; }

        /// <summary>
        /// Gets or sets the X2.
        /// </summary>

        public double X2 { get; set; }

        /// <summary>
        /// Gets or sets the Y2.
        /// </summary>

        public double Y2 { get; set; }

        protected override string SerializeOverride()
        {
            return "x1: " + this.X1.ToString(CultureInfo.InvariantCulture) + ", y1: " + this.Y1.ToString(CultureInfo.InvariantCulture) + ", x2: " + this.X2.ToString(CultureInfo.InvariantCulture) + ", y2: " + this.Y2.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Both endpoints get the same offset-and-divide as the canvas position. For example, with
        /// viewport Top 50 and Height 100, a Y1 of 100 becomes 0.5.
        /// </summary>
        public override void ScaleByViewport(RectData viewport)
        {
            base.ScaleByViewport(viewport);
            X1 = (this.X1 - viewport.Left) / viewport.Width;
            Y1 = (this.Y1 - viewport.Top) / viewport.Height;
            X2 = (this.X2 - viewport.Left) / viewport.Width;
            Y2 = (this.Y2 - viewport.Top) / viewport.Height;
        }


        /// <summary>
        /// Adds one figure holding the two endpoints, X1,Y1 then X2,Y2. The canvas position is not
        /// added to them.
        /// </summary>
        public override void GetPointsOverride(List<List<PointData>> points, GetPointsSettings settings)
        {
            var list = new List<PointData>();
            points.Add(list);

            list.Add(new PointData(X1, Y1));
            list.Add(new PointData(X2, Y2));
        }

    }

    /// <summary>
    /// Holds information about a polyline visual.
    /// </summary>
    [DontObfuscate]
    public class PolyLineVisualData : PrimitiveVisualData
    {
        public override string Type
        {
            get { return "Polyline"; }
        }

        public PolyLineVisualData()
            : base("polyLine1")
        {
            this.Points = new List<PointData>();
        }

        /// <summary>
        /// Each WPF point is copied into a new PointData, so later changes to the Polyline do not
        /// reach this data.
        /// </summary>
        internal PolyLineVisualData(string name, Polyline line)
            : base(name)
        {
            this.Points = new List<PointData>();
            for (int i = 0; i < line.Points.Count; i++)
            {
                this.Points.Add(Infragistics.PointData.FromPoint(line.Points[i]));
            }
            AppearanceHelper.GetShapeAppearance(this.Appearance, line);
        }

        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        public List<PointData> Points { get; set; }

        protected override string SerializeOverride()
        {
            var sb = new StringBuilder();
            sb.AppendLine("points: [");
            for (int i = 0; i < Points.Count; i++)
            {
                if (i != 0) { sb.Append(", "); }
                // Points are written inline in the same { x, y } form that PointData.Serialize
                // produces.
                sb.Append("{ x: " + this.Points[i].X.ToString(CultureInfo.InvariantCulture) + ", y: " + this.Points[i].Y.ToString(CultureInfo.InvariantCulture) + "}");
            }
            sb.AppendLine("]");

            return sb.ToString();
        }

        /// <summary>
        /// Each point is replaced by a new PointData rather than changed in place, so point lists
        /// returned by an earlier GetPoints keep their unscaled values.
        /// </summary>
        public override void ScaleByViewport(RectData viewport)
        {
            base.ScaleByViewport(viewport);
            for (int i = 0; i < Points.Count; i++)
            {
                Points[i] = new PointData(
                    (this.Points[i].X - viewport.Left) / viewport.Width,
                    (this.Points[i].Y - viewport.Top) / viewport.Height
                    );
            }
        }


        /// <summary>
        /// Adds the stored PointData objects themselves, not copies, so changing X or Y on a
        /// returned point changes this polyline.
        /// </summary>
        public override void GetPointsOverride(List<List<PointData>> points, GetPointsSettings settings)
        {
            var list = new List<PointData>();
            points.Add(list);

            for (int i = 0; i < Points.Count; i++)
            {
                list.Add(Points[i]);
            }
        }

    }

    /// <summary>
    /// Holds information about a polygon visual.
    /// </summary>
    [DontObfuscate]
    public class PolygonVisualData : PrimitiveVisualData
    {
        public override string Type
        {
            get { return "Polygon"; }
        }

        public PolygonVisualData()
            : base("polygon1")
        {
            this.Points = new List<PointData>();
        }

        internal PolygonVisualData(string name, Polygon polygon)
            : base(name)
        {
            this.Points = new List<PointData>();

            for (int i = 0; i < polygon.Points.Count; i++)
            {
                // As with the polyline, each WPF point is copied into its own PointData.
                this.Points.Add(Infragistics.PointData.FromPoint(polygon.Points[i]));
            }

            AppearanceHelper.GetShapeAppearance(this.Appearance, polygon);
        }

        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        public List<PointData> Points { get; set; }

        protected override string SerializeOverride()
        {
            var sb = new StringBuilder();
            sb.AppendLine("points: [");
            for (int i = 0; i < Points.Count; i++)
            {
                if (i != 0) { sb.Append(", "); }
                sb.Append("{ x: " + this.Points[i].X.ToString(CultureInfo.InvariantCulture) + ", y: " + this.Points[i].Y.ToString(CultureInfo.InvariantCulture) + "}");
            }
            sb.AppendLine("]");

            return sb.ToString();
        }

        public override void ScaleByViewport(RectData viewport)
        {
            base.ScaleByViewport(viewport);
            // Applies the same per-point offset-and-divide as the polyline, replacing every point
            // with a new object.
            for (int i = 0; i < Points.Count; i++)
            {
                Points[i] = new PointData(
                    (this.Points[i].X - viewport.Left) / viewport.Width,
                    (this.Points[i].Y - viewport.Top) / viewport.Height
                    );
            }
        }


        /// <summary>
        /// The outline is returned open: the first point is not added again at the end to close the
        /// polygon.
        /// </summary>
        public override void GetPointsOverride(List<List<PointData>> points, GetPointsSettings settings)
        {
            var list = new List<PointData>();
            points.Add(list);

            for (int i = 0; i < Points.Count; i++)
            {
                list.Add(Points[i]);
            }
        }
    }

    /// <summary>
    /// Holds information about a path visual.
    /// </summary>
    [DontObfuscate]
    public class PathVisualData : PrimitiveVisualData
    {
        public override string Type
        {
            get { return "Path"; }
        }

        /// <summary>
        /// The public constructor starts with an empty geometry list. The internal constructors
        /// take their geometry list from AppearanceHelper, built from a path's Data or from a Line.
        /// </summary>
        public PathVisualData() : base("path1")
        {
            this.Data = new List<GeometryData>();
        }

        internal PathVisualData(string name, System.Windows.Shapes.Path path) : base(name)
        {
            Data = AppearanceHelper.FromGeometry(path.Data);
            AppearanceHelper.GetShapeAppearance(this.Appearance, path);
        }

        internal PathVisualData(string name, Line line) : base(name)
        {
            // Stores a Line as a path whose geometry comes from AppearanceHelper.FromLineData,
            // with appearance taken from the same line.
            Data = AppearanceHelper.FromLineData(line);
            AppearanceHelper.GetShapeAppearance(this.Appearance, line);
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        public List<GeometryData> Data { get; set; }

        protected override string SerializeOverride()
        {
            var sb = new StringBuilder();
            sb.AppendLine("data: [");
            for (int i = 0; i < Data.Count; i++)
            {
                if (i != 0) { sb.Append(", "); }
                // A null geometry is written as null, so the array keeps one entry per position.
                sb.Append(Data[i] != null ? Data[i].Serialize() : "null");
            }
            sb.AppendLine("]");

            return sb.ToString();
        }

        public override void ScaleByViewport(RectData viewport)
        {
            base.ScaleByViewport(viewport);

            // After the base scales the path's canvas position, each geometry scales its own
            // coordinates in place.
            foreach (var geo in Data)
            {
                geo.ScaleByViewport(viewport);
            }
        }


        /// <summary>
        /// No list is created here: each geometry appends its own figures to the caller's list in
        /// Data order, so one path can add several lists.
        /// </summary>
        public override void GetPointsOverride(List<List<PointData>> points, GetPointsSettings settings)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                Data[i].GetPointsOverride(points, settings);
            }
        }
    }

    /// <summary>
    /// Base for the pieces of a path's geometry. Like the brushes, it writes a type tag first and
    /// then the subclass keys from SerializeOverride.
    /// </summary>
    [DontObfuscate]
    public abstract class GeometryData : IVisualData
    {
        public abstract string Type { get; }

        public abstract void ScaleByViewport(RectData viewport);

        public abstract void GetPointsOverride(List<List<PointData>> points, GetPointsSettings settings);

        public string Serialize()
        {
            // With the empty default override, this produces { type: "X", } with a comma just
            // before the brace.
            return "{ type: \"" + Type + "\", " + SerializeOverride() + "}";
        }

        protected virtual string SerializeOverride()
        {
            return "";
        }
    }
}
