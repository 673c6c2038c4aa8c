using System;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// Event arguments for a request of a tile's image URI.
    /// </summary>
    public class GetTileImageUriArgs : EventArgs
    {
    }
}
