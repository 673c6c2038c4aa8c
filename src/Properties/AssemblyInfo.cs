using System.Reflection;
using System.Runtime.CompilerServices;
using Infragistics;

[assembly: AssemblyTitle(AssemblyRef.AssemblyName)]
[assembly: AssemblyProduct(AssemblyRef.AssemblyProduct)]
[assembly: AssemblyDescription(AssemblyRef.AssemblyDescriptionBase)]

[assembly: InternalsVisibleTo(AssemblyRef.XamDataChartAssemblyName)]
[assembly: InternalsVisibleTo(AssemblyRef.XGridAssemblyName)]
[assembly: InternalsVisibleTo(AssemblyRef.XamNetworkNodeAssemblyName)]
[assembly: InternalsVisibleTo(AssemblyRef.XamOrgChartAssemblyName)]
[assembly: InternalsVisibleTo(AssemblyRef.XamDiagramAssemblyName)]
[assembly: InternalsVisibleTo(AssemblyRef.XamSurfaceChartAssemblyName)]
[assembly: InternalsVisibleTo(AssemblyRef.XamBarcodeAssemblyName)]
[assembly: InternalsVisibleTo(AssemblyRef.XamGeographicMapAssemblyName)]
[assembly: InternalsVisibleTo(AssemblyRef.XamGaugesAssemblyName)]
[assembly: InternalsVisibleTo(AssemblyRef.XamSparklineAssemblyName)]
[assembly: InternalsVisibleTo(AssemblyRef.XamRadialMenuAssemblyName)]
[assembly: InternalsVisibleTo("DataVisualization.Tests")]
