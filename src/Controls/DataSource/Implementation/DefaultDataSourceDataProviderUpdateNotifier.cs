/*
 * Adapter that a data source installs on its provider: each change the provider reports goes
 * straight to the owning BaseDataSource's matching On method, which updates ActualCount and
 * rebroadcasts to that source's own UpdateNotifier.
 */
namespace Infragistics.Controls.DataSource.Implementation
{
	internal class DefaultDataSourceDataProviderUpdateNotifier : IDataSourceDataProviderUpdateNotifier, ISupportsDataChangeNotifications
	{
		private BaseDataSource _owner;

		public DefaultDataSourceDataProviderUpdateNotifier(BaseDataSource owner)
		{
			this._owner = owner;
		}

		#region IBaseDataProviderUpdateRequester Members

		public void NotifySetItem(int index, object oldItem, object newItem)
		{
			this._owner.OnSetItem(index, oldItem, newItem);
		}

		public void NotifyClearItems()
		{
			this._owner.OnClearItems();
		}

		public void NotifyInsertItem(int index, object newItem)
		{
			this._owner.OnInsertItem(index, newItem);
		}

		public void NotifyRemoveItem(int index, object oldItem)
		{
			this._owner.OnRemoveItem(index, oldItem);
		}
		#endregion
	}
}
