namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// The position of a map tile: its column X, row Y and zoom level Z.
    /// </summary>
    public class Tile
    {
        public int X { get; set; }

        public int Y { get; set; }

        public int Z { get; set; }
    }
}
