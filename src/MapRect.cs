/*
 * An axis-aligned map rectangle given by its top-left corner and its size, exposing its edges,
 * corners and an overlap test.
 */
namespace GirlsEden
{
    struct MapRect
    {
        // 色々取得

        internal float X { get; set; }

        internal float Y { get; set; }

        internal float Width { get; set; }

        internal float Height { get; set; }


        internal float Left { get { return X; } }

        internal float Top { get { return Y; } }

        internal float Right { get { return X + Width; } }

        internal float Bottom { get { return Y + Height; } }


        internal MapPoint TopLeft { get { return new MapPoint(Left, Top); } }

        internal MapPoint TopRight { get { return new MapPoint(Right, Top); } }

        internal MapPoint BottomLeft { get { return new MapPoint(Left, Bottom); } }

        internal MapPoint BottomRight { get { return new MapPoint(Right, Bottom); } }


        // メソッド

        internal MapRect(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }


        /// <summary>
        /// Counts a hit only when the rectangles overlap by at least 1 on both axes, so edges that
        /// merely touch do not hit. For example, if this rectangle spans x 0 to 10, a rect starting
        /// at x 9 passes the x test while one starting at 9.5 fails it.
        /// </summary>
        internal bool HitTest(MapRect rect)
        {
            if (rect.Right < Left + 1)
            {
                return false;
            }
            if (rect.Left > Right - 1)
            {
                return false;
            }

            if (rect.Bottom < Top + 1)
            {
                return false;
            }
            if (rect.Top > Bottom - 1)
            {
                return false;
            }

            return true;
        }
    }
}
