/*
 * Shared random helpers built on one System.Random, giving integer picks, float picks and a random
 * facing.
 */
using GirlsEden.GUI;

namespace GirlsEden
{
    static class Randomizer
    {
        static System.Random rand = new System.Random();

        internal static int GetRandom(int max)
        {
            // Returns a value from 0 to max - 1.
            return rand.Next(max);
        }

        internal static int GetRandom(int min, int max)
        {
            return rand.Next(min, max);
        }

        internal static float GetRandom(float max)
        {
            return (float)(rand.NextDouble() * max);
        }


        internal static Direction GetDirection
        {
            get
            {
                // Next(2) gives 0 or 1, so Left and Right each come up half the time.
                if (GetRandom(2) != 0)
                {
                    return Direction.Left;
                }
                else
                {
                    return Direction.Right;
                }
            }
        }
    }
}
