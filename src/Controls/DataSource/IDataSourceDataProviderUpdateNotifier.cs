namespace Infragistics.Controls.DataSource
{
	/// <summary>
	/// Receives the index-level changes of a data provider's items.
	/// </summary>
	public interface IDataSourceDataProviderUpdateNotifier : ISupportsDataChangeNotifications
	{
	}
}
