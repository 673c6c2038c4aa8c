/*
 * Holds a path shape as an ordered list of figures and passes each operation down to them.
 * Serialization writes a figures array built from each figure's text. Viewport scaling rescales
 * every figure in place, and point extraction lets each figure append its own point list. The
 * class keeps no coordinates of its own; all of its state lives in the figures.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System;

namespace Infragistics
{
    /// <summary>
    /// Represents a PathGeometry. Also see docs for Silverlight Path Geometry
    /// </summary>  
	[System.Runtime.CompilerServices.DontObfuscate]
    public class PathGeometryData : GeometryData
    {
        /// <summary>
        /// Instantiates a PathGeometry.
        /// </summary>
        public PathGeometryData()
            : base()
        {
            // Starts with an empty, non-null list, so the loops below run zero times on a new path
            // instead of failing; an empty path serializes as an empty figures array.
            Figures = new List<PathFigureData>();
        }

        /// <summary>
        /// Returns the type of this geometry, specificially returns "Path".
        /// </summary>
        public override string Type
        {
            get { return "Path"; }
        }

        /// <summary>
        /// Returns the figures that comprise this path.
        /// </summary>
        public List<PathFigureData> Figures { get; set; }

        /// <summary>
        /// Allow subclasess to specialize their serialization.
        /// </summary>
        protected override string SerializeOverride()
        {
            StringBuilder sb = new StringBuilder();

            //bound to an array of figures, and we need to separate them by commas
            sb.AppendLine("figures: [");
            for (int i = 0; i < this.Figures.Count; i++)
            {
                // A comma goes before every element but the first, so two figures give "figures:
                // [", then "{..}, {..}", then "]" with no trailing comma.
                if (i != 0)
                {
                    sb.Append(", ");
                }
                sb.Append(Figures[i].Serialize());
            }
            sb.AppendLine("]");

            return sb.ToString();
        }

        /// <summary>
        /// Recursively scales all points by a given rectangle's size and position.
        /// IE newPoint = (oldPoint - Left) / Width
        /// The intent is to take a viewport and return scale data based on where it is within the viewport.
        /// </summary>
        public override void ScaleByViewport(RectData viewport)
        {
            //scale every figure
            foreach (PathFigureData figure in Figures)
            {
                // Each figure is changed in place, so calling this twice applies the viewport
                // transform twice.
                figure.ScaleByViewport(viewport);
            }
        }

		/// <summary>
		/// Allows subclasses to populate the list of points that explicitly define this geometry.
		/// </summary>
        public override void GetPointsOverride(List<List<PointData>> points, GetPointsSettings settings)
        {
            for (int i = 0; i < this.Figures.Count; i++)
            {
                // Each figure adds its own inner list to points, so a path of three figures adds
                // three lists in figure order.
                Figures[i].GetPointsOverride(points, settings);
            }
        }
    }
}
