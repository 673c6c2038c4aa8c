/*
 * Builds the tile image address for each requested map tile from four settings: server address,
 * public flag, level of detail and user token. GetTileLayers checks these settings and formats
 * "<server>/tile/<level>/<row>/<column>", adding "?token=" for non-public maps, then adds one Uri
 * to the caller's list. It adds nothing when a check fails. OnPropertyChanged calls
 * InvalidateTileLayer when the address, token or public flag changes. When LevelOfDetail changes,
 * it resizes ImageWidth and ImageHeight from the tile size instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Controls.Maps
{
    public class ArcGISOnlineTileSource : MapTileSource
    {
        /// <summary>
        /// Identifies the MapServerUri dependency property.
        /// </summary>
        public static readonly DependencyProperty MapServerUriProperty =
            DependencyProperty.Register("MapServerUri", typeof(string), typeof(ArcGISOnlineTileSource),
                new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the IsPublic dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMapPublicProperty =
            DependencyProperty.Register("IsMapPublic", typeof(bool), typeof(ArcGISOnlineTileSource),
                new PropertyMetadata(true, OnPropertyChanged));

        /// <summary>
        /// Identifies the LevelOfDetail dependency property.
        /// </summary>
        public static readonly DependencyProperty LevelOfDetailProperty =
            DependencyProperty.Register("LevelOfDetail", typeof(int), typeof(ArcGISOnlineTileSource),
                new PropertyMetadata(-1, OnPropertyChanged));

        /// <summary>
        /// Identifies the UserToken dependency property.
        /// </summary>
        public static readonly DependencyProperty UserTokenProperty =
            DependencyProperty.Register("UserToken", typeof(string), typeof(ArcGISOnlineTileSource),
                new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Initializes a new instance of the <see cref="ArcGISOnlineTileSource"/> class.
        /// </summary>
        public ArcGISOnlineTileSource()
            : base(2097152, 2097152, 256, 256, 0)
        {
        }

        /// <summary>
        /// Gets or sets the MapServerUri.
        /// </summary>
        public string MapServerUri
        {
            get { return (string)GetValue(MapServerUriProperty); }
            set { SetValue(MapServerUriProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the map is public.
        /// </summary>
        public bool IsMapPublic
        {
            get { return (bool)GetValue(IsMapPublicProperty); }
            set { SetValue(IsMapPublicProperty, value); }
        }

        /// <summary>
        /// Gets or sets the LevelOfDetail.
        /// </summary>
        public int LevelOfDetail
        {
            get { return (int)GetValue(LevelOfDetailProperty); }
            set { SetValue(LevelOfDetailProperty, value); }
        }

        /// <summary>
        /// Gets or sets the UserToken.
        /// </summary>
        public string UserToken
        {
            get { return (string)GetValue(UserTokenProperty); }
            set { SetValue(UserTokenProperty, value); }
        }

        /// <summary>
        /// Gets the tile layers.
        /// </summary>
        /// <param name="tileLevel">The tile level.</param>
        /// <param name="tilePositionX">The tile position X.</param>
        /// <param name="tilePositionY">The tile position Y.</param>
        /// <param name="tileImageLayerSources">The layer sources.</param>
        protected override void GetTileLayers(int tileLevel, int tilePositionX, int tilePositionY,
                            IList<object> tileImageLayerSources)
        {
            // Placeholder order is {0} server level, {1} tile Y (row), {2} tile X (column); {3} is
            // appended only for private maps.
            string tileUrlFormatString = MapServerUri + "/tile/{0}/{1}/{2}";
            string token = "";
            // LevelOfDetail defaults to -1, so no tile is produced until it is set to 1 or more
            // and an absolute, well-formed server address is given.
            if (string.IsNullOrEmpty(this.MapServerUri) ||
                this.LevelOfDetail < 1 ||
                !Uri.IsWellFormedUriString(MapServerUri, UriKind.Absolute))
            {
                return ;
            }
         
            // A private map with no token yields no tile at all rather than an unauthenticated
            // request.
            if (!this.IsMapPublic)
            {
                if (!string.IsNullOrEmpty(this.UserToken))
                {
                    // For public maps the empty token is still passed to string.Format, but with
                    // no {3} in the format it is ignored.
                    tileUrlFormatString += "?token={3}";
                    token = this.UserToken.Trim();
                }
                else
                {
                    return ;
                }
            }

            // Map tile levels are shifted down by 8 before use, e.g. tileLevel 10 requests server
            // level 2; tileLevel 8 or below gives 0 or less and adds nothing.
            var levelOfDetail = tileLevel - 8;
            if (levelOfDetail > 0)
            {
                // Example: level 2, X 3, Y 5 gives "<server>/tile/2/5/3", plus "?token=<token>"
                // when private.
                string finalUrl = string.Format(
                    tileUrlFormatString, 
                    levelOfDetail,
                    tilePositionY,
                    tilePositionX,
                    token);

                tileImageLayerSources.Add(new Uri(finalUrl));         
            }
        }

        /// <summary>
        /// Shared change callback for all four dependency properties, dispatching on which property
        /// changed.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ArcGISOnlineTileSource source = (ArcGISOnlineTileSource)d;

            if(e.Property == MapServerUriProperty)
            {
                source.MapServerUri = e.NewValue as string;
                // Tiles built with the old address must be requested again, so the tile layer is
                // invalidated.
                source.InvalidateTileLayer(0,0,0,0);
            }

            if (e.Property == UserTokenProperty)
            {
                source.UserToken = e.NewValue as string;
                source.InvalidateTileLayer(0, 0, 0, 0);
            }

            if (e.Property == LevelOfDetailProperty)
            {
                // Size doubles per level: LevelOfDetail 3 with 256-pixel tiles gives 2^2 × 256 =
                // 1024; this branch resizes but does not invalidate tiles.
                source.ImageWidth = (long)(Math.Pow(2, source.LevelOfDetail -1) * source.TileWidth);
                source.ImageHeight = (long)(Math.Pow(2, source.LevelOfDetail -1) * source.TileHeight);
            }

            if (e.Property == IsMapPublicProperty)
            {
                // Flipping the flag changes whether a token is appended or tiles are skipped, so
                // existing tiles are invalidated.
                source.InvalidateTileLayer(0,0,0,0);
            }
        }
    }
}
