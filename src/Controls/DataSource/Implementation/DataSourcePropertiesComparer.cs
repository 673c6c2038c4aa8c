/*
 * Orders data items by a list of property names, each with its own sort direction, for the
 * sorting, grouping and primary-key matching in LocalDataSource. The constructor resolves each
 * property's schema type and comparability once. Compare, CompareKeys and CompareToKey then differ
 * only in where the two values come from: live items, special rows, or key arrays. All three pass
 * each pair to CompareValues, which handles direction, nulls and type. The first property that
 * differs decides the result, and later properties only break ties.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;

namespace Infragistics.Controls.DataSource.Implementation
{
	/// <summary>
	/// The three public compare methods index _directions, _schemaTypes and _schemaComparables by
	/// the same position as _properties, so directions must have at least as many entries as
	/// properties.
	/// </summary>
	internal class DataSourcePropertiesComparer : IComparer<object>
	{
		/// <summary>
		/// properties may be null; that puts every compare method into a reference-identity mode.
		/// dataSource must not be null, because its ActualSchema is read here and then
		/// dereferenced.
		/// </summary>
		public DataSourcePropertiesComparer(string[] properties, ListSortDirection[] directions, bool[] comparables, IDataSource dataSource)
		{
			_properties = properties;
			if (_properties != null)
			{
				_propertiesCount = _properties.Length;
			}
			_directions = directions;
			_dataSource = dataSource;
			_schema = dataSource.ActualSchema;
			if (_properties != null)
			{
				_schemaTypes = new DataSourceSchemaPropertyType[_propertiesCount];
			}
			// comparables is indexed by schema position; it is kept here by sort-property position
			_schemaComparables = new bool[_propertiesCount];

			// If the schema lists a name twice, the later schema position overwrites the earlier
			// one in this lookup.
			Dictionary<string, int> propertyIndexLookup = new Dictionary<string, int>();
			for (int i = 0; i < _schema.PropertyNames.Length; i++)
			{
				propertyIndexLookup[_schema.PropertyNames[i]] = i;
			}

			if (_properties != null)
			{
				for (int i = 0; i < _properties.Length; i++)
				{
					if (propertyIndexLookup.ContainsKey(_properties[i]))
					{
						int schemaIndex = propertyIndexLookup[_properties[i]];
						_schemaTypes[i] = _schema.PropertyTypes[schemaIndex];
						// A property counts as comparable only when comparables is non-null,
						// covers this schema index and holds true there; any other case leaves it
						// false.
						_schemaComparables[i] = comparables != null && schemaIndex < comparables.Length && comparables[schemaIndex];
					}
					else
					{
						// A property missing from the schema is compared as an object with
						// comparable false, so CompareValues falls back to comparing the values'
						// ToString text.
						_schemaTypes[i] = DataSourceSchemaPropertyType.ObjectValue;
					}
				}
			}

		}

		private IDataSource _dataSource;

		private string[] _properties;
		private ListSortDirection[] _directions;
		private int _propertiesCount;
		IDataSourceSchema _schema;
		DataSourceSchemaPropertyType[] _schemaTypes;
		bool[] _schemaComparables;


		/// <summary>
		/// Reads each sort property from both items and returns the first non-zero result from
		/// CompareValues, or 0 when every property ties.
		/// </summary>
		public int Compare(object x, object y)
		{
			// With no properties, only reference identity is checked: 0 for the same object and -1
			// for anything else.
			if (_properties == null)
			{
				if (x == y)
				{
					return 0;
				}
				else
				{
					return -1;
				}
			}

			object xValue = null;
			object yValue = null;
			DataSourceSpecialRow currItemSpecial = null;
			DataSourceSpecialRow itemSpecial = null;

			if (x is DataSourceSpecialRow)
			{
				currItemSpecial = (DataSourceSpecialRow)x;
			}
			if (y is DataSourceSpecialRow)
			{
				itemSpecial = (DataSourceSpecialRow)y;
			}

			string currProp = null;
			bool currIsDescending = false;

			for (int i = 0; i < _propertiesCount; i++)
			{
				currProp = _properties[i];
				currIsDescending = this._directions[i] == ListSortDirection.Descending;

				// Special rows supply their own values through GetValue instead of going through
				// the data source's item accessor.
				if (currItemSpecial != null)
				{
					xValue = currItemSpecial.GetValue(currProp);
				}
				else
				{
					xValue = _dataSource.GetItemProperty(x, currProp);
				}

				if (itemSpecial != null)
				{
					yValue = itemSpecial.GetValue(currProp);
				}
				else
				{
					yValue = _dataSource.GetItemProperty(y, currProp);
				}


				int comp = CompareValues(xValue, yValue, currIsDescending, _schemaTypes[i], _schemaComparables[i]);

				if (comp != 0)
				{
					return comp;
				}
			}

			return 0;
		}
		#region CompareKeys
		/// <summary>
		/// Compares two key arrays whose entries line up with the property list, without reading
		/// any item. Both arrays must hold at least as many entries as there are properties.
		/// </summary>
		public int CompareKeys(object[] key1, object[] key2)
		{
			// With no properties, entries are compared with the object != operator, which tests
			// references, and the first mismatch gives -1. key2 must be at least as long as key1.
			if (_properties == null)
			{
				for (int i = 0; i < key1.Length; i++)
				{
					if (key1[i] != key2[i])
					{
						return -1;
					}
				}
				return 0;
			}

			object xValue = null;
			object yValue = null;
			bool currIsDescending = false;
			
			for (int i = 0, ln = _propertiesCount; i < ln; i++)
			{
				currIsDescending = this._directions[i] == ListSortDirection.Descending;

				xValue = key1[i];
				yValue = key2[i];


				int comp = CompareValues(xValue, yValue, currIsDescending, _schemaTypes[i], _schemaComparables[i]);

				if (comp != 0)
				{

					return comp;

				}
			}

			return 0;
		}
		#endregion CompareKeys
		#region CompareToKey
		/// <summary>
		/// Compares a live item against a key array, so key[i] must hold the value of property i.
		/// IndexOfKey relies on a 0 result as a match.
		/// </summary>
		public int CompareToKey(object x, object[] key)
		{
			if (_properties == null)
			{
				// With no properties, the key is taken to be the item itself, so a match needs a
				// single-entry key that refers to the same object.
				if (key.Length == 1 && x == key[0])
				{
					return 0;
				}
				else
				{
					return -1;
				}
			}

			object xValue = null;
			object yValue = null;

			string currProp = null;
			bool currIsDescending = false;

			for (int i = 0, ln = _propertiesCount; i < ln; i++)
			{
				currProp = _properties[i];
				currIsDescending = this._directions[i] == ListSortDirection.Descending;

				xValue = _dataSource.GetItemProperty(x, currProp);
				yValue = key[i];

				int comp = CompareValues(xValue, yValue, currIsDescending, _schemaTypes[i], _schemaComparables[i]);

				if (comp != 0)
				{
					return comp;
				}
			}

			return 0;
		}
		#endregion CompareToKey


		#region CompareValues
		/// <summary>
		/// Returns a negative, zero or positive result for one property after applying direction
		/// and null handling. A schema type that no case lists leaves the result at 0, so values of
		/// that type always tie.
		/// </summary>
		private int CompareValues(object xValue, object yValue, bool currIsDescending, DataSourceSchemaPropertyType schemaType, bool isComparable)
		{
			// Descending order works by swapping the operands. For example, IntValue 3 against 7
			// gives -1 ascending, but after the swap it compares 7 against 3 and gives 1.
			if (currIsDescending)
			{
				object temp = xValue;
				xValue = yValue;
				yValue = temp;
			}
			int comp = 0;
			switch (schemaType)
			{
				case DataSourceSchemaPropertyType.BooleanValue:
					xValue = (xValue == null) ? false : xValue;
					yValue = (yValue == null) ? false : yValue;
					comp = ((bool)xValue).CompareTo((bool)yValue);
					break;

				case DataSourceSchemaPropertyType.DateTimeValue:
					// A null value becomes the type's minimum, so nulls sort first ascending and
					// last descending. For example, a null against 5 gives -1, or 1 when
					// descending.
					xValue = (xValue == null) ? DateTime.MinValue : xValue;
					yValue = (yValue == null) ? DateTime.MinValue : yValue;
					comp = DateTime.Compare((DateTime)xValue, (DateTime)yValue);
					break;
				case DataSourceSchemaPropertyType.DateTimeOffsetValue:
					xValue = (xValue == null) ? DateTimeOffset.MinValue : xValue;
					yValue = (yValue == null) ? DateTimeOffset.MinValue : yValue;
					comp = DateTimeOffset.Compare((DateTimeOffset)xValue, (DateTimeOffset)yValue);
					break;

				case DataSourceSchemaPropertyType.DoubleValue:
					xValue = (xValue == null) ? double.MinValue : xValue;
					yValue = (yValue == null) ? double.MinValue : yValue;
					comp = ((double)xValue).CompareTo((double)yValue);
					break;

				case DataSourceSchemaPropertyType.ByteValue:
					// Byte nulls become 0, so a null and a stored zero compare as equal.
					xValue = (xValue == null) ? (byte)(0) : xValue;
					yValue = (yValue == null) ? (byte)(0) : yValue;
					comp = ((byte)xValue).CompareTo((byte)yValue);
					break;

				case DataSourceSchemaPropertyType.DecimalValue:
					xValue = (xValue == null) ? decimal.MinValue : xValue;
					yValue = (yValue == null) ? decimal.MinValue : yValue;
					comp = ((decimal)xValue).CompareTo((decimal)yValue);
					break;

				case DataSourceSchemaPropertyType.SingleValue:
					xValue = (xValue == null) ? float.MinValue : xValue;
					yValue = (yValue == null) ? float.MinValue : yValue;
					comp = ((float)xValue).CompareTo((float)yValue);
					break;

				case DataSourceSchemaPropertyType.IntValue:
					xValue = (xValue == null) ? int.MinValue : xValue;
					yValue = (yValue == null) ? int.MinValue : yValue;
					comp = ((int)xValue).CompareTo((int)yValue);
					break;

				case DataSourceSchemaPropertyType.LongValue:
					xValue = (xValue == null) ? long.MinValue : xValue;
					yValue = (yValue == null) ? long.MinValue : yValue;
					comp = ((long)xValue).CompareTo((long)yValue);
					break;

				case DataSourceSchemaPropertyType.ObjectValue:
					// A comparable non-null x delegates to its own CompareTo, even when y is null.
					// A null x sorts before any non-null y, and two nulls tie.
					if (isComparable)
					{
						IComparable ixValue = (IComparable)xValue;
						IComparable iyValue = (IComparable)yValue;

						if (ixValue != null)
						{
							comp = ixValue.CompareTo(iyValue);
						}
						else if (iyValue != null)
						{
							comp = -1;
						}
						else
						{
							comp = 0;
						}

					}
					else
					{
						// Values that are not comparable are compared by their ToString text, with
						// null treated as an empty string; string.Compare here uses the current
						// culture.
						xValue = (xValue == null) ? "" : xValue;
						yValue = (yValue == null) ? "" : yValue;
						comp = string.Compare(xValue.ToString(), yValue.ToString());
					}
					break;

				case DataSourceSchemaPropertyType.ShortValue:
					xValue = (xValue == null) ? short.MinValue : xValue;
					yValue = (yValue == null) ? short.MinValue : yValue;
					comp = ((short)xValue).CompareTo((short)yValue);
					break;

				case DataSourceSchemaPropertyType.StringValue:
					xValue = (xValue == null) ? "" : xValue;
					yValue = (yValue == null) ? "" : yValue;
					comp = string.Compare((string)xValue, (string)yValue);
					break;
			}

			return comp;

		}
		#endregion CompareValues
	}
}
