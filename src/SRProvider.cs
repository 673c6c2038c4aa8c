/*
 * Exposes a fixed set of chart display texts, such as zoom option labels, financial price field
 * names, default titles and error messages, as read-only instance properties that XAML can bind
 * to. Every getter passes one constant key to SR.GetString and returns the result unchanged.
 * Nothing is cached or stored, so each read does a fresh lookup and the class holds no state of
 * its own.
 */
using System.Windows;
using System.ComponentModel;

namespace Infragistics
{
	/// <summary> 
	/// This class supports the component infrastructure. It is not intended to be used directly from your code.
	/// </summary> 
	[Browsable(false)]
	public class SRProvider : DependencyObject
	{

		#region Constructor
		/// <summary> 
		/// This class supports the component infrastructure. It is not intended to be used directly from your code.
		/// </summary> 
		public SRProvider() { this.ToString(); }
		#endregion //Constructor

		#region Methods

		#region OPD_ScaleToFit

		/// <summary>
		/// Returns the localized "OPD_DefaultInteraction" string.
		/// </summary>
		public string OPD_DefaultInteraction
		{
			// The key string must match the resource key exactly, and the property name only
			// decides what XAML binds to. These are plain CLR properties with no change
			// notification, so a binding keeps the text it first read until the binding is
			// re-evaluated.
			get { return SR.GetString("OPD_DefaultInteraction"); }
		}

		/// <summary>
		/// Returns the localized "OPD_ScaleToFit" string.
		/// </summary>
		public string OPD_ScaleToFit
		{
			// This getter and the series viewer variant below each ask for their own key, so the
			// two texts can be localized independently.
			get { return SR.GetString("OPD_ScaleToFit"); }
		}
		#endregion // OPD_ScaleToFit
		#region OPD_ZoomTo100

		/// <summary>
		/// Returns the localized "OPD_ZoomTo100" string.
		/// </summary>
		public string OPD_ZoomTo100
		{
			get { return SR.GetString("OPD_ZoomTo100"); }
		}
		#endregion // OPD_ZoomTo100
		#region OPD_ScaleToFit_SeriesViewer
		/// <summary>
		/// Returns the localized "OPD_ScaleToFit_SeriesViewer" string.
		/// </summary>
		public string OPD_ScaleToFit_SeriesViewer
		{
			// This key is OPD_ScaleToFit with a _SeriesViewer suffix added, which keeps it a
			// separate lookup from the plain OPD_ScaleToFit key.
			get { return SR.GetString("OPD_ScaleToFit_SeriesViewer"); }
		}
		#endregion // OPD_ScaleToFit_SeriesViewer
		#region PieChart_Others

		/// <summary>
		/// Returns the localized "PieChart_Others" string.
		/// </summary>
		public string PieChart_Others
		{
			get { return SR.GetString("PieChart_Others"); }
		}
		#endregion // PieChart_Others
		#region FinancialSeries_Open

		/// <summary>
		/// Returns the localized "FinancialSeries_Open" string.
		/// </summary>
		public string FinancialSeries_Open
		{
			// Open, close, low, high and volume all follow one pattern: each maps to a key of the
			// same name prefixed with FinancialSeries_.
			get { return SR.GetString("FinancialSeries_Open"); }
		}
		#endregion // FinancialSeries_Open
		#region FinancialSeries_Close
		/// <summary>
		/// Returns the localized "FinancialSeries_Close" string.
		/// </summary>
		public string FinancialSeries_Close
		{
			get { return SR.GetString("FinancialSeries_Close"); }
		}
		#endregion // FinancialSeries_Close
		#region FinancialSeries_Low
		/// <summary>
		/// Returns the localized "FinancialSeries_Low" string.
		/// </summary>
		public string FinancialSeries_Low
		{
			get { return SR.GetString("FinancialSeries_Low"); }
		}
		#endregion // FinancialSeries_Low
		#region FinancialSeries_High
		/// <summary>
		/// Returns the localized "FinancialSeries_High" string.
		/// </summary>
		public string FinancialSeries_High
		{
			get { return SR.GetString("FinancialSeries_High"); }
		}
		#endregion // FinancialSeries_High
		#region FinancialSeries_Volume
		/// <summary>
		/// Returns the localized "FinancialSeries_Volume" string.
		/// </summary>
		public string FinancialSeries_Volume
		{
			get { return SR.GetString("FinancialSeries_Volume"); }
		}
		#endregion // FinancialSeries_Volume
		#region BubbleSeries_Radius

		/// <summary>
		/// Returns the localized "BubbleSeries_Radius" string.
		/// </summary>
		public string BubbleSeries_Radius
		{
			get { return SR.GetString("BubbleSeries_Radius"); }
		}

		#endregion // BubbleSeries_Radius
		#region DataProviderNotInitialized

		/// <summary>
		/// Returns the localized "DataProviderNotInitialized" string.
		/// </summary>
		public string DataProviderNotInitialized
		{
			// This key and the next two hold error texts rather than labels, but the getter only
			// returns the text, and raising any error is left to the caller.
			get { return SR.GetString("DataProviderNotInitialized"); }
		}
		#endregion // DataProviderNotInitialized

		#region Object_Sealed

		/// <summary>
		/// Returns the localized "Object_Sealed" string.
		/// </summary>
		public string Object_Sealed
		{
			get { return SR.GetString("Object_Sealed"); }
		}
		#endregion // Object_Sealed

		#region RangeModificationsNotSupported
		/// <summary>
		/// Returns the localized "RangeModificationsNotSupported" string.
		/// </summary>
		public string RangeModificationsNotSupported
		{
			get { return SR.GetString("RangeModificationsNotSupported"); }
		}
		#endregion // RangeModificationsNotSupported

		#region Default_Series_Title
		
		/// <summary>
		/// Returns the localized "Default_Series_Title" string.
		/// </summary>
		public string Default_Series_Title
		{
			// The text is returned as it is, without any series name or number added to it.
			get { return SR.GetString("Default_Series_Title"); }
		}
		#endregion // Default_Series_Title

		#region DataChart_InteractivityNotLoaded

		/// <summary>
		/// Returns the localized "DataChart_InteractivityNotLoaded" string.
		/// </summary>
		public string DataChart_InteractivityNotLoaded
		{
			// The three NotLoaded keys share one naming pattern: DataChart_, then the feature,
			// then NotLoaded.
			get { return SR.GetString("DataChart_InteractivityNotLoaded"); }
		}
		#endregion // DataChart_InteractivityNotLoaded

		#region DataChart_TrendLinesNotLoaded
		/// <summary>
		/// Returns the localized "DataChart_TrendLinesNotLoaded" string.
		/// </summary>
		public string DataChart_TrendLinesNotLoaded
		{
			get { return SR.GetString("DataChart_TrendLinesNotLoaded"); }
		}
		#endregion DataChart_TrendLinesNotLoaded

		#region DataChart_VisualDataNotLoaded
		/// <summary>
		/// Returns the localized "DataChart_VisualDataNotLoaded" string.
		/// </summary>
		public string DataChart_VisualDataNotLoaded
		{
			get { return SR.GetString("DataChart_VisualDataNotLoaded"); }
		}
		#endregion DataChart_VisualDataNotLoaded


		#region Trial_Version
		/// <summary>
		/// Returns the localized "TRIAL_VERSION" string.
		/// </summary>
		public string Trial_Version
		{
			// Unlike the other keys, this one is upper case while its property is mixed case, so
			// the key cannot be derived from the property name. Keep this literal as it is when
			// renaming.
			get { return SR.GetString("TRIAL_VERSION"); }
		}
		#endregion Trial_Version

		#region ScatterSeries_Value
		/// <summary>
		/// Returns the localized "ScatterSeries_Value" string.
		/// </summary>
		public string ScatterSeries_Value
		{
			// To add a new text, copy this getter with a new key, because nothing else in this
			// class lists or registers the properties.
			get { return SR.GetString("ScatterSeries_Value"); }
		}
		#endregion ScatterSeries_Value

		#endregion //Methods
	}
}
