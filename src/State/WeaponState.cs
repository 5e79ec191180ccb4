/*
 * WeaponState is the per-frame state of one weapon attack. Init starts it with a frame count and
 * an actor. Each Updata call counts down and passes the state to the actor while it is in use.
 * Render draws the sprite only while it is in use, and Rect gives the current hit area.
 */
using GirlsEden.GUI;
using GirlsEden.Resource;

namespace GirlsEden.State
{
    sealed class WeaponState
    {
        public bool IsUsing { get; set; }
        public int UseTime { get; private set; }
        public bool IsUseEnd { get { return (this.UseTime == 0); } }

        public int Power { get; set; }

        public bool IsShotGuard { get; set; }
        public bool IsInvalidShieldGuard { get; set; }
        public bool IsInvalidHardBody { get; set; }
        public bool IsInvalidHideGuard { get; set; }

        public BitmapResource Sprite { get; set; }
        public Direction Direction { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        /// <summary>
        /// A new MapRect is built on each access from the current position and size.
        /// </summary>
        public MapRect Rect { get { return new MapRect(X, Y, Width, Height); } }

        public IWeaponUpdataActor Actor { get; private set; }

        public void Render(DisplayRenderer dr)
        {
            if (IsUsing)
            { dr.DrawImage(Sprite, Direction, X, Y,0,0); }
        }

        public void Updata()
        {
            // The count drops before the check: with useTime 3, the actor runs on three calls (2,
            // 1, 0), and the fourth call clamps to 0 and ends use.
            UseTime--;
            if (UseTime < 0)
            {
                UseTime = 0;
                IsUsing = false;
            }

            if (IsUsing)
            { this.Actor.Updata(this); }
        }

        public void Init(int useTime, IWeaponUpdataActor actor)
        {
            this.IsUsing = true;
            this.UseTime = useTime;
            this.Actor = actor;
        }
    }
}
