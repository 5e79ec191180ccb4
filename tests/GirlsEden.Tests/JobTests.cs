/*
 * End-to-end checks that drive each user task through Game's helpers. A test sets a scene or a
 * value, taps keys frame by frame, then asserts on the next scene and on the shared state in
 * PlayerState, PlayData and the list-data arrays. That state, the file config.txt and the save
 * slots outlive each test, so several tests restore what they change or delete the files they
 * write. Field reads private fields by reflection to reach the window form, the media player and
 * the ending messages.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using GirlsEden.Config;
using GirlsEden.GUI;
using GirlsEden.Input;
using GirlsEden.Resource;
using GirlsEden.State;
using SharpDX.DirectInput;
using Xunit;
using WinForm = System.Windows.Forms;

namespace GirlsEden.Tests
{
    /// <summary>NOTES の仕事ごとに一つ、利用者と同じ操作でゲームを動かす</summary>
    public class JobTests
    {
        /// <summary>
        /// Field looks a field up with these flags; if no field matches, GetField returns null and
        /// the GetValue call then throws NullReferenceException.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// A config line holding 65 loads as this key, as
        /// ShortOrUnknownConfigLinesKeepTheirDefaultsAndAreRewritten shows.
        /// </summary>
        private static readonly Key KeyA = (Key)65;

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Private).GetValue(owner);
        }

        [Fact]
        public void ConfigFileKeepsKeysSizeAndVolume()
        {
            UseKeyButtonAttribute.Ary[(int)UseKeyButton.Up].NowKey = KeyA;
            Display.Instance.SizePercent = DisplaySizePercent.Big;
            BgmPlayer.Instance.Volume = BgmVolume.Half;
            ConfigData.Save();

            // Every saved value is changed away before Load, so the asserts pass only if Load
            // brings each one back from config.txt.
            UseKeyButtonAttribute.Ary[(int)UseKeyButton.Up].Reset();
            Display.Instance.SizePercent = DisplaySizePercent.Small;
            BgmPlayer.Instance.Volume = BgmVolume.Full;
            ConfigData.Load();
            File.Delete("config.txt");

            Assert.Equal(KeyA, UseKeyButtonAttribute.Ary[(int)UseKeyButton.Up].NowKey);
            // OkayAndJump was never changed, so its line must round-trip as Z.
            Assert.Equal(Key.Z, UseKeyButtonAttribute.Ary[(int)UseKeyButton.OkayAndJump].NowKey);
            Assert.Equal(DisplaySizePercent.Big, Display.Instance.SizePercent);
            Assert.Equal(BgmVolume.Half, BgmPlayer.Instance.Volume);
            // Up's default, Small and Full are put back for later tests, which read these same
            // singletons.
            UseKeyButtonAttribute.Ary[(int)UseKeyButton.Up].Reset();
            Display.Instance.SizePercent = DisplaySizePercent.Small;
            BgmPlayer.Instance.Volume = BgmVolume.Full;
        }

        [Fact]
        public void ShortOrUnknownConfigLinesKeepTheirDefaultsAndAreRewritten()
        {
            // The file has only two lines. The first binds button 0 to the key valued 65. The
            // second is not a key value, so button 1 keeps its default. The lines after them are
            // missing.
            File.WriteAllLines("config.txt", new[] { "65", "Huge" });
            ConfigData.Load();
            ConfigData.Save();
            string[] lines = File.ReadAllLines("config.txt");
            File.Delete("config.txt");

            Assert.Equal(KeyA, UseKeyButtonAttribute.Ary[0].NowKey);
            Assert.Equal(UseKeyButtonAttribute.Ary[1].DefaultKey, UseKeyButtonAttribute.Ary[1].NowKey);
            // Save writes the full layout again, two lines more than there are key buttons, with
            // the window size second to last; that size line is written as Small.
            Assert.Equal(UseKeyButtonAttribute.Ary.Length + 2, lines.Length);
            Assert.Equal("Small", lines[lines.Length - 2]);
            UseKeyButtonAttribute.Ary[0].Reset();
        }

        [Fact]
        public void CopyrightOpeningTitleEachSkippedByZ()
        {
            Game.Scene = new CopyrightScene();
            Game.Tap(Key.Z);
            Assert.IsType<OpeningScene>(Game.Scene);
            Game.Tap(Key.Z);
            Assert.IsType<TitleScene>(Game.Scene);
        }

        [Fact]
        public void TitleMenuOpensNewGameLoadAndConfig()
        {
            PlayData.Instance.HighScore = 99;
            Game.Scene = new TitleScene();
            Game.Tap(Key.Z);
            Assert.IsType<MenuScene>(Game.Scene);
            // The 99 set beforehand is 0 after New Game, so starting a new game resets PlayData.
            Assert.Equal(0, PlayData.Instance.HighScore);

            Game.Scene = new TitleScene();
            // Each case starts from a new TitleScene, so one step down is data load and two steps
            // down are config.
            Game.Move(Key.DownArrow, 1);
            Game.Tap(Key.Z);
            Assert.IsType<DataLoadScene>(Game.Scene);

            Game.Scene = new TitleScene();
            Game.Move(Key.DownArrow, 2);
            Game.Tap(Key.Z);
            Assert.IsType<ConfigScene>(Game.Scene);
        }

        [Fact]
        public void ConfigChangesWindowSizeAndBgmVolume()
        {
            // These private fields are read by reflection so the real client size and the player's
            // volume can be checked.
            var form = Field<WinForm.Form>(Display.Instance, "form");
            var player = Field<System.Windows.Media.MediaPlayer>(BgmPlayer.Instance, "player");
            Game.Scene = new ConfigScene();
            // Three taps cycle the client size through 675, 900 and 450, which brings it back to
            // where it began. The volume item below likewise cycles through 0.5, 0.0 and 1.0.
            Game.Tap(Key.Z);
            Assert.Equal(new System.Drawing.Size(675, 675), form.ClientSize);
            Game.Tap(Key.Z);
            Assert.Equal(new System.Drawing.Size(900, 900), form.ClientSize);
            Game.Tap(Key.Z);
            Assert.Equal(new System.Drawing.Size(450, 450), form.ClientSize);

            Game.Move(Key.DownArrow, 1);
            Game.Tap(Key.Z);
            Assert.Equal(BgmVolume.Half, BgmPlayer.Instance.Volume);
            Assert.Equal(0.5, player.Volume);
            Game.Tap(Key.Z);
            Assert.Equal(0.0, player.Volume);
            Game.Tap(Key.Z);
            Assert.Equal(1.0, player.Volume);

            Game.Tap(Key.X);
            Assert.IsType<TitleScene>(Game.Scene);
        }

        [Fact]
        public void KeyConfigRebindsUpAndTheNewKeyMovesTheCursor()
        {
            Game.Scene = new KeyConfigScene();
            // Z on the first item, Up, waits for a key, and the next tap binds that key.
            Game.Tap(Key.Z);
            Game.Tap(KeyA);
            Assert.Equal(KeyA, UseKeyButtonAttribute.Ary[(int)UseKeyButton.Up].NowKey);

            Game.Scene = new TitleScene();
            // Pressing the new Up key at the top item wraps to the last item, config, so menus
            // follow the rebinding.
            Game.Move(KeyA, 1);
            Game.Tap(Key.Z);
            // Reset runs before the assert, so a failing assert still leaves the default binding
            // behind.
            UseKeyButtonAttribute.Ary[(int)UseKeyButton.Up].Reset();
            Assert.IsType<ConfigScene>(Game.Scene);
        }

        [Fact]
        public void MenuOpensEquipStageSelectAndSave()
        {
            GameData.AllReset();
            Game.Scene = new MenuScene();
            Game.Tap(Key.Z);
            Assert.IsType<PlayerEquipChangeScene>(Game.Scene);

            Game.Scene = new MenuScene();
            Game.Move(Key.DownArrow, 1);
            Game.Tap(Key.Z);
            Assert.IsType<StageSelectScene>(Game.Scene);

            Game.Scene = new MenuScene();
            Game.Move(Key.DownArrow, 2);
            Game.Tap(Key.Z);
            Assert.IsType<DataSaveScene>(Game.Scene);
        }

        [Fact]
        public void EquipChangeEquipsObtainedWeaponOnly()
        {
            GameData.AllReset();
            // Only SpinCutter is marked obtained. Seven steps right reach it and Z equips it,
            // while Z six steps back to the left keeps it equipped.
            PlayerWeaponListData.Ary[(int)PlayerWeaponList.SpinCutter].IsGetCheck = true;
            Game.Scene = new PlayerEquipChangeScene();
            Game.Move(Key.RightArrow, 7);
            Game.Tap(Key.Z);
            Assert.Equal(PlayerWeaponList.SpinCutter, PlayerState.Instance.EquipWeapon);

            Game.Move(Key.LeftArrow, 6);
            Game.Tap(Key.Z);
            Assert.Equal(PlayerWeaponList.SpinCutter, PlayerState.Instance.EquipWeapon);
        }

        [Fact]
        public void StageSelectRefusesLockedStagesAndEndlessUntilCleared()
        {
            GameData.AllReset();
            Game.Scene = new StageSelectScene();
            // Z on the second stage, locked after AllReset, does nothing. Up then returns to
            // Grassland, Z picks it, and the next Z picks the first mode, Easy.
            Game.Move(Key.DownArrow, 1);
            Game.Tap(Key.Z);
            Game.Move(Key.UpArrow, 1);
            Game.Tap(Key.Z);
            Game.Tap(Key.Z);
            Assert.IsType<ActionScene>(Game.Scene);
            Assert.Equal(StageList.Grassland, PlayData.Instance.SelectStage);
            Assert.Equal(StageMode.Easy, PlayData.Instance.StageMode);
            Assert.Equal(0, PlayerState.Instance.NowFloor);
            Assert.Equal(5, PlayerState.Instance.Life);
            Assert.Equal(6, PlayerState.Instance.ContinueCount);

            Game.Scene = new StageSelectScene();
            Game.Tap(Key.Z);
            // Three steps down after picking Grassland reach Endless, which is refused until
            // Grassland is cleared; setting IsClear is enough for the same keys to start it.
            Game.Move(Key.DownArrow, 3);
            Game.Tap(Key.Z);
            Assert.IsType<StageSelectScene>(Game.Scene);

            StageListData.Ary[(int)StageList.Grassland].IsClear = true;
            Game.Scene = new StageSelectScene();
            Game.Tap(Key.Z);
            Game.Move(Key.DownArrow, 3);
            Game.Tap(Key.Z);
            Assert.IsType<ActionScene>(Game.Scene);
            Assert.Equal(StageMode.Endless, PlayData.Instance.StageMode);
        }

        [Fact]
        public void StagePlayWalksAndTheDoorWithKeyLeadsToTheNextFloor()
        {
            Game.StartStage(StageList.Grassland, StageMode.Easy);
            var player = PlayerState.Instance;
            // At the stage start the tile just below the player's centre is a wall.
            Assert.True(ActionPart.Instance.MapTiles[player.Center.MassX, player.Center.MassY + 1].IsWall);

            int bossFloor = StageListData.Ary[(int)StageList.Grassland].BossArea.Value;
            // The floor before the boss is rebuilt in place, and ten frames holding Right bring X
            // to 50.
            Game.GoToFloor(bossFloor - 1);
            for (int i = 0; i < 10; i++) Game.Frame(Key.RightArrow);
            Assert.Equal(50f, player.X);

            // At the door, with the key neither held nor nearby at Y -100, Up leaves the floor
            // unchanged.
            player.X = DoorState.Instance.X;
            DoorKeyState.Instance.IsGet = false;
            DoorKeyState.Instance.Y = -100;
            Game.Tap(Key.UpArrow);
            Assert.Equal(bossFloor - 1, player.NowFloor);

            // With the key held, Up leads to the boss floor and adds 10 points, so 100 becomes
            // 110.
            DoorKeyState.Instance.IsGet = true;
            PlayData.Instance.Score = 100;
            Game.Tap(Key.UpArrow);
            Assert.Equal(bossFloor, player.NowFloor);
            Assert.Equal(110, PlayData.Instance.Score);
        }

        [Theory]
        [InlineData(Key.RightArrow)]
        [InlineData(Key.LeftArrow)]
        public void JumpingSidewaysStopsUnderALowCeiling(Key side)
        {
            Game.StartStage(StageList.Grassland, StageMode.Easy);
            Game.GoToFloor(StageListData.Ary[(int)StageList.Grassland].BossArea.Value - 1);
            var player = PlayerState.Instance;
            player.X = 200;
            // A full row of walls at tile row 10 makes a low ceiling.
            for (int x = 0; x < ActionPart.MapMassXCount; x++)
            {
                ActionPart.Instance.MapTiles[x, 10].IsWall = true;
            }
            // This idle frame releases all keys, so the loop's first Z counts as a new press.
            Game.Frame();
            for (int i = 0; i < 20; i++)
            {
                Game.Frame(Key.Z, side);
                // Every jumping frame must keep Y at 220 or more, and X must still move away from
                // 200.
                Assert.True(player.Y >= 220, "Y = " + player.Y);
            }
            Assert.NotEqual(200f, player.X);
        }

        [Fact]
        public void BossFloorHoldsTheStageBossWhoseDefeatClearsTheStage()
        {
            Game.StartStage(StageList.Grassland, StageMode.Easy);
            Game.GoToFloor(StageListData.Ary[(int)StageList.Grassland].BossArea.Value);
            // Rebuilding the boss floor puts Grassland's boss, BeastDevil, first in
            // EnemyState.List.
            Assert.IsType<EnemyState.BeastDevil>(EnemyState.List[0]);

            Game.Wait(50);
            Game.PutFinishingShot(EnemyState.List[0]);
            // The next frame lets the finishing shot kill the boss; 100 idle frames later the
            // scene is stage clear.
            Game.Frame();
            Assert.True(EnemyState.List[0].IsDead);
            Game.Wait(100);
            Assert.IsType<StageClearScene>(Game.Scene);
        }

        [Fact]
        public void PauseResumesOrRestartsTheStage()
        {
            Game.StartStage(StageList.Grassland, StageMode.Easy);
            Game.GoToFloor(3);
            // P opens the pause menu. Its first item resumes on floor 3, and its second restarts
            // the stage at floor 0.
            Game.Tap(Key.P);
            Assert.IsType<PauseMenuScene>(Game.Scene);
            Game.Tap(Key.Z);
            Assert.IsType<ActionScene>(Game.Scene);
            Assert.Equal(3, PlayerState.Instance.NowFloor);

            Game.Tap(Key.P);
            Game.Move(Key.DownArrow, 1);
            Game.Tap(Key.Z);
            Assert.IsType<ActionScene>(Game.Scene);
            Assert.Equal(0, PlayerState.Instance.NowFloor);
        }

        [Fact]
        public void GameOverSpendsAContinueAndEndsTheGameWhenNoneIsLeft()
        {
            Game.StartStage(StageList.Grassland, StageMode.Normal);
            // Life 0 in Normal mode reaches GameOverScene within 51 frames. By then the continue
            // count is 2 and Life is refilled to 5, and Z continues the stage.
            PlayerState.Instance.Life = 0;
            Game.Wait(51);
            Assert.IsType<GameOverScene>(Game.Scene);
            Assert.Equal(2, PlayerState.Instance.ContinueCount);
            Assert.Equal(5, PlayerState.Instance.Life);
            Game.Tap(Key.Z);
            Assert.IsType<ActionScene>(Game.Scene);

            // With one continue left, the next game over followed by Z ends the game.
            PlayerState.Instance.ContinueCount = 1;
            PlayerState.Instance.Life = 0;
            Game.Wait(51);
            Game.Tap(Key.Z);
            Assert.IsType<GameEndScene>(Game.Scene);
        }

        [Fact]
        public void StageClearUnlocksTheNextStageAndKeepsTheNoDamageFlag()
        {
            GameData.AllReset();
            GameData.InitStageStartTime(StageList.Grassland, StageMode.Easy);
            PlayData.Instance.IsNoDamageClear = false;
            // Just constructing StageClearScene, with no frame run, unlocks Darkness and sets
            // IsNoDamageClear when no damage was taken.
            Game.Scene = new StageClearScene();
            Assert.True(StageListData.Ary[(int)StageList.Darkness].PlayChecker.Check);
            Assert.True(PlayData.Instance.IsNoDamageClear);

            PlayData.Instance.IsNoDamageClear = false;
            // One hit since the stage start keeps the flag false; Z then leads to GameEndScene for
            // Grassland.
            PlayerState.Instance.AddDamage();
            Game.Scene = new StageClearScene();
            Assert.False(PlayData.Instance.IsNoDamageClear);
            Game.Tap(Key.Z);
            Assert.IsType<GameEndScene>(Game.Scene);
        }

        [Fact]
        public void GameEndKeepsTheHighScoreAndObtainsWeapons()
        {
            GameData.AllReset();
            GameData.InitStageStartTime(StageList.Grassland, StageMode.Easy);
            // Scenes built with scores 500 and then 50 leave the high score at 500, and building
            // the scene grants SpinCutter but not HolySword.
            PlayData.Instance.Score = 500;
            Game.Scene = new GameEndScene();
            PlayData.Instance.Score = 50;
            Game.Scene = new GameEndScene();
            Assert.Equal(500, PlayData.Instance.HighScore);
            Assert.True(PlayerWeaponListData.Ary[(int)PlayerWeaponList.SpinCutter].IsGetCheck);
            Assert.False(PlayerWeaponListData.Ary[(int)PlayerWeaponList.HolySword].IsGetCheck);

            // The second item restarts play; the first returns to MenuScene.
            Game.Move(Key.DownArrow, 1);
            Game.Tap(Key.Z);
            Assert.IsType<ActionScene>(Game.Scene);
            Game.Scene = new GameEndScene();
            Game.Tap(Key.Z);
            Assert.IsType<MenuScene>(Game.Scene);
        }

        [Theory]
        [InlineData(true, "end0.dat")]
        [InlineData(false, "end1.dat")]
        public void DemonCastleClearLeadsThroughTheEndingToGameEnd(bool usedContinue, string story)
        {
            GameData.InitStageStartTime(StageList.DemonCastle, StageMode.Easy);
            // Setting the floor to DemonCastle's boss floor without playing is enough for Z on
            // StageClearScene to lead to the ending.
            PlayerState.Instance.NowFloor = StageListData.Ary[(int)StageList.DemonCastle].BossArea.Value;
            // IsUseContinue picks the story: true shows end0.dat and false shows end1.dat.
            PlayerState.Instance.IsUseContinue = usedContinue;
            Game.Scene = new StageClearScene();
            Game.Tap(Key.Z);
            Assert.IsType<EndingScene>(Game.Scene);
            // Each element of the private messages array gives its Text property. These must equal
            // the story file's lines, read from the working directory.
            var lines = Field<System.Array>(Game.Scene, "messages").Cast<object>()
                .Select(m => (string)m.GetType().GetProperty("Text").GetValue(m));
            Assert.Equal(File.ReadAllLines(story), lines);

            Game.Tap(Key.Z);
            Assert.IsType<EndingIntroductionScene>(Game.Scene);
            Game.Wait(1600);
            Game.Tap(Key.Z);
            Assert.IsType<GameEndScene>(Game.Scene);
        }

        [Fact]
        public void SavedSlotLoadsBackAndAnEmptySlotLoadsNothing()
        {
            // All slot files are removed first, so Exists and the empty slot do not depend on
            // earlier runs.
            for (int i = 0; i < GameData.Length; i++) File.Delete(GameData.GetPath(i));
            GameData.AllReset();
            PlayerState.Instance.EquipWeapon = PlayerWeaponList.Hammer;
            PlayerWeaponListData.Ary[(int)PlayerWeaponList.Hammer].IsGetCheck = true;
            StageListData.Ary[(int)StageList.Grassland].IsClear = true;
            EnemyListData.Ary[(int)EnemyList.Orc].DefeatCount = 7;
            PlayData.Instance.HighScore = 1234;
            PlayData.Instance.EnemyDefeatCount = 9;
            PlayData.Instance.PlayCount = 4;
            Game.Scene = new DataSaveScene();
            Game.Move(Key.DownArrow, 1);
            Game.Tap(Key.Z);
            Assert.True(GameData.Exists(1));

            GameData.AllReset();
            Game.Scene = new DataLoadScene();
            // Z on empty slot 0 stays on the load screen and leaves AllReset's Sword equipped.
            Game.Tap(Key.Z);
            Assert.IsType<DataLoadScene>(Game.Scene);
            Assert.Equal(PlayerWeaponList.Sword, PlayerState.Instance.EquipWeapon);

            Game.Move(Key.DownArrow, 1);
            Game.Tap(Key.Z);
            // The slot-1 file is deleted before the asserts, so a failure still leaves no save
            // behind; each saved value must come back.
            File.Delete(GameData.GetPath(1));
            Assert.IsType<MenuScene>(Game.Scene);
            Assert.Equal(PlayerWeaponList.Hammer, PlayerState.Instance.EquipWeapon);
            Assert.True(PlayerWeaponListData.Ary[(int)PlayerWeaponList.Hammer].IsGetCheck);
            Assert.True(StageListData.Ary[(int)StageList.Grassland].IsClear);
            Assert.Equal(7, EnemyListData.Ary[(int)EnemyList.Orc].DefeatCount);
            Assert.Equal(1234, PlayData.Instance.HighScore);
            Assert.Equal(9, PlayData.Instance.EnemyDefeatCount);
            Assert.Equal(4, PlayData.Instance.PlayCount);
        }
    }
}
