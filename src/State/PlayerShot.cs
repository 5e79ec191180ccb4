/*
 * Player projectiles. Each shot copies the player's facing and position when created, lives in the
 * shared static List, and moves 8 times DirectionEx's value for its facing on each Updata. It
 * removes itself from that list once it leaves the map horizontally.
 */
using GirlsEden.GUI;
using GirlsEden.State;
using System.Collections.Generic;
using GirlsEden.Resource;

namespace GirlsEden.State
{
    sealed class PlayerShot
    {
        public BitmapResource Sprite { get { return BitmapResource.PlayerShot; } }
        public Direction Direction { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get { return 20f; } }
        public float Height { get { return 10f; } }
        public MapRect Rect { get { return new MapRect(X, Y, Width, Height); } }

        public static List<PlayerShot> List { get; } = new List<PlayerShot>();

        public PlayerShot(PlayerState player)
        {
            Direction = player.Direction;
            // A left-facing shot starts 10 units right of the player's X, and a right-facing one
            // starts at X. For example, a player at X 100 facing left fires from 110.
            X = player.X + (Direction == Direction.Left ? 10 : 0);
            Y = player.Y;
        }
        public void Render(DisplayRenderer dr)
        {
            dr.DrawImage(Sprite, Direction, X, Y, 0f, 0f);
        }
        public void Updata()
        {
            int moveSpeed = 8;
            X += moveSpeed * DirectionEx.GetValue(Direction);

            // The left test waits until the whole 20-unit width is past 0. The right test fires
            // once the shot's left edge passes MapWidth.
            if (X < -Width)
            {
                List.Remove(this);
            }
            else if (X > ActionPart.MapWidth)
            {
                List.Remove(this);
            }
        }
    }
}
