/*
 * Treats two tiles as equal when X, Y and Z all match, whatever else differs between them.
 */
using System.Collections.Generic;

namespace Infragistics.Controls.Maps
{
    internal class TilePositionComparer : IEqualityComparer<Tile>
    {
        #region IEqualityComparer<Tile> Members

        public bool Equals(Tile x, Tile y)
        {
            return (x.X == y.X && x.Y == y.Y && x.Z == y.Z);
        }

        public int GetHashCode(Tile obj)
        {
            // Folds X, Y and Z into one hash; for 1, 2, 3 this gives ((713+1)*31+2)*31+3 = 686219.
            return ((23 * 31 + obj.X) * 31 + obj.Y) * 31 + obj.Z;
        }

        #endregion
    }
}
