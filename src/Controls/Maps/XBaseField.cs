using System;

namespace Infragistics.Controls.Maps
{
    public class XBaseField
    {
        /// <summary>
        /// Gets or sets the name of the field
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets the type of the field
        /// </summary>
        public XBaseDataType Type;

        /// <summary>
        /// Gets or sets the length of the field
        /// </summary>
        public byte Length;
    }
}
