/*
 * Defines each player weapon as a sealed subclass of one abstract base. Each subclass reports
 * whether the weapon is unlocked, how it treats enemy defenses, its sprite, icon, power, hitbox
 * size and attack delay, and it moves a WeaponState next to the player on every update. Door and
 * door-key map objects are singletons that InitStartFloor re-randomizes for each floor. The key is
 * picked up by touching it, and the door reads the key's IsGet both to pick its drawing frame and
 * to decide whether Up moves play to the next floor.
 */
using GirlsEden.GUI;
using GirlsEden.Input;
using GirlsEden.Resource;

namespace GirlsEden.State
{
    /// <summary>
    /// Holds the stats and placement rule for one weapon kind. The concrete types differ only in
    /// the constant or flag each property returns and in how Updata offsets the weapon from the
    /// player.
    /// </summary>
    abstract class PlayerWeaponGetConditioner : IWeaponUpdataActor
    {
        /// <summary>
        /// Baseline melee weapon: GetCheck is a constant true, so it is the only weapon here that
        /// needs no progress flag or defeated enemy.
        /// </summary>
        public sealed class Sword : PlayerWeaponGetConditioner
        {
            public override bool GetCheck { get { return true; } }
            public override bool IsEnemyShotGuard { get { return false; } }
            public override bool IsInvalidEnemyShieldGuard { get { return false; } }
            public override bool IsInvalidEnemyHardBody { get { return false; } }
            public override bool IsInvalidEnemyHideGuard { get { return false; } }
            public override BitmapResource Sprite { get { return BitmapResource.PlayerWeapon0; } }
            public override BitmapResource Icon { get { return BitmapResource.WeaponIcon0; } }
            public override int Power { get { return 1; } }
            public override float Width { get { return 20; } }
            public override float Height { get { return 20; } }
            public override int Delay { get { return 20; } }
            /// <summary>
            /// Puts the weapon one user-width ahead of the player in the direction it faces, at the
            /// same height. With User.X = 100 and User.Width = 20, X becomes 80 facing left and 120
            /// facing right.
            /// </summary>
            public override void Updata(WeaponState weapon)
            {
                weapon.Direction = User.Direction;
                weapon.X = User.X + (weapon.Direction == Direction.Left ? -User.Width : User.Width);
                weapon.Y = User.Y;
            }
        }
        public sealed class SwordPlus : PlayerWeaponGetConditioner
        {
            public override bool IsEnemyShotGuard { get { return false; } }
            public override bool IsInvalidEnemyShieldGuard { get { return false; } }
            public override bool IsInvalidEnemyHardBody { get { return false; } }
            public override bool IsInvalidEnemyHideGuard { get { return false; } }
            /// <summary>
            /// Unlocked by a PlayData flag. It has Power 2 and Delay 10, against Sword's 1 and 20,
            /// with the same sprite and size.
            /// </summary>
            public override bool GetCheck { get { return PlayData.Instance.IsDefeatLastBossInSword; } }
            public override BitmapResource Sprite { get { return BitmapResource.PlayerWeapon0; } }
            public override BitmapResource Icon { get { return BitmapResource.WeaponIcon1; } }
            public override int Power { get { return 2; } }
            public override float Width { get { return 20; } }
            public override float Height { get { return 20; } }
            public override int Delay { get { return 10; } }
            public override void Updata(WeaponState weapon)
            {
                weapon.Direction = User.Direction;
                weapon.X = User.X + (weapon.Direction == Direction.Left ? -User.Width : User.Width);
                weapon.Y = User.Y;
            }
        }
        public sealed class HolySword : PlayerWeaponGetConditioner
        {
            public override bool IsEnemyShotGuard { get { return false; } }
            public override bool IsInvalidEnemyShieldGuard { get { return false; } }
            public override bool IsInvalidEnemyHardBody { get { return false; } }
            public override bool IsInvalidEnemyHideGuard { get { return false; } }
            /// <summary>
            /// Unlock is read from EnemyListData.Ary at the index of the EnemyList value cast to
            /// int, so that array's order must line up with the enum. Only this enemy's IsDefeat
            /// matters.
            /// </summary>
            public override bool GetCheck { get { return EnemyListData.Ary[(int)EnemyList.ShadowDevil].IsDefeat; } }
            public override BitmapResource Sprite { get { return BitmapResource.PlayerWeapon1; } }
            public override BitmapResource Icon { get { return BitmapResource.WeaponIcon2; } }
            public override int Power { get { return 1; } }
            public override float Width { get { return 20; } }
            public override float Height { get { return 20; } }
            public override int Delay { get { return 10; } }
            public override void Updata(WeaponState weapon)
            {
                weapon.Direction = User.Direction;
                weapon.X = User.X + (weapon.Direction == Direction.Left ? -User.Width : User.Width);
                weapon.Y = User.Y;
            }
        }
        public sealed class DragonSlayer : PlayerWeaponGetConditioner
        {
            public override bool IsEnemyShotGuard { get { return false; } }
            public override bool IsInvalidEnemyShieldGuard { get { return false; } }
            public override bool IsInvalidEnemyHardBody { get { return false; } }
            public override bool IsInvalidEnemyHideGuard { get { return false; } }
            /// <summary>
            /// Unlocked by a different PlayData flag than SwordPlus. It keeps Power 2 but uses the
            /// slower Delay of 20.
            /// </summary>
            public override bool GetCheck { get { return PlayData.Instance.IsDefeatLastBossInMelleWeapon; } }
            public override int Power { get { return 2; } }
            public override BitmapResource Sprite { get { return BitmapResource.PlayerWeapon2; } }
            public override BitmapResource Icon { get { return BitmapResource.WeaponIcon3; } }
            public override float Width { get { return 20; } }
            public override float Height { get { return 20; } }
            public override int Delay { get { return 20; } }
            public override void Updata(WeaponState weapon)
            {
                weapon.Direction = User.Direction;
                weapon.X = User.X + (weapon.Direction == Direction.Left ? -User.Width : User.Width);
                weapon.Y = User.Y;
            }
        }
        public sealed class BarrierSword : PlayerWeaponGetConditioner
        {
            /// <summary>
            /// BarrierSword is the only weapon in this file whose IsEnemyShotGuard is true. The
            /// other guard and invalidation flags stay false.
            /// </summary>
            public override bool IsEnemyShotGuard { get { return true; } }
            public override bool IsInvalidEnemyShieldGuard { get { return false; } }
            public override bool IsInvalidEnemyHardBody { get { return false; } }
            public override bool IsInvalidEnemyHideGuard { get { return false; } }
            public override bool GetCheck { get { return EnemyListData.Ary[(int)EnemyList.GigantDevil].IsDefeat; } }
            public override int Power { get { return 1; } }
            public override BitmapResource Sprite { get { return BitmapResource.PlayerWeapon3; } }
            public override BitmapResource Icon { get { return BitmapResource.WeaponIcon4; } }
            public override float Width { get { return 20; } }
            public override float Height { get { return 20; } }
            public override int Delay { get { return 20; } }
            public override void Updata(WeaponState weapon)
            {
                weapon.Direction = User.Direction;
                weapon.X = User.X + (weapon.Direction == Direction.Left ? -User.Width : User.Width);
                weapon.Y = User.Y;
            }
        }
        public sealed class Hammer : PlayerWeaponGetConditioner
        {
            public override bool IsEnemyShotGuard { get { return false; } }
            /// <summary>
            /// Hammer sets only IsInvalidEnemyShieldGuard among the four defense flags.
            /// </summary>
            public override bool IsInvalidEnemyShieldGuard { get { return true; } }
            public override bool IsInvalidEnemyHardBody { get { return false; } }
            public override bool IsInvalidEnemyHideGuard { get { return false; } }
            public override bool GetCheck { get { return EnemyListData.Ary[(int)EnemyList.BurningDevil].IsDefeat; } }
            public override BitmapResource Sprite { get { return BitmapResource.PlayerWeapon4; } }
            public override BitmapResource Icon { get { return BitmapResource.WeaponIcon5; } }
            public override int Power { get { return 1; } }
            public override float Width { get { return 20; } }
            public override float Height { get { return 20; } }
            public override int Delay { get { return 20; } }
            public override void Updata(WeaponState weapon)
            {
                weapon.Direction = User.Direction;
                weapon.X = User.X + (weapon.Direction == Direction.Left ? -User.Width : User.Width);
                weapon.Y = User.Y;
            }
        }
        public sealed class MegatonHammer : PlayerWeaponGetConditioner
        {
            public override bool IsEnemyShotGuard { get { return false; } }
            public override bool IsInvalidEnemyShieldGuard { get { return true; } }
            /// <summary>
            /// Sets both the shield-guard and hard-body flags, the only weapon here with two of
            /// them. It reuses Hammer's sprite and differs from Hammer in its icon, unlock
            /// condition and this extra flag.
            /// </summary>
            public override bool IsInvalidEnemyHardBody { get { return true; } }
            public override bool IsInvalidEnemyHideGuard { get { return false; } }
            /// <summary>
            /// Unlock comes from the IsNoDamageClear flag in PlayData rather than from a defeated
            /// enemy.
            /// </summary>
            public override bool GetCheck { get { return PlayData.Instance.IsNoDamageClear; } }
            public override BitmapResource Sprite { get { return BitmapResource.PlayerWeapon4; } }
            public override BitmapResource Icon { get { return BitmapResource.WeaponIcon6; } }
            public override int Power { get { return 1; } }
            public override float Width { get { return 20; } }
            public override float Height { get { return 20; } }
            public override int Delay { get { return 20; } }
            public override void Updata(WeaponState weapon)
            {
                weapon.Direction = User.Direction;
                weapon.X = User.X + (weapon.Direction == Direction.Left ? -User.Width : User.Width);
                weapon.Y = User.Y;
            }
        }
        public sealed class SpinCutter : PlayerWeaponGetConditioner
        {
            public override bool IsEnemyShotGuard { get { return false; } }
            public override bool IsInvalidEnemyShieldGuard { get { return false; } }
            public override bool IsInvalidEnemyHardBody { get { return false; } }
            public override bool IsInvalidEnemyHideGuard { get { return false; } }
            /// <summary>
            /// Unlocked once PlayData.PlayCount is above zero. A count of zero or less keeps it
            /// locked.
            /// </summary>
            public override bool GetCheck { get { return PlayData.Instance.PlayCount > 0; } }
            public override BitmapResource Sprite { get { return BitmapResource.PlayerWeapon5; } }
            public override BitmapResource Icon { get { return BitmapResource.WeaponIcon7; } }
            public override int Power { get { return 1; } }
            /// <summary>
            /// The hitbox is 40 by 40, twice the sword size on each axis.
            /// </summary>
            public override float Width { get { return 40; } }
            public override float Height { get { return 40; } }
            public override int Delay { get { return 20; } }
            public override void Updata(WeaponState weapon)
            {
                weapon.Direction = User.Direction;
                // Placement ignores facing: the box is moved 10 up and 10 left of the user's
                // corner. For a 20-by-20 user this makes the 40-by-40 box stick out 10 past every
                // side. Direction is still copied over, though X and Y do not use it.
                weapon.X = User.X - 10;
                weapon.Y = User.Y - 10;
            }
        }
        public sealed class SpinCutterPlus : PlayerWeaponGetConditioner
        {
            public override bool IsEnemyShotGuard { get { return false; } }
            public override bool IsInvalidEnemyShieldGuard { get { return false; } }
            public override bool IsInvalidEnemyHardBody { get { return false; } }
            /// <summary>
            /// SpinCutterPlus is the only weapon here with IsInvalidEnemyHideGuard set. Its size,
            /// placement and power match SpinCutter.
            /// </summary>
            public override bool IsInvalidEnemyHideGuard { get { return true; } }
            public override bool GetCheck { get { return EnemyListData.Ary[(int)EnemyList.BeastDevil].IsDefeat; } }
            public override BitmapResource Sprite { get { return BitmapResource.PlayerWeapon5; } }
            public override BitmapResource Icon { get { return BitmapResource.WeaponIcon8; } }
            public override int Power { get { return 1; } }
            public override float Width { get { return 40; } }
            public override float Height { get { return 40; } }
            public override int Delay { get { return 20; } }
            public override void Updata(WeaponState weapon)
            {
                weapon.Direction = User.Direction;
                weapon.X = User.X - 10;
                weapon.Y = User.Y - 10;
            }
        }
        public sealed class LongSword : PlayerWeaponGetConditioner
        {
            public override bool IsEnemyShotGuard { get { return false; } }
            public override bool IsInvalidEnemyShieldGuard { get { return false; } }
            public override bool IsInvalidEnemyHardBody { get { return false; } }
            public override bool IsInvalidEnemyHideGuard { get { return false; } }
            public override bool GetCheck { get { return EnemyListData.Ary[(int)EnemyList.RampageDevil].IsDefeat; } }
            public override int Power { get { return 1; } }
            public override BitmapResource Sprite { get { return BitmapResource.PlayerWeapon6; } }
            public override BitmapResource Icon { get { return BitmapResource.WeaponIcon9; } }
            /// <summary>
            /// A wide, flat hitbox of 60 by 20.
            /// </summary>
            public override float Width { get { return 60; } }
            public override float Height { get { return 20; } }
            public override int Delay { get { return 20; } }
            public override void Updata(WeaponState weapon)
            {
                weapon.Direction = User.Direction;
                // Facing left, the offset is the weapon's own width, so the blade's right edge
                // meets the user's left edge. Facing right, it starts at the user's right edge.
                // With User.X = 100, User.Width = 20 and weapon width 60, the blade covers 40..100
                // to the left and 120..180 to the right.
                weapon.X = User.X + (weapon.Direction == Direction.Left ? -weapon.Width : User.Width);
                weapon.Y = User.Y;
            }
        }

        /// <summary>
        /// Reads the PlayerState singleton again on every access, so placement always uses the
        /// player's current position, width and direction.
        /// </summary>
        public IMapObjectState User => PlayerState.Instance;
        /// <summary>
        /// True when the weapon is available to the player. Each override reads a constant, a
        /// PlayData flag or an enemy's defeat state, and it is evaluated each time it is read.
        /// </summary>
        public abstract bool GetCheck { get; }
        public abstract bool IsEnemyShotGuard { get; }
        public abstract bool IsInvalidEnemyShieldGuard { get; }
        public abstract bool IsInvalidEnemyHardBody { get; }
        public abstract bool IsInvalidEnemyHideGuard { get; }
        public abstract BitmapResource Sprite { get; }
        public abstract BitmapResource Icon { get; }
        public abstract int Power { get; }
        /// <summary>
        /// Width and Height give the hitbox size. Updata sets only the top-left X and Y, so offsets
        /// must allow for these sizes, as LongSword's left case does.
        /// </summary>
        public abstract float Width { get; }
        public abstract float Height { get; }
        public abstract int Delay { get; }
        /// <summary>
        /// Called with the weapon's state to reposition it. Every override here writes Direction, X
        /// and Y, all taken from User.
        /// </summary>
        public abstract void Updata(WeaponState weapon);
    }

    /// <summary>
    /// The floor's exit. Only one instance exists, and it is reused and re-randomized for each
    /// floor.
    /// </summary>
    sealed class DoorState : IMapObjectState
    {
        public BitmapResource Sprite => BitmapResource.Door;
        public Direction Direction { get; set; }

        public int InsertMassCountX => 1;
        public float StartOffsetY => 0;
        public float X { get; set; }
        public float Y { get; set; }
        /// <summary>
        /// Takes up exactly one map cell, matching InsertMassCountX of 1.
        /// </summary>
        public float Width => ActionPart.MapMassWidth;
        public float Height => ActionPart.MapMassHeight;
        public MapRect Rect => new MapRect(X, Y, Width, Height);

        static public DoorState Instance { get; } = new DoorState();
        /// <summary>
        /// The private constructor leaves Instance as the only DoorState.
        /// </summary>
        private DoorState()
        {
        }

        /// <summary>
        /// Only the facing is randomized here. This method does not set X and Y.
        /// </summary>
        public void InitStartFloor()
        {
            Direction = Randomizer.GetDirection;
        }
        public void Render(DisplayRenderer dr)
        {
            // Frame 1 is drawn once the key is held and frame 0 before that, so the door's look
            // follows the shared key state.
            int index = DoorKeyState.Instance.IsGet ? 1 : 0;
            dr.DrawImage(BitmapResource.Door, Direction, X, Y, 0, index);
        }
        public void Updata(KeyboardEvent e)
        {
            // All three conditions are required: the key is held, Up is in its StartPress state
            // rather than just held down, and the player's rectangle overlaps the door. The
            // StartPress check keeps one Up press from firing more than once while held.
            if (DoorKeyState.Instance.IsGet && e.GetUseKeyState(UseKeyButton.Up) == UseKeyState.StartPress)
            {
                // GameData.InitNextFloor is called only here in this file, so using this door is
                // how play moves to the next floor.
                if (PlayerState.Instance.Rect.HitTest(Rect))
                    GameData.InitNextFloor();
            }
        }
    }
    /// <summary>
    /// The key that unlocks the door. Its IsGet is the only link between the two objects.
    /// </summary>
    sealed class DoorKeyState : IMapObjectState
    {
        public BitmapResource Sprite => BitmapResource.DoorKey;
        public Direction Direction { get; set; }

        public int InsertMassCountX => 1;
        public float StartOffsetY => 0;
        public float X { get; set; }
        public float Y { get; set; }
        public float Width => ActionPart.MapMassWidth;
        public float Height => ActionPart.MapMassHeight;
        public MapRect Rect => new MapRect(X, Y, Width, Height);

        static public DoorKeyState Instance { get; } = new DoorKeyState();
        /// <summary>
        /// DoorState reads this flag. It stays true until the next InitStartFloor, because nothing
        /// in this file clears it.
        /// </summary>
        public bool IsGet { get; set; }
        private DoorKeyState()
        {
        }

        public void InitStartFloor()
        {
            // IsGet starts out true whenever GetRandom(101) returns below 70. On such floors the
            // key counts as already held, so it is never drawn and the door works at once.
            IsGet = Randomizer.GetRandom(101) < 70;
            // Facing is randomized only to choose how the key sprite is drawn.
            Direction = Randomizer.GetDirection;
        }
        public void Render(DisplayRenderer dr)
        {
            // Drawn 10 units below Y, and only while not yet collected.
            if (!IsGet)
                dr.DrawImage(BitmapResource.DoorKey, Direction, X, Y + 10, 0, 0);
        }
        /// <summary>
        /// Takes no keyboard input, unlike DoorState.Updata, so touching the key is enough to
        /// collect it.
        /// </summary>
        public void Updata()
        {
            if (!IsGet)
            {
                // Collection happens on the first update in which the player's rectangle overlaps
                // the key's cell. Later calls do nothing because of the IsGet guard.
                if (PlayerState.Instance.Rect.HitTest(Rect))
                {
                    IsGet = true;
                }
            }
        }
    }
}
