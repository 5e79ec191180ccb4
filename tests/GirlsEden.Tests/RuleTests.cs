/*
 * Checks the single rules the job tests rely on, mostly by calling one object's Updata or setter
 * directly instead of running whole frames. The rules cover menu wrapping, key states, value
 * limits, damage, time-out, rectangle overlap, items, enemy guards, defeat bookkeeping, two
 * special enemies, the float randomizer, unlocking and weapon conditions. PlaceEnemy puts one
 * enemy on the flat room before Grassland's boss floor. Swing lays the player's weapon over that
 * enemy for a single enemy update, so guard tests can repeat swings on the same enemy.
 */
using GirlsEden.GUI;
using GirlsEden.Input;
using GirlsEden.State;
using SharpDX.DirectInput;
using Xunit;

namespace GirlsEden.Tests
{
    /// <summary>仕事の土台になる規則</summary>
    public class RuleTests
    {
        /// <summary>
        /// A menu item that draws nothing, enough to fill a RenderMenuList and test selection.
        /// </summary>
        private sealed class Item : RenderMenu
        {
            internal override void RenderBody(DisplayRenderer dr) { }

            internal override void RenderCursor(DisplayRenderer dr) { }
        }

        [Fact]
        public void MenuListWrapsAroundAndWaitsBetweenChanges()
        {
            var list = new RenderMenuList<Item>();
            list.List.AddRange(new[] { new Item(), new Item(), new Item() });
            // SelectIndex wraps: with three items, -1 becomes 2 and 3 becomes 0.
            list.SelectIndex = -1;
            Assert.Equal(2, list.SelectIndex);
            list.SelectIndex = 3;
            Assert.Equal(0, list.SelectIndex);

            // Holding Down from index 0, the first frame moves to 1 at once. Frames 2 to 11 keep
            // 1, and frame 12 moves to 2.
            for (int frame = 1; frame <= 12; frame++)
            {
                Keyboard.Held.Clear();
                Keyboard.Held.Add(Key.DownArrow);
                KeyboardEvent.Instance.Updata();
                list.Updata(KeyboardEvent.Instance);
                Assert.Equal(frame < 12 ? 1 : 2, list.SelectIndex);
            }
        }

        [Fact]
        public void KeyStateStepsFromStartPressToPressingAndBack()
        {
            // Z held over three updates gives StartPress, then Pressing twice, and IsPress is true
            // for Pressing. An update with no keys drops the state to NotPress.
            var attribute = new UseKeyButtonAttribute(Key.Z);
            var held = new KeyboardState();
            held.PressedKeys.Add(Key.Z);
            attribute.Updata(held);
            Assert.Equal(UseKeyState.StartPress, attribute.NowState);
            attribute.Updata(held);
            Assert.Equal(UseKeyState.Pressing, attribute.NowState);
            attribute.Updata(held);
            Assert.Equal(UseKeyState.Pressing, attribute.NowState);
            Assert.True(attribute.NowState.IsPress());
            attribute.Updata(new KeyboardState());
            Assert.Equal(UseKeyState.NotPress, attribute.NowState);
            Assert.False(attribute.NowState.IsPress());
        }

        [Fact]
        public void PlayerValuesStayWithinTheirLimits()
        {
            var player = PlayerState.Instance;
            player.Life = 100;
            // Each setter clamps its value: Life to MaxLife and at least 0, ShotCount to 0..99,
            // TimeLimit to at most 10, ContinueCount to at most 6 and NowFloor to at least 0.
            Assert.Equal(PlayerState.MaxLife, player.Life);
            player.Life = -1;
            Assert.Equal(0, player.Life);
            player.ShotCount = 200;
            Assert.Equal(99, player.ShotCount);
            player.ShotCount = -5;
            Assert.Equal(0, player.ShotCount);
            player.TimeLimit = 20;
            Assert.Equal(10, player.TimeLimit);
            player.ContinueCount = 10;
            Assert.Equal(6, player.ContinueCount);
            player.NowFloor = -1;
            Assert.Equal(0, player.NowFloor);
        }

        [Fact]
        public void DamageRefillsShotsAndLeavesTheBodyInvincibleForASecond()
        {
            Game.StartStage(StageList.Grassland, StageMode.Easy);
            var player = PlayerState.Instance;
            player.ShotCount = 3;
            // An Easy start has Life 5. The second AddDamage lands during the invincibility left
            // by the first, so Life drops only to 4. The hit raised ShotCount from 3 to 10.
            player.AddDamage();
            player.AddDamage();
            Assert.Equal(4, player.Life);
            Assert.Equal(10, player.ShotCount);
            Assert.True(player.IsGetDamaged);

            // Once invincibility is cleared the next hit counts, and a ShotCount of 30, already
            // above 10, stays 30.
            player.InvinsibleTime = 0;
            player.ShotCount = 30;
            player.AddDamage();
            Assert.Equal(3, player.Life);
            Assert.Equal(30, player.ShotCount);
        }

        [Fact]
        public void TimeRunningOutHurtsOnceUnlessTimeIsStopped()
        {
            Game.StartStage(StageList.Grassland, StageMode.Easy);
            Game.GoToFloor(StageListData.Ary[(int)StageList.Grassland].BossArea.Value - 1);
            var player = PlayerState.Instance;
            // The floor before the boss starts with the clock stopped, so a frame with TimeLimit 1
            // and a countdown of 1 changes nothing.
            Assert.True(player.IsTimeStop);
            player.TimeLimit = 1;
            player.TimeLimitDownCount = 1;
            Game.Frame();
            Assert.Equal(1, player.TimeLimit);

            player.IsTimeStop = false;
            // Once the clock runs, one frame takes TimeLimit to 0 and costs one life. Sixty more
            // frames with invincibility cleared cost nothing more.
            Game.Frame();
            Assert.Equal(0, player.TimeLimit);
            Assert.Equal(4, player.Life);
            player.InvinsibleTime = 0;
            Game.Wait(60);
            Assert.Equal(4, player.Life);
        }

        [Fact]
        public void RectanglesThatOnlyTouchDoNotHit()
        {
            var rect = new MapRect(0, 0, 20, 20);
            // Rects that only touch do not hit: a 20-wide rect at X 0 ends where one at X 20
            // begins, while one at X 19 overlaps by one unit and hits. The other sides are checked
            // the same way.
            Assert.False(rect.HitTest(new MapRect(20, 0, 20, 20)));
            Assert.False(rect.HitTest(new MapRect(-20, 0, 20, 20)));
            Assert.False(rect.HitTest(new MapRect(0, 20, 20, 20)));
            Assert.False(rect.HitTest(new MapRect(0, -20, 20, 20)));
            Assert.True(rect.HitTest(new MapRect(19, 0, 20, 20)));
            Assert.True(rect.HitTest(new MapRect(0, -19, 20, 20)));
        }

        /// <summary>
        /// An Easy start gives Life 5, 10 shots and score 0. LifeHeel adds 1 life, ShotHeel adds 10
        /// shots, and the score items add 5000, 10000 and 50000. When Life and shots are already
        /// full, at 9 and 99, a heal item adds 1000 to the score instead.
        /// </summary>
        [Theory]
        [InlineData(ItemType.LifeHeel, false, 6, 10, 0)]
        [InlineData(ItemType.LifeHeel, true, 9, 99, 1000)]
        [InlineData(ItemType.ShotHeel, false, 5, 20, 0)]
        [InlineData(ItemType.ShotHeel, true, 9, 99, 1000)]
        [InlineData(ItemType.ScoreUp0, false, 5, 10, 5000)]
        [InlineData(ItemType.ScoreUp1, false, 5, 10, 10000)]
        [InlineData(ItemType.ScoreUp2, false, 5, 10, 50000)]
        public void ItemsGiveTheirEffectOrScoreWhenFull(ItemType type, bool full, int life, int shots, int score)
        {
            Game.StartStage(StageList.Grassland, StageMode.Easy);
            var player = PlayerState.Instance;
            var item = ItemState.Instance;
            if (full)
            {
                player.Life = PlayerState.MaxLife;
                player.ShotCount = PlayerState.MaxShotCount;
            }
            item.ItemType = type;
            item.IsGet = false;
            // Putting the item on the player's position lets a single Updata pick it up.
            item.X = player.X;
            item.Y = player.Y;
            item.Updata();
            Assert.True(item.IsGet);
            Assert.Equal(life, player.Life);
            Assert.Equal(shots, player.ShotCount);
            Assert.Equal(score, PlayData.Instance.Score);
        }

        [Fact]
        public void TimeStopItemStopsTheClock()
        {
            Game.StartStage(StageList.Grassland, StageMode.Easy);
            var item = ItemState.Instance;
            item.ItemType = ItemType.TimeStop;
            item.IsGet = false;
            item.X = PlayerState.Instance.X;
            item.Y = PlayerState.Instance.Y;
            item.Updata();
            Assert.True(PlayerState.Instance.IsTimeStop);
        }
    
        /// <summary>手前の部屋（敵のいない平らな床）に敵を一体だけ置く</summary>
        private static EnemyState PlaceEnemy(EnemyState enemy)
        {
            Game.StartStage(StageList.Grassland, StageMode.Easy);
            Game.GoToFloor(StageListData.Ary[(int)StageList.Grassland].BossArea.Value - 1);
            // The enemy is placed at X 200, Y 240, facing left; the guard tests use that facing to
            // choose its front and back.
            enemy.X = 200;
            enemy.Y = 240;
            enemy.Direction = Direction.Left;
            EnemyState.List.Add(enemy);
            return enemy;
        }

        /// <summary>敵に重ねて剣を振らせ、敵を1回動かす</summary>
        private static void Swing(EnemyState enemy, Direction direction, bool invalidShield = false, bool invalidHard = false, bool invalidHide = false)
        {
            // The weapon deals 1 damage, faces the given direction and is a 20 by 20 box at the
            // enemy's position. The three flags name the guards it passes.
            var weapon = PlayerState.Instance.Weapon;
            weapon.Power = 1;
            weapon.Direction = direction;
            weapon.IsInvalidShieldGuard = invalidShield;
            weapon.IsInvalidHardBody = invalidHard;
            weapon.IsInvalidHideGuard = invalidHide;
            weapon.X = enemy.X;
            weapon.Y = enemy.Y;
            weapon.Width = 20;
            weapon.Height = 20;
            weapon.Init(10, PlayerWeaponListData.Ary[0].GetChecker);
            // Clearing the enemy's invincibility lets each swing land right after the previous
            // one.
            enemy.InvinsibleTime = 0;
            enemy.Updata();
            // IsUsing is turned off after the single update, so only that update sees the swing.
            weapon.IsUsing = false;
        }

        [Fact]
        public void ShieldGuardsAgainstTheSwordFromTheFrontOnly()
        {
            var enemy = PlaceEnemy(new EnemyState.Orc { IsShieldGuard = true });
            int life = enemy.NowLife;
            // The orc faces left. A sword facing right meets its front and the shield blocks it,
            // while a sword facing left hits from behind. IsInvalidShieldGuard passes the shield
            // from the front.
            Swing(enemy, Direction.Right);
            Assert.Equal(life, enemy.NowLife);
            Swing(enemy, Direction.Left);
            Assert.Equal(life - 1, enemy.NowLife);
            enemy.NowLife = life;
            Swing(enemy, Direction.Right, invalidShield: true);
            Assert.Equal(life - 1, enemy.NowLife);
        }

        [Fact]
        public void HardBodyAndHideTimeTakeOnlyTheWeaponsThatPassThem()
        {
            var enemy = PlaceEnemy(new EnemyState.Orc { IsHardBody = true });
            int life = enemy.NowLife;
            // A hard body blocks the sword unless IsInvalidHardBody is set, and hide time blocks
            // it unless IsInvalidHideGuard is set. Life is put back between cases, so each case
            // expects one point of damage.
            Swing(enemy, Direction.Left);
            Assert.Equal(life, enemy.NowLife);
            Swing(enemy, Direction.Left, invalidHard: true);
            Assert.Equal(life - 1, enemy.NowLife);

            enemy.NowLife = life;
            enemy.IsHardBody = false;
            enemy.IsHideTime = true;
            Swing(enemy, Direction.Left);
            Assert.Equal(life, enemy.NowLife);
            Swing(enemy, Direction.Left, invalidHide: true);
            Assert.Equal(life - 1, enemy.NowLife);
        }

        [Fact]
        public void ShotsHurtUnlessTheBodyIsHardAndAreUsedUp()
        {
            var enemy = PlaceEnemy(new EnemyState.Orc { IsHardBody = true });
            int life = enemy.NowLife;
            // Against a hard body, a shot 5 below the enemy's position does no damage and stays in
            // PlayerShot.List. Without the hard body, the shot deals 1 damage and is removed from
            // the list.
            PlayerShot.List.Add(new PlayerShot(PlayerState.Instance) { X = enemy.X, Y = enemy.Y + 5 });
            enemy.Updata();
            Assert.Equal(life, enemy.NowLife);
            Assert.Single(PlayerShot.List);

            enemy.IsHardBody = false;
            PlayerShot.List.Add(new PlayerShot(PlayerState.Instance) { X = enemy.X, Y = enemy.Y + 5 });
            enemy.Updata();
            Assert.Equal(life - 1, enemy.NowLife);
            Assert.Empty(PlayerShot.List);
        }

        [Fact]
        public void DefeatedEnemyAddsScoreAndCountsOnce()
        {
            var enemy = PlaceEnemy(new EnemyState.Goblin());
            PlayData.Instance.EnemyDefeatCount = 0;
            // The counters start at 0 so the asserts can show a single increase.
            EnemyListData.Ary[enemy.Id].Reset();
            Game.PutFinishingShot(enemy);
            // After two updates the enemy is dead, its Score has been added once, and the total
            // and per-enemy defeat counts are 1 each.
            enemy.Updata();
            enemy.Updata();
            Assert.True(enemy.IsDead);
            Assert.Equal(enemy.Score, PlayData.Instance.Score);
            Assert.Equal(1, PlayData.Instance.EnemyDefeatCount);
            Assert.True(EnemyListData.Ary[enemy.Id].IsDefeat);
            Assert.Equal(1, EnemyListData.Ary[enemy.Id].DefeatCount);
        }

        [Fact]
        public void RampageDevilDashesLowWithHalfItsHeight()
        {
            var enemy = PlaceEnemy(new EnemyState.RampageDevil());
            // After 20 updates the dash leaves its height at 20 and its bottom edge at Y 260.
            for (int i = 0; i < 20; i++) enemy.Updata();
            Assert.Equal(20f, enemy.Height);
            Assert.Equal(260f, enemy.Rect.Y + enemy.Rect.Height);

            // Two extra Cockroaches marked IsDefeatTimeDelete are removed when the RampageDevil's
            // defeat is processed, which leaves it alone in the list.
            EnemyState.List.Add(new EnemyState.Cockroach { IsDefeatTimeDelete = true });
            EnemyState.List.Add(new EnemyState.Cockroach { IsDefeatTimeDelete = true });
            enemy.NowLife = 0;
            enemy.Updata();
            Assert.Same(enemy, Assert.Single(EnemyState.List));
        }

        [Fact]
        public void LastBossFirstFormFallingBringsTheSecondFormFirst()
        {
            Game.StartStage(StageList.DemonCastle, StageMode.Easy);
            Game.GoToFloor(StageListData.Ary[(int)StageList.DemonCastle].BossArea.Value);
            var first = EnemyState.List[0];
            Assert.IsType<EnemyState.LastBoss0>(first);

            // Defeating the first form inserts LastBoss1 ahead of it at index 0 and sets
            // IsLastBattle.
            Game.PutFinishingShot(first);
            Game.Frame();
            Assert.IsType<EnemyState.LastBoss1>(EnemyState.List[0]);
            Assert.Same(first, EnemyState.List[1]);
            Assert.True(PlayData.Instance.IsLastBattle);
            // Two frames later the second form's Time is still 0, and 98 more frames stay in
            // ActionScene, so the first form's fall does not clear the stage.
            Game.Wait(2);
            Assert.Equal(0, EnemyState.List[0].Time);
            Game.Wait(98);
            Assert.IsType<ActionScene>(Game.Scene);
        }

        [Fact]
        public void FloatRandomGivesFractionsBelowItsMaximum()
        {
            var values = new float[200];
            for (int i = 0; i < values.Length; i++) values[i] = Randomizer.GetRandom(0.5f);
            // InRange includes both ends, so 0 and 0.5 pass. Requiring some value above 0 rules
            // out results that are always whole numbers, which would all be 0 here.
            Assert.All(values, v => Assert.InRange(v, 0f, 0.5f));
            Assert.Contains(values, v => v > 0f);
        }

        [Fact]
        public void EachClearedStageUnlocksTheNextAndItsOwnEndless()
        {
            GameData.AllReset();
            var stages = StageListData.Ary;
            Assert.True(stages[0].PlayChecker.Check);
            // Stages unlock in array order: clearing stage i opens stage i + 1 and Endless for
            // stage i itself, and neither is open before that.
            for (int i = 0; i < stages.Length - 1; i++)
            {
                Assert.False(stages[i + 1].PlayChecker.Check);
                Assert.False(stages[i].CanPlayEndlessMode);
                stages[i].IsClear = true;
                Assert.True(stages[i + 1].PlayChecker.Check);
                Assert.True(stages[i].CanPlayEndlessMode);
            }
            Assert.True(stages[(int)StageList.GirlsEden].IsEndlessModeOnly);
            Assert.True(stages[(int)StageList.GirlsEden].CanPlayEndlessMode);
        }

        [Fact]
        public void WeaponConditionsFollowTheirFeats()
        {
            GameData.AllReset();
            PlayData.Instance.IsDefeatLastBossInSword = false;
            PlayData.Instance.IsDefeatLastBossInMelleWeapon = false;
            PlayData.Instance.IsNoDamageClear = false;
            var weapons = PlayerWeaponListData.Ary;
            // With the three feats off, no weapon after index 0 has its condition met, while
            // Sword's condition holds from the start.
            for (int i = 1; i < weapons.Length; i++) Assert.False(weapons[i].GetCondition);
            Assert.True(weapons[(int)PlayerWeaponList.Sword].GetCondition);

            PlayData.Instance.IsDefeatLastBossInSword = true;
            PlayData.Instance.IsDefeatLastBossInMelleWeapon = true;
            PlayData.Instance.IsNoDamageClear = true;
            // Setting the feats, a play count of 1 and one defeat of each listed Devil makes every
            // condition true.
            PlayData.Instance.PlayCount = 1;
            EnemyListData.Ary[(int)EnemyList.BeastDevil].DefeatCount = 1;
            EnemyListData.Ary[(int)EnemyList.ShadowDevil].DefeatCount = 1;
            EnemyListData.Ary[(int)EnemyList.BurningDevil].DefeatCount = 1;
            EnemyListData.Ary[(int)EnemyList.RampageDevil].DefeatCount = 1;
            EnemyListData.Ary[(int)EnemyList.GigantDevil].DefeatCount = 1;
            for (int i = 0; i < weapons.Length; i++) Assert.True(weapons[i].GetCondition);
        }
    }
}
