/*
 * Holds a map position in pixels, along with the mass cell index it falls in.
 */
using GirlsEden.State;

namespace GirlsEden
{
    struct MapPoint
    {
        internal float X { get; set; }

        internal float Y { get; set; }

        /// <summary>
        /// X is truncated before the integer division; for example, X 70.9 with a mass width of 32
        /// gives 70 / 32 = 2.
        /// </summary>
        internal int MassX { get { return (int)X / ActionPart.MapMassWidth; } }

        internal int MassY { get { return (int)Y / ActionPart.MapMassHeight; } }

        internal MapPoint(float x, float y)
        {
            X = x;
            Y = y;
        }

        internal MapPoint Offset(MapPoint other)
        {
            // Returns this point minus other.
            return new MapPoint(X - other.X, Y - other.Y);
        }
    }
}
