/*
 * Holds the player as one shared instance: clamped counters for floor, timer, continues, life and
 * ammo, plus position, gravity, animation frame and the active melee weapon. Each Updata copies
 * X/Y into NextX/NextY, ticks the timer, and applies walking, jumping, wall correction and
 * map-edge clamping to the Next values. It then starts sword or shot attacks and commits Next back
 * to X/Y. InitStageStartTime resets stage-wide counters, and InitStartFloor (via InitFloorTime)
 * resets per-floor timing and motion. Save and Load write and read only the equipped weapon, as
 * one line.
 */
using System;
using GirlsEden.GUI;
using GirlsEden.Resource;
using GirlsEden.State;
using System.IO;
using GirlsEden.Input;

namespace GirlsEden.State
{
    sealed class PlayerState : IMapObjectState
    {
        /// <summary>
        /// This is both the cap on downward speed per frame and the upward speed a jump starts with
        /// (Gravity = -13).
        /// </summary>
        const int maxGravity = 13;
        //フィールドに保存されるとき定義する変数--------------------
        int nowFloor, timeLimitDownCount, timeLimit, continueCount, life, shotCount, attackTime, walkNum;
        #region メンバ
        /// <summary>
        /// The timer uses this as the number of updates per TimeLimit step, and damage grants this
        /// many frames of invincibility.
        /// </summary>
        public static int Fps { get { return 60; } }
        //体力
        public static int DefaultLife { get { return 5; } }
        public static int MinLife { get { return 0; } }
        public static int MaxLife { get { return 9; } }
        //コンティニュー
        public static int MinContinueCount { get { return StageModeEx.MinContinueCount; } }
        public static int MaxContinueCount { get { return StageModeEx.MaxContinueCount; } }
        //弾数
        public static int DefaultShotCount { get { return 10; } }
        public static int MinShotCount { get { return 0; } }
        public static int MaxShotCount { get { return 99; } }
        //フロア
        public static int DefaultNowFloor { get { return MinNowFloor; } }
        public static int MinNowFloor { get { return 0; } }
        //TimeLimit
        public static int DefaultTimeLimit { get { return MaxTimeLimit; } }
        public static int MinTimeLimit { get { return 0; } }
        public static int MaxTimeLimit { get { return 10; } }
        //TimeLimitDownCount
        public static int DefaultTimeLimitDownCount { get { return MaxTimeLimitDownCount; } }
        public static int MinTimeLimitDownCount { get { return 0; } }
        public static int MaxTimeLimitDownCount { get { return Fps; } }
        #endregion

        #region フィールドに保存されるとき定義すつプロパティ-------
        public int NowFloor//現在のフロア
        {
            get { return nowFloor; }
            // Only a lower bound exists, so the floor number can grow without limit.
            set { nowFloor = value < MinNowFloor ? MinNowFloor : value; }
        }
        /// <summary>
        /// The shown floor is one-based: NowFloor 0 displays as floor 1.
        /// </summary>
        public string NowFloorText { get { return "フロア " + (NowFloor + 1); } }
        public int TimeLimitDownCount//タイム制限のカウント
        {
            get { return timeLimitDownCount; }
            set
            {
                // Kept within 0..60. TimeLimitDown resets it to 60 whenever it reaches 0.
                value = value < MinTimeLimitDownCount ? MinTimeLimitDownCount : value;
                value = value > MaxTimeLimitDownCount ? MaxTimeLimitDownCount : value;
                timeLimitDownCount = value;
            }
        }
        public bool IsTimeLimitDownCountZero { get { return TimeLimitDownCount == MinTimeLimitDownCount; } }
        public int TimeLimit//制限時間
        {
            get { return timeLimit; }
            set
            {
                // Kept within 0..10. It drops by one per 60 unstopped updates, so a full limit
                // lasts 600 updates.
                value = value < MinTimeLimit ? MinTimeLimit : value;
                value = value > MaxTimeLimit ? MaxTimeLimit : value;
                timeLimit = value;
            }
        }
        public bool IsTimeLimitZero { get { return TimeLimit == MinTimeLimit; } }
        /// <summary>
        /// Once set, this stays true until InitStartFloor, which limits time-out damage to once per
        /// floor.
        /// </summary>
        public bool IsTimeEnd { get; private set; }//時間切れフラグ
        public bool IsTimeStop { get; set; }//時間停止フラグ
        public int ContinueCount//コンテニュー回数
        {
            get { return continueCount; }
            set
            {
                value = value < MinContinueCount ? MinContinueCount : value;
                value = value > MaxContinueCount ? MaxContinueCount : value;
                continueCount = value;
            }
        }
        /// <summary>
        /// A continue is available while the count is above the minimum from StageModeEx.
        /// </summary>
        public bool CanContinue { get { return ContinueCount > MinContinueCount; } }
        public bool IsUseContinue { get; set; }//コンテニューをおこなったかどうかのフラグ
        public int Life//体力
        {
            get { return life; }
            set
            {
                value = value < MinLife ? MinLife : value;
                value = value > MaxLife ? MaxLife : value;
                life = value;
            }
        }
        public bool IsLifeZero { get { return Life == MinLife; } }
        public bool IsLifeMax { get { return Life == MaxLife; } }
        public BitmapResource Sprite { get { return BitmapResource.Player; } }
        public Direction Direction { get; set; }//向いている向き
        public int InsertMassCountX { get { return 1; } }
        public float StartOffsetY { get { return 0f; } }
        /// <summary>
        /// NextX/NextY hold this frame's tentative position. Movement and correction write only
        /// here, while X/Y keep last frame's position so CorrectionWall can tell which way the
        /// player moved.
        /// </summary>
        public float NextX { get; set; }
        public float NextY { get; set; }
        public MapPoint NextPoint { get { return new MapPoint(NextX, NextY); } }
        public float X { get; set; }
        public float Y { get; set; }
        /// <summary>
        /// The player is exactly one map mass wide and high.
        /// </summary>
        public float Width { get { return ActionPart.MapMassWidth; } }
        public float Height { get { return ActionPart.MapMassHeight; } }
        public MapPoint Center { get { return new MapPoint(X + Width / 2f, Y + Height / 2f); } }
        public MapSize Size { get { return new MapSize(Width, Height); } }
        public MapRect Rect { get { return new MapRect(X, Y, Width, Height); } }
        /// <summary>
        /// Frames until another attack may start. Swords and shots share it, so either attack
        /// blocks the other.
        /// </summary>
        public int AttackDelay { get; set; }
        public PlayerWeaponList EquipWeapon { get; set; }
        public int ShotCount//ショットの残り弾数
        {
            get { return shotCount; }
            set
            {
                value = value < MinShotCount ? MinShotCount : value;
                value = value > MaxShotCount ? MaxShotCount : value;
                shotCount = value;
            }
        }
        public bool IsShotCountMax { get { return ShotCount == MaxShotCount; } }
        public bool IsShotCountZero { get { return ShotCount == MinShotCount; } }
        public int Gravity { get; set; }
        public bool CanJump { get; set; }
        public int InvinsibleTime { get; set; }
        public bool IsInvinsible { get { return InvinsibleTime > 0; } }
        /// <summary>
        /// Animation column chosen here: 0 idle, 1 and 2 alternating walk, 3 airborne, 4 normal
        /// swing or shot, 5 spin.
        /// </summary>
        public int FrameX { get; set; }
        public int FrameY { get; set; }
        /// <summary>
        /// Set by AddDamage and cleared only by InitStageStartTime.
        /// </summary>
        public bool IsGetDamaged { get; private set; }
        /// <summary>
        /// One WeaponState is reused for every swing, so a new attack overwrites the previous one's
        /// stats.
        /// </summary>
        public WeaponState Weapon { get; } = new WeaponState();
        #endregion

        /// <summary>
        //フィールドに保存されないものをここに持つプロパティ---------------------
        /// </summary>
        public PlayData PlayData { get { return PlayData.Instance; } }

        #region Ctor
        /// <summary>
        /// Created at type initialisation, so the sword is equipped before any load.
        /// </summary>
        public static PlayerState Instance { get; } = new PlayerState();
        private PlayerState()
        {
            AllReset();
        }
        #endregion

        /// <summary>
        /// Per-floor reset of timer, flags, motion, attack and invincibility. Life, ammo, floor and
        /// continues are left as they are.
        /// </summary>
        public void InitStartFloor()
        {
            TimeLimit = DefaultTimeLimit;
            TimeLimitDownCount = DefaultTimeLimitDownCount;
            IsTimeEnd = false;//時間切れの判定も消しておく
            IsTimeStop = false;//時間停止の判定も消しておく
            Gravity = 0;//重力をリセット
            CanJump = true;//ジャンプ可能にする
            AttackDelay = 0;//攻撃待機時間もリセットする
            Weapon.IsUsing = false;//攻撃を中止する
            InvinsibleTime = 0;
        }
        /// <summary>
        /// Only the equipped weapon is reset, so a fresh state starts with the sword.
        /// </summary>
        public void AllReset()
        {
            EquipWeapon = PlayerWeaponList.Sword;
        }
        public void Load(StreamReader sr)
        {
            // Reads one line holding the enum name, matching the single line Save writes, so the
            // two must stay in step.
            EquipWeapon = EnumHelper.Parse<PlayerWeaponList>(sr.ReadLine());
        }
        public void Save(StreamWriter sw)
        {
            sw.WriteLine(EquipWeapon);
        }
        /// <summary>
        /// Stage-wide reset: facing right, full default life (5) and ammo (10), first floor, and
        /// the given continue count clamped to StageModeEx's range.
        /// </summary>
        public void InitStageStartTime(int continueCount)
        {
            IsUseContinue = false;//ステージ開始時にはコンティニューしていない
            Direction = Direction.Right;
            ContinueCount = continueCount;
            Life = DefaultLife;
            ShotCount = DefaultShotCount;
            NowFloor = DefaultNowFloor;
            IsGetDamaged = false;
        }
        public void InitFloorTime()
        {
            InitStartFloor();
        }


        /// <summary>
        /// The order matters. Next is seeded from X/Y before movement, and attacks run after Move
        /// because AddSword compares Next with X/Y. X/Y are committed before Weapon.Updata so the
        /// spin hitbox follows this frame's position.
        /// </summary>
        public void Updata(KeyboardEvent e)
        {
            // Ticking before Move lets the walk and jump frames take over again on the update
            // where the attack pose ends.
            attackTime--;
            if (attackTime < 0) { attackTime = 0; }
            NextX = X;
            NextY = Y;
            TimeLimitDown();
            Move(e);

            // Ticking before the attack checks lets a new attack start on the same update the
            // delay reaches 0.
            AttackDelay--;
            AttackDelay = AttackDelay < 0 ? 0 : AttackDelay;//0より小さい値にはしない
            AddSword(e);
            AddShot(e);

            InvinsibleTime--;
            if (InvinsibleTime < 0) { InvinsibleTime = 0; }

            X = NextX;
            Y = NextY;
            Weapon.Updata();
        }
        void AddSword(KeyboardEvent e)
        {
            // Only the first frame of a press starts a swing, and only when AttackDelay is 0.
            if (AttackDelay > 0) { return; }//攻撃の間隔が短すぎる場合
            if (e.GetUseKeyState(UseKeyButton.CancelAndSword) == UseKeyState.StartPress)
            {
                attackTime = 10;
                // A spin needs movement on both axes this frame, such as walking while jumping or
                // falling. Movement on one axis or none gives a normal swing.
                if ((NextX != X) & (NextY != Y))
                {
                    AddSpinSword();
                }
                else
                {
                    AddNormalSword();
                }
            }
        }

        void AddNormalSword()
        {
            int useSpriteMaxFrame = 10;
            // Ary is indexed by the enum's integer value, so its order must match
            // PlayerWeaponList.
            PlayerWeaponGetConditioner c = PlayerWeaponListData.Ary[(int)EquipWeapon].GetChecker;
            // All stats come from the equipped weapon's conditioner, including the delay before
            // the next attack.
            AttackDelay = c.Delay;
            Weapon.IsShotGuard = c.IsEnemyShotGuard;
            Weapon.IsInvalidShieldGuard = c.IsInvalidEnemyShieldGuard;
            Weapon.IsInvalidHardBody = c.IsInvalidEnemyHardBody;
            Weapon.IsInvalidHideGuard = c.IsInvalidEnemyHideGuard;
            Weapon.Power = c.Power;
            Weapon.Sprite = c.Sprite;
            Weapon.Width = c.Width;
            Weapon.Height = c.Height;
            Weapon.Init(useSpriteMaxFrame, c);
            FrameX = 4;
        }

        void AddSpinSword()
        {
            int useSpriteMaxFrame = 10;
            // The delay and most guard flags follow the equipped weapon. Power gets +2 (equipped
            // power 3 becomes 5), and size and sprite come from SpinAttack.
            PlayerWeaponGetConditioner c = PlayerWeaponListData.Ary[(int)EquipWeapon].GetChecker;
            SpinAttack spinSword = SpinAttack.Instance;
            int spinPowerUp = 2;

            AttackDelay = c.Delay;
            Weapon.IsShotGuard = c.IsEnemyShotGuard;
            Weapon.IsInvalidShieldGuard = true;//周り全体を攻撃するので盾では防がれない
            Weapon.IsInvalidHardBody = c.IsInvalidEnemyHardBody;
            Weapon.IsInvalidHideGuard = c.IsInvalidEnemyHideGuard;
            Weapon.Power = c.Power + spinPowerUp;
            Weapon.Sprite = BitmapResource.PlayerSpinAttack;
            Weapon.Width = spinSword.Width;
            Weapon.Height = spinSword.Height;
            Weapon.Init(useSpriteMaxFrame, spinSword);
            FrameX = 5;
        }
        //class SpinAttack------------------------------------
        sealed class SpinAttack : IWeaponUpdataActor
        {
            /// <summary>
            /// A stateless singleton whose User is always the player instance.
            /// </summary>
            public static SpinAttack Instance { get; } = new SpinAttack();
            public float Width { get { return 60f; } }
            public float Height { get { return 60f; } }
            public IMapObjectState User { get { return PlayerState.Instance; } }
            public void Updata(WeaponState weapon)//剣の座標をキャラの座標に合わせて更新する
            {
                // Each update puts the 60×60 hitbox 20 units left of and above the player's
                // position.
                weapon.X = User.X - 20f;
                weapon.Y = User.Y - 20f;
            }
        }
        //-------------------------------

        void AddShot(KeyboardEvent e)
        {
            // The shot delay is 25 frames. A shot also needs ammo, and failing either check leaves
            // the key press unused.
            int shotDelay = 25;
            if (AttackDelay > 0) { return; }//攻撃の間隔が短すぎる場合
            if (IsShotCountZero) { return; }//弾がない場合
            if (e.GetUseKeyState(UseKeyButton.Shot) == UseKeyState.StartPress)
            {
                AttackDelay = shotDelay;
                ShotCount--;
                // The new shot takes this frame's Direction and the committed X/Y from the
                // previous frame.
                PlayerShot.List.Add(new PlayerShot(this));//インスタンスを作成
                FrameX = 4;
                attackTime = 10;
            }
        }
        void Move(KeyboardEvent e)
        {
            // Walk and Jump only change Next values. CorrectionWall then resolves tiles against
            // them, and CorrectionMapEnd runs last so the map edge overrides wall results.
            Walk(e);
            Jump(e);
            CorrectionWall();
            CorrectionMapEnd();
        }

        void Walk(KeyboardEvent e)
        {
            float speed = 3;//スピード
            int frame = 10;
            // Left wins when both keys are held. Movement is 3 units per frame in either
            // direction.
            if (e.GetUseKeyIsPress(UseKeyButton.Left))
            {
                if (attackTime == 0)
                {
                    walkNum++;
                    // Every 10 held frames FrameX toggles between 1 and 2. An active attack pose
                    // pauses the count but not the movement.
                    if (walkNum == frame)
                    {
                        walkNum = 0;
                        if (FrameX == 1) { FrameX = 2; }
                        else { FrameX = 1; }
                    }
                }
                NextX -= speed;
                Direction = Direction.Left;
            }
            else if (e.GetUseKeyIsPress(UseKeyButton.Right))
            {
                NextX += speed;
                Direction = Direction.Right;
                if (attackTime == 0)
                {
                    walkNum++;
                    if (walkNum == frame)
                    {
                        walkNum = 0;
                        if (FrameX == 1) { FrameX = 2; }
                        else { FrameX = 1; }
                    }
                }
            }
            else
            {
                if (attackTime == 0) { FrameX = 0; }
            }
        }
        void Jump(KeyboardEvent e)
        {
            // If the tile under the player's feet at the Next position is open, the player is
            // airborne: CanJump is cleared and the jump frame is shown. When NextX is not on a
            // mass boundary the player straddles two columns, and both must be open.
            if (!ActionPart.Instance.MapTiles[NextPoint.MassX, NextPoint.MassY + Size.MassHeight].IsWall)
            {
                if (NextX % ActionPart.MapMassWidth > 0)
                {
                    if (!ActionPart.Instance.MapTiles[NextPoint.MassX + 1, NextPoint.MassY + Size.MassHeight].IsWall)
                    {
                        if (attackTime == 0) { FrameX = 3; }
                        CanJump = false;
                    }
                }
                else
                {
                    if (attackTime == 0) { FrameX = 3; }
                    CanJump = false;
                }
            }

            // A jump starts only on the first press frame while CanJump is true. CanJump becomes
            // true again only when wall correction lands the player.
            if (e.GetUseKeyState(UseKeyButton.OkayAndJump) == UseKeyState.StartPress)
            {
                if (CanJump)
                {
                    CanJump = false;
                    Gravity = -maxGravity;
                }
            }
            else if (e.GetUseKeyState(UseKeyButton.OkayAndJump) == UseKeyState.NotPress)
            {
                // Releasing the key cancels any remaining upward speed, so short taps give lower
                // jumps.
                if (Gravity < 0) { Gravity = 0; }
            }
            // Gravity is applied before it grows. A held jump moves 13, 12, … 1 units up over
            // successive frames, rising 91 in all with no ceiling, then falls faster until capped
            // at 13 per frame.
            NextY += Gravity;
            Gravity++;
            Gravity = Gravity > maxGravity ? maxGravity : Gravity;
        }

        /// <summary>
        /// If any tile below the footprint is a wall, NextY snaps to the top of the current row and
        /// the landing state is set. An extra column is checked when NextX is not aligned to the
        /// grid.
        /// </summary>
        void CorrectionWallBottom()
        {
            int massWidth = ActionPart.MapMassWidth;
            int massHeight = ActionPart.MapMassHeight;
            ActionPart map = ActionPart.Instance;
            int x = NextPoint.MassX;
            int y = NextPoint.MassY;
            for (int i = 0; i < Size.MassWidth; i++)
            {
                if (map.MapTiles[x + i, y + Size.MassHeight].IsWall)
                {
                    NextY = (y * massHeight);
                    Gravity = 0;
                    CanJump = true;
                }
            }
            if (NextX % massWidth != 0)
            {
                if (map.MapTiles[x + Size.MassWidth, y + Size.MassHeight].IsWall)
                {
                    NextY = (y * massHeight);
                    Gravity = 0;
                    CanJump = true;
                }
            }
        }
        /// <summary>
        /// If a tile at the head row is a wall, the player is pushed down one player-height to the
        /// next row. Gravity is left unchanged here.
        /// </summary>
        void CorrectionWallTop()
        {
            int massWidth = ActionPart.MapMassWidth;
            int massHeight = ActionPart.MapMassHeight;
            ActionPart map = ActionPart.Instance;
            int x = NextPoint.MassX;
            int y = NextPoint.MassY;
            for (int i = 0; i < Size.MassWidth; i++)
            {
                if (map.MapTiles[x + i, y].IsWall)
                {
                    NextY = (y + Size.MassHeight) * massHeight;
                }
            }
            if (NextX % massWidth != 0)
            {
                if (map.MapTiles[x + Size.MassWidth, y].IsWall)
                {
                    NextY = (y + Size.MassHeight) * massHeight;
                }
            }
        }
        /// <summary>
        /// If a wall is just right of the footprint, NextX snaps back to the current column. The
        /// row below is also checked when NextY is not row-aligned.
        /// </summary>
        void CorrectionWallRight()
        {
            int massWidth = ActionPart.MapMassWidth;
            int massHeight = ActionPart.MapMassHeight;
            ActionPart map = ActionPart.Instance;
            int x = NextPoint.MassX;
            int y = NextPoint.MassY;
            if (map.MapTiles[x + Size.MassWidth, y].IsWall)
            {
                NextX = x * massWidth;
            }
            if (NextY % massHeight != 0)
            {
                if (map.MapTiles[x + Size.MassWidth, y + 1].IsWall)
                {
                    NextX = x * massWidth;
                }
            }
        }
        /// <summary>
        /// If the tile the left edge has entered is a wall, NextX moves to the start of the next
        /// column. The row below is also checked when NextY is not row-aligned.
        /// </summary>
        void CorrectionWallLeft()
        {
            int massWidth = ActionPart.MapMassWidth;
            int massHeight = ActionPart.MapMassHeight;
            ActionPart map = ActionPart.Instance;
            int x = NextPoint.MassX;
            int y = NextPoint.MassY;
            if (map.MapTiles[x, y].IsWall)
            {
                NextX = (x + Size.MassWidth) * massWidth;
            }
            if (NextY % massHeight != 0)
            {
                if (map.MapTiles[x, y + 1].IsWall)
                {
                    NextX = (x + Size.MassWidth) * massWidth;
                }
            }
        }
        /// <summary>
        /// The branch is picked from the sign of NextX−X and NextY−Y: pure vertical, pure
        /// horizontal, or one of four diagonals. With no movement, nothing is changed.
        /// </summary>
        void CorrectionWall()
        {
            int massWidth = ActionPart.MapMassWidth;
            int massHeight = ActionPart.MapMassHeight;
            ActionPart map = ActionPart.Instance;
            int x = NextPoint.MassX;
            int y = NextPoint.MassY;

            if ((NextY - Y > 0) & (NextX == X))
            {
                CorrectionWallBottom();
                return;
            }
            else if ((NextY - Y < 0) & (NextX == X))
            {
                CorrectionWallTop();
                return;
            }
            else if ((NextY == Y) & (NextX - X > 0))
            {
                CorrectionWallRight();
                return;
            }
            else if ((NextY == Y) & (NextX - X < 0))
            {
                // Pure leftward movement uses the same rule as CorrectionWallLeft.
                if (map.MapTiles[x, y].IsWall)
                {
                    NextX = (x + Size.MassWidth) * massWidth;
                }
                if (NextY % massHeight != 0)
                {
                    if (map.MapTiles[x, y + 1].IsWall)
                    {
                        NextX = (x + Size.MassWidth) * massWidth;
                        return;
                    }
                }
            }
            else if ((NextY - Y > 0) & (NextX - X > 0))
            {
                // Down-right movement. If neither the tile to the right nor the tile below is a
                // wall, only the diagonal corner tile can collide.
                if ((!map.MapTiles[x + Size.MassWidth, y].IsWall) & (!map.MapTiles[x, y + Size.MassHeight].IsWall))
                {
                    if (map.MapTiles[x + Size.MassWidth, y + Size.MassHeight].IsWall)
                    {
                        MapRect rectPlayer = new MapRect(NextX, NextY, Width, Height);
                        MapRect rectMap = new MapRect((x + Size.MassWidth) * massWidth, (y + Size.MassHeight) * massHeight, massWidth, massHeight);
                        // The X and Y parts of the offset between the player's bottom-right and
                        // the tile's top-left are compared. The axis with the smaller absolute
                        // value is resolved: horizontal pushes back, and anything else, ties
                        // included, lands on the tile.
                        MapPoint point = rectPlayer.BottomRight.Offset(rectMap.TopLeft);
                        // A zero offset on both axes means exact corner contact, and the player
                        // snaps flush on both axes and lands.
                        if ((point.X == 0) & (point.Y == 0))
                        {
                            NextX = x * massWidth;
                            NextY = y * massHeight;
                            Gravity = 0;
                            CanJump = true;
                            return;
                        }
                        if (System.Math.Abs(point.X) < System.Math.Abs(point.Y))
                        {
                            NextX = x * massWidth;
                            return;
                        }
                        else
                        {
                            NextY = y * massHeight;
                            Gravity = 0;
                            CanJump = true;
                            return;
                        }
                    }
                }
                else
                {
                    // With a side or floor tile present, a side wall pushes back horizontally and
                    // a floor tile lands the player. Both can apply in one frame.
                    if (map.MapTiles[x + Size.MassWidth, y].IsWall)
                    {
                        NextX = x * massWidth;
                    }
                    if (map.MapTiles[x, y + Size.MassHeight].IsWall)
                    {
                        NextY = y * massHeight;
                        Gravity = 0;
                        CanJump = true;
                        return;
                    }
                }
            }
            else if ((NextY - Y > 0) & (NextX - X < 0))
            {
                // This mirrors the down-right case for the player's bottom-left corner against the
                // corner tile's top-right.
                if ((!map.MapTiles[x, y].IsWall) & (!map.MapTiles[x + Size.MassWidth, y + Size.MassHeight].IsWall))
                {
                    if (map.MapTiles[x, y + Size.MassHeight].IsWall)
                    {
                        MapRect rectPlayer = new MapRect(NextX, NextY, Width, Height);
                        MapRect rectMap = new MapRect(x * massWidth, (y + Size.MassHeight) * massHeight, massWidth, massHeight);
                        MapPoint point = rectPlayer.BottomLeft.Offset(rectMap.TopRight);
                        if ((point.X == 0) & (point.Y == 0))
                        {
                            NextX = (x + Size.MassWidth) * massWidth;
                            NextY = y * massHeight;
                            Gravity = 0;
                            CanJump = true;
                            return;
                        }
                        if (System.Math.Abs(point.X) < System.Math.Abs(point.Y))
                        {
                            NextX = (x + Size.MassWidth) * massWidth;
                            return;
                        }
                        else
                        {
                            NextY = y * massHeight;
                            Gravity = 0;
                            CanJump = true;
                            return;
                        }
                    }
                }
                else
                {
                    if (map.MapTiles[x, y].IsWall)
                    {
                        NextX = (x + Size.MassWidth) * massWidth;
                    }
                    if (map.MapTiles[x + 1, y + Size.MassHeight].IsWall)
                    {
                        NextY = y * massHeight;
                        Gravity = 0;
                        CanJump = true;
                        return;
                    }
                }
            }
            else if ((NextY - Y < 0) & (NextX - X > 0))
            {
                // Up-right movement. A ceiling at the current column pushes the player down,
                // otherwise a wall at the right pushes it back. The lower-right tile is checked as
                // a side wall either way.
                if (map.MapTiles[x, y].IsWall)
                {
                    NextY = (y + Size.MassHeight) * massHeight;
                }
                else if (map.MapTiles[x + Size.MassWidth, y].IsWall)
                {
                    NextX = x * massWidth;
                }
                if (map.MapTiles[x + Size.MassWidth, y + Size.MassHeight].IsWall)
                {
                    NextX = x * massWidth;
                    return;
                }
            }
            else if ((NextY - Y < 0) & (NextX - X < 0))
            {
                // Up-left movement. The ceiling check uses the right-hand column when NextX
                // straddles two columns, otherwise the current one.
                if (map.MapTiles[NextX % massWidth != 0 ? x + Size.MassWidth : x, y].IsWall)
                {
                    NextY = (y + Size.MassHeight) * massHeight;
                }
                else if (map.MapTiles[x, y].IsWall)
                {
                    NextX = (x + Size.MassWidth) * massWidth;
                }
                if (map.MapTiles[x, y + Size.MassHeight].IsWall)
                {
                    NextX = (x + Size.MassWidth) * massWidth;
                }
            }
        }
        void CorrectionMapEnd()
        {
            int minMapX = 0;
            // Only horizontal limits apply: NextX stays within 0 to MapWidth minus the player's
            // width, with no vertical clamp.
            float maxMapX = ActionPart.MapWidth - Width;
            if (NextX < minMapX)
            {
                NextX = minMapX;
            }
            else if (NextX > maxMapX)
            {
                NextX = maxMapX;
            }
        }

        void TimeLimitDown()
        {
            // IsTimeStop freezes both counters entirely. Starting from 60 and 10, TimeLimit
            // reaches 0 after 600 updates, which sets IsTimeEnd and calls AddDamage once. If the
            // player is invincible at that moment, AddDamage changes nothing, and IsTimeEnd is
            // still set.
            if (!(IsTimeStop))
            {
                TimeLimitDownCount--;
                if (IsTimeLimitDownCountZero)
                {
                    TimeLimitDownCount = MaxTimeLimitDownCount;
                    TimeLimit--;
                }
                if (IsTimeLimitZero & !IsTimeEnd)
                {
                    IsTimeEnd = true;//時間切れ
                    AddDamage();
                }
            }
        }
        /// <summary>
        /// Damage is ignored while invincible. Otherwise it grants 60 frames of invincibility,
        /// raises ammo below 10 to 10 (3 becomes 10, 15 stays 15), takes one life with a floor of
        /// 0, and spawns blood at the player's centre.
        /// </summary>
        public void AddDamage()
        {
            int delay = 1 * Fps;//無敵時間
            if (!(IsInvinsible))
            {
                InvinsibleTime = delay;
                if (ShotCount < DefaultShotCount) { ShotCount = DefaultShotCount; }
                Life--;
                IsGetDamaged = true;
                //大きい血を噴く
                BloodBig.Insert(Center);
                BloodDot.Insert(Center);
            }
        }

        /// <summary>
        /// The weapon is drawn first, then the player 2 units above its logical Y. While
        /// invincible, the sprite goes through DrawImageMask with opaque white instead.
        /// </summary>
        public void Render(DisplayRenderer dr)
        {
            int yOffset = -2;
            Weapon.Render(dr);
            if (!(IsInvinsible))
            {
                dr.DrawImage(Sprite, Direction, X, Y + yOffset, FrameX, FrameY);
            }
            else
            {
                dr.DrawImageMask(Sprite, Direction, new SharpDX.Mathematics.Interop.RawColor4(1f, 1f, 1f, 1f), X, Y + yOffset, FrameX, FrameY);
            }
        }
    }
}
