using System.Collections.Generic;

namespace Infragistics
{
	internal interface IFastItemColumnInternal
	{
		bool Reset();
		bool InsertRange(int position, int count);
		bool RemoveRange(int position, int count);
		bool ReplaceRange(int position, int count);
		string PropertyName { get; }
	}

	/// <summary>
	/// Exposes the name of the property a fast item column reads its values from.
	/// </summary>
	public interface IFastItemColumnPropertyName
	{
		string PropertyName { get; }
	}

	/// <summary>
	/// A column of values read from the items of a fast items source.
	/// </summary>
	public interface IFastItemColumn<T> : IList<T>, IFastItemColumnPropertyName
	{
		T Minimum { get; }
		T Maximum { get; }
		bool MayContainUnknowns { get; }
	}
}
