/*
 * Groups, as internal constants, the assembly names of the related chart, grid, map, gauge,
 * barcode and menu libraries, together with this assembly's own name, product and description
 * strings. Because they are const, the values are fixed when the code is compiled and can be used
 * inside attribute arguments.
 */
using System.Resources;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics
{
	internal class AssemblyRef
	{
		private const string Preview = "";

        /// <summary>
        /// Each name carries the same version suffix as this assembly's own name, so the set is
        /// meant to change together.
        /// </summary>
        internal const string XamDataChartAssemblyName = "LordeDex.Controls.Charts.XamDataChart.v17.2";
		
        internal const string XGridAssemblyName = "LordeDex.Controls.Grids.XGrid.v17.2";

        internal const string XamNetworkNodeAssemblyName = "LordeDex.Controls.Maps.XamNetworkNode.v17.2";

		internal const string XamOrgChartAssemblyName = "LordeDex.Controls.Maps.XamOrgChart.v17.2";

		internal const string XamDiagramAssemblyName = "LordeDex.Controls.Charts.XamDiagram.v17.2";

		internal const string XamSurfaceChartAssemblyName = "LordeDex.Controls.Charts.XamSurfaceChart3D.v17.2";

		internal const string XamBarcodeAssemblyName = "LordeDex.Controls.Barcodes.v17.2";

		internal const string XamGeographicMapAssemblyName = "LordeDex.Controls.Maps.XamGeographicMap.v17.2";

		internal const string XamGaugesAssemblyName = "LordeDex.Controls.Gauges.v17.2";

        internal const string XamSparklineAssemblyName = "LordeDex.Controls.Charts.XamSparkline.v17.2";
		
		internal const string XamRadialMenuAssemblyName = "LordeDex.Controls.Menus.XamRadialMenu.v17.2";

		/// <summary>
		/// Base text for this assembly's description metadata; the product and description
		/// constants follow.
		/// </summary>
		internal const string AssemblyName = "LordeDex.DataVisualization.v17.2";
		internal const string AssemblyProduct = "Infragistics Ultimate";
		internal const string AssemblyDescriptionBase = "DataVisualization Shared Library for WPF";
	}
}
