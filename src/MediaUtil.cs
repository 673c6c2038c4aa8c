/*
 * Deep copies of WPF geometries, brushes and transforms, for duplicating shapes. A null source
 * gives null; the copying itself is Freezable.Clone.
 */
using System.Windows.Media;

namespace Infragistics
{
    internal static class GeometryUtil
    {
        /// <summary>
        /// Returns a deep copy of the geometry, or null for null.
        /// </summary>
        public static Geometry Duplicate(Geometry geometry)
        {
            return geometry == null ? null : geometry.Clone();
        }
    }

    internal static class BrushUtil
    {
        /// <summary>
        /// Returns a deep copy of the brush, or null for null.
        /// </summary>
        public static Brush Duplicate(Brush brush)
        {
            return brush == null ? null : brush.Clone();
        }
    }

    internal static class TransformUtil
    {
        /// <summary>
        /// Returns a deep copy of the transform, or null for null.
        /// </summary>
        public static Transform Duplicate(Transform transform)
        {
            return transform == null ? null : transform.Clone();
        }
    }
}
