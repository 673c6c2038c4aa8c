/*
 * A DependencyObject that raises PropertyChanged for its plain CLR properties.
 */
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Collections
{
    /// <summary>
    /// Base class for dependency objects that notify of changes to their properties.
    /// </summary>
    public abstract class DependencyObjectNotifier : DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
