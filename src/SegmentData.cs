/*
 * Sets the contract every path segment type meets: a type tag, text output, in-place viewport
 * scaling, and appending its points to a figure's point list. Serialize writes the braces and the
 * type entry itself and asks subclasses only for their own fields.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Infragistics
{
    /// <summary>
    /// Abstract base class for a segment within a path. 
    /// </summary>
	[System.Runtime.CompilerServices.DontObfuscate]
    public abstract class SegmentData : IVisualData
    {
        /// <summary>
        /// Abstract, returns the type of segment. (for example, "Line")
        /// </summary>
        public abstract string Type { get; }

        #region IVisualData Members

        /// <summary>
        /// Serializes this renderable to a string used by VisualModelData to provide rendering instructions to JavaScriptEnginer
        /// </summary>
        public string Serialize()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("{");
            // For a line segment the result is "{", then "type: "Line", ", then the subclass's
            // field text, then "}", each on its own line.
            sb.AppendLine("type: \"" + Type + "\", ");
            sb.AppendLine(SerializeOverride());
            sb.AppendLine("}");

            return sb.ToString();
        }

        /// <summary>
        /// Allow subclasess to specialize their serialization.
        /// </summary>
        protected virtual string SerializeOverride()
        {
            // Because this returns an empty string, a subclass that does not override it writes a
            // segment that holds only its type.
            return "";
        }
        #endregion

        /// <summary>
        /// Recursively scales all points by a given rectangle's size and position.
        /// IE newPoint = (oldPoint - Left) / Width
        /// The intent is to take a viewport and return scale data based on where it is within the viewport.
        /// </summary>
        public abstract void ScaleByViewport(RectData viewport);

        /// <summary>
        /// Extensibility hook to allow subclasses to provide points that explicitly define their own geometry.
        /// </summary>
        public abstract void GetPointsOverride(List<PointData> current, GetPointsSettings settings);
    }
}
