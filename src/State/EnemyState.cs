/*
 * Models every enemy in a tile-based side-view action game. An abstract base owns position, life,
 * invincibility, animation counters and collision against map tiles, the player, the player's
 * weapon and the player's shots. Each nested sealed subclass supplies one enemy kind's size,
 * sprite, weak spot, movement and animation, and many also add projectiles to EnemyShot.List. All
 * enemies share the static List. Updata is the per-update step: LiveEvent writes a proposed
 * NextX/NextY, HitObjects applies damage, the death block runs once, Move applies gravity, wall
 * and map-edge correction to the proposal, and only then is it committed to X/Y. Render runs
 * separately, advancing RenderTime and asking the live or dead frame hook for FrameX/FrameY.
 */
using System;
using System.Collections.Generic;
using SharpDX.Mathematics.Interop;
using GirlsEden.GUI;
using GirlsEden.Resource;

namespace GirlsEden.State
{
    /// <summary>エネミー情報</summary>
    abstract class EnemyState : IMapObjectState
    {
        /// <summary>リスト管理</summary>
        public static List<EnemyState> List { get; } = new List<EnemyState>();

        /// <summary>
        /// Records which kind of player hit finished the enemy off. HitObjects writes it, and
        /// LastBoss1.DeadTimeEvent reads it to decide whether the melee-weapon flags are awarded.
        /// </summary>
        enum DefeatMethod
        {
            /// <summary>
            /// This is the enum's zero value, so it is the field's default. HitObjects also writes
            /// it when the enemy is dead after a player shot overlaps its weak spot.
            /// </summary>
            Other,
            /// <summary>
            /// Written when the enemy is found dead right after the weapon-hit branch in
            /// HitObjects.
            /// </summary>
            Weapon,
        }
        /// <summary>
        /// Starts as Other. Within one HitObjects call the shot loop runs after the weapon check,
        /// so if a shot overlaps WeakRect in the killing update it overwrites Weapon with Other.
        /// </summary>
        private DefeatMethod defeatMethod;

        /// <summary>エネミー名</summary>
        public abstract EnemyList IdEnum { get; }
        /// <summary>出現座標列</summary>
        public abstract int InsertMassCountX { get; }
        /// <summary>オフセットY座標</summary>
        public abstract float StartOffsetY { get; }
        /// <summary>本体の接触判定を行わない</summary>
        public bool IsNonHitBody { get; set; }
        /// <summary>ID</summary>
        public int Id => (int)IdEnum;
        /// <summary>向き</summary>
        public Direction Direction { get; set; }
        /// <summary>カウント</summary>
        public int Time { get; protected set; }
        /// <summary>最大HP</summary>
        public int MaxHp => EnemyListData.Ary[Id].Life;
        /// <summary>この倒した時のスコア</summary>
        public int Score => EnemyListData.Ary[Id].AddScore;
        /// <summary>現在ライフ</summary>
        public int NowLife { get; set; }
        /// <summary>ライフが0になったかどうか</summary>
        public bool IsDead => NowLife == 0;
        /// <summary>次回X座標</summary>
        public float NextX { get; set; }
        /// <summary>次回Y座標</summary>
        public float NextY { get; set; }
        /// <summary>次回座標</summary>
        public MapPoint NextPoint => new MapPoint(NextX, NextY);
        /// <summary>現在X座標</summary>
        public float X { get; set; }
        /// <summary>現在Y座標</summary>
        public float Y { get; set; }
        /// <summary>横幅</summary>
        public abstract float Width { get; }
        /// <summary>縦幅</summary>
        public abstract float Height { get; }
        /// <summary>サイズ</summary>
        public MapSize Size => new MapSize(Width, Height);
        /// <summary>描画オフセット位置</summary>
        public abstract MapPoint RenderOffsetPoint { get; }
        /// <summary>画像リソース</summary>
        public abstract BitmapResource Sprite { get; }
        /// <summary>矩形</summary>
        public MapRect Rect => new MapRect(X, Y, Width, Height);
        /// <summary>矩形の中心</summary>
        public MapPoint Center => new MapPoint(X + (Width / 2f), Y + (Height / 2f));
        /// <summary>重力</summary>
        public int Gravity { get; set; }
        /// <summary>無敵時間</summary>
        public int InvinsibleTime { get; set; }
        /// <summary>無敵かどうか</summary>
        public bool IsInvinsible => InvinsibleTime > 0;
        /// <summary>画像の横フレーム</summary>
        public int FrameX { get; set; }
        /// <summary>画像の縦フレーム</summary>
        public int FrameY { get; set; }
        /// <summary>描画時間</summary>
        protected int RenderTime { get; set; }
        /// <summary>弱点矩形</summary>
        public abstract MapRect WeakRect { get; }
        /// <summary>飛行を判定するフラグ</summary>
        public bool IsFly { get; set; }
        /// <summary>壁補正を判定するフラグ</summary>
        public bool IsInvalidCorrectionWall { get; set; }
        /// <summary>装備した盾で攻撃を防げる</summary>
        public bool IsShieldGuard { get; set; }
        /// <summary>ライフが0になった時にリストから削除する</summary>
        public bool IsDefeatTimeDelete { get; set; }
        /// <summary>透過中かどうか</summary>
        public bool IsHideTime { get; set; }

        /// <summary>描画</summary>
        public void Render(DisplayRenderer dr)
        {
            // プレイヤーのライフが０の場合は描画フレームを進めない
            if (PlayerState.Instance.IsLifeZero)
            {
                // 何もしない
            }
            else
            {
                // 描画時間を進める
                RenderTime++;

                // Reached only while the player still has life, so when the player's life is zero
                // every enemy keeps drawing its current frame with RenderTime frozen. IsDead is
                // read on every draw, so the switch to dead frames happens on the first Render
                // after NowLife reaches 0. Updata zeroes RenderTime at that moment, so dead
                // animations start from their first step. Most frame setters reset RenderTime to
                // loop a cycle or pin it to hold the last frame.
                if (!IsDead)
                {
                    // ライブフレームを設定する
                    RenderLiveSetFrame();
                }
                else
                {
                    // デッドフレームを設定する
                    RenderDeadSetFrame();
                }
            }

            // 無敵時間中でない、もしくは死んでいる場合は通常描画する
            if (!IsInvinsible | IsDead)
            {
                // The sprite is drawn at the collision position plus RenderOffsetPoint, so the
                // artwork can sit above or below the hit box. For example, Hobbit's (0, 8) draws
                // it 8 units below its Rect. The single | evaluates both plain property reads and
                // gives the same result as ||.
                dr.DrawImage(Sprite, Direction, X + RenderOffsetPoint.X, Y + RenderOffsetPoint.Y, FrameX, FrameY);
            }
            else
            {
                // During the invincibility window set by AddDamage, a living enemy is drawn
                // through DrawImageMask with opaque white (1, 1, 1, 1) as a hit flash. A dead
                // enemy skips the flash even while InvinsibleTime is still counting down.
                dr.DrawImageMask(Sprite, Direction, new RawColor4(1f, 1f, 1f, 1f), X + RenderOffsetPoint.X, Y + RenderOffsetPoint.Y, FrameX, FrameY);
            }
        }

        /// <summary>更新</summary>
        public void Updata()
        {
            // 無敵時間を進める
            InvinsibleTime--;
            // Decrement first, then clamp, so InvinsibleTime never drops below 0. After a hit sets
            // it to 15, IsInvinsible turns false once 15 later updates have counted it down to 0.
            if (InvinsibleTime < 0)
            {
                InvinsibleTime = 0;
            }

            // 現在時間を進める
            Time++;

            // 次回座標を現在座標に合わせる
            NextX = X;
            // NextX/NextY start each update as a copy of the committed position. LiveEvent adds
            // deltas to them, Move corrects them, and only the two assignments at the end write
            // X/Y. HitObjects tests Rect, which is built from X/Y, so collisions see last update's
            // committed position rather than this update's proposal.
            NextY = Y;

            // 死んでいない
            if (!IsDead)
            {
                // LiveEvent runs only while alive and before collisions. A subclass that changes
                // IsShieldGuard, IsHardBody or IsHideTime here affects this same update's hit
                // checks.
                LiveEvent();
                // The only place inside Updata where the player's weapon and shots reduce NowLife.
                // Life reaching zero here is what triggers the one-time death block just below.
                HitObjects();

                // 次の攻撃でライフが尽きた時の処理
                if (IsDead)
                {
                    // 描画時間を初期化
                    RenderTime = 0;

                    // 死亡時イベント
                    DeadTimeEvent();

                    // 撃破数を数える
                    EnemyListData.Ary[Id].DefeatCount++;
                    // EnemyListData.Ary[Id] is shared by every enemy with the same IdEnum, so this
                    // counts defeats per kind. It saturates at 100: the 101st defeat of a kind
                    // leaves the count at 100.
                    if (EnemyListData.Ary[Id].DefeatCount > 100)
                    {
                        EnemyListData.Ary[Id].DefeatCount = 100;
                    }


                    // Enemies flagged IsDefeatTimeDelete, such as the Cockroaches RampageDevil
                    // summons, add no score or play-data defeat and leave EnemyState.List at once;
                    // the per-kind DefeatCount above still rises for them. This block runs only in
                    // the update where HitObjects brings life to zero. An enemy already at zero
                    // when Updata starts goes straight to DeadEvent, without DeadTimeEvent or
                    // score.
                    if (!IsDefeatTimeDelete)
                    {
                        // プレイデータのスコアを伸ばす
                        PlayData.Instance.Score += Score;

                        // プレイデータの撃破数を伸ばす
                        PlayData.Instance.EnemyDefeatCount++;
                    }
                    else
                    {
                        // オブジェクトをリストから削除する
                        List.Remove(this);
                    }
                }
            }
            // 死んでいる
            else
            {
                // Runs on every update after the death update, never in the death update itself,
                // because the branch was chosen while IsDead was still false.
                DeadEvent();
            }

            // 重力計算移動
            Move();

            // Commits the proposal only after gravity, wall correction (unless disabled) and
            // map-edge clamping have adjusted it.
            X = NextX;
            Y = NextY;
        }

        /// <summary>生きている時の動作</summary>
        public abstract void LiveEvent();

        /// <summary>生きている時の画像フレームを設定する</summary>
        public virtual void RenderLiveSetFrame() { }
        /// <summary>死んでいる時の画像フレームを設定する</summary>
        public virtual void RenderDeadSetFrame() { }

        /// <summary>他オブジェクトとの衝突判定</summary>
        private void HitObjects()
        {
            // Read once so the body test, the weapon test and the shot loop all use the same
            // player and weapon objects in this update.
            PlayerState ps = PlayerState.Instance;
            WeaponState ws = ps.Weapon;
            // This is PlayerShot.List itself. A shot that damages this enemy is removed from it,
            // so enemies processed later in the same update no longer see that shot.
            List<PlayerShot> pbl = PlayerShot.List;

            // ボディがプレイヤーに接触していればダメージ処理を行う
            if (!IsNonHitBody)
            {
                // Body contact uses the full Rect, not WeakRect. It is skipped while IsNonHitBody
                // is set or while IsHideTime is set, and otherwise calls PlayerState.AddDamage on
                // every update the rectangles overlap.
                if (ps.Rect.HitTest(Rect))
                {
                    if (!IsHideTime)
                    {
                        ps.AddDamage();
                    }
                }
            }

            // プレイヤーの武器の攻撃に当たっている場合
            if (ws.Rect.HitTest(WeakRect) & ws.IsUsing)
            {
                // 盾ガードのステータスを持ち
                if (IsShieldGuard)
                {
                    // 盾ガードを無視できる武器
                    if (ws.IsInvalidShieldGuard)
                    {
                        // The shield check comes first. For a shielded enemy the hard-body and
                        // hidden rules are never consulted for weapons, and a weapon with
                        // IsInvalidShieldGuard always gets through.
                        AddDamage(ws.Power);
                    }
                    else
                    {
                        // Any other weapon lands only when its Direction equals the enemy's
                        // Direction. A weapon pointing the opposite way is blocked and nothing
                        // happens.
                        if (ws.Direction == Direction)
                        {
                            AddDamage(ws.Power);
                        }
                    }
                }
                else
                {
                    // ハードボディのステータスを持ち
                    if (IsHardBody)
                    {
                        // ハードボディを無視できる武器
                        if (ws.IsInvalidHardBody)
                        {
                            // A hard-bodied enemy takes weapon damage only from weapons with
                            // IsInvalidHardBody. Other weapons pass through without effect.
                            AddDamage(ws.Power);
                        }
                    }
                    // 透過中
                    else if (IsHideTime)
                    {
                        // 透過を無視できる武器なら攻撃が通る
                        if (ws.IsInvalidHideGuard)
                        {
                            // A hidden enemy (IsHideTime) is hurt only by weapons with
                            // IsInvalidHideGuard.
                            AddDamage(ws.Power);
                        }
                    }
                    // 何のステータスも持たない
                    else
                    {
                        // With no guard flags, every update in which the active weapon overlaps
                        // WeakRect deals ws.Power. AddDamage's invincibility window turns a long
                        // overlap into at most one hit per window.
                        AddDamage(ws.Power);
                    }
                }

                // 撃破した場合はプレイヤーの撃破方法を武器に設定する
                if (IsDead)
                {
                    // Set only when the enemy is dead after the weapon checks. The shot loop below
                    // can still overwrite it in the same update.
                    defeatMethod = DefeatMethod.Weapon;
                }
            }

            // Hard-bodied or hidden enemies skip the shot loop entirely. Player shots do no damage
            // and are not removed, so they keep flying.
            if (!IsHardBody & !IsHideTime)
            {
                // プレイヤーのショットと当たっている場合
                for (var i = 0; i < pbl.Count; i++)
                {
                    // Shots are tested against WeakRect. After each RemoveAt, i is stepped back so
                    // the shot that slides into index i is still tested.
                    if (pbl[i].Rect.HitTest(WeakRect))
                    {
                        // シールドガードのステートを持たない時は通常通り攻撃を受ける
                        if (!IsShieldGuard)
                        {
                            // Each shot deals 1. The shot is removed even when AddDamage ignores
                            // the hit during invincibility, so shots that overlap during the
                            // window are spent.
                            AddDamage(1);
                            pbl.RemoveAt(i);
                            i--;
                        }
                        // シールドガードのステートを持つ時は向きを参照する
                        else
                        {
                            // 向きが合致したため攻撃を受ける
                            if (pbl[i].Direction == Direction)
                            {
                                // With a shield, only a shot whose Direction equals the enemy's
                                // own Direction deals damage and is removed. A shot going the
                                // other way is left in the list.
                                AddDamage(1);
                                pbl.RemoveAt(i);
                                i--;
                            }
                        }
                        // 撃破した場合はプレイヤーの撃破方法を他動作に設定する
                        if (IsDead)
                        {
                            // Runs for every overlapping shot once the enemy is dead, including
                            // shots blocked by the shield. The final record is therefore Other
                            // whenever any shot overlaps WeakRect in the killing update.
                            defeatMethod = DefeatMethod.Other;
                        }
                    }
                }
            }
        }

        /// <summary>死んでいる時の動作</summary>
        public virtual void DeadEvent() { }

        /// <summary>死亡した時イベント</summary>
        public virtual void DeadTimeEvent() { }

        /// <summary>ダメージ処理を行う</summary>
        public void AddDamage(int damageNum)
        {
            // 無敵処理を行っていなければダメージ動作を行い無敵処理を加える
            if (!IsInvinsible)
            {
                // 無敵時間は15
                int invTime = 15;

                // 無敵フレームは15
                InvinsibleTime = invTime;

                // ダメージ分だけ体力を削る
                NowLife -= damageNum;
                // Clamped so NowLife never goes negative and IsDead, which tests for exactly 0,
                // turns true. Example: NowLife 2 hit for 5 gives -3, stored as 0.
                if (NowLife < 0)
                {
                    NowLife = 0;
                }

                // 血のエフェクトを出す
                BloodBig.Insert(Center);
                // Blood effects spawn at the body centre for each accepted hit. Hits ignored
                // during invincibility spawn nothing.
                BloodDot.Insert(Center);
            }
        }

        /// <summary>ハードボディかどうか</summary>
        public bool IsHardBody { get; set; }

        /// <summary>初期化処理を行う</summary>
        public void InitStartFloor()
        {
            // Restores full life from the per-kind table. MaxHp reads EnemyListData.Ary[Id].Life
            // on each access, so a changed table value takes effect here.
            NowLife = MaxHp;
        }

        /// <summary>コンストラクタ</summary>
        private EnemyState()
        {
            // 向きはランダム
            Direction = Randomizer.GetDirection;

            // 初期ライフを設定する
            NowLife = MaxHp;
        }

        /// <summary>重力計算移動</summary>
        private void Move()
        {
            // 飛行型以外は重力計算移動を行う
            if (!IsFly)
            {
                // Only non-flying enemies get gravity. Flying ones move vertically only through
                // their own NextY changes, and several subclasses clear IsFly on death so the body
                // falls.
                Jump();
            }

            // 壁めり込む補正は無効でない
            if (!IsInvalidCorrectionWall)
            {
                // Skipped for enemies that set IsInvalidCorrectionWall, such as Succubus and
                // RampageDevil, so their proposal is never pushed out of wall tiles.
                CorrectionWall();
            }

            // Runs for every enemy whatever its flags, so NextX is held within 0 to MapWidth -
            // Width. Y is never clamped.
            CorrectionMapEnd();
        }

        /// <summary>ジャンプする</summary>
        private void Jump()
        {
            // 落下限界は13
            int limitFall = 13;

            // Gravity acts as vertical velocity: it is added to NextY before it grows. A jump
            // started at Gravity -10 rises 10, 9 … 1, pauses at 0, then falls 1, 2 … per update.
            NextY += Gravity;
            Gravity++;
            // Falling speed is capped at 13 per update. Upward speed has no cap; subclasses start
            // a jump by assigning a negative Gravity.
            Gravity = (Gravity > limitFall) ? limitFall : Gravity;
        }

        /// <summary>足場補正を行う</summary>
        private void CorrectionWallBottom()
        {
            // mw and mh are the tile size. bx and by are the tile column and row of NextPoint as
            // reported by MassX/MassY.
            int mw = ActionPart.MapMassWidth;
            int mh = ActionPart.MapMassHeight;

            // インスタンスを取得する
            var a = ActionPart.Instance;

            // オブジェクトの次座標を取得する
            var bx = NextPoint.MassX;
            var by = NextPoint.MassY;

            // X座標方向の足場と接触しているかどうか
            for (var i = 0; i < Size.MassWidth; i++)
            {
                // 下方向
                if (a.MapTiles[bx + i, by + Size.MassHeight].IsWall)
                {
                    // Each tile column the body spans is checked in the row just below the body. A
                    // wall there snaps NextY to the top of row by, so the body's bottom rests on
                    // the wall's top, and clears Gravity so the next fall starts from 0.
                    NextY = by * mh;
                    Gravity = 0;
                }
            }
            // When NextX is not a multiple of the tile width, the body straddles one more column,
            // so that column is checked too. For instance, with 20-unit tiles and a one-tile body
            // at NextX 45, the body covers 45 to 65 and reaches a third column.
            if (NextX % mw != 0f)
            {
                // 下方向
                if (a.MapTiles[bx + Size.MassWidth, by + Size.MassHeight].IsWall)
                {
                    NextY = by * mh;
                    Gravity = 0;
                }
            }
        }

        /// <summary>天井補正を行う</summary>
        private void CorrectionWallTop()
        {
            int mw = ActionPart.MapMassWidth;
            int mh = ActionPart.MapMassHeight;

            // インスタンスを取得する
            var a = ActionPart.Instance;

            // オブジェクトの次座標を取得する
            var bx = NextPoint.MassX;
            var by = NextPoint.MassY;

            // X座標方向の足場と接触しているかどうか
            for (var i = 0; i < Size.MassWidth; i++)
            {
                // 上方向
                if (a.MapTiles[bx + i, by].IsWall)
                {
                    // A wall in the body's top row pushes NextY down to (by + Size.MassHeight) *
                    // mh. For a one-tile body that is the bottom edge of the ceiling tile. Gravity
                    // is left unchanged, so a rising enemy keeps its upward velocity and is pushed
                    // back again on later updates until Gravity turns positive.
                    NextY = (by + Size.MassHeight) * mh;
                }
            }
            // Same straddle check as the floor version, for an unaligned NextX.
            if (NextX % mw != 0f)
            {
                // 上方向
                if (a.MapTiles[bx + Size.MassWidth, by].IsWall)
                {
                    NextY = (by + Size.MassHeight) * mh;
                }
            }
        }

        /// <summary>右方向の壁補正を行う</summary>
        private void CorrectionWallRight()
        {
            int mw = ActionPart.MapMassWidth;
            int mh = ActionPart.MapMassHeight;

            // インスタンスを取得する
            var a = ActionPart.Instance;

            // 次座標をマップチップ座標として取得する
            var bx = NextPoint.MassX;
            var by = NextPoint.MassY;

            // 右側が壁であるかを判定し壁補正する
            if (a.MapTiles[bx + Size.MassWidth, by].IsWall)
            {
                // The column just past the body's right edge is checked in row by. A wall there
                // snaps NextX back to the left edge of column bx.
                NextX = bx * mw;
            }
            // When NextY is not tile-aligned, the body also reaches into the next row, so the tile
            // in the row directly below row by is checked as well.
            if (NextY % mh != 0f)
            {
                if (a.MapTiles[bx + Size.MassWidth, by + 1].IsWall)
                {
                    NextX = bx * mw;
                }
            }
        }

        /// <summary>左方向の壁補正を行う</summary>
        private void CorrectionWallLeft()
        {
            int mw = ActionPart.MapMassWidth;
            int mh = ActionPart.MapMassHeight;

            // インスタンスを取得する
            var a = ActionPart.Instance;

            // 次座標をマップチップ座標として取得する
            var bx = NextPoint.MassX;
            var by = NextPoint.MassY;

            // 左上が壁であるかを判定し壁補正する
            if (a.MapTiles[bx, by].IsWall)
            {
                // A wall in column bx pushes NextX right to (bx + Size.MassWidth) * mw. For a
                // one-tile-wide body that is the left edge of the next column, just clear of the
                // wall.
                NextX = (bx + Size.MassWidth) * mw;
            }
            // Same vertical-straddle check as the right-hand version, combined into one condition.
            if (NextY % mh != 0f && a.MapTiles[bx, by + 1].IsWall)
            {
                NextX = (bx + Size.MassWidth) * mw;
            }
        }

        /// <summary>いずれかの方向に当たっているかを判定する</summary>
        private void CorrectionWall()
        {
            int mw = ActionPart.MapMassWidth;
            int mh = ActionPart.MapMassHeight;

            // インスタンスを取得する
            var a = ActionPart.Instance;

            // オブジェクトの次座標を取得する
            var bx = NextPoint.MassX;
            // The movement direction is classified by comparing the proposal with the committed
            // X/Y, and exactly one branch runs. An enemy whose proposal equals its position gets
            // no wall correction at all.
            var by = NextPoint.MassY;

            // オブジェクトの移動方向によって補正方法を切り替える
            if (NextY - Y > 0f & NextX == X)
            {
                // 下方向
                CorrectionWallBottom();
            }
            else if (NextY - Y < 0f & NextX == X)
            {
                // 上方向
                CorrectionWallTop();
            }
            else if (NextY == Y & NextX - X > 0f)
            {
                // 右方向
                CorrectionWallRight();
            }
            else if (NextY == Y & NextX - X < 0f)
            {
                // 左方向
                CorrectionWallLeft();
            }
            // 右下斜め
            else if (NextY - Y > 0f & NextX - X > 0f)
            {
                // 以下の条件を満たしていれば
                if (!a.MapTiles[bx + Size.MassWidth, by].IsWall &
                    !a.MapTiles[bx, by + Size.MassHeight].IsWall)
                {
                    // 補正を行う場所が壁であるかどうか
                    if (a.MapTiles[bx + Size.MassWidth, by + Size.MassHeight].IsWall)
                    {
                        // オブジェクトの矩形
                        var box = new MapRect(NextX, NextY, Width, Height);

                        // 補正を行う場所の壁情報を矩形で取得する
                        var ct = new MapRect(
                            (bx + Size.MassWidth) * mw,
                            (by + Size.MassHeight) * mh,
                            mw, mh);

                        // オブジェクトの矩形の右下の座標と補正場所の矩形の左上座標の差
                        MapPoint p = box.BottomRight.Offset(ct.TopLeft);

                        // 左上に壁
                        if (p.X == 0f & p.Y == 0f)
                        {
                            // Moving down-right with both the side tile and the tile below clear,
                            // but the corner tile a wall. p is zero on both axes when the body's
                            // bottom-right corner meets the corner tile's top-left exactly, so the
                            // body is placed back at tile-aligned (bx, by) and landed.
                            NextX = bx * mw;
                            NextY = by * mh;
                            Gravity = 0;
                        }
                        else
                        {
                            // Y移動の方が大きい
                            if (Math.Abs(p.X) < Math.Abs(p.Y))
                            {
                                // Otherwise the axis with the smaller difference in p is resolved.
                                // A smaller X difference pushes the body back to column bx;
                                // otherwise the body lands on the tile. Example: |p.X| 2 and |p.Y|
                                // 6 moves X only.
                                NextX = bx * mw;
                            }
                            // X移動の方が大きい
                            else
                            {
                                NextY = by * mh;
                                Gravity = 0;
                            }
                        }
                    }
                }
                else
                {
                    // When the side tile or the tile below is already a wall, the corner logic is
                    // skipped and each axis is resolved on its own. A wall to the right stops X at
                    // column bx, and a wall below lands the body.
                    if (a.MapTiles[bx + Size.MassWidth, by].IsWall)
                    {
                        NextX = bx * mw;
                    }
                    if (a.MapTiles[bx, by + Size.MassHeight].IsWall)
                    {
                        NextY = by * mh;
                        Gravity = 0;
                    }
                }
            }
            // 左下斜め
            else if (NextY - Y > 0f & NextX - X < 0f)
            {
                // 以下の条件を満たしていれば
                if (!a.MapTiles[bx, by].IsWall &
                    !a.MapTiles[bx + Size.MassWidth, by + Size.MassHeight].IsWall)
                {
                    // 補正を行う場所が壁であるかどうか
                    if (a.MapTiles[bx, by + Size.MassHeight].IsWall)
                    {
                        // オブジェクトの矩形
                        var box = new MapRect(NextX, NextY, Width, Height);

                        // 補正を行う場所の壁情報を矩形で取得する
                        var ct = new MapRect(
                            bx * mw,
                            (by + Size.MassHeight) * mh,
                            mw, mh);

                        // オブジェクトの矩形の左下の座標と補正場所の矩形の右上座標の差
                        MapPoint p = box.BottomLeft.Offset(ct.TopRight);

                        // 右上に壁
                        if (p.X == 0f & p.Y == 0f)
                        {
                            // Mirror of the down-right corner case for leftward motion. It
                            // compares the body's bottom-left with the corner tile's top-right and
                            // pushes right to column bx + Size.MassWidth.
                            NextX = (bx + Size.MassWidth) * mw;
                            NextY = by * mh;
                            Gravity = 0;
                        }
                        else
                        {
                            // Y移動の方が大きい
                            if (Math.Abs(p.X) < Math.Abs(p.Y))
                            {
                                NextX = (bx + Size.MassWidth) * mw;
                            }
                            // X移動の方が大きい
                            else
                            {
                                NextY = by * mh;
                                Gravity = 0;
                            }
                        }
                    }
                }
                else
                {
                    if (a.MapTiles[bx, by].IsWall)
                    {
                        NextX = (bx + Size.MassWidth) * mw;
                    }
                    // The floor check in this fallback looks at column bx + 1, one column right of
                    // the body's left column.
                    if (a.MapTiles[bx + 1, by + Size.MassHeight].IsWall)
                    {
                        NextY = by * mh;
                        Gravity = 0;
                    }
                }
            }
            // 右上斜め
            else if (NextY - Y < 0f & NextX - X > 0f)
            {
                // Upward diagonal movement corrects X only. A wall beside the body in row by, or
                // in row by + Size.MassHeight, stops horizontal motion; no ceiling is checked in
                // these two branches.
                if (a.MapTiles[bx + Size.MassWidth, by].IsWall)
                {
                    NextX = bx * mw;
                }
                if (a.MapTiles[bx + Size.MassWidth, by + Size.MassHeight].IsWall)
                {
                    NextX = bx * mw;
                }
            }
            // 左上斜め
            else if (NextY - Y < 0f & NextX - X < 0f)
            {
                // Mirror of the up-right case: walls on the left in either row push NextX right to
                // column bx + Size.MassWidth.
                if (a.MapTiles[bx, by].IsWall)
                {
                    NextX = (bx + Size.MassWidth) * mw;
                }
                if (a.MapTiles[bx, by + Size.MassHeight].IsWall)
                {
                    NextX = (bx + Size.MassWidth) * mw;
                }
            }
        }

        /// <summary>マップの左右端から出ないように補正を行う</summary>
        private void CorrectionMapEnd()
        {
            // マップの端
            int left = 0;
            // Width is subtracted so the whole body stays on the map. With a map 400 wide and a
            // body 40 wide, NextX is held at 360 or less.
            float right = ActionPart.MapWidth - Width;

            // 左端から出ていたら戻す
            if (NextX < left)
            {
                NextX = left;
                // Returns after either clamp. A body narrower than the map can exceed only one
                // side at a time.
                return;
            }

            // 右端から出ていたら戻す
            if (NextX > right)
            {
                NextX = right;
                return;
            }
        }

        /// <summary>
        /// Hops in place. It rests for 20 updates, jumps with Gravity -10, and after landing on a
        /// wall tile restarts the wait. It never moves sideways on its own, and its death hook sets
        /// IsFly so the corpse stops falling.
        /// </summary>
        public sealed class JumpBall : EnemyState
        {
            /// <summary>
            /// True from take-off until a wall tile is found below it. It selects both the
            /// behaviour branch and the frame set.
            /// </summary>
            bool isJumping;

            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.JumpBall;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy0;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                if (!isJumping)
                {
                    // Time restarts at each landing, so each rest lasts until Time counts to 20
                    // again. Base Move applies the new -10 Gravity on this same update.
                    if (Time == 20)
                    {
                        Gravity = -10;
                        isJumping = true;
                    }
                }
                else
                {
                    // Landing is detected by the tile one row under NextPoint's tile. In
                    // LiveEvent, NextPoint still equals the committed position. Resetting Time
                    // makes the next jump wait another 20 updates.
                    if (ActionPart.Instance.MapTiles[NextPoint.MassX, NextPoint.MassY + 1].IsWall)
                    {
                        isJumping = false;
                        Time = 0;
                    }
                }
            }
            /// <summary>死亡した時描画の扱い</summary>
            public override void DeadTimeEvent()
            {
                // 死んだら飛行型になる
                IsFly = true;
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // On the ground, frame 1 shows for RenderTime below 5 and frame 2 until 15, where
                // frame 1 is set and the counter wraps. In the air, frame 0 is held while
                // RenderTime keeps counting.
                if (!isJumping)
                {
                    if (RenderTime < 5)
                    {
                        FrameX = 1;
                    }
                    else if (RenderTime < 15)
                    {
                        FrameX = 2;
                    }
                    else
                    {
                        FrameX = 1;
                        RenderTime = 0;
                    }

                }
                else
                {
                    FrameX = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Death animation: frame 3, then 4. RenderTime is then pinned at 10 so frame 5
                // holds for as long as the corpse remains.
                if (RenderTime < 5)
                {
                    FrameX = 3;
                }
                else if (RenderTime < 10)
                {
                    FrameX = 4;
                }
                else
                {
                    RenderTime = 10;
                    FrameX = 5;
                }
            }
        }
        /// <summary>
        /// Walks 1 unit per update in its facing direction and reverses at wall tiles and at the
        /// map edges. Its Turn has no cliff check, so it walks off ledges and falls.
        /// </summary>
        public sealed class Goblin : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.Goblin;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy1;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                // Direction.GetValue() gives the sign of the step. Turn inspects the already moved
                // proposal, so a reversal takes effect on the next update's step.
                NextX += 1f * Direction.GetValue();
                Turn();
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Two-frame walk cycle of 15 draws per frame. At RenderTime 30 the counter wraps,
                // and that single draw keeps frame 1.
                if (RenderTime < 15)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 30)
                {
                    FrameX = 1;
                }
                else if (RenderTime == 30)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Frame 2 for the first draws after death, then RenderTime is pinned at 10 and
                // frame 3 holds.
                if (RenderTime < 10)
                {
                    FrameX = 2;
                }
                else
                {
                    RenderTime = 10;
                    FrameX = 3;
                }
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // インスタンスを取得
                var a = ActionPart.Instance;

                // 左方向
                if (Direction == Direction.Left)
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }

                    // 壁は無いが端なら
                    if (NextX <= 0f)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                }
                // 右方向
                else
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }

                    // 壁は無いが端なら
                    if (NextX >= ActionPart.MapWidth - Width)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                }
            }
        }
        /// <summary>
        /// Slower walker at 0.7 units per update. Its Turn also reverses when both the tile ahead
        /// and the tile below it are empty, so it patrols a single platform without falling off.
        /// </summary>
        public sealed class Orc : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.Orc;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy2;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                // At 0.7 per update, covering 7 units takes 10 updates.
                NextX += 0.7f * Direction.GetValue();
                Turn();
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Same two-frame 15-draw walk cycle as Goblin.
                if (RenderTime < 15)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 30)
                {
                    FrameX = 1;
                }
                else if (RenderTime == 30)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                if (RenderTime < 10)
                {
                    FrameX = 2;
                }
                else
                {
                    RenderTime = 10;
                    FrameX = 3;
                }
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // インスタンスを取得
                var a = ActionPart.Instance;

                // 左方向
                if (Direction == Direction.Left)
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // マップの端なら
                    if (NextX <= 0f)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // 崖
                    if (!a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall &&
                        !a.MapTiles[NextPoint.MassX, NextPoint.MassY + 1].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                }
                // 右方向
                else
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // マップの端なら
                    if (NextX >= ActionPart.MapWidth - Width)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // 崖
                    if (!a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall &&
                        !a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY + 1].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                }
            }
        }
        /// <summary>
        /// Same cliff-aware patrol as Orc, at 1 unit per update. Its weak spot is only the 10-unit
        /// band starting 10 below its top, so weapons and shots above or below that band miss, and
        /// its sprite is drawn 8 units lower than its Rect.
        /// </summary>
        public sealed class Hobbit : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.Hobbit;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy3;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => new MapRect(X, Y + 10f, Width, 10f);
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint(0f, 8f);

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                NextX += 1f * Direction.GetValue();
                Turn();
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                if (RenderTime < 15)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 30)
                {
                    FrameX = 1;
                }
                else if (RenderTime == 30)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                if (RenderTime < 10)
                {
                    FrameX = 2;
                }
                else
                {
                    RenderTime = 10;
                    FrameX = 3;
                }
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // インスタンスを取得
                var a = ActionPart.Instance;

                // 左方向
                if (Direction == Direction.Left)
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // マップの端なら
                    if (NextX <= 0f)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // 崖
                    if (!a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall &&
                        !a.MapTiles[NextPoint.MassX, NextPoint.MassY + 1].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                }
                // 右方向
                else
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // マップの端なら
                    if (NextX >= ActionPart.MapWidth - Width)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // 崖
                    if (!a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall &&
                        !a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY + 1].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                }
            }
        }
        /// <summary>
        /// Stands facing the player until the player's vertical range overlaps its own. From then
        /// on it loops: a horizontal shot 10 updates after each restart, tracking the player until
        /// 200, then restart.
        /// </summary>
        public sealed class Maid : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.Maid;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy4;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => new MapRect(X, Y, Width, Height);
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint(0f, -2f);

            /// <summary>
            /// Starts true and is cleared once, never set again. After the first trigger the Maid
            /// keeps firing every 200 updates wherever the player goes.
            /// </summary>
            bool isStop = true;

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                if (isStop)
                {
                    var py = PlayerState.Instance.Y;
                    // Vertical overlap test that uses the Maid's own Height for the player too.
                    // With the Maid at Y 100 and Height 20, any player Y strictly between 80 and
                    // 120 activates it.
                    if (py + Height > Y & py < Y + Height)
                    {
                        isStop = false;
                        // Time restarts so the first shot comes exactly 10 updates after
                        // activation.
                        Time = 0;
                    }
                    // While waiting, it turns toward the player every update.
                    Turn();
                }
                else
                {
                    if (Time == 10)
                    {
                        // After each restart, Time 1–9 are idle, Time 10 fires, 11–199 track the
                        // player and 200 restarts the cycle. The facing at Time 10 is the one left
                        // from the previous tracking phase or from waiting.
                        AddShot();
                    }
                    else if (Time > 10 & Time < 200)
                    {
                        Turn();
                    }
                    else if (Time == 200)
                    {
                        Time = 0;
                    }
                }
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Active animation: frames 1 and 2 over the first 20 draws, around the shot, then
                // frame 0 until the 200-draw wrap. While waiting, RenderTime is held at 0, so the
                // active cycle starts in step with Time.
                if (!isStop)
                {
                    if (RenderTime < 10)
                    {
                        FrameX = 1;
                    }
                    else if (RenderTime < 20)
                    {
                        FrameX = 2;
                    }
                    else if (RenderTime < 200)
                    {
                        FrameX = 0;
                    }
                    else if (RenderTime == 200)
                    {
                        RenderTime = 0;
                    }
                }
                else
                {
                    FrameX = 0;
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                if (RenderTime < 10)
                {
                    FrameX = 3;
                }
                else
                {
                    RenderTime = 10;
                    FrameX = 4;
                }
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // プレイヤーの座標を参考にする
                var px = PlayerState.Instance.Center;
                // When the player's centre X equals the Maid's, neither branch runs and the facing
                // is kept.
                if (px.X < Center.X)
                {
                    Direction = Direction.Left;
                }
                else if (px.X > Center.X)
                {
                    Direction = Direction.Right;
                }
            }

            /// <summary>ショットを追加する</summary>
            private void AddShot()
            {
                // 追加
                var shot = new Shot();

                // 方向
                shot.Direction = Direction;

                // 座標
                shot.X = X;
                // The bolt starts at the Maid's top-left corner whichever way it faces.
                shot.Y = Y;

                // 格納
                EnemyShot.List.Add(shot);
            }

            /// <summary>
            /// Maid projectile: a 20×10 bolt that moves 3 units per Action along the Direction
            /// given at spawn and never turns.
            /// </summary>
            sealed class Shot : EnemyShot
            {
                public override float Width => 20f;
                public override float Height => 10f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot0;
                protected override void Action()
                {
                    X += 3f * Direction.GetValue();
                }
            }
        }
        /// <summary>
        /// Stationary shooter that faces the player every update and releases a rising bubble once
        /// every 200 updates.
        /// </summary>
        public sealed class FishGirl : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.FishGirl;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy5;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => new MapRect(X, Y, Width, Height);
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                Turn();

                // Time runs 1 to 200. Firing at 100 and resetting at 200 gives one shot per cycle,
                // the first 100 updates after spawn.
                if (Time == 100)
                {
                    AddShot();
                }
                // １周したら時間を初期化する
                else if (Time == 200)
                {
                    Time = 0;
                }
            }
            
            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Frame 1 shows for RenderTime 90–109, bracketing the shot at Time 100; frame 0
                // otherwise. The wrap at 200 matches Time's cycle.
                if (RenderTime < 90)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 110)
                {
                    FrameX = 1;
                }
                else if (RenderTime < 200)
                {
                    FrameX = 0;
                }
                else if (RenderTime == 200)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Frame 2 for the first draws after death, then frame 3 with RenderTime pinned at
                // 30.
                if (RenderTime < 30)
                {
                    FrameX = 2;
                }
                else
                {
                    RenderTime = 30;
                    FrameX = 3;
                }
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // プレイヤーの座標を参考にする
                var px = PlayerState.Instance.Center;
                if (px.X < Center.X)
                {
                    Direction = Direction.Left;
                }
                else if (px.X > Center.X)
                {
                    Direction = Direction.Right;
                }
            }

            /// <summary>ショットを追加する</summary>
            private void AddShot()
            {
                // 追加
                var shot = new Shot();

                // 方向
                shot.Direction = Direction;

                // 座標
                shot.X = X;
                shot.Y = Y;

                // 格納
                EnemyShot.List.Add(shot);
            }

            /// <summary>
            /// Rising 20×20 shot that ignores its Direction and drifts straight up 1 unit per
            /// Action.
            /// </summary>
            sealed class Shot : EnemyShot
            {
                public override float Width => 20f;
                public override float Height => 20f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot1;
                protected override void Action()
                {
                    Y -= 1f;
                }
            }
        }
        /// <summary>
        /// Motionless enemy drawn with one of six item sprites. It still falls under gravity and
        /// hurts the player on contact. With no live-frame override it shows column 0 while alive
        /// and column 1 once dead.
        /// </summary>
        public sealed class MimicItem : EnemyState
        {
            /// <summary>
            /// Chosen once in the constructor and returned by Sprite.
            /// </summary>
            BitmapResource sprite;

            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.MimicItem;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => sprite;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => new MapRect(X, Y, Width, Height);
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>コンストラクタ</summary>
            public MimicItem()
            {
                // ランダムで画像を決める
                switch (Randomizer.GetRandom(6))
                {
                    // Each case maps one value of Randomizer.GetRandom(6) to an item sprite. The
                    // switch has no default, so any other value would leave sprite null.
                    case 0:
                        sprite = BitmapResource.Item0;
                        break;
                    case 1:
                        sprite = BitmapResource.Item1;
                        break;
                    case 2:
                        sprite = BitmapResource.Item2;
                        break;
                    case 3:
                        sprite = BitmapResource.Item3;
                        break;
                    case 4:
                        sprite = BitmapResource.Item4;
                        break;
                    case 5:
                        sprite = BitmapResource.Item5;
                        break;
                }
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // The dead look is column 1 of whichever item sprite was chosen.
                FrameX = 1;
            }
        }
        /// <summary>
        /// Door-shaped stationary enemy. Its IdEnum is EnemyList.MimicItem, so it shares MaxHp,
        /// Score and the per-kind DefeatCount entry with MimicItem.
        /// </summary>
        public sealed class MimicDoor : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.MimicItem;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Door;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => new MapRect(X, Y, Width, Height);
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                // Recomputed on every live update: sprite row 1 once DoorKeyState reports the key
                // as obtained, row 0 before that.
                FrameY = (DoorKeyState.Instance.IsGet) ? 1 : 0;
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // FrameY keeps the last row set while alive, so the dead frame is column 1 of that
                // row.
                FrameX = 1;
            }
        }
        /// <summary>
        /// Cliff-aware patrol walker like Orc, at 1 unit per update. Its corpse keeps hurting the
        /// player.
        /// </summary>
        public sealed class NeedleRat : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.NeedleRat;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy6;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                NextX += 1f * Direction.GetValue();
                Turn();
            }

            /// <summary>死んでいる時の動作</summary>
            public override void DeadEvent()
            {
                // 死んでいても接触したプレイヤーにダメージを与える
                if (PlayerState.Instance.Rect.HitTest(Rect))
                {
                    // After death, DeadEvent takes the place of the live body check. Touching the
                    // corpse still calls PlayerState.AddDamage on every overlapping update, and
                    // this ignores IsNonHitBody and IsHideTime.
                    PlayerState.Instance.AddDamage();
                }
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                if (RenderTime < 15)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 30)
                {
                    FrameX = 1;
                }
                else if (RenderTime == 30)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                if (RenderTime < 10)
                {
                    FrameX = 2;
                }
                else
                {
                    RenderTime = 10;
                    FrameX = 3;
                }
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // インスタンスを取得
                var a = ActionPart.Instance;

                // 左方向
                if (Direction == Direction.Left)
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // マップの端なら
                    if (NextX <= 0f)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // 崖
                    if (!a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall &&
                        !a.MapTiles[NextPoint.MassX, NextPoint.MassY + 1].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                }
                // 右方向
                else
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // マップの端なら
                    if (NextX >= ActionPart.MapWidth - Width)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // 崖
                    if (!a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall &&
                        !a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY + 1].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                }
            }
        }
        /// <summary>
        /// Stationary spike that is hard-bodied from construction. Player shots never affect it,
        /// and only weapons with IsInvalidHardBody can destroy it; contact with its Rect hurts the
        /// player.
        /// </summary>
        public sealed class Needle : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.Needle;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy7;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>コンストラクタ</summary>
            public Needle()
            {
                // 武器で破壊できない
                IsHardBody = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Dead frame is column 1; while alive FrameX stays at its default 0.
                FrameX = 1;
            }
        }
        /// <summary>
        /// Hard-bodied blade patrolling at 3 units per update with the Orc-style wall, edge and
        /// cliff reversals. Its weak spot is a 10-unit band 10 below its top, and the sprite is
        /// drawn 10 units lower.
        /// </summary>
        public sealed class GuillotineBlade : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.GuillotineBlade;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy8;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => new MapRect(X, Y + 10f, Width, 10f);
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint(0f, 10f);

            /// <summary>コンストラクタ</summary>
            public GuillotineBlade()
            {
                // 武器で破壊できない
                IsHardBody = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                NextX += 3f * Direction.GetValue();
                Turn();
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                FrameX = 1;
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // インスタンスを取得
                var a = ActionPart.Instance;

                // 左方向
                if (Direction == Direction.Left)
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // マップの端なら
                    if (NextX <= 0f)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // 崖
                    if (!a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall &&
                        !a.MapTiles[NextPoint.MassX, NextPoint.MassY + 1].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                }
                // 右方向
                else
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // マップの端なら
                    if (NextX >= ActionPart.MapWidth - Width)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // 崖
                    if (!a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall &&
                        !a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY + 1].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                }
            }
        }
        /// <summary>
        /// Ground enemy that faces the player and cycles between hidden and solid on a 170-update
        /// loop. While hidden, its body does no contact damage, player shots pass through, and only
        /// IsInvalidHideGuard weapons hurt it.
        /// </summary>
        public sealed class Ghost : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.Ghost;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy9;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => new MapRect(X, Y, Width, Height);
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>コンストラクタ</summary>
            public Ghost()
            {
                // 被視界中透過
                IsHideTime = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                // Facing follows the player on every live update, even while hidden.
                Turn();

                // 透過と実体を繰り返す
                if (Time < 100)
                {
                    // Hidden for Time 1–99, solid for 100–129, hidden again from 130. No branch
                    // matches 150–169, so the last value (hidden) stays until the reset at 170.
                    IsHideTime = true;
                }
                else if (Time < 130)
                {
                    IsHideTime = false;
                }
                else if (Time < 150)
                {
                    IsHideTime = true;
                }
                else if (Time == 170)
                {
                    // Reset to 0; Updata's increment means the next LiveEvent sees Time 1.
                    Time = 0;
                }

            }

            /// <summary>死亡した時描画の扱い</summary>
            public override void DeadEvent()
            {
                // 死んだら透過を解除する
                IsHideTime = false;
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Frame 3 for draws below 80, frame 0 until 100, frame 1 for 100–149, frame 0
                // until 170, then a wrap with the same 170 period as Time. The solid window on the
                // Time side is only 100–129.
                if (RenderTime < 80)
                {
                    FrameX = 3;
                }
                else if (RenderTime < 100)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 150)
                {
                    FrameX = 1;
                }
                else if (RenderTime < 170)
                {
                    FrameX = 0;
                }
                else if (RenderTime == 170)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // A single dead frame. DeadEvent clears IsHideTime so the corpse can be touched.
                FrameX = 2;
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // プレイヤーの座標を参考にする
                var px = PlayerState.Instance.Center;
                if (px.X < Center.X)
                {
                    Direction = Direction.Left;
                }
                else if (px.X > Center.X)
                {
                    Direction = Direction.Right;
                }
            }
        }
        /// <summary>
        /// Flying enemy (IsFly) with a StartOffsetY of 80. It drifts horizontally at 1 unit per
        /// update for Time 1–149, reversing at walls and map edges, pauses, drops a shot at Time
        /// 170 and restarts at 190.
        /// </summary>
        public sealed class CrazyCloud : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.CrazyCloud;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy10;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => new MapRect(X, Y, Width, Height);
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 80f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>コンストラクタ</summary>
            public CrazyCloud()
            {
                // 飛行型
                IsFly = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                // 時間が０から１５０までの間は移動する
                if (Time < 150)
                {
                    // IsFly keeps gravity off, so only X changes while drifting.
                    NextX += 1f * Direction.GetValue();
                    Turn();
                }
                else if (Time == 170)
                {
                    // Time 150–169 and 171–189 are idle pauses around the single shot.
                    AddShot();
                }
                else if (Time == 190)
                {
                    Time = 0;
                }
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Frames 0 and 1 alternate every 30 draws during the drift. Frame 2 shows from 150
                // to 189 while it pauses and fires, and the wrap at 190 is in step with Time.
                if (RenderTime < 30)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 60)
                {
                    FrameX = 1;
                }
                else if (RenderTime < 90)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 120)
                {
                    FrameX = 1;
                }
                else if (RenderTime < 150)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 190)
                {
                    FrameX = 2;
                }
                else if (RenderTime == 190)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                FrameX = 3;
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // インスタンスを取得
                var a = ActionPart.Instance;

                // 左方向
                if (Direction == Direction.Left)
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // マップの端なら
                    if (NextX <= 0f)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                }
                // 右方向
                else
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // マップの端なら
                    if (NextX >= ActionPart.MapWidth - Width)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                }
            }

            /// <summary>ショットを追加する</summary>
            private void AddShot()
            {
                // 追加
                var shot = new Shot();

                // 方向
                shot.Direction = Direction;

                // 座標
                shot.X = X;
                shot.Y = Y;

                // 格納
                EnemyShot.List.Add(shot);
            }

            /// <summary>
            /// Falls straight down 2 units per Action from the cloud's top-left, ignoring
            /// Direction.
            /// </summary>
            sealed class Shot : EnemyShot
            {
                public override float Width => 20f;
                public override float Height => 20f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot2;
                protected override void Action()
                {
                    Y += 2f;
                }
            }

        }
        /// <summary>
        /// Stationary hard-bodied turret. Every 165 updates it fires a column of beam segments from
        /// just above itself up toward the top of the map.
        /// </summary>
        public sealed class LaserCannon : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.LaserCannon;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy11;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => new MapRect(X, Y, Width, Height);
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>コンストラクタ</summary>
            public LaserCannon()
            {
                // ハードボディ
                IsHardBody = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                // Fires at Time 140 and resets at 165. The segments last 25 Actions, so a column
                // from one cycle is gone before the next fires.
                if (Time == 140)
                {
                    AddShot();
                }
                else if (Time == 165)
                {
                    Time = 0;
                }
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Charge animation steps through frames 0–3 every 40 draws. For 140–164 no branch
                // changes FrameX, so frame 3 stays up while the beam is out, and the wrap at 165
                // matches Time's period.
                if (RenderTime < 40)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 80)
                {
                    FrameX = 1;
                }
                else if (RenderTime < 120)
                {
                    FrameX = 2;
                }
                else if (RenderTime < 140)
                {
                    FrameX = 3;
                }
                else if (RenderTime == 165)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                FrameX = 4;
            }

            /// <summary>ショットを追加する</summary>
            private void AddShot()
            {
                // 自分の上からマップの上端まで一定間隔置きに追加する
                for (var y = 0; y < NextPoint.MassY; y++)
                {
                    // 追加
                    var shot = new Shot();

                    // 敵の消滅と同時に消滅する
                    shot.User = this;

                    // 相殺無効
                    shot.IsInvalidRepel = true;

                    // このユーザーが死亡した時、自動的にリストから削除する
                    shot.IsUserDeathTimeDelete = true;

                    // 方向
                    shot.Direction = Direction;

                    // 座標
                    shot.X = X;
                    // One segment per tile row above the cannon. With NextPoint.MassY 5 the loop
                    // places five segments at Y - Height, Y - 2·Height … Y - 5·Height. Spacing
                    // uses the cannon's Height, the tile height, so a tile-aligned cannon's column
                    // reaches Y 0.
                    shot.Y = Y - (Height * (y + 1));

                    // 格納
                    EnemyShot.List.Add(shot);
                }
            }

            /// <summary>
            /// Beam segment that never moves. It removes itself on its 25th Action, and its User
            /// and IsUserDeathTimeDelete settings tie it to the cannon.
            /// </summary>
            sealed class Shot : EnemyShot
            {
                int time;

                public override float Width => 20f;
                public override float Height => 20f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot3;
                protected override void Action()
                {
                    time++;
                    if (time == 25)
                    {
                        // Inside this nested class, the unqualified List is the static List
                        // inherited from EnemyShot, found before the enclosing EnemyState.List.
                        // The segment therefore removes itself from the shot list, not the enemy
                        // list.
                        List.Remove(this);
                    }
                }
            }
        }

        /// <summary>
        /// Fast walker at 3 units per update with a 10-unit weak band 10 below its top. Its Turn
        /// reverses only at walls and map edges, so it runs off ledges. RampageDevil spawns these
        /// as disposable minions.
        /// </summary>
        public sealed class Cockroach : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.Cockroach;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy12;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => new MapRect(X, Y + 10f, Width, 10f);
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint(0f, 10f);

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                NextX += 3f * Direction.GetValue();
                Turn();
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Quick two-frame cycle of 10 draws per frame, wrapping at 20.
                if (RenderTime < 10)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 20)
                {
                    FrameX = 1;
                }
                else if (RenderTime == 20)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                FrameX = 2;
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // インスタンスを取得
                var a = ActionPart.Instance;

                // 左方向
                if (Direction == Direction.Left)
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // マップの端なら
                    if (NextX <= 0f)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                }
                // 右方向
                else
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // マップの端なら
                    if (NextX >= ActionPart.MapWidth - Width)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                }
            }
        }

        /// <summary>
        /// Faces the player while grounded. Every 20 grounded updates it leaps with Gravity -12,
        /// travelling 2 units per update and bouncing off walls and map edges, until a wall tile
        /// under its leading side ends the leap.
        /// </summary>
        public sealed class HoppingGirl : EnemyState
        {
            bool isJumping;

            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.HoppingGirl;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy13;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint(0f, -1f);

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                if (!isJumping)
                {
                    // Facing is only tracked on the ground; once airborne, the direction changes
                    // only through TurnMove.
                    TurnWait();

                    // Time restarts at every landing, so there are always 20 grounded updates
                    // between leaps.
                    if (Time == 20)
                    {
                        Gravity = -12;
                        isJumping = true;
                    }
                }
                else
                {
                    // Horizontal travel happens only while isJumping. TurnMove may reverse the
                    // direction, which applies from the next update.
                    NextX += 2f * Direction.GetValue();
                    TurnMove();

                    var a = ActionPart.Instance;

                    // 左方向
                    if (Direction == Direction.Left)
                    {
                        // Landing is checked under the leading side, one row below NextPoint:
                        // column MassX when moving left, MassX + 1 when moving right.
                        if (a.MapTiles[NextPoint.MassX, NextPoint.MassY + 1].IsWall)
                        {
                            isJumping = false;
                            Time = 0;
                        }
                    }
                    // 右方向
                    else
                    {
                        if (a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY + 1].IsWall)
                        {
                            isJumping = false;
                            Time = 0;
                        }
                    }
                }
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Only two live frames: 1 on the ground, 0 in the air.
                if (!isJumping)
                {
                    FrameX = 1;
                }
                else
                {
                    FrameX = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Frame 2 then 3. RenderTime is pinned at 10 and frame 3 holds.
                if (RenderTime < 5)
                {
                    FrameX = 2;
                }
                else if (RenderTime < 10)
                {
                    FrameX = 3;
                }
                else
                {
                    RenderTime = 10;
                    FrameX = 3;
                }
            }

            /// <summary>振り返り</summary>
            private void TurnWait()
            {
                // プレイヤーの座標を参考にする
                var px = PlayerState.Instance.Center;
                if (px.X < Center.X)
                {
                    Direction = Direction.Left;
                }
                else if (px.X > Center.X)
                {
                    Direction = Direction.Right;
                }
            }

            /// <summary>振り返り</summary>
            private void TurnMove()
            {
                // インスタンスを取得
                var a = ActionPart.Instance;

                // 左方向
                if (Direction == Direction.Left)
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // マップの端なら
                    if (NextX <= 0f)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                }
                // 右方向
                else
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // マップの端なら
                    if (NextX >= ActionPart.MapWidth - Width)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                }
            }
        }

        /// <summary>
        /// Shield-guarded melee enemy. It waits facing the player, and when the player enters a
        /// probe box just ahead it lowers the shield at 20 updates, thrusts a short-lived hitbox at
        /// 40, then raises the shield and waits again at 60.
        /// </summary>
        public sealed class SwordWoman : EnemyState
        {
            /// <summary>
            /// True while waiting. The attack sequence runs while it is false, and Time 60 sets it
            /// back.
            /// </summary>
            private bool isStop = true;

            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.SwordWoman;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy14;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => new MapRect(X, Y, Width, Height);
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>コンストラクタ</summary>
            public SwordWoman()
            {
                // 盾でガードする
                IsShieldGuard = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                if (isStop)
                {
                    var player = PlayerState.Instance;
                    var rect = new MapRect(X, Y, Width, Height);
                    // The probe is the enemy's own box moved 20 units toward its facing.
                    rect.X += (Direction == Direction.Left) ? -20 : 20;
                    if (player.Rect.HitTest(rect))
                    {
                        isStop = false;
                        // Time restarts so the 20/40/60 schedule is measured from the trigger.
                        Time = 0;
                    }
                    // Turn runs after the probe test, so the probe uses the facing left from the
                    // previous update.
                    Turn();
                }
                else
                {
                    // ２０フレーム後に盾のガードを解除する
                    if (Time == 20)
                    {
                        // From Time 20 to 59 IsShieldGuard is off, so weapons and shots in range
                        // hurt her from either side.
                        IsShieldGuard = false;
                    }
                    // ４０フレーム後にショットを発射する
                    else if (Time == 40)
                    {
                        // The thrust keeps the facing she had when the attack began, because Turn
                        // does not run during the sequence.
                        AddShot();
                    }
                    // ６０フレーム後に盾が使えるようにする
                    else if (Time == 60)
                    {
                        IsShieldGuard = true;
                        Time = 0;
                        // Shield back up and waiting again; facing tracking resumes on the next
                        // update.
                        isStop = true;
                    }
                }
            }



            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // While waiting, RenderTime is held at 0, so the 20-draw steps through frames 0, 1
                // and 2 line up with the shield drop at 20 and the thrust at 40.
                if (isStop)
                {
                    RenderTime = 0;
                    FrameX = 0;
                }
                else
                {
                    if (RenderTime < 20)
                    {
                        FrameX = 0;
                    }
                    else if (RenderTime < 40)
                    {
                        FrameX = 1;
                    }
                    else if (RenderTime < 60)
                    {
                        FrameX = 2;
                    }
                    else if (RenderTime == 60)
                    {
                        RenderTime = 0;
                    }
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Frames 3 then 4. From RenderTime 40 on, no branch changes FrameX, so frame 4
                // holds while RenderTime keeps counting.
                if (RenderTime < 20)
                {
                    FrameX = 3;
                }
                else if (RenderTime < 40)
                {
                    FrameX = 4;
                }
                else if (RenderTime == 40)
                {
                    RenderTime = 40;
                }
            }

            /// <summary>ショットを追加する</summary>
            private void AddShot()
            {
                // 追加
                var shot = new Shot();

                // このユーザーが死亡した時、自動的にリストから削除する
                shot.User = this;

                // 相殺無効
                shot.IsInvalidRepel = true;

                // 死亡した時同時に削除する
                shot.IsUserDeathTimeDelete = true;

                // 方向
                shot.Direction = Direction;

                // 座標
                shot.X = X + ((Direction == Direction.Left) ? -Width : Width);
                // The thrust hitbox is placed one body width ahead of her in the facing direction,
                // level with her top.
                shot.Y = Y;

                // 格納
                EnemyShot.List.Add(shot);
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // プレイヤーの座標を参考にする
                var px = PlayerState.Instance.Center;
                if (px.X < Center.X)
                {
                    Direction = Direction.Left;
                }
                else if (px.X > Center.X)
                {
                    Direction = Direction.Right;
                }
            }

            /// <summary>
            /// Stationary thrust hitbox that removes itself from EnemyShot.List on its 10th Action.
            /// </summary>
            sealed class Shot : EnemyShot
            {
                int time;

                public override float Width => 20f;
                public override float Height => 20f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot4;
                protected override void Action()
                {
                    time++;
                    if (time == 10)
                    {
                        List.Remove(this);
                    }
                }
            }
        }

        /// <summary>
        /// Patrols at 3 units per update. It reverses at walls and map edges, and also when it
        /// strays too far from the player, so it paces within a window around the player's centre.
        /// </summary>
        public sealed class While : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.While;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy15;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                NextX += 3f * Direction.GetValue();
                Turn();
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                if (RenderTime < 15)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 30)
                {
                    FrameX = 1;
                }
                else if (RenderTime == 30)
                {
                    RenderTime = 0;
                }
            }
            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                if (RenderTime < 10)
                {
                    FrameX = 2;
                }
                else
                {
                    RenderTime = 10;
                    FrameX = 3;
                }
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // インスタンスを取得
                var a = ActionPart.Instance;
                var p = PlayerState.Instance;

                // 左方向
                if (Direction == Direction.Left)
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }

                    // マップの端なら
                    if (NextX <= 0f)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }

                    // プレイヤーの位置
                    if (NextX < p.Center.X - 120f)
                    {
                        // While moving left, it turns once NextX drops more than 120 below the
                        // player's centre X. With the player's centre at 300, it turns at NextX
                        // below 180.
                        Direction = Direction.Right;
                    }
                }
                // 右方向
                else
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }

                    // マップの端なら
                    if (NextX >= ActionPart.MapWidth - Width)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }

                    // プレイヤーの位置
                    if (NextX > p.Center.X + 100f)
                    {
                        // While moving right, it turns once NextX passes 100 beyond the player's
                        // centre. Both limits compare the enemy's left edge, not its centre.
                        Direction = Direction.Left;
                    }
                }
            }
        }

        /// <summary>
        /// Hovering turret (IsFly, StartOffsetY 80). It faces the player through Time 149, fires
        /// one aimed shot at Time 170 and restarts at 190; on death it loses IsFly and falls.
        /// </summary>
        public sealed class Satellite : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.Satellite;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy16;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => new MapRect(X, Y, Width, Height);
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 80f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>コンストラクタ</summary>
            public Satellite()
            {
                // 飛行型
                IsFly = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                // 時間が０から１５０までの間はプレイヤーの方を向く
                if (Time < 150)
                {
                    // Facing stops updating from Time 150, so the shot carries the facing held
                    // then. The shot's actual heading is computed separately from positions.
                    Turn();
                }
                else if (Time == 170)
                {
                    AddShot();
                }
                else if (Time == 190)
                {
                    Time = 0;
                }
            }

            /// <summary>死んでいる時の動作</summary>
            public override void DeadEvent()
            {
                // 死んだら飛行を解除
                IsFly = false;
            }


            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Frame 0 while tracking, frame 1 for 150–189 around the shot, wrapping at 190 in
                // step with Time.
                if (RenderTime < 150)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 190)
                {
                    FrameX = 1;
                }
                else if (RenderTime == 190)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                FrameX = 2;
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // プレイヤーの座標を参考にする
                var px = PlayerState.Instance.Center;
                if (px.X < Center.X)
                {
                    Direction = Direction.Left;
                }
                else if (px.X > Center.X)
                {
                    Direction = Direction.Right;
                }
            }

            /// <summary>ショットを追加する</summary>
            private void AddShot()
            {
                // 追加
                var shot = new Shot();

                // 方向
                shot.Direction = Direction;

                // 座標
                shot.X = X;
                shot.Y = Y;

                // 格納
                EnemyShot.List.Add(shot);
            }

            /// <summary>
            /// Aimed shot. On its first Action it fixes a unit heading from its own centre toward
            /// the player's centre, then flies straight along it at 3 units per Action.
            /// </summary>
            sealed class Shot : EnemyShot
            {
                /// <summary>
                /// Heading components kept from the first Action, so the shot does not home.
                /// </summary>
                float rx, ry;
                int time;

                public override float Width => 20f;
                public override float Height => 20f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot5;
                protected override void Action()
                {
                    float speed = 3f;

                    // ０フレーム目の時プレイヤーの位置を取得しそこまで移動する
                    if (time == 0)
                    {
                        var player = PlayerState.Instance.Center;
                        var shot = new MapPoint(X + Width / 2f, Y + Height / 2f);

                        // Atan2 of the centre-to-centre difference gives the heading angle. With
                        // the player 30 right and 40 below, cos is 0.6 and sin 0.8, so the shot
                        // moves 1.8 and 2.4 per Action.
                        var r = Math.Atan2(player.Y - shot.Y, player.X - shot.X);

                        rx = (float)Math.Cos(r);
                        ry = (float)Math.Sin(r);
                    }

                    // 移動する
                    X += speed * rx;
                    Y += speed * ry;

                    // time only serves to mark the first Action; once it is past 0 the heading
                    // never changes.
                    time++;
                }
            }
        }

        /// <summary>
        /// Shield-guarded gunner. It faces the player with the shield up through Time 129, lowers
        /// it at 130, fires a horizontal shot at 140, and raises it again at 150.
        /// </summary>
        public sealed class ShieldGunner : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.ShieldGunner;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy17;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => new MapRect(X, Y, Width, Height);
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>コンストラクタ</summary>
            public ShieldGunner()
            {
                // 盾ガード
                IsShieldGuard = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                if (Time < 130)
                {
                    Turn();
                    // The shield is set again on every update of the guard phase, not only once.
                    IsShieldGuard = true;
                }
                else if (Time == 130)
                {
                    // From Time 130 to 149 the shield is down. In this window, weapons and shots
                    // hurt it regardless of direction.
                    IsShieldGuard = false;
                }
                else if (Time == 140)
                {
                    AddShot();
                }
                else if (Time == 150)
                {
                    Time = 0;
                    IsShieldGuard = true;
                }
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Frame 1 for the unshielded window 130–149, frame 0 otherwise, wrapping at 150
                // with Time.
                if (RenderTime < 130)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 150)
                {
                    FrameX = 1;
                }
                else if (RenderTime == 150)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Frames 2 and 3. From RenderTime 20 on, no branch changes FrameX, so frame 3
                // holds.
                if (RenderTime < 10)
                {
                    FrameX = 2;
                }
                else if (RenderTime < 20)
                {
                    FrameX = 3;
                }
                else if (RenderTime == 20)
                {
                    RenderTime = 20;
                }
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // プレイヤーの座標を参考にする
                var px = PlayerState.Instance.Center;
                if (px.X < Center.X)
                {
                    Direction = Direction.Left;
                }
                else if (px.X > Center.X)
                {
                    Direction = Direction.Right;
                }
            }

            /// <summary>ショットを追加する</summary>
            private void AddShot()
            {
                // 追加
                var shot = new Shot();

                // 方向
                shot.Direction = Direction;

                // 座標
                shot.X = X;
                shot.Y = Y;

                // 格納
                EnemyShot.List.Add(shot);
            }

            /// <summary>
            /// Horizontal 20×10 shot moving 3 units per Action in the facing the gunner had when it
            /// fired.
            /// </summary>
            sealed class Shot : EnemyShot
            {
                public override float Width => 20f;
                public override float Height => 10f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot6;
                protected override void Action()
                {
                    X += 3f * Direction.GetValue();
                }
            }
        }

        /// <summary>
        /// Two-tile-wide slow walker (InsertMassCountX 2) at 0.2 units per update. Its patrol has
        /// the Orc-style wall, edge and cliff reversals.
        /// </summary>
        public sealed class Vomiter : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth * 2;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.Vomiter;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy18;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 2;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                NextX += 0.2f * Direction.GetValue();
                // At 0.2 per update, one unit takes 5 updates. Its Turn looks at column MassX + 2
                // when facing right, the column just past a two-tile body.
                Turn();
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Slow two-frame cycle of 35 draws per frame, wrapping at 70.
                if (RenderTime < 35)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 70)
                {
                    FrameX = 1;
                }
                else if (RenderTime == 70)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                if (RenderTime < 15)
                {
                    FrameX = 2;
                }
                else
                {
                    RenderTime = 15;
                    // Frame 2 at first, then RenderTime is pinned at 15 and frame 3 holds.
                    FrameX = 3;
                }
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // インスタンスを取得
                var a = ActionPart.Instance;

                // 左方向
                if (Direction == Direction.Left)
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // マップの端なら
                    if (NextX <= 0f)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // 崖
                    if (!a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall &&
                        !a.MapTiles[NextPoint.MassX, NextPoint.MassY + 1].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                }
                // 右方向
                else
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX + 2, NextPoint.MassY].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // マップの端なら
                    if (NextX >= ActionPart.MapWidth - Width)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // 崖
                    if (!a.MapTiles[NextPoint.MassX + 2, NextPoint.MassY].IsWall &&
                        !a.MapTiles[NextPoint.MassX + 2, NextPoint.MassY + 1].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                }
            }
        }

        /// <summary>
        /// Shield-guarded patrol walker at 1 unit per update with wall, edge and cliff reversals.
        /// It never lowers its shield, so weapons need IsInvalidShieldGuard or a Direction matching
        /// its own, and shots need a matching Direction.
        /// </summary>
        public sealed class GhostKnight : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.GhostKnight;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy19;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;

            /// <summary>コンストラクタ</summary>
            public GhostKnight()
            {
                // 盾ガード
                IsShieldGuard = true;
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Two-frame cycle of 20 draws per frame, wrapping at 40.
                if (RenderTime < 20)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 40)
                {
                    FrameX = 1;
                }
                else if (RenderTime == 40)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Frames 2, 3 and 4, 15 draws each. The last branch pins RenderTime at 45; after
                // that no branch matches and frame 4 holds.
                if (RenderTime < 15)
                {
                    FrameX = 2;
                }
                else if (RenderTime < 30)
                {
                    FrameX = 3;
                }
                else if (RenderTime < 45)
                {
                    RenderTime = 45;
                    FrameX = 4;
                }
            }

            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                NextX += 1f * Direction.GetValue();
                Turn();
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // インスタンスを取得
                var a = ActionPart.Instance;

                // 左方向
                if (Direction == Direction.Left)
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // マップの端なら
                    if (NextX <= 0f)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                    // 崖
                    if (!a.MapTiles[NextPoint.MassX, NextPoint.MassY].IsWall &&
                        !a.MapTiles[NextPoint.MassX, NextPoint.MassY + 1].IsWall)
                    {
                        // 右に進む
                        Direction = Direction.Right;
                    }
                }
                // 右方向
                else
                {
                    // 壁であれば
                    if (a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // マップの端なら
                    if (NextX >= ActionPart.MapWidth - Width)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                    // 崖
                    if (!a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY].IsWall &&
                        !a.MapTiles[NextPoint.MassX + 1, NextPoint.MassY + 1].IsWall)
                    {
                        // 左に進む
                        Direction = Direction.Left;
                    }
                }
            }
        }

        /// <summary>
        /// Flying enemy that ignores wall correction and slowly homes on the player. It goes hidden
        /// and stops while the player is in the air; once dead it falls, collides with walls and is
        /// visible again.
        /// </summary>
        public sealed class Succubus : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => ActionPart.MapMassWidth;
            /// <summary>縦幅</summary>
            public override float Height => ActionPart.MapMassHeight;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.Succubus;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy20;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;

            /// <summary>コンストラクタ</summary>
            public Succubus()
            {
                // 飛行型
                IsFly = true;

                // 壁補正の無効
                IsInvalidCorrectionWall = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                // Facing follows the player on every update, hidden or not.
                Turn();

                if (!IsHideTime)
                {
                    // 動くスピード
                    float speed = 0.3f;

                    // 追従する
                    var px = PlayerState.Instance.Center;
                    // Each axis moves 0.3 toward the player's centre independently, so a diagonal
                    // approach moves 0.3 on both axes. An axis where the centres are equal does
                    // not move.
                    if (px.X < Center.X)
                    {
                        NextX -= speed;
                    }
                    else if (px.X > Center.X)
                    {
                        NextX += speed;
                    }
                    if (px.Y < Center.Y)
                    {
                        NextY -= speed;
                    }
                    else if (px.Y > Center.Y)
                    {
                        NextY += speed;
                    }

                    // プレイヤーのいた場所が空中なら透過モードにする
                    if (!ActionPart.Instance.MapTiles[px.MassX, px.MassY + 1].IsWall)
                    {
                        // The tile under the player's centre decides. If it is not a wall the
                        // player is treated as airborne, and the Succubus hides: immune to shots,
                        // harmless on contact, and hurt only by IsInvalidHideGuard weapons.
                        IsHideTime = true;
                    }
                }
                else
                {
                    // プレイヤーのいる場所に着地したら解除する
                    var px2 = PlayerState.Instance.Center;
                    // While hidden it does not move. It reappears on the first update where the
                    // tile below the player's centre is a wall.
                    if (ActionPart.Instance.MapTiles[px2.MassX, px2.MassY + 1].IsWall)
                    {
                        IsHideTime = false;
                    }
                }
            }

            /// <summary>死亡した時描画の扱い</summary>
            public override void DeadEvent()
            {
                // 死んだら飛行を解除
                IsFly = false;

                // 壁補正無効を無効
                IsInvalidCorrectionWall = false;

                // 透過解除
                IsHideTime = false;
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Float cycle of 25 draws per frame while visible. While hidden, frame 2 shows and
                // RenderTime is held at 0, so the cycle restarts when it reappears.
                if (!IsHideTime)
                {
                    if (RenderTime < 25)
                    {
                        FrameX = 0;
                    }
                    else if (RenderTime < 50)
                    {
                        FrameX = 1;
                    }
                    else if (RenderTime == 50)
                    {
                        RenderTime = 0;
                    }
                }
                else
                {
                    FrameX = 2;
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Frames 3, 4, then 5 with RenderTime pinned at 45. After that no branch matches
                // and frame 5 holds.
                if (RenderTime < 15)
                {
                    FrameX = 3;
                }
                else if (RenderTime < 30)
                {
                    FrameX = 4;
                }
                else if (RenderTime < 45)
                {
                    RenderTime = 45;
                    FrameX = 5;

                }
            }

            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // プレイヤーの座標を参考にする
                var px = PlayerState.Instance.Center;
                if (px.X < Center.X)
                {
                    Direction = Direction.Left;
                }
                else if (px.X > Center.X)
                {
                    Direction = Direction.Right;
                }
            }
        }

        /// <summary>
        /// 40×40 flying enemy on a 130-update loop: hidden until Time 50, visible and firing an
        /// aimed shot at 100, then at 130 it hides and jumps to a random X. Its StartOffsetY draws
        /// a fresh random value on each read.
        /// </summary>
        public sealed class BeastDevil : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => 40f;
            /// <summary>縦幅</summary>
            public override float Height => 40f;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.BeastDevil;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy21;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 50 + Randomizer.GetRandom(140);
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>コンストラクタ</summary>
            public BeastDevil()
            {
                // 飛行型
                IsFly = true;

                // 被視界中透過
                IsHideTime = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                // 一秒後に透明を解除
                if (Time == 50)
                {
                    // Visible from Time 50 to 129. Only in this window can shots and ordinary
                    // weapons hurt it, or its body hurt the player.
                    IsHideTime = false;
                }
                // ２秒後にショットを出す
                else if (Time == 100)
                {
                    AddShot();
                }
                // 三秒後に位置座標を変更する
                else if (Time == 130)
                {
                    // The new X is random, with MapWidth - Width passed as the bound.
                    // CorrectionMapEnd clamps it into the map before it is committed, and Y is
                    // unchanged.
                    NextX = Randomizer.GetRandom(ActionPart.MapWidth - Width);
                    IsHideTime = true;
                    // Time restarts with the enemy hidden, closing the loop.
                    Time = 0;
                }
            }

            /// <summary>死亡した時描画の扱い</summary>
            public override void DeadEvent()
            {
                // 死んだら透過を解除する
                IsHideTime = false;
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Frame 6 while hidden below 30, then 2, 0, 1 and 2 through the visible phase,
                // with frame 1 at 90–99 around the shot, and frame 6 again at the 130 wrap.
                if (RenderTime < 30)
                {
                    FrameX = 6;
                }
                else if (RenderTime < 40)
                {
                    FrameX = 2;
                }
                else if (RenderTime < 90)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 100)
                {
                    FrameX = 1;
                }
                else if (RenderTime < 130)
                {
                    FrameX = 2;
                }
                else if (RenderTime == 130)
                {
                    FrameX = 6;
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Frames 3, 4 and 5, then 6 at RenderTime 30. Once RenderTime passes 30 no branch
                // matches and frame 6 holds.
                if (RenderTime < 10)
                {
                    FrameX = 3;
                }
                else if (RenderTime < 20)
                {
                    FrameX = 4;
                }
                else if (RenderTime < 30)
                {
                    FrameX = 5;
                }
                else if (RenderTime == 30)
                {
                    FrameX = 6;
                    RenderTime = 30;
                }
            }

            /// <summary>ショットを追加する</summary>
            private void AddShot()
            {
                // 追加
                var shot = new Shot();

                // このユーザーが死亡した時、自動的にリストから削除する
                shot.User = this;

                // 死亡した時同時に削除する
                shot.IsUserDeathTimeDelete = true;

                // 方向
                shot.Direction = Direction;

                // 座標
                shot.X = X + 10f;
                // Offset by 10 on both axes so the 20×20 shot starts centred in the 40×40 body.
                shot.Y = Y + 10f;

                // 格納
                EnemyShot.List.Add(shot);
            }

            /// <summary>
            /// Same aimed straight-line shot as Satellite's: heading fixed on the first Action, 3
            /// units per Action.
            /// </summary>
            sealed class Shot : EnemyShot
            {
                float rx, ry;
                int time;

                public override float Width => 20f;
                public override float Height => 20f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot5;
                protected override void Action()
                {
                    // スピード
                    float speed = 3f;

                    // ０フレーム目の時プレイヤーの位置を取得しそこまで移動する
                    if (time == 0)
                    {
                        var player = PlayerState.Instance.Center;
                        var shot = new MapPoint(X + Width / 2f, Y + Height / 2f);

                        var r = Math.Atan2(player.Y - shot.Y, player.X - shot.X);

                        rx = (float)Math.Cos(r);
                        ry = (float)Math.Sin(r);
                    }

                    // 移動する
                    X += speed * rx;
                    Y += speed * ry;

                    time++;
                }
            }
        }

        /// <summary>
        /// Hidden ground enemy on a 180-update cycle. It snaps to just left of the player, turns to
        /// face them at Time 100, shows itself from 130 to 169, then hides again.
        /// </summary>
        public sealed class ShadowDevil : EnemyState
        {
            /// <summary>横幅</summary>
            public override float Width => 40f;
            /// <summary>縦幅</summary>
            public override float Height => 40f;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.ShadowDevil;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy22;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>コンストラクタ</summary>
            public ShadowDevil()
            {
                // 被視界中透過
                IsHideTime = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                // プレイヤーの位置に移動する
                if (Time == 1)
                {
                    // At Time 1, NextX is set 10 left of the player's X, and the return skips the
                    // rest for that update. Gravity, wall correction and map-edge clamping still
                    // act on the new position.
                    NextX = PlayerState.Instance.X - 10f;
                    return;
                }

                // 振り返る
                if (Time == 100)
                {
                    // Facing is updated only here, once per cycle.
                    Turn();
                }
                // 可視化
                else if (Time == 130)
                {
                    // Visible for 130–169. Only now can shots and ordinary weapons hurt it and its
                    // body hurt the player.
                    IsHideTime = false;
                }
                // 不可視化
                else if (Time == 170)
                {
                    IsHideTime = true;
                }
                // 時間を初期化する
                else if (Time == 180)
                {
                    // Reset to 0; the next update sees Time 1 and snaps to the player again.
                    Time = 0;
                }
            }

            /// <summary>死亡した時描画の扱い</summary>
            public override void DeadEvent()
            {
                // 死んだら透過を解除する
                IsHideTime = false;
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Frame 7 while hidden, 3 and 0 leading into the reveal at 130, 1 and then 2 while
                // visible, 4 as it hides, wrapping at 180 in step with Time.
                if (RenderTime < 110)
                {
                    FrameX = 7;
                }
                else if (RenderTime < 120)
                {
                    FrameX = 3;
                }
                else if (RenderTime < 130)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 140)
                {
                    FrameX = 1;
                }
                else if (RenderTime < 170)
                {
                    FrameX = 2;
                }
                else if (RenderTime < 180)
                {
                    FrameX = 4;
                }
                else if (RenderTime == 180)
                {
                    RenderTime = 0;
                    FrameX = 7;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Frames 5 and 6, then 7 at 50. After the pin no branch matches and frame 7 holds.
                if (RenderTime < 25)
                {
                    FrameX = 5;
                }
                else if (RenderTime < 50)
                {
                    FrameX = 6;
                }
                else if (RenderTime == 50)
                {
                    FrameX = 7;
                    RenderTime = 50;
                }
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // プレイヤーの座標を参考にする
                var px = PlayerState.Instance.Center;
                if (px.X < Center.X)
                {
                    Direction = Direction.Left;
                }
                else if (px.X > Center.X)
                {
                    Direction = Direction.Right;
                }
            }
        }

        /// <summary>
        /// 40×40 flying leaper. On creation it releases two bouncing floaters that cross the map;
        /// then, in a 50-update cycle, it faces the player and hops toward them.
        /// </summary>
        public sealed class BurningDevil : EnemyState
        {
            /// <summary>
            /// Vertical velocity of the hop, kept separately from the base Gravity because IsFly
            /// turns gravity off.
            /// </summary>
            float jump;

            /// <summary>横幅</summary>
            public override float Width => 40f;
            /// <summary>縦幅</summary>
            public override float Height => 40f;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.BurningDevil;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy23;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>コンストラクタ</summary>
            public BurningDevil()
            {
                // Two floaters, one starting leftward and one rightward. Both are tied to this
                // enemy through User and IsUserDeathTimeDelete, and IsInvalidRepel is set on them.
                for (var i = 0; i < 2; i++)
                {
                    // 追加
                    var shot = new FloatShot();

                    // このユーザーが死亡した時、自動的にリストから削除する
                    shot.User = this;

                    // 死亡した時同時に削除する
                    shot.IsUserDeathTimeDelete = true;

                    // 相殺無効
                    shot.IsInvalidRepel = true;

                    // 方向
                    shot.Direction = (i == 0) ? Direction.Left : Direction.Right;

                    // 座標
                    shot.X = Randomizer.GetRandom(ActionPart.MapWidth - shot.Width);
                    // Floaters start at a random X bounded by MapWidth - shot.Width, at a fixed Y
                    // of 50.
                    shot.Y = 50f;

                    // 格納
                    EnemyShot.List.Add(shot);
                }

                // 飛行型
                IsFly = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                // Faces the player during Time 1–9; the hop direction is fixed after that.
                if (Time < 10)
                {
                    Turn();
                }
                else if (Time == 10)
                {
                    // The hop starts with an upward speed of 14 per update.
                    jump = -14f;
                }
                else if (Time > 10 & Time < 40)
                {
                    // Time 11–39 is 29 updates with jump running -14, -13 … 14. These sum to 0, so
                    // the hop lands at its take-off height, and horizontally it covers 29 × 2 = 58
                    // units.
                    NextY += jump;
                    jump++;

                    NextX += 2f * Direction.GetValue();
                }
                else if (Time == 50)
                {
                    // Time 40–49 is a rest before the cycle restarts.
                    Time = 0;
                }
            }

            /// <summary>死亡した時描画の扱い</summary>
            public override void DeadEvent()
            {
                // Cleared on every dead update so the body falls under gravity.
                IsFly = false;
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                if (RenderTime < 30)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 60)
                {
                    FrameX = 1;
                }
                else if (RenderTime == 60)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Frames 2–6, 20 draws each. RenderTime 100–119 changes nothing; at exactly 120
                // frame 7 is set and pinned, and after that no branch matches and frame 7 holds.
                if (RenderTime < 20)
                {
                    FrameX = 2;
                }
                else if (RenderTime < 40)
                {
                    FrameX = 3;
                }
                else if (RenderTime < 60)
                {
                    FrameX = 4;
                }
                else if (RenderTime < 80)
                {
                    FrameX = 5;
                }
                else  if (RenderTime < 100)
                {
                    FrameX = 6;
                }
                else if (RenderTime == 120)
                {
                    FrameX = 7;
                    RenderTime = 120;
                }
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // プレイヤーの座標を参考にする
                var px = PlayerState.Instance.Center;
                if (px.X < Center.X)
                {
                    Direction = Direction.Left;
                }
                else if (px.X > Center.X)
                {
                    Direction = Direction.Right;
                }
            }

            /// <summary>
            /// Floater that sweeps 4 units per Action, bouncing at the map edges. On Action 50 of
            /// every 200 it drops a DropShot at its position.
            /// </summary>
            sealed class FloatShot : EnemyShot
            {
                int time;

                public override float Width => 20f;
                public override float Height => 20f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot7;
                protected override void Action()
                {
                    time++;

                    // time runs 1 to 200 and wraps to 0, so the first drop is on the 50th Action
                    // and later drops come every 200 Actions.
                    if (time == 50)
                    {
                        ShotAdd();
                    }
                    else if (time == 200)
                    {
                        time = 0;
                    }
                    Move();
                }

                /// <summary>ショットを追加する</summary>
                private void ShotAdd()
                {
                    // 追加
                    var shot = new DropShot();

                    // このユーザーが死亡した時、自動的にリストから削除する
                    shot.User = User;

                    // 死亡した時同時に削除する
                    shot.IsUserDeathTimeDelete = true;

                    // 方向
                    shot.Direction = Direction;

                    // 座標
                    shot.X = X;
                    // The drop inherits the floater's User, the BurningDevil, so it is tied to the
                    // same enemy's death as the floater.
                    shot.Y = Y;

                    // 格納
                    EnemyShot.List.Add(shot);
                }

                private void Move()
                {
                    // スピード
                    float speed = 4f;

                    // 左右に移動する
                    X += speed * Direction.GetValue();

                    // Clamped to the map and reversed on contact, so the floater stays within 0 to
                    // MapWidth - Width.
                    if (X < 0f)
                    {
                        X = 0f;
                        Direction = Direction.Right;
                    }
                    else if (X > ActionPart.MapWidth - Width)
                    {
                        X = ActionPart.MapWidth - Width;
                        Direction = Direction.Left;
                    }
                }
            }

            /// <summary>
            /// Falls 2 units per Action until it passes Y 240, rests there, then removes itself.
            /// </summary>
            sealed class DropShot : EnemyShot
            {
                int wait;

                public override float Width => 20f;
                public override float Height => 20f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot7;
                protected override void Action()
                {
                    if (wait == 0)
                    {
                        int max = 240;
                        Y += 2f;
                        // The first Action that passes 240 clamps Y there and sets wait to 1,
                        // ending the fall.
                        if (Y > max)
                        {
                            Y = max;
                            wait++;
                        }
                    }
                    else
                    {
                        // wait counts up to 150 while resting. On the Action after it reaches 150
                        // the shot removes itself from EnemyShot.List.
                        if (wait < 150)
                        {
                            wait++;
                        }
                        else if (wait == 150)
                        {
                            List.Remove(this);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Flying enemy with wall correction off, on a 140-update loop after its first 10 updates.
        /// It crouches to half height and dashes at 5 units per update along a fixed Y, bouncing
        /// off the map edges, stands up, summons Cockroach minions, and repeats; on death it clears
        /// them.
        /// </summary>
        public sealed class RampageDevil : EnemyState
        {
            /// <summary>
            /// Shared heights for standing (40) and crouching (20). Height reads the per-instance
            /// height field, so Rect, Size and the weak spot shrink while crouching.
            /// </summary>
            private static float
                standHeight = 40f,
                halfHeight = 20f;

            /// <summary>
            /// Set while crouching so the full sprite still draws above the shrunken 20-unit Rect.
            /// </summary>
            private MapPoint renderOffsetPoint;

            /// <summary>横幅</summary>
            public override float Width => 40f;
            /// <summary>
            /// Each instance starts standing.
            /// </summary>
            float height = standHeight;
            /// <summary>縦幅</summary>
            public override float Height => height;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.RampageDevil;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy24;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => renderOffsetPoint;

            /// <summary>コンストラクタ</summary>
            public RampageDevil()
            {
                // 飛行型
                IsFly = true;

                // 壁補正の無効
                IsInvalidCorrectionWall = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                if (Time < 10)
                {
                    // Faces the player only during the first Time 1–9. Later loops call TurnWait
                    // at the reset instead.
                    TurnWait();
                }
                else if (Time < 100)
                {
                    // For Time 10–99 it is half height and NextY is pinned to 240 every update, so
                    // the crouched body's bottom sits at 260.
                    height = halfHeight;

                    // 落とすYは一定
                    NextY = 240f;

                    // Dashes 5 units per update; TurnMove clamps to the map and reverses.
                    NextX += 5f * Direction.GetValue();
                    TurnMove();
                    // A draw offset of -20 makes up for the 20 units of height removed.
                    renderOffsetPoint = new MapPoint(0f, -20f);
                }
                else if (Time == 100)
                {
                    height = standHeight;
                    // Standing at NextY 220 with height 40 also puts the bottom at 260, so
                    // switching stance keeps the feet in place.
                    NextY = 220f;
                    renderOffsetPoint = new MapPoint();
                }
                else if (Time == 130)
                {
                    // EnemyState.List.Count counts every enemy. With only itself it spawns two
                    // Cockroaches, one each way; with one other enemy it spawns one toward the
                    // player; with more it spawns none. This keeps the list at three or fewer
                    // through summoning.
                    if (List.Count == 1)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            AddEnemy((i == 0) ? Direction.Left : Direction.Right);
                        }
                    }
                    else if (List.Count == 2)
                    {
                        // プレイヤーの座標を参考にする
                        var px = PlayerState.Instance.Center;
                        if (px.X < Center.X)
                        {
                            // When the player's centre X equals its own, neither branch runs and
                            // nothing is spawned.
                            AddEnemy(Direction.Left );
                        }
                        else if (px.X > Center.X)
                        {
                            AddEnemy(Direction.Right);
                        }
                    }
                }
                else if (Time == 150)
                {
                    // Loops back to Time 10, skipping the initial wait, and faces the player for
                    // the next dash.
                    Time = 10;
                    TurnWait();
                }
            }

            /// <summary>死亡した時の描画</summary>
            public override void DeadTimeEvent()
            {
                // Stands the corpse up at the fixed Y 220 and clears the crouch offset, so a kill
                // during the dash does not leave it at half height.
                NextY = 220f;
                height = 40f;
                renderOffsetPoint = new MapPoint();
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Frame 0 for the initial wait. Frames 2 and 3 alternate every 10 draws through
                // the dash; while standing, frame 0 at 100, 1 at 125 and 0 at 140. Frames change
                // only on exact RenderTime values, so other draws keep the previous frame.
                if (RenderTime < 10)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 100)
                {
                    if (RenderTime == 10)
                    {
                        FrameX = 2;
                    }
                    else if (RenderTime == 20)
                    {
                        FrameX = 3;
                    }
                    else if (RenderTime == 30)
                    {
                        FrameX = 2;
                    }
                    else if (RenderTime == 40)
                    {
                        FrameX = 3;
                    }
                    else if (RenderTime == 50)
                    {
                        FrameX = 2;
                    }
                    else if (RenderTime == 60)
                    {
                        FrameX = 3;
                    }
                    else if (RenderTime == 70)
                    {
                        FrameX = 2;
                    }
                    else if (RenderTime == 80)
                    {
                        FrameX = 3;
                    }
                    else if (RenderTime == 90)
                    {
                        FrameX = 2;
                    }
                }
                else
                {
                    if (RenderTime == 100)
                    {
                        FrameX = 0;
                    }
                    else if (RenderTime == 125)
                    {
                        FrameX = 1;
                    }
                    else if (RenderTime == 140)
                    {
                        FrameX = 0;
                    }
                    else if (RenderTime == 150)
                    {
                        // RenderTime returns to 10 to match Time's loop back to 10.
                        RenderTime = 10;
                    }
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Frames 4–8, 15 draws each. At 75 RenderTime jumps to 90; after that no branch
                // matches and frame 8 holds.
                if (RenderTime < 15)
                {
                    FrameX = 4;
                }
                else if (RenderTime < 30)
                {
                    FrameX = 5;
                }
                else if (RenderTime < 45)
                {
                    FrameX = 6;
                }
                else if (RenderTime < 60)
                {
                    FrameX = 7;
                }
                else if (RenderTime < 75)
                {
                    FrameX = 8;
                }
                else if (RenderTime == 75)
                {
                    RenderTime = 90;
                }
            }

            /// <summary>敵追加</summary>
            private void AddEnemy(Direction dir)
            {
                // 追加
                var enemy = new Cockroach();

                // 倒された時、自動的にリストから削除する
                enemy.IsDefeatTimeDelete = true;

                // 方向
                enemy.Direction = dir;

                // 座標
                enemy.X = X + 10f;
                // Minions appear 10 units right of its left edge at its Y, flagged
                // IsDefeatTimeDelete so they vanish on defeat without adding score.
                enemy.Y = Y;

                // 格納
                List.Add(enemy);
            }

            /// <summary>死んでいる時の動作</summary>
            public override void DeadEvent()
            {
                // 落とすYは一定
                NextY = 220f;

                // 高さを戻す
                height = 40f;

                // 呼び出した敵をリストから削除する
                if (List.Count != 1)
                {
                    // While any other enemy remains, every IsDefeatTimeDelete entry in
                    // EnemyState.List is removed on each dead update. i is stepped back after
                    // RemoveAt so no entry is skipped.
                    for (var i = 0; i < List.Count; i++)
                    {
                        if (List[i].IsDefeatTimeDelete)
                        {
                            List.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }

            /// <summary>振り返り</summary>
            private void TurnMove()
            {
                // 左端
                if (NextX < 0f)
                {
                    // Only the map edges bound it here, since wall correction is disabled for this
                    // enemy.
                    NextX = 0f;
                    Direction = Direction.Right;
                }
                else if (NextX > ActionPart.MapWidth - Width)
                {
                    NextX = ActionPart.MapWidth - Width;
                    Direction = Direction.Left;
                }
            }

            /// <summary>振り返り</summary>
            private void TurnWait()
            {
                // プレイヤーの座標を参考にする
                var px = PlayerState.Instance.Center;
                if (px.X < Center.X)
                {
                    Direction = Direction.Left;
                }
                else if (px.X > Center.X)
                {
                    Direction = Direction.Right;
                }
            }
        }

        /// <summary>
        /// 40×60 flying leaper. Every 70 updates it faces the player, jumps toward where the
        /// player's centre was at take-off, and fires two arcing shots, one each way, as it lands.
        /// </summary>
        public sealed class GigantDevil : EnemyState
        {
            /// <summary>
            /// Vertical velocity of the leap, used instead of base gravity because IsFly is set.
            /// </summary>
            float jump;
            /// <summary>
            /// Horizontal step per update, fixed at take-off. It is a separate field from Turn's
            /// local px.
            /// </summary>
            float px;

            /// <summary>横幅</summary>
            public override float Width => 40f;
            /// <summary>縦幅</summary>
            public override float Height => 60f;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.GigantDevil;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy25;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX
            {
                get { return 1; }
            }
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>コンストラクタ</summary>
            public GigantDevil()
            {
                // 飛行型
                IsFly = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                if (Time < 10)
                {
                    Turn();
                }
                else if (Time == 10)
                {
                    jump = -10f;
                    // The step is one twentieth of the centre-to-centre gap measured at take-off.
                    px = (PlayerState.Instance.Center.X - Center.X) / 20f;
                }
                else if (Time > 10 & Time < 32)
                {
                    // Time 11–31 is 21 updates with jump -10 … 10, which sum to 0, so it lands at
                    // its take-off height. Horizontally it travels 21 × px; a 100-unit gap gives
                    // px 5 and a 105-unit leap.
                    NextY += jump;
                    jump++;
                    NextX += px;
                }
                else if (Time == 32)
                {
                    for (var i = 0; i < 2; i++)
                    {
                        // At Time 32, one shot is fired to each side.
                        AddShot((i == 0) ? Direction.Left : Direction.Right);
                    }
                }
                else if (Time == 70)
                {
                    // Time 33–69 is a rest before facing the player again.
                    Time = 0;
                }
            }

            /// <summary>死亡した時描画の扱い</summary>
            public override void DeadEvent()
            {
                // 死んだら飛行を解除
                IsFly = false;
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Frame 1 for draws 10–49 around the leap, frame 0 otherwise, wrapping at 70.
                if (RenderTime < 10)
                {
                    FrameX = 0;
                }
                else if (RenderTime < 50)
                {
                    FrameX = 1;
                }
                else if (RenderTime < 70)
                {
                    FrameX = 0;
                }
                else if (RenderTime == 70)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Frames 2 and 3 alternate over 50 draws each and wrap at 100, so the corpse keeps
                // animating.
                if (RenderTime < 50)
                {
                    FrameX = 2;
                }
                else if (RenderTime < 100)
                {
                    FrameX = 3;
                }
                else if (RenderTime == 100)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // プレイヤーの座標を参考にする
                var px = PlayerState.Instance.Center;
                if (px.X < Center.X)
                {
                    Direction = Direction.Left;
                }
                else if (px.X > Center.X)
                {
                    Direction = Direction.Right;
                }
            }

            /// <summary>ショットを追加する</summary>
            private void AddShot(Direction dir)
            {
                // 追加
                var shot = new Shot();

                // このユーザーが死亡した時、自動的にリストから削除する
                shot.User = this;

                // 死亡した時同時に削除する
                shot.IsUserDeathTimeDelete = true;

                // 方向
                shot.Direction = dir;

                // 座標
                shot.X = X + 10f;
                // Shots start 10 in from its left edge and 40 below its top, in the lower part of
                // the 60-tall body.
                shot.Y = Y + 40f;

                // 格納
                EnemyShot.List.Add(shot);
            }

            /// <summary>
            /// Arcing shot. It moves 3 units per Action horizontally, and Y changes by gravity,
            /// which starts at -10 and rises by 1 each Action, so it climbs 55 units over 10
            /// Actions and then falls ever faster.
            /// </summary>
            sealed class Shot : EnemyShot
            {
                float gravity = -10f;

                public override float Width => 20f;
                public override float Height => 20f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot8;
                protected override void Action()
                {
                    X += 3f * Direction.GetValue();
                    Y += gravity;
                    gravity++;
                }
            }
        }

        /// <summary>
        /// First form of the final boss: a small flying fighter driven by a pattern state machine,
        /// Wait once, then Dash, JumpAttack and ShotAttack in a loop. Its death brings in
        /// LastBoss1.
        /// </summary>
        public sealed class LastBoss0 : EnemyState
        {
            private enum PatternFlag
            {
                Wait,
                Dash,
                JumpAttack,
                ShotAttack,
            }

            /// <summary>
            /// Starts at Wait, the enum's zero value.
            /// </summary>
            PatternFlag pattern;

            /// <summary>
            /// px is the horizontal step per update during leaps, and jump is the vertical
            /// velocity, since IsFly turns base gravity off.
            /// </summary>
            float px, jump;
            /// <summary>
            /// walkTime drives the dash frame toggle, and deadTime counts dead updates for the
            /// hand-over to the second form.
            /// </summary>
            int walkTime, deadTime;

            /// <summary>横幅</summary>
            public override float Width => 20f;
            /// <summary>縦幅</summary>
            public override float Height => 20f;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.LastBoss0;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy26;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint(0f, -2f);

            /// <summary>コンストラクタ</summary>
            public LastBoss0()
            {
                IsFly = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                // Each pattern method reads Time and resets it when it changes pattern, so the
                // next update starts the new pattern at Time 1.
                switch (pattern)
                {
                    case PatternFlag.Wait:

                        EventWait();
                        break;

                    case PatternFlag.Dash:

                        EventDash();
                        break;

                    case PatternFlag.JumpAttack:

                        EventJumpAttack();
                        break;

                    case PatternFlag.ShotAttack:

                        EventShotAttack();
                        break;
                }
            }

            private void EventWait()
            {
                // After 30 updates it turns hard-bodied and starts dashing. Wait is never entered
                // again.
                if (Time == 30)
                {
                    IsHardBody = true;
                    Time = 0;
                    pattern = PatternFlag.Dash;
                }
            }

            private void EventDash()
            {
                // 残り体力の１０倍の時間まで続ける
                if (Time < NowLife * 10)
                {
                    // スピード
                    float speed = 4f;

                    // 素早く左右に移動する
                    NextX += speed * Direction.GetValue();

                    // Dashes 4 units per update, bouncing at the map edges. The dash lasts NowLife
                    // × 10 updates, for example 50 at 5 life, so it gets shorter as the boss is
                    // worn down.
                    if (NextX < 0f)
                    {
                        NextX = 0f;
                        Direction = Direction.Right;
                    }
                    else if (NextX > ActionPart.MapWidth - Width)
                    {
                        NextX = ActionPart.MapWidth - Width;
                        Direction = Direction.Left;
                    }
                }
                else if (Time >= NowLife * 10)
                {
                    // Ends the dash: vulnerable again, facing the player, and into JumpAttack.
                    Time = 0;
                    pattern = PatternFlag.JumpAttack;
                    IsHardBody = false;
                    Turn();
                }
            }

            private void EventJumpAttack()
            {
                if (Time == 1)
                {
                    // First leap: upward speed 12 and a horizontal step of one twenty-fourth of
                    // the gap to the player's centre.
                    jump = -12f;
                    px = (PlayerState.Instance.Center.X - Center.X) / 24f;
                }
                else if (Time > 1 & Time < 27)
                {
                    // Time 2–26 is 25 updates with jump -12 … 12, a net vertical change of 0, and
                    // it covers 25/24 of the measured gap. At Time 10 a spin hitbox is spawned
                    // around the boss.
                    NextY += jump;
                    jump++;
                    if (Time == 10)
                    {
                        AddSpinAttack();
                    }
                    NextX += px;
                }
                else if (Time == 32)
                {
                    // Second, higher leap after a pause during Time 27–31. Upward speed 15 and a
                    // step of one thirtieth of a freshly measured gap, with facing updated.
                    jump = -15f;
                    px = (PlayerState.Instance.Center.X - Center.X) / 30f;
                    Turn();
                }
                else if (Time > 32 & Time < 64)
                {
                    // Time 33–63 is 31 updates with jump -15 … 15, a net vertical change of 0, and
                    // it covers 31/30 of the gap.
                    NextY += jump;
                    jump++;
                    NextX += px;
                }
                else if (Time == 64)
                {
                    // Hands over to ShotAttack facing the player.
                    pattern = PatternFlag.ShotAttack;
                    Time = 0;
                    Turn();
                }
            }

            private void EventShotAttack()
            {
                if (Time == 1)
                {
                    // Straight-up jump with speed 18 and no horizontal movement.
                    jump = -18f;
                }
                else if (Time > 1 & Time < 39)
                {
                    // Time 2–38 is 37 updates with jump -18 … 18, a net vertical change of 0. Time
                    // 20 is when jump reaches 0, the top of the arc, where three aimed shots are
                    // fired.
                    NextY += jump;
                    jump++;
                    if (Time == 20)
                    {
                        for (var i = 0; i < 3; i++)
                        {
                            // Angle offsets (i - 1) × 0.2 give -0.2, 0 and +0.2 radians around the
                            // direct line to the player.
                            AddShot((i - 1) * 0.2f);
                        }
                    }
                }
                else if (Time == 39)
                {
                    // Back to Dash, hard-bodied again. The loop continues until NowLife reaches 0.
                    pattern = PatternFlag.Dash;
                    Time = 0;
                    IsHardBody = true;
                    Turn();
                }
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // Each helper wraps RenderTime at the same length its pattern uses for Time, so
                // the two counters stay roughly in step.
                switch (pattern)
                {
                    case PatternFlag.Wait:
                        RenderTimeWait();
                        break;
                    case PatternFlag.Dash:
                        RenderTimeDash();
                        break;
                    case PatternFlag.JumpAttack:
                        RenderTimeJumpAttack();
                        break;
                    case PatternFlag.ShotAttack:
                        RenderTimeShotAttack();
                        break;
                }
            }

            /// <summary>待機時の画像フレームを設定する</summary>
            private void RenderTimeWait()
            {
                // Frame 0 for the whole 30-update wait.
                if (RenderTime < 30)
                {
                    FrameX = 0;
                }
                else if (RenderTime == 30)
                {
                    RenderTime = 0;
                }
            }

            private void RenderTimeDash()
            {
                // 素早く左右に移動する
                if (RenderTime < NowLife * 10)
                {
                    // walkTime flips between frames 1 and 2 every 10 draws, separately from
                    // RenderTime.
                    walkTime++;

                    if (walkTime == 10)
                    {
                        walkTime = 0;
                        if (FrameX == 1) { FrameX = 2; }
                        else { FrameX = 1; }
                    }
                }
                else if (RenderTime >= NowLife * 10)
                {
                    // Wraps when the dash length, also NowLife × 10, has elapsed.
                    RenderTime = 0;
                    walkTime = 0;
                }
            }

            private void RenderTimeJumpAttack()
            {
                if (RenderTime < 27)
                {
                    // Frame 4 for draws 11–19, which covers the spin attack spawned at Time 10;
                    // frame 3 for the rest of the first leap.
                    if (RenderTime > 10 & RenderTime < 20)
                    {
                        FrameX = 4;
                    }
                    else
                    {
                        FrameX = 3;
                    }
                }
                else if (RenderTime < 32)
                {
                    // Frame 0 during the landing pause, draws 27–31.
                    FrameX = 0;
                }
                else if (RenderTime < 64)
                {
                    FrameX = 3;
                }
                else if (RenderTime == 64)
                {
                    RenderTime = 0;
                }
            }

            private void RenderTimeShotAttack()
            {
                if (RenderTime < 39)
                {
                    // Frame 5 for draws 10–30, which include the shot at Time 20.
                    if (RenderTime >= 10 & RenderTime <= 30)
                    {
                        FrameX = 5;
                    }
                    else
                    {
                        FrameX = 3;
                    }
                }
                else if (RenderTime == 39)
                {
                    RenderTime = 0;
                }
            }

            /// <summary>ショットを追加する</summary>
            private void AddShot(float addRot)
            {
                // 追加
                var shot = new Shot(addRot);

                // 方向
                shot.Direction = Direction;

                // 座標
                shot.X = X;
                shot.Y = Y;

                // 格納
                EnemyShot.List.Add(shot);
            }

            /// <summary>
            /// Aimed shot like Satellite's, but at 5 units per Action and with an angle offset
            /// supplied at construction.
            /// </summary>
            sealed class Shot : EnemyShot
            {
                float rx, ry, addRot;
                int time;

                public override float Width => 20f;
                public override float Height => 20f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot5;

                public Shot(float rot)
                {
                    addRot = rot;
                }

                protected override void Action()
                {
                    // スピード
                    float speed = 5f;

                    // ０フレーム目の時プレイヤーの位置を取得しそこまで移動する
                    if (time == 0)
                    {
                        var player = PlayerState.Instance.Center;
                        var shot = new MapPoint(X + Width / 2f, Y + Height / 2f);

                        // addRot is added to the angle before the unit vector is taken, which fans
                        // the three shots 0.2 radians apart.
                        var r = Math.Atan2(player.Y - shot.Y, player.X - shot.X) + addRot;

                        rx = (float)Math.Cos(r);
                        ry = (float)Math.Sin(r);
                    }

                    // 移動する
                    X += speed * rx;
                    Y += speed * ry;

                    time++;
                }
            }

            /// <summary>回転攻撃を追加する</summary>
            private void AddSpinAttack()
            {
                // 追加
                var shot = new SpinAttack();

                // このユーザーが死亡した時、自動的にリストから削除する
                shot.User = this;

                // 死亡した時同時に削除する
                shot.IsUserDeathTimeDelete = true;

                // 相殺無効
                shot.IsInvalidRepel = true;

                // 方向
                shot.Direction = Direction;

                // 座標
                shot.X = X;
                shot.Y = Y;

                // 格納
                EnemyShot.List.Add(shot);
            }

            /// <summary>
            /// 60×60 hitbox that follows its User on every Action, offset by -20 on both axes so it
            /// is centred on the 20×20 boss. It removes itself on the 10th Action.
            /// </summary>
            sealed class SpinAttack : EnemyShot
            {
                int time;

                public override float Width => 60f;
                public override float Height => 60f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot9;
                protected override void Action()
                {
                    time++;
                    // User is read on every Action, so the hitbox moves with the boss instead of
                    // staying where it spawned.
                    X = User.X - 20f;
                    Y = User.Y - 20f;
                    if (time == 10)
                    {
                        List.Remove(this);
                    }
                }
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // プレイヤーの座標を参考にする
                var px = PlayerState.Instance.Center;
                if (px.X < Center.X)
                {
                    Direction = Direction.Left;
                }
                else if (px.X > Center.X)
                {
                    Direction = Direction.Right;
                }
            }

            /// <summary>死亡した時の描画</summary>
            public override void DeadTimeEvent()
            {
                // 第二形態を画面外に設置して先頭に入れ替える
                EnemyState.List.Add((new LastBoss1() { X = -100f, Y = -100f }));
                // When the list holds only this boss, Add makes it [this, second form], and the
                // two assignments swap it to [second form, this], so DeadEvent finds LastBoss1 at
                // index 0. The second form waits at (-100, -100), where its negative Y keeps its
                // LiveEvent idle.
                EnemyState.List[0] = EnemyState.List[1];
                EnemyState.List[1] = this;
                // The corpse loses IsFly so it falls under gravity, with wall correction on.
                IsFly = false;
                IsInvalidCorrectionWall = false;

                // ラストバトルのBGMを流す
                BgmPlayer.Instance.Start(BgmResource.LastBattle1);

                // 最終戦のフラグを立てる
                PlayData.Instance.IsLastBattle = true;
            }

            /// <summary>死んでいる時の動作</summary>
            public override void DeadEvent()
            {
                deadTime++;
                if (deadTime == 100)
                {
                    // 100 dead updates after the defeat, the second form is moved from its parking
                    // spot to (170, 180). Its Y is then non-negative, so its LiveEvent begins
                    // running.
                    EnemyState.List[0].X = 170f;
                    EnemyState.List[0].Y = 180f;
                }
                else if (deadTime == 120)
                {
                    deadTime = 120;
                }
            }


            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Frames 6 and 7, then 8 at 80. After the pin no branch matches and frame 8 holds.
                if (RenderTime < 40)
                {
                    FrameX = 6;
                }
                else if (RenderTime < 80)
                {
                    FrameX = 7;
                }
                else if (RenderTime == 80)
                {
                    FrameX = 8;
                    RenderTime = 80;
                }
            }
        }

        /// <summary>
        /// Second form of the final boss: a 60×80 flying body the player cannot touch
        /// (IsNonHitBody), normally hard-bodied. It idles off-screen until LastBoss0 moves it in,
        /// then drops shots on the player and fires aimed shots on a 200-update cycle.
        /// </summary>
        public sealed class LastBoss1 : EnemyState
        {
            /// <summary>
            /// Counts live updates between drop shots, independently of Time.
            /// </summary>
            int dropWait;

            /// <summary>横幅</summary>
            public override float Width => 60f;
            /// <summary>縦幅</summary>
            public override float Height => 80f;
            /// <summary>エネミー名</summary>
            public override EnemyList IdEnum => EnemyList.LastBoss1;
            /// <summary>画像リソース</summary>
            public override BitmapResource Sprite => BitmapResource.Enemy27;
            /// <summary>弱点矩形</summary>
            public override MapRect WeakRect => Rect;
            /// <summary>出現座標列</summary>
            public override int InsertMassCountX => 1;
            /// <summary>オフセットY座標</summary>
            public override float StartOffsetY => 0f;
            /// <summary>描画オフセット位置</summary>
            public override MapPoint RenderOffsetPoint => new MapPoint();

            /// <summary>コンストラクタ</summary>
            public LastBoss1()
            {
                IsFly = true;
                IsNonHitBody = true;
                IsHardBody = true;
            }

            /// <summary>生きている時の描画イベント</summary>
            public override void LiveEvent()
            {
                // 画面外で待機している間は時間を止める
                if (Y < 0f)
                {
                    // While parked with a negative Y, Time is held at 0 and nothing else in
                    // LiveEvent runs.
                    Time = 0;

                    return;
                }

                Turn();

                // Counts toward a drop shot every 120 updates, regardless of the Time cycle.
                dropWait++;

                if (dropWait == 120)
                {
                    // ドロップショットを追加
                    dropWait = 0;
                    AddDropShot();
                }

                if (Time == 100)
                {
                    // Vulnerable from Time 100 to 199: shots and any weapon can hurt it then. For
                    // the rest of the cycle only IsInvalidHardBody weapons can.
                    IsHardBody = false;
                }
                else if (Time == 150)
                {
                    // Snipe shot at Time 150, mid-way through the vulnerable window.
                    AddSnipeShot();
                }
                else if (Time == 200)
                {
                    Time = 0;
                    // Hard body restored as the cycle restarts.
                    IsHardBody = true;
                }
            }

            /// <summary>死亡した時描画の扱い</summary>
            public override void DeadEvent()
            {
                // 死んだら飛行を解除
                IsFly = false;
            }

            /// <summary>死亡した時の描画</summary>
            public override void DeadTimeEvent()
            {
                // defeatMethod is the base-class record from HitObjects of whether the killing hit
                // came from the weapon. Only then are the melee flags set, with an extra flag when
                // the equipped weapon is the sword.
                if (defeatMethod == DefeatMethod.Weapon)
                {
                    PlayData.Instance.IsDefeatLastBossInMelleWeapon = true;

                    if (PlayerState.Instance.EquipWeapon == PlayerWeaponList.Sword)
                    {
                        PlayData.Instance.IsDefeatLastBossInSword = true;
                    }
                }
            }

            /// <summary>生きている時の画像フレームを設定する</summary>
            public override void RenderLiveSetFrame()
            {
                // While parked off-screen, RenderTime stays 0, so its animation starts in step
                // with Time once it arrives.
                if (Y < 0f)
                {
                    RenderTime = 0;
                }
                else
                {
                    // Frames 0, 1 and 2 for 50, 50 and 100 draws, wrapping at 200 like Time.
                    if (RenderTime < 50)
                    {
                        FrameX = 0;
                    }
                    else if (RenderTime < 100)
                    {
                        FrameX = 1;
                    }
                    else if (RenderTime < 200)
                    {
                        FrameX = 2;
                    }
                    else if (RenderTime == 200)
                    {
                        RenderTime = 0;
                    }
                }
            }

            /// <summary>死んでいる時の画像フレームを設定する</summary>
            public override void RenderDeadSetFrame()
            {
                // Frames 3–6, 15 draws each. From 60 on no branch changes FrameX, so frame 6
                // holds.
                if (RenderTime < 15)
                {
                    FrameX = 3;
                }
                else if (RenderTime < 30)
                {
                    FrameX = 4;
                }
                else if (RenderTime < 45)
                {
                    FrameX = 5;
                }
                else if (RenderTime < 60)
                {
                    FrameX = 6;
                }
                else if (RenderTime == 60)
                {
                    RenderTime = 60;
                }
            }

            /// <summary>振り返り</summary>
            private void Turn()
            {
                // プレイヤーの座標を参考にする
                var px = PlayerState.Instance.Center;
                if (px.X < Center.X)
                {
                    Direction = Direction.Left;
                }
                else if (px.X > Center.X)
                {
                    Direction = Direction.Right;
                }
            }

            /// <summary>スナイプショットを追加する</summary>
            private void AddSnipeShot()
            {
                // 追加
                var shot = new SnipeShot();

                // このユーザーが死亡した時、自動的にリストから削除する
                shot.User = this;

                // 死亡した時同時に削除する
                shot.IsUserDeathTimeDelete = true;

                // 方向
                shot.Direction = Direction;

                // 座標
                shot.X = X + ((Direction == Direction.Right) ? 60 : -20);
                // Fired from beside the body, 60 below its top. X + 60 is just past the right edge
                // of the 60-wide body, and X - 20 puts the 20-wide shot just left of it.
                shot.Y = Y + 60;

                // 格納
                EnemyShot.List.Add(shot);
            }

            /// <summary>
            /// Slow aimed shot, 2 units per Action, with its heading fixed on the first Action like
            /// Satellite's.
            /// </summary>
            sealed class SnipeShot : EnemyShot
            {
                float rx, ry;
                int time;

                public override float Width => 20f;
                public override float Height => 20f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot5;
                protected override void Action()
                {
                    // スピード
                    float speed = 2f;

                    // ０フレーム目の時プレイヤーの位置を取得しそこまで移動する
                    if (time == 0)
                    {
                        var player = PlayerState.Instance.Center;
                        var shot = new MapPoint(X + Width / 2f, Y + Height / 2f);

                        var r = Math.Atan2(player.Y - shot.Y, player.X - shot.X);

                        rx = (float)Math.Cos(r);
                        ry = (float)Math.Sin(r);
                    }

                    // 移動する
                    X += speed * rx;
                    Y += speed * ry;

                    time++;
                }
            }

            /// <summary>ドロップショットを追加する</summary>
            private void AddDropShot()
            {
                // 追加
                var shot = new DropShot();

                // このユーザーが死亡した時、自動的にリストから削除する
                shot.User = this;

                // 死亡した時同時に削除する
                shot.IsUserDeathTimeDelete = true;

                // 方向
                shot.Direction = Direction;

                // 座標
                shot.X = PlayerState.Instance.X;
                // Drop shots spawn at the player's X at the moment of spawning, at Y 1 near the
                // top, and fall from there.
                shot.Y = 1;

                // 格納
                EnemyShot.List.Add(shot);
            }

            /// <summary>
            /// Falls 2 units per Action until it passes Y 240, rests there, then removes itself.
            /// </summary>
            sealed class DropShot : EnemyShot
            {
                int wait;

                public override float Width => 20f;
                public override float Height => 20f;
                public override BitmapResource Sprite => BitmapResource.EnemyShot7;
                protected override void Action()
                {
                    if (wait == 0)
                    {
                        int max = 240;
                        Y += 2f;
                        // The first Action that passes 240 clamps Y there and sets wait to 1.
                        if (Y > max)
                        {
                            Y = max;
                            wait++;
                        }
                    }
                    else
                    {
                        if (wait < 100)
                        {
                            wait++;
                        }
                        else if (wait == 100)
                        {
                            // Removed from EnemyShot.List on the Action after wait reaches 100, so
                            // it rests for about 100 Actions.
                            List.Remove(this);
                        }
                    }
                }
            }
        }
    }
}
