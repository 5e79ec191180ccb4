/*
 * Builds and runs one room (floor) of the action part: a grid of 20-pixel tiles plus the player,
 * door, key, item, enemies and shots, all held in shared singletons and static lists. Reset clears
 * the enemy and shot lists. It then generates stepped terrain in five 4-column areas, which also
 * records each column's standable cell in mapGround. InitMapObjects chooses a boss room, the room
 * before the boss, or a standard room from the floor number. The boss-related rooms overwrite the
 * tiles with a flat floor, while standard rooms drop objects onto free ground spans taken from
 * mapGround. Updata and Render then walk the same objects every frame.
 */
namespace GirlsEden.State
{
    using System;
    using System.Collections.Generic;
    using GirlsEden.GUI;
    using GirlsEden.Resource;
    internal sealed class ActionPart
    {
        /// <summary>
        /// The map is 400 by 340 pixels cut into 20-pixel squares, so MapMassXCount is 20 columns
        /// and MapMassYCount is 17 rows, with row 0 at the top.
        /// </summary>
        public static int MapWidth => 400;
        public static int MapHeight => 340;
        public static int MapMassWidth => 20;
        public static int MapMassHeight => 20;
        public static int MapMassXCount => MapWidth / MapMassWidth;
        public static int MapMassYCount => MapHeight / MapMassHeight;
        /// <summary>
        /// Pixel Y where objects stand in the fixed flat rooms; (240 + 20) / 20 = 13 is the ground
        /// row, so an object at Y 240 sits in row 12, just above it.
        /// </summary>
        private static int bossBeforeRoomGroundY = 240;
        /// <summary>
        /// Single shared instance; the private constructor means every caller reaches the same
        /// tiles and ground table.
        /// </summary>
        public static ActionPart Instance { get; } = new ActionPart();
        /// <summary>
        /// Indexed [column, row] with 21 columns by 17 rows; the room builders in this class fill
        /// columns 0 to 19 only, so column 20 keeps default MapTile values.
        /// </summary>
        public MapTile[,] MapTiles { get; } = new MapTile[MapMassXCount + 1, MapMassYCount];
        /// <summary>
        /// One entry per column, holding the air cell just above that column's ground and whether a
        /// placed object covers it; every InitMapHeight call rewrites its entries with fresh
        /// structs, which clears the occupied flags left by the previous room.
        /// </summary>
        private MapObjectInsertCandidate[] mapGround { get; } = new MapObjectInsertCandidate[MapMassXCount];
        private ActionPart() { }
        /// <summary>
        /// Run before each room: it empties the shared enemy and shot lists, then regenerates
        /// terrain and objects from the currently selected stage and PlayerState.Instance.NowFloor.
        /// </summary>
        public void Reset()
        {
            EnemyState.List.Clear();
            PlayerShot.List.Clear();
            EnemyShot.List.Clear();
            this.InitMapData();
        }
        /// <summary>
        /// Terrain must come first, because object placement reads mapGround and only
        /// InitMapSegment fills it.
        /// </summary>
        private void InitMapData()
        {
            this.InitMapSegment();
            this.InitMapObjects();
        }
        /// <summary>
        /// Splits the 20 columns into 20 / 4 = 5 areas, each with its own ground row; nowHeight
        /// carries the previous area's row so that neighbouring areas differ by at most 3 rows.
        /// </summary>
        private void InitMapSegment()
        {
            const int mapAreaMassCount = 4;
            int mapAreaCount = MapMassXCount / mapAreaMassCount;
            int nowHeight = this.GetRandomMapWallHeight();
            for (int mapArea = 0; mapArea < mapAreaCount; mapArea++)
            {
                int left = mapArea * mapAreaMassCount;
                int right = left + mapAreaMassCount;
                this.InitMapHeight(left, right, ref nowHeight);
            }
        }
        /// <summary>
        /// Chooses one ground row for columns left to right - 1, clamped to within 3 rows of
        /// nowHeight. For example, nowHeight 12 with a draw of 16 gives 15, and nowHeight 15 with a
        /// draw of 10 gives 12.
        /// </summary>
        private void InitMapHeight(int left, int right, ref int nowHeight)
        {
            // All tiles in the room share the selected stage's map-chip bitmap and differ only in
            // frame.
            Resource.BitmapResource image = StageListData.Ary[(int)PlayData.Instance.SelectStage].PlayChecker.MapChip;
            const int failRange = 3;
            int rand = this.GetRandomMapWallHeight();
            if (rand < nowHeight - failRange)
                rand = nowHeight - failRange;
            else if (rand > nowHeight + failRange)
                rand = nowHeight + failRange;
            // Written back through ref, so the next area's clamp is measured from this area's row.
            nowHeight = rand;

            for (int x = left; x < right; x++)
            {
                // Walks all 17 rows from the top: rows above rand are air, the row at rand is
                // ground, and rows below it are solid wall.
                for (int y = 0; y < this.MapTiles.GetLength(1); y++)
                {
                    // A new struct is made for each cell, so IsWall stays false for the air rows.
                    MapTile mapChip = new MapTile { MapChip = image };
                    if (y < rand)  // 上の空き
                    {
                        mapChip.MapChipFrame = 0;
                    }
                    else if (y > rand)  // 壁
                    {
                        mapChip.MapChipFrame = 2;
                        mapChip.IsWall = true;
                    }
                    else if (y == rand)  // 地面
                    {
                        mapChip.MapChipFrame = 1;
                        mapChip.IsWall = true;
                        // Records row y - 1, the air cell on top of the ground, which is where
                        // objects are later placed.
                        this.mapGround[x] = new MapObjectInsertCandidate(x, y - 1);
                    }
                    this.MapTiles[x, y] = mapChip;
                }
            }
        }
        /// <summary>
        /// Boss choices apply only when StageMode.IsNotClear() is false; otherwise every floor is a
        /// standard room. BossArea is null for stages with no boss floor, and both comparisons with
        /// a null int? are false, so those stages also fall through to a standard room.
        /// </summary>
        private void InitMapObjects()
        {
            if (!PlayData.Instance.StageMode.IsNotClear())
            {
                int nowFloor = PlayerState.Instance.NowFloor;
                int? BossArea = StageListData.Ary[(int)PlayData.Instance.SelectStage].BossArea;
                if (nowFloor == BossArea)
                    this.InitBossRoom();
                else if (nowFloor == BossArea - 1)
                    this.InitBossBeforeRoom();
                else
                    this.InitStandardRoom();
            }
            else
                this.InitStandardRoom();
        }
        /// <summary>
        /// Room before the boss: a flat floor with ground row 13, the player on the left, the door
        /// on the right, a LifeHeel item between them, no enemies, and the music stopped. It
        /// overwrites the terrain made by InitMapSegment.
        /// </summary>
        private void InitBossBeforeRoom()
        {
            int groundY = ActionPart.bossBeforeRoomGroundY;
            Resource.BitmapResource image = StageListData.Ary[(int)PlayData.Instance.SelectStage].PlayChecker.MapChip;

            // (240 + 20) / 20 = 13 is the ground row, one below row 12, where the objects at Y 240
            // stand.
            int Y = (groundY + MapMassHeight) / MapMassHeight;

            PlayerState playerState = PlayerState.Instance;
            DoorState doorState = DoorState.Instance;
            ItemState itemState = ItemState.Instance;

            playerState.X = 20F;
            playerState.Y = groundY;
            playerState.InitStartFloor();
            playerState.IsTimeStop = true;

            doorState.X = 360F;
            doorState.Y = groundY;
            doorState.InitStartFloor();

            // Marks the key as already obtained; no key position is set in this room.
            DoorKeyState.Instance.IsGet = true;

            itemState.ItemType = ItemType.LifeHeel;
            itemState.X = 140F;
            itemState.Y = groundY;
            itemState.IsGet = false;

            // Same three-band fill as InitMapHeight, but with one fixed ground row across all 20
            // columns.
            for (int x = 0; x < MapMassXCount ; x++)
            {
                for (int y = 0; y < MapMassYCount; y++)
                {
                    MapTile mc = new MapTile { MapChip = image };
                    if (y < Y)
                    {
                        mc.MapChipFrame = 0;
                    }
                    else if (y > Y)
                    {
                        mc.MapChipFrame = 2;
                        mc.IsWall = true;
                    }
                    else if (y == Y)
                    {
                        mc.MapChipFrame = 1;
                        mc.IsWall = true;
                    }
                    this.MapTiles[x, y] = mc;
                }
            }

            // Music is only stopped here; the InitBossRoom methods start the boss track on the
            // next floor.
            BgmPlayer.Instance.Stop();
        }

        // ボス戦部屋
        private void InitBossRoom()
        {
            // Boss room: the same flat floor as the room before it, with door, key and item moved
            // out of the map. A per-stage method then places the player and one boss and starts
            // the music.
            Resource.BitmapResource image = StageListData.Ary[(int)PlayData.Instance.SelectStage].PlayChecker.MapChip;

            int Y = (bossBeforeRoomGroundY + MapMassHeight) / MapMassHeight;

            // Y -100 puts these objects above the top edge of the 340-pixel map.
            DoorState.Instance.Y = -100;
            DoorKeyState.Instance.Y = -100;
            ItemState.Instance.Y = -100;
            for (int x = 0; x < MapMassXCount; x++)
            {
                for (int y = 0; y < MapMassYCount; y++)
                {
                    MapTile mapChip = new MapTile { MapChip = image };
                    if (y < Y)
                    {
                        mapChip.MapChipFrame = 0;
                    }
                    else if (y > Y)
                    {
                        mapChip.MapChipFrame = 2;
                        mapChip.IsWall = true;
                    }
                    else if (y == Y)
                    {
                        mapChip.MapChipFrame = 1;
                        mapChip.IsWall = true;
                    }
                    this.MapTiles[x, y] = mapChip;
                }
            }

            // A stage with no case here, GirlsEden included, throws NotImplementedException, so
            // such a stage must never reach its BossArea floor in clear mode.
            switch (PlayData.Instance.SelectStage)
            {
                case StageList.Grassland: this.InitBossRoom0(); break;
                case StageList.Darkness: this.InitBossRoom1(); break;
                case StageList.Fire: this.InitBossRoom2(); break;
                case StageList.Cave: this.InitBossRoom3(); break;
                case StageList.Mountain: this.InitBossRoom4(); break;
                case StageList.DemonCastle: this.InitBossRoom5(); break;
                default: throw new NotImplementedException();
            }
        }
        /// <summary>
        /// The player starts on the left at the standing height (Y 240) with IsTimeStop set, the
        /// boss faces left, and the boss track starts. The other InitBossRoom methods repeat these
        /// steps with their own boss and coordinates.
        /// </summary>
        private void InitBossRoom0()
        {
            PlayerState playerState = PlayerState.Instance;
            playerState.X = 20F;
            playerState.Y = ActionPart.bossBeforeRoomGroundY;
            playerState.InitStartFloor();
            playerState.IsTimeStop = true;

            EnemyState.List.Add(new EnemyState.BeastDevil { Direction = Direction.Left, X = 180F, Y = 160F });

            BgmPlayer.Instance.Start(BgmResource.BossBattle);
        }
        private void InitBossRoom1()
        {
            PlayerState playerState = PlayerState.Instance;
            playerState.X = 20F;
            playerState.Y = ActionPart.bossBeforeRoomGroundY;
            playerState.InitStartFloor();
            playerState.IsTimeStop = true;

            EnemyState.List.Add(new EnemyState.ShadowDevil { Direction = Direction.Left, X = 300F, Y = 220F });

            BgmPlayer.Instance.Start(BgmResource.BossBattle);
        }
        /// <summary>
        /// Mirrored layout: the player starts on the right at X 300, and the boss at X 120 faces
        /// right.
        /// </summary>
        private void InitBossRoom2()
        {
            PlayerState playerState = PlayerState.Instance;
            playerState.X = 300F;
            playerState.Y = ActionPart.bossBeforeRoomGroundY;
            playerState.InitStartFloor();
            playerState.IsTimeStop = true;

            EnemyState.List.Add(new EnemyState.BurningDevil { Direction = Direction.Right, X = 120F, Y = 220F });

            BgmPlayer.Instance.Start(BgmResource.BossBattle);
        }
        private void InitBossRoom3()
        {
            PlayerState playerState = PlayerState.Instance;
            playerState.X = 20F;
            playerState.Y = ActionPart.bossBeforeRoomGroundY;
            playerState.InitStartFloor();
            playerState.IsTimeStop = true;
            
            EnemyState.List.Add(new EnemyState.RampageDevil { Direction = Direction.Left, X = 300F, Y = 220F });

            BgmPlayer.Instance.Start(BgmResource.BossBattle);
        }
        private void InitBossRoom4()
        {
            PlayerState playerState = PlayerState.Instance;
            playerState.X = 20F;
            playerState.Y = ActionPart.bossBeforeRoomGroundY;
            playerState.InitStartFloor();
            playerState.IsTimeStop = true;

            EnemyState.List.Add(new EnemyState.GigantDevil { Direction = Direction.Left, X = 300F, Y = 200F });

            BgmPlayer.Instance.Start(BgmResource.BossBattle);
        }
        /// <summary>
        /// The final stage's boss uses its own track, LastBattle0, instead of BossBattle.
        /// </summary>
        private void InitBossRoom5()
        {
            PlayerState playerState = PlayerState.Instance;
            playerState.X = 20F;
            playerState.Y = ActionPart.bossBeforeRoomGroundY;
            playerState.InitStartFloor();
            playerState.IsTimeStop = true;

            EnemyState.List.Add(new EnemyState.LastBoss0 { Direction = Direction.Left, X = 300F, Y = 240F });

            BgmPlayer.Instance.Start(BgmResource.LastBattle0);
        }

        /// <summary>
        /// Places the player, door, key and item in that order on random free ground spans; each
        /// placement marks its columns as taken, so later objects cannot reuse those end columns.
        /// The stage's room method then adds enemies, sets the item type and starts the music. A
        /// stage with no case here adds none of these.
        /// </summary>
        private void InitStandardRoom()
        {
            this.InitMapObjectSetting(PlayerState.Instance);
            this.InitMapObjectSetting(DoorState.Instance);
            this.InitMapObjectSetting(DoorKeyState.Instance);
            this.InitMapObjectSetting(ItemState.Instance);

            switch (PlayData.Instance.SelectStage)
            {
                case StageList.Grassland:
                    this.InitStandardRoom0();
                    break;
                case StageList.Darkness:
                    this.InitStandardRoom1();
                    break;
                case StageList.Fire:
                    this.InitStandardRoom2();
                    break;
                case StageList.Cave:
                    this.InitStandardRoom3();
                    break;
                case StageList.Mountain:
                    this.InitStandardRoom4();
                    break;
                case StageList.DemonCastle:
                    // Draws below 90 from GetRandom(101) build a normal room; the rest build the
                    // single-Vomiter room, which rebuilds the tiles and repositions the player,
                    // door and item placed above.
                    if (Randomizer.GetRandom(101) < 90)
                        this.InitStandardRoom5();
                    else
                        this.InitVomiterOnlyRoom();
                    break;
                case StageList.GirlsEden:
                    if (Randomizer.GetRandom(101) < 90)
                        this.InitStandardRoom6();
                    else
                        this.InitVomiterOnlyRoom();
                    break;

            }

            // プレイヤーと重なっている場合は削除
            for (int i = 0; i < EnemyState.List.Count; i++)
            {
                // Only horizontal distance counts: an enemy whose center X lies strictly within 60
                // pixels of the player's center X is removed. For example, with the player's
                // center at 100, an enemy at 150 is removed, but one at 160 or at 40 is kept.
                const int range = 60;
                MapPoint pCenter = PlayerState.Instance.Center;
                EnemyState state = EnemyState.List[i];
                if ((pCenter.X - range < state.Center.X) & (state.Center.X < pCenter.X + range))
                {
                    // Removing an entry shifts the later entries left, so i steps back to check
                    // the entry that moved into slot i.
                    EnemyState.List.Remove(state);
                    i--;
                }
            }

            // This runs after the stage method has chosen the item, so with Life below 3 the item
            // becomes a collectable LifeHeel whatever was drawn before.
            if (PlayerState.Instance.Life < 3)
            {
                ItemState.Instance.IsGet = false;
                ItemState.Instance.ItemType = ItemType.LifeHeel;
            }
        }
        /// <summary>
        /// Exactly one enemy per room. Floors below 3 draw from the first 2 kinds, floors 3 to 5
        /// from 4 kinds, and later floors from all 5. For example, floor 4 sets randomMax to 4, so
        /// JumpBall through Hobbit can appear.
        /// </summary>
        private void InitStandardRoom0()
        {
            const int MaxCount = 1;
            int nowFloor = PlayerState.Instance.NowFloor;
            int randomMax = 0;
            if (nowFloor < 3)
                randomMax = 2;
            else if (nowFloor < 6)
                randomMax = 4;
            else
                randomMax = 5;

            for (int i = 0; i < MaxCount; i++)
            {
                EnemyState enemyState = null;
                // The cases must cover every value GetRandom(randomMax) can return; an unmatched
                // value would leave enemyState null when InitMapObjectSetting reads its members.
                switch (Randomizer.GetRandom(randomMax))
                {
                    case 0: enemyState = new EnemyState.JumpBall(); break;
                    case 1: enemyState = new EnemyState.Goblin(); break;
                    case 2: enemyState = new EnemyState.Orc(); break;
                    case 3: enemyState = new EnemyState.Hobbit(); break;
                    case 4: enemyState = new EnemyState.Maid(); break;
                }
                this.InitMapObjectSetting(enemyState);
                EnemyState.List.Add(enemyState);
            }
            // The draw is cast straight to ItemType, so the count passed to GetRandom limits which
            // leading ItemType values can appear.
            ItemState.Instance.ItemType = (ItemType)Randomizer.GetRandom(2);
            BgmPlayer.Instance.Start(BgmResource.GrasslandStage);
        }
        /// <summary>
        /// From floor 5 on there is exactly one enemy; below floor 5 the count comes from
        /// GetRandom(2), so it is zero or one. Enemies come from nine kinds, and the item pool
        /// grows from 2 to 3 types at floor 5.
        /// </summary>
        private void InitStandardRoom1()
        {
            int max = 1;
            int nowFloor = PlayerState.Instance.NowFloor;
            if (nowFloor < 5)
                max = Randomizer.GetRandom(2);
            for (int i = 0; i < max; i++)
            {
                EnemyState enemyState = null;
                switch (Randomizer.GetRandom(9))
                {
                    case 0: enemyState = new EnemyState.JumpBall(); break;
                    case 1: enemyState = new EnemyState.Goblin(); break;
                    case 2: enemyState = new EnemyState.Orc(); break;
                    case 3: enemyState = new EnemyState.Hobbit(); break;
                    case 4: enemyState = new EnemyState.Maid(); break;
                    case 5: enemyState = new EnemyState.FishGirl(); break;
                    case 6: enemyState = new EnemyState.MimicItem(); break;
                    case 7: enemyState = new EnemyState.MimicDoor(); break;
                    case 8: enemyState = new EnemyState.NeedleRat(); break;
                }
                this.InitMapObjectSetting(enemyState);
                EnemyState.List.Add(enemyState);
            }
            ItemState.Instance.ItemType = (ItemType)Randomizer.GetRandom(nowFloor < 5 ? 2 : 3);
            BgmPlayer.Instance.Start(BgmResource.DarkNessStage);
        }
        /// <summary>
        /// Zero or one enemy from GetRandom(2), drawn from 14 kinds; the item comes from 3 types.
        /// </summary>
        private void InitStandardRoom2()
        {
            int max = Randomizer.GetRandom(2);
            for (int i = 0; i < max; i++)
            {
                EnemyState enemyState = null;
                switch (Randomizer.GetRandom(14))
                {
                    case 0: enemyState = new EnemyState.JumpBall(); break;
                    case 1: enemyState = new EnemyState.Goblin(); break;
                    case 2: enemyState = new EnemyState.Orc(); break;
                    case 3: enemyState = new EnemyState.Hobbit(); break;
                    case 4: enemyState = new EnemyState.Maid(); break;
                    case 5: enemyState = new EnemyState.FishGirl(); break;
                    case 6: enemyState = new EnemyState.MimicItem(); break;
                    case 7: enemyState = new EnemyState.MimicDoor(); break;
                    case 8: enemyState = new EnemyState.NeedleRat(); break;
                    case 9: enemyState = new EnemyState.GuillotineBlade(); break;
                    case 10: enemyState = new EnemyState.Ghost(); break;
                    case 11: enemyState = new EnemyState.CrazyCloud(); break;
                    case 12: enemyState = new EnemyState.LaserCannon(); break;
                    case 13: enemyState = new EnemyState.Cockroach(); break;
                }
                this.InitMapObjectSetting(enemyState);
                EnemyState.List.Add(enemyState);
            }
            ItemState.Instance.ItemType = (ItemType)Randomizer.GetRandom(3);
            BgmPlayer.Instance.Start(BgmResource.FireStage);
        }
        /// <summary>
        /// Same count rule as the Fire room, but with 18 kinds, adding HoppingGirl, SwordWoman,
        /// While and Satellite.
        /// </summary>
        private void InitStandardRoom3()
        {
            int max = Randomizer.GetRandom(2);
            for (int i = 0; i < max; i++)
            {
                EnemyState enemyState = null;
                switch (Randomizer.GetRandom(18))
                {
                    case 0: enemyState = new EnemyState.JumpBall(); break;
                    case 1: enemyState = new EnemyState.Goblin(); break;
                    case 2: enemyState = new EnemyState.Orc(); break;
                    case 3: enemyState = new EnemyState.Hobbit(); break;
                    case 4: enemyState = new EnemyState.Maid(); break;
                    case 5: enemyState = new EnemyState.FishGirl(); break;
                    case 6: enemyState = new EnemyState.MimicItem(); break;
                    case 7: enemyState = new EnemyState.MimicDoor(); break;
                    case 8: enemyState = new EnemyState.NeedleRat(); break;
                    case 9: enemyState = new EnemyState.GuillotineBlade(); break;
                    case 10: enemyState = new EnemyState.Ghost(); break;
                    case 11: enemyState = new EnemyState.CrazyCloud(); break;
                    case 12: enemyState = new EnemyState.LaserCannon(); break;
                    case 13: enemyState = new EnemyState.Cockroach(); break;
                    case 14: enemyState = new EnemyState.HoppingGirl(); break;
                    case 15: enemyState = new EnemyState.SwordWoman(); break;
                    case 16: enemyState = new EnemyState.While(); break;
                    case 17: enemyState = new EnemyState.Satellite(); break;
                }
                this.InitMapObjectSetting(enemyState);
                EnemyState.List.Add(enemyState);
            }
            ItemState.Instance.ItemType = (ItemType)Randomizer.GetRandom(3);
            BgmPlayer.Instance.Start(BgmResource.CaveStage);
        }
        /// <summary>
        /// GetRandom(3) allows up to two enemies from the same 18 kinds, and the item pool grows to
        /// 4 types.
        /// </summary>
        private void InitStandardRoom4()
        {
            int max = Randomizer.GetRandom(3);
            for (int i = 0; i < max; i++)
            {
                EnemyState enemyState = null;
                switch (Randomizer.GetRandom(18))
                {
                    case 0: enemyState = new EnemyState.JumpBall(); break;
                    case 1: enemyState = new EnemyState.Goblin(); break;
                    case 2: enemyState = new EnemyState.Orc(); break;
                    case 3: enemyState = new EnemyState.Hobbit(); break;
                    case 4: enemyState = new EnemyState.Maid(); break;
                    case 5: enemyState = new EnemyState.FishGirl(); break;
                    case 6: enemyState = new EnemyState.MimicItem(); break;
                    case 7: enemyState = new EnemyState.MimicDoor(); break;
                    case 8: enemyState = new EnemyState.NeedleRat(); break;
                    case 9: enemyState = new EnemyState.GuillotineBlade(); break;
                    case 10: enemyState = new EnemyState.Ghost(); break;
                    case 11: enemyState = new EnemyState.CrazyCloud(); break;
                    case 12: enemyState = new EnemyState.LaserCannon(); break;
                    case 13: enemyState = new EnemyState.Cockroach(); break;
                    case 14: enemyState = new EnemyState.HoppingGirl(); break;
                    case 15: enemyState = new EnemyState.SwordWoman(); break;
                    case 16: enemyState = new EnemyState.While(); break;
                    case 17: enemyState = new EnemyState.Satellite(); break;
                }
                this.InitMapObjectSetting(enemyState);
                EnemyState.List.Add(enemyState);
            }
            ItemState.Instance.ItemType = (ItemType)Randomizer.GetRandom(4);
            BgmPlayer.Instance.Start(BgmResource.MountainStage);
        }
        /// <summary>
        /// Up to two enemies before floor 45 and up to three from floor 45 on, drawn from 21 kinds.
        /// </summary>
        private void InitStandardRoom5()
        {
            int nowFloor = PlayerState.Instance.NowFloor;
            int max = Randomizer.GetRandom(nowFloor < 45 ? 3 : 4);
            for (int i = 0; i < max; i++)
            {
                EnemyState enemyState = null;
                switch (Randomizer.GetRandom(21))
                {
                    case 0: enemyState = new EnemyState.JumpBall(); break;
                    case 1: enemyState = new EnemyState.Goblin(); break;
                    case 2: enemyState = new EnemyState.Orc(); break;
                    case 3: enemyState = new EnemyState.Hobbit(); break;
                    case 4: enemyState = new EnemyState.Maid(); break;
                    case 5: enemyState = new EnemyState.FishGirl(); break;
                    case 6: enemyState = new EnemyState.MimicItem(); break;
                    case 7: enemyState = new EnemyState.MimicDoor(); break;
                    case 8: enemyState = new EnemyState.NeedleRat(); break;
                    case 9: enemyState = new EnemyState.GuillotineBlade(); break;
                    case 10: enemyState = new EnemyState.Ghost(); break;
                    case 11: enemyState = new EnemyState.CrazyCloud(); break;
                    case 12: enemyState = new EnemyState.LaserCannon(); break;
                    case 13: enemyState = new EnemyState.Cockroach(); break;
                    case 14: enemyState = new EnemyState.HoppingGirl(); break;
                    case 15: enemyState = new EnemyState.SwordWoman(); break;
                    case 16: enemyState = new EnemyState.While(); break;
                    case 17: enemyState = new EnemyState.Satellite(); break;
                    case 18: enemyState = new EnemyState.ShieldGunner(); break;
                    case 19: enemyState = new EnemyState.GhostKnight(); break;
                    case 20: enemyState = new EnemyState.Succubus(); break;
                }
                this.InitMapObjectSetting(enemyState);
                EnemyState.List.Add(enemyState);
            }
            ItemState.Instance.ItemType = (ItemType)Randomizer.GetRandom(4);
            BgmPlayer.Instance.Start(BgmResource.DemonCastleStage);
        }
        /// <summary>
        /// Up to four random enemies from the same 21 kinds; above floor 100 an extra MimicDoor is
        /// always added. The item comes from 6 types.
        /// </summary>
        private void InitStandardRoom6()
        {
            int nowFloor = PlayerState.Instance.NowFloor;
            int max = Randomizer.GetRandom(5);
            for (int i = 0; i < max; i++)
            {
                EnemyState enemyState = null;
                switch (Randomizer.GetRandom(21))
                {
                    case 0: enemyState = new EnemyState.JumpBall(); break;
                    case 1: enemyState = new EnemyState.Goblin(); break;
                    case 2: enemyState = new EnemyState.Orc(); break;
                    case 3: enemyState = new EnemyState.Hobbit(); break;
                    case 4: enemyState = new EnemyState.Maid(); break;
                    case 5: enemyState = new EnemyState.FishGirl(); break;
                    case 6: enemyState = new EnemyState.MimicItem(); break;
                    case 7: enemyState = new EnemyState.MimicDoor(); break;
                    case 8: enemyState = new EnemyState.NeedleRat(); break;
                    case 9: enemyState = new EnemyState.GuillotineBlade(); break;
                    case 10: enemyState = new EnemyState.Ghost(); break;
                    case 11: enemyState = new EnemyState.CrazyCloud(); break;
                    case 12: enemyState = new EnemyState.LaserCannon(); break;
                    case 13: enemyState = new EnemyState.Cockroach(); break;
                    case 14: enemyState = new EnemyState.HoppingGirl(); break;
                    case 15: enemyState = new EnemyState.SwordWoman(); break;
                    case 16: enemyState = new EnemyState.While(); break;
                    case 17: enemyState = new EnemyState.Satellite(); break;
                    case 18: enemyState = new EnemyState.ShieldGunner(); break;
                    case 19: enemyState = new EnemyState.GhostKnight(); break;
                    case 20: enemyState = new EnemyState.Succubus(); break;
                }
                this.InitMapObjectSetting(enemyState);
                EnemyState.List.Add(enemyState);
            }
            if (nowFloor > 100)
            {
                EnemyState.MimicDoor state = new EnemyState.MimicDoor();
                this.InitMapObjectSetting(state);
                EnemyState.List.Add(state);
            }
            ItemState.Instance.ItemType = (ItemType)Randomizer.GetRandom(6);
            BgmPlayer.Instance.Start(BgmResource.GirlsEdenStage);
        }
        // 嘔吐魔オンリー(自滅用)部屋
        private void InitVomiterOnlyRoom()
        {
            // A flat room laid out like the one before a boss, but with a random item and one
            // Vomiter. Unlike that room, it does not set IsTimeStop and starts no music.
            Resource.BitmapResource image = StageListData.Ary[(int)PlayData.Instance.SelectStage].PlayChecker.MapChip;
            int groundY = ActionPart.bossBeforeRoomGroundY;
            int Y = (groundY + MapMassHeight) / MapMassHeight;

            PlayerState playerState = PlayerState.Instance;
            DoorState doorState = DoorState.Instance;
            ItemState itemState = ItemState.Instance;

            playerState.X = 20F;
            playerState.Y = groundY;
            playerState.InitStartFloor();

            doorState.X = 360F;
            doorState.Y = groundY;
            doorState.InitStartFloor();

            // The key is marked as obtained, as in the room before a boss.
            DoorKeyState.Instance.IsGet = true;

            itemState.ItemType = (ItemType)Randomizer.GetRandom(6);
            itemState.X = 140F;
            itemState.Y = groundY;
            itemState.IsGet = false;

            for (int x = 0; x < MapMassXCount; x++)
            {
                for (int y = 0; y < MapMassYCount; y++)
                {
                    MapTile mapChip = new MapTile { MapChip = image };
                    if (y < Y)
                    {
                        mapChip.MapChipFrame = 0;
                    }
                    else if (y > Y)
                    {
                        mapChip.MapChipFrame = 2;
                        mapChip.IsWall = true;
                    }
                    else if (y == Y)
                    {
                        mapChip.MapChipFrame = 1;
                        mapChip.IsWall = true;
                    }
                    this.MapTiles[x, y] = mapChip;
                }
            }

            // The only enemy: it stands at X 200 on the ground row and faces a random direction.
            EnemyState.List.Add(new EnemyState.Vomiter
            {
                Direction = Randomizer.GetDirection,
                X = 200F,
                Y = groundY
            });
        }
        /// <summary>
        /// Drops one object on a random ground span wide enough for it. A start column i qualifies
        /// when columns i and i + massCount - 1 are both free and share the same ground row; the
        /// columns between them are not compared. For example, massCount 2 gives offsetX 1 and
        /// start columns 0 to 18. The object goes to the span's left cell, raised by its
        /// StartOffsetY, and the span's columns are marked taken.
        /// </summary>
        private void InitMapObjectSetting(IMapObjectState mapObj)
        {
            int massCount = mapObj.InsertMassCountX;
            int offsetX = massCount - 1;
            List<MapObjectInsertCandidate> insertCandidateList = new List<MapObjectInsertCandidate>();
            for (int i = 0; i < this.mapGround.Length - offsetX; i++)
            {
                if (!(this.mapGround[i].IsInsert) && !(this.mapGround[i + offsetX].IsInsert) && (this.mapGround[i].MassY == this.mapGround[i + offsetX].MassY))
                {
                    insertCandidateList.Add(this.mapGround[i]);
                }
            }
            // GetRandom(Count) is used as the index, so at least one candidate must exist;
            // indexing an empty list throws ArgumentOutOfRangeException.
            MapObjectInsertCandidate insertCandidate = insertCandidateList[Randomizer.GetRandom(insertCandidateList.Count)];

            mapObj.X = insertCandidate.RealX;
            // RealY is the pixel top of the air cell above the ground: ground row 13 gives MassY
            // 12 and RealY 240, and StartOffsetY then raises the object from there.
            mapObj.Y = insertCandidate.RealY - mapObj.StartOffsetY;
            mapObj.InitStartFloor();
            // Assigning through the array element changes the stored struct itself; setting
            // IsInsert on a copy such as insertCandidate would leave mapGround unchanged.
            for (int i = 0; i < massCount; i++)
            {
                this.mapGround[insertCandidate.MassX + i].IsInsert = true;
            }
        }

        // 壁高さ (下限地面分を減らしておく)
        private int GetRandomMapWallHeight()
        {
            // Passes 10 and MapMassYCount (17) as the bounds, so the ground row is never above row
            // 10, with row 0 at the top.
            return Randomizer.GetRandom(10, MapMassYCount);
        }

        /// <summary>
        /// Advances one frame: the player, key, door and item, then every enemy, enemy shot and
        /// player shot. Each loop rereads Count on every pass, so entries added during the frame
        /// are updated in the same frame.
        /// </summary>
        public void Updata(Input.KeyboardEvent e)
        {
            PlayerState.Instance.Updata(e);
            DoorKeyState.Instance.Updata();
            DoorState.Instance.Updata(e);
            ItemState.Instance.Updata();
            for (int i = 0; i < EnemyState.List.Count; i++)
            {
                EnemyState.List[i].Updata();
            }
            for (int i = 0; i < EnemyShot.List.Count; i++)
            {
                EnemyShot.List[i].Updata();
            }
            for (int i = 0; i < PlayerShot.List.Count; i++)
            {
                PlayerShot.List[i].Updata();
            }
            
        }
        /// <summary>
        /// Draws in this order: the floor message, blood effects, item, door, key, enemies, player
        /// shots, enemy shots, and the player last. Map tiles are not drawn here.
        /// </summary>
        public void Render(DisplayRenderer dr)
        {
            this.RenderMessage(dr);

            for (int i = 0; i < BloodBig.Ary.Length; i++)
                BloodBig.Ary[i].Render(dr);

            for (int i = 0; i < BloodDot.Ary.Length; i++)
                BloodDot.Ary[i].Render(dr);

            ItemState.Instance.Render(dr);
            DoorState.Instance.Render(dr);
            DoorKeyState.Instance.Render(dr);

            for (int i = 0; i < EnemyState.List.Count; i++)
            {
                EnemyState.List[i].Render(dr);
            }
            for (int i = 0; i < PlayerShot.List.Count; i++)
            {
                PlayerShot.List[i].Render(dr);
            }

            for (int i = 0; i < EnemyShot.List.Count; i++)
            {
                EnemyShot.List[i].Render(dr);
            }

            PlayerState.Instance.Render(dr);
        }

        /// <summary>
        /// Draws MapChipMessage at (300, 240), only in clear mode and only on the floor just before
        /// BossArea; a null BossArea never matches.
        /// </summary>
        private void RenderMessage(DisplayRenderer dr)
        {
            if (!PlayData.Instance.StageMode.IsNotClear())
            {
                int nowFloor = PlayerState.Instance.NowFloor;
                int? BossArea = StageListData.Ary[(int)PlayData.Instance.SelectStage].BossArea;
                if (nowFloor == BossArea - 1)
                {
                    dr.DrawImage(Resource.BitmapResource.MapChipMessage, Direction.Right, 300F, ActionPart.bossBeforeRoomGroundY, 0F, 0F);
                }
            }
        }
    }

    /// <summary>
    /// One map cell: the stage's tile bitmap, the frame to draw (0 air, 1 ground, 2 wall, as set by
    /// the room builders) and whether it counts as wall.
    /// </summary>
    internal struct MapTile
    {
        public Resource.BitmapResource MapChip { get; set; }
        public int MapChipFrame { get; set; }
        public bool IsWall { get; set; }
        /// <summary>
        /// Takes pixel coordinates from the caller, because the tile stores no position of its own.
        /// </summary>
        public void Render(DisplayRenderer dr, float x, float y)
        {
            dr.DrawImage(this.MapChip, Direction.Right, x, y, this.MapChipFrame, 0F);
        }
    }
    /// <summary>
    /// The standable air cell of one column in tile units, plus a flag for whether a placed object
    /// already covers it.
    /// </summary>
    internal struct MapObjectInsertCandidate
    {
        public bool IsInsert { get; set; }
        public int MassX { get; }
        public int MassY { get; }
        /// <summary>
        /// Converts tiles to pixels: column 5 gives RealX 100, and row 12 gives RealY 240.
        /// </summary>
        public int RealX => this.MassX * ActionPart.MapMassWidth;
        public int RealY => this.MassY * ActionPart.MapMassHeight;
        public MapObjectInsertCandidate(int massX, int massY)
        {
            this.IsInsert = false;
            this.MassX = massX;
            this.MassY = massY;
        }
    }
}
