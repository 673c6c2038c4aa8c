/*
 * Holds resize state for one pointer: its id, first and previous points, target thumb node, and
 * left and top flags.
 */
using System.Windows;

namespace Infragistics.Controls
{
    internal class ResizePoint
    {
        public uint PointerId { get; set; }
        public System.Windows.Point PreviousPoint { get; set; }
        public ThumbNode Thumb { get; set; }
        public System.Windows.Point FirstPoint { get; set; }
        public bool IsLeft { get; set; }
        public bool IsTop { get; set; }
    }
}
