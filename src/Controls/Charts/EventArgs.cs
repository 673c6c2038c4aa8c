using System;

namespace Infragistics.Controls.Charts
{
	/// <summary>
	/// Event arguments for a property update.
	/// </summary>
	public class PropertyUpdatedEventArgs : EventArgs
	{
	}

	/// <summary>
	/// Event arguments for the status of a triangulation.
	/// </summary>
	public class TriangulationStatusEventArgs : EventArgs
	{
	}
}
