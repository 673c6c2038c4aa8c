using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Controls.Maps
{
    public class Header
    {
        /// <summary>
        /// Gets or sets the type of shape of the SHP file.
        /// </summary>
        public ShapeType ShapeType { get; set; }

        /// <summary>
        /// Gets or sets the bounds of the SHP file.
        /// </summary>
        public Rect Bounds { get; set; } 

        /// <summary>
        /// Gets the minimum X Y position
        /// </summary>
        public Point XYMin
        {
            get
            {
                return new Point(Bounds.Left, Bounds.Top);
            }
        }
        /// <summary>
        /// Gets the maximum X Y position
        /// </summary>
        public Point XYMax
        {
            get
            {
                return new Point(Bounds.Right, Bounds.Bottom);
            }
        }

        /// <summary>
        /// Gets or sets a list of fields
        /// </summary>
        public List<XBaseField> dbfBaseFields = new List<XBaseField>();
    }
}
