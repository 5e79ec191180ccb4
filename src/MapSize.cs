/*
 * Holds a width and height in map pixels, along with how many whole masses each spans.
 */
using GirlsEden.State;

namespace GirlsEden
{
    struct MapSize
    {
        internal float Width { get; set; }

        internal float Height { get; set; }

        /// <summary>
        /// Truncates first and then divides, so a width of 70 with a mass width of 32 gives 2.
        /// </summary>
        internal int MassWidth { get { return (int)Width / ActionPart.MapMassWidth; } }

        internal int MassHeight { get { return (int)Height / ActionPart.MapMassHeight; } }

        internal MapSize(float width, float height)
        {
            Width = width;
            Height = height;
        }
    }
}
