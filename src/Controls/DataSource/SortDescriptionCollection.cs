using System.ComponentModel;
using System.Runtime.CompilerServices;
namespace Infragistics.Controls.DataSource
{
 /// <summary>
 /// Represents a collection of data sort descriptions.
 /// </summary>
    [TSIgnore]
    [XamWidget]
    [global::System.Runtime.CompilerServices.DontHideAttribute]
    public class SortDescriptionCollection : SyncableObservableCollection<SortDescription>
    {
        /// <summary>
        /// Creates a new SortDescriptionCollection instance
        /// </summary>
        public SortDescriptionCollection()
        {
        }
    }
}
