/*
 * The base of the map tile sources: the size of the whole map image in pixels, the size of its
 * tiles, and for each tile the list of its image layer sources. A map control reads the layer
 * sources of each tile it draws through GetTileLayerSources, and hears through TileLayerInvalidated
 * when a tile's layer must be drawn anew.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Controls.Maps
{
    public abstract class MapTileSource : DependencyObject
    {
        /// <summary>
        /// Initializes a tile source for a map image of the given size, cut into tiles of the
        /// given size that overlap by tileOverlap pixels.
        /// </summary>
        protected MapTileSource(long imageWidth, long imageHeight, int tileWidth, int tileHeight, int tileOverlap)
        {
            ImageWidth = imageWidth;
            ImageHeight = imageHeight;
            TileWidth = tileWidth;
            TileHeight = tileHeight;
            TileOverlap = tileOverlap;
        }

        /// <summary>
        /// Gets or sets the width of the whole map image in pixels.
        /// </summary>
        public long ImageWidth { get; protected set; }

        /// <summary>
        /// Gets or sets the height of the whole map image in pixels.
        /// </summary>
        public long ImageHeight { get; protected set; }

        /// <summary>
        /// Gets the width of one tile in pixels.
        /// </summary>
        public int TileWidth { get; private set; }

        /// <summary>
        /// Gets the height of one tile in pixels.
        /// </summary>
        public int TileHeight { get; private set; }

        /// <summary>
        /// Gets the number of pixels by which neighbouring tiles overlap.
        /// </summary>
        public int TileOverlap { get; private set; }

        /// <summary>
        /// Occurs when a tile's layer must be drawn anew; the arguments are the tile's level, X,
        /// Y and layer.
        /// </summary>
        internal event Action<int, int, int, int> TileLayerInvalidated;

        /// <summary>
        /// Adds the image layer sources of the tile at the given level and position to the list.
        /// </summary>
        protected abstract void GetTileLayers(int tileLevel, int tilePositionX, int tilePositionY, IList<object> tileImageLayerSources);

        /// <summary>
        /// Returns the image layer sources of the tile at the given level and position.
        /// </summary>
        internal IList<object> GetTileLayerSources(int tileLevel, int tilePositionX, int tilePositionY)
        {
            List<object> sources = new List<object>();
            GetTileLayers(tileLevel, tilePositionX, tilePositionY, sources);
            return sources;
        }

        /// <summary>
        /// Tells the consumer of this tile source to drop what it drew for the given tile layer.
        /// </summary>
        protected void InvalidateTileLayer(int level, int tilePositionX, int tilePositionY, int tileLayer)
        {
            Action<int, int, int, int> handler = TileLayerInvalidated;
            if (handler != null)
                handler(level, tilePositionX, tilePositionY, tileLayer);
        }
    }
}
