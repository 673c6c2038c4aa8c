/*
 * Reads one named value from items of any type. A plain name reads a public property or field; a
 * name in brackets, "[key]", reads through an IDictionary or a string indexer, as for dictionary
 * rows and DataRowView columns. The member found is remembered per item type, so one helper can be
 * reused for items of different types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Infragistics
{
	internal class FastReflectionHelper
	{
		private string _propertyName;
		private readonly Dictionary<Type, Func<object, object>> _getters = new Dictionary<Type, Func<object, object>>();

		public FastReflectionHelper()
		{
		}

		/// <summary>
		/// Creates a helper for the given name. The values are always read through reflection,
		/// whatever useTraditionalReflection says.
		/// </summary>
		public FastReflectionHelper(bool useTraditionalReflection, string propertyName)
		{
			PropertyName = propertyName;
		}

		/// <summary>
		/// Gets or sets the name of the value to read.
		/// </summary>
		public string PropertyName
		{
			get { return _propertyName; }
			set
			{
				_propertyName = value;
				_getters.Clear();
			}
		}

		/// <summary>
		/// Returns the named value of the item, or null when the item is null or has no such value.
		/// </summary>
		public object GetPropertyValue(object item)
		{
			if (item == null || _propertyName == null)
				return null;

			Type type = item.GetType();
			Func<object, object> getter;
			if (!_getters.TryGetValue(type, out getter))
			{
				getter = CreateGetter(type, _propertyName);
				_getters.Add(type, getter);
			}
			return getter(item);
		}

		private static Func<object, object> CreateGetter(Type type, string name)
		{
			if (name.Length > 1 && name.StartsWith("[") && name.EndsWith("]"))
			{
				string key = name.Substring(1, name.Length - 2);
				if (typeof(IDictionary).IsAssignableFrom(type))
					return item => ((IDictionary)item).Contains(key) ? ((IDictionary)item)[key] : null;

				PropertyInfo indexer = type.GetProperty("Item", null, new[] { typeof(string) });
				if (indexer != null)
					return item => indexer.GetValue(item, new object[] { key });

				return item => null;
			}

			PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (property != null && property.GetIndexParameters().Length == 0)
				return item => property.GetValue(item, null);

			FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
			if (field != null)
				return item => field.GetValue(item);

			return item => null;
		}
	}
}
