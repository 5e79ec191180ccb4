/*
 * Blood effects are kept in two fixed pools of reusable objects, each used as a ring buffer.
 * Insert writes into the slot at the static cursor, advances the cursor and wraps it to zero, so
 * the newest effects overwrite the oldest. BloodBig holds ten splats that stay in place. BloodDot
 * holds fifty particles that each Render call moves under gravity. Init sends every object off
 * screen and rewinds the cursor; GameData calls it at stage and floor start.
 */
using GirlsEden.GUI;
using GirlsEden.Resource;
using SharpDX.Mathematics.Interop;

namespace GirlsEden.State
{
    sealed class BloodBig
    {
        private static BloodBig[] Create()
        {
            BloodBig[] ary = new BloodBig[10];
            for (int i = 0; i < ary.Length; i++) { ary[i] = new BloodBig(); }
            return ary;
        }

        private BloodBig() { }

        public float X { get; set; }
        public float Y { get; set; }

        /// <summary>
        /// Ary is built once when the type is first used; with 10 slots, the 11th Insert overwrites
        /// slot 0.
        /// </summary>
        public static BloodBig[] Ary = Create();
        /// <summary>
        /// Index of the next slot Insert writes, kept in the range 0 to Ary.Length - 1.
        /// </summary>
        private static int select = 0;

        public static void Init()
        {
            select = 0;
            foreach (var item in Ary)
            {
                // Parking at -50 keeps unused splats out of view without needing an active flag.
                item.X = -50;
                item.Y = -50;
            }
        }

        public void Render(DisplayRenderer dr)
        {
            dr.DrawImage(BitmapResource.Blood, Direction.Right, X, Y, 0, 0);
        }

        public static void Insert(MapPoint center)
        {
            // Shifts the splat 10 up and left of the hit point, so a center of (100, 200) stores
            // (90, 190).
            const int half = 10;
            Ary[select].X = center.X - half;
            Ary[select].Y = center.Y - half;
            select++;
            if (Ary.Length == select) { select = 0; }
        }
    }

    sealed class BloodDot
    {
        private static BloodDot[] Create()
        {
            BloodDot[] ary = new BloodDot[50];
            for (int i = 0; i < ary.Length; i++) { ary[i] = new BloodDot(); }
            return ary;
        }

        private BloodDot() { }

        public bool IsMove { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float MoveX { get; set; }
        public float MoveY { get; set; }

        public static BloodDot[] Ary = Create();
        private static int select = 0;

        public static void Init()
        {
            select = 0;
            foreach (var item in Ary)
            {
                item.IsMove = false;
                item.X = -50;
                item.Y = -50;
                item.MoveX = 0;
                item.MoveY = 0;
            }
        }

        public void Render(DisplayRenderer dr)
        {
            // The dot is drawn before it moves, so each frame shows the position from the previous
            // step.
            dr.FillRectangle(X, Y, 6, 6, new RawColor4(1, 0, 0, 1));
            if (IsMove)
            {
                X += MoveX;
                Y += MoveY;
                // Adding 1 to MoveY each frame acts as gravity; a dot starting at MoveY -12 rises
                // for 12 frames, then falls.
                MoveY++;
            }
            // Once it falls 10 below the map, the dot stops moving and stays out of view until
            // reused.
            if ((Y > ActionPart.MapHeight + 10)) { IsMove = false; }
        }

        public static void Insert(MapPoint center)
        {
            int num = Randomizer.GetRandom(3, 8);
            for (int i = 0; i < num; i++)
            {
                Ary[select].X = center.X - 3;
                Ary[select].Y = center.Y - 3;
                Ary[select].IsMove = true;
                Ary[select].MoveX = Randomizer.GetRandom(-5, 5 + 1);
                // The start speed is -15 plus a random amount, so each dot is first thrown upward.
                Ary[select].MoveY = -15 + Randomizer.GetRandom(8f);
                select++;
                if (Ary.Length == select) { select = 0; }
            }
        }
    }
}
