/*
 * Forwards each change the rearranged view reports to the matching OnView method of the owning
 * LocalDataSource.
 */
namespace Infragistics.Controls.DataSource.Implementation
{
	internal class LocalDataSourceViewUpdateNotifier : ISupportsDataChangeNotifications
	{
		private LocalDataSource _owner;

		/// <summary>
		/// One notifier is created per source and reused each time the source builds a new view.
		/// </summary>
		public LocalDataSourceViewUpdateNotifier(LocalDataSource owner)
		{
			_owner = owner;
		}


		public void NotifyClearItems()
		{
			_owner.OnViewClearItems(); 
		}

		public void NotifyInsertItem(int index, object newItem)
		{
			this._owner.OnViewInsertItem(index,  newItem); 
		}

		public void NotifyRemoveItem(int index, object oldItem)
		{
			this._owner.OnViewRemoveItem(index, oldItem); 
		}

		public void NotifySetItem(int index,  object oldItem, object newItem)
		{
			this._owner.OnViewSetItem(index, oldItem, newItem); 
		}
	}
}
