/*
 * Marker attributes that tag types and members for the tools that publish this library to other
 * platforms. They carry no behaviour of their own.
 */
using System;

namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Every attribute here has the same usage: it may be put on any target, it may be repeated on
	/// one target, and derived classes and overriding members do not inherit it, so each type or
	/// member that needs the mark must carry it itself.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class DontObfuscateAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class DontHideAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class TSWidgetAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class XamWidgetAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class WFWidgetAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class WidgetAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class WidgetModuleAttribute : Attribute
	{
		/// <summary>
		/// The name argument is not stored, so code that wants it must read the attribute's
		/// metadata, such as the constructor arguments in CustomAttributeData, because an instance
		/// carries nothing.
		/// </summary>
		public WidgetModuleAttribute(string name) { }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class SuppressWidgetMemberAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class JAVASuppressWidgetMemberAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class WFSuppressWidgetMemberAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class TSSuppressWidgetMemberAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class TSIgnoreAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class ClientNameAttribute : Attribute
	{
		/// <summary>
		/// As with WidgetModuleAttribute, the name is dropped at construction and can be read only
		/// from the attribute's metadata.
		/// </summary>
		public ClientNameAttribute(string name) { }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class JAVAClientNameAttribute : Attribute
	{
		public JAVAClientNameAttribute(string name) { }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class JSClientNameAttribute : Attribute
	{
		public JSClientNameAttribute(string name) { }
	}
}

namespace Infragistics
{
	/// <summary>
	/// These two marks are declared in Infragistics rather than System.Runtime.CompilerServices, so
	/// code that applies them needs that namespace in scope.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class TypeScriptIgnoreAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
	internal sealed class TypeScriptImportAttribute : Attribute
	{
		/// <summary>
		/// This is set as a named argument, as in [TypeScriptImport(TypeScriptType = ...)], and it
		/// is the only value in this file that an attribute instance keeps.
		/// </summary>
		public string TypeScriptType { get; set; }
	}
}
