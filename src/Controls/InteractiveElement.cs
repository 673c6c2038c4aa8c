using System.Windows;

namespace Infragistics.Controls
{
    /// <summary>
    /// Something an interactive control can hit-test.
    /// </summary>
    public abstract class InteractiveElement
    {
        /// <summary>
        /// Gets the control that holds this element.
        /// </summary>
        public InteractiveControl View { get; internal set; }

        /// <summary>
        /// Returns whether the point, in document coordinates, lies on this element.
        /// </summary>
        public abstract bool Contains(Point point);
    }
}
