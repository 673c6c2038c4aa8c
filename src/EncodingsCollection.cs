/*
 * Observable list of IEncoding items; adds and removes raise collection-change notifications.
 */
using System.Collections.ObjectModel;


namespace Infragistics
{
    public class EncodingsCollection: ObservableCollection<IEncoding>
    {
        public EncodingsCollection()
            : base()
        {
        }
    }
}
