/*
 * Shown when the player dies. The constructor starts the game-over music, picks one of two images
 * at random and immediately uses up one continue: it decrements the count, marks a continue as
 * used and refills life. Because the continue is spent on entry, CanContinue already reflects the
 * remaining count both when drawing the prompt and when handling the key. On OkayAndJump the
 * player either resumes in ActionScene with the right stage music restored, or goes to
 * GameEndScene.
 */
using GirlsEden.Input;
using GirlsEden.Resource;
using SharpDX;
using SharpDX.Mathematics.Interop;
using GirlsEden.State;

namespace GirlsEden.GUI
{
    /// <summary>
    /// ゲームオーバー時に使うシーン
    /// </summary>
    sealed class GameOverScene : Scene
    {
        //----------------------------------------------------------
        BitmapResource image;

        //----------------------------------------------------------
        // 構築
        //----------------------------------------------------------
        public GameOverScene()
        {
            BgmPlayer.Start(BgmResource.GameOver);

            // A result of 0 picks EventGameOver0; any other result picks EventGameOver1.
            image = Randomizer.GetRandom(2) == 0 ? BitmapResource.EventGameOver0 : BitmapResource.EventGameOver1;

            ContinueCountDown();
        }

        private void ContinueCountDown()
        {
            // This runs once per game over, before the player chooses anything.
            PlayerState.Instance.ContinueCount--;
            PlayerState.Instance.IsUseContinue = true;
            PlayerState.Instance.Life = PlayerState.DefaultLife;
        }

        //----------------------------------------------------------
        // メソッド
        //----------------------------------------------------------

        internal override void OnEvent(KeyboardEvent e)
        {
            if (e.GetUseKeyState(UseKeyButton.OkayAndJump) == UseKeyState.StartPress)
            {
                if (PlayerState.Instance.CanContinue)
                {
                    // The music is restarted before the ActionScene is created, since the
                    // game-over music is still playing.
                    BgmReset();

                    Display.Scene = new ActionScene();
                }
                else
                {
                    Display.Scene = new GameEndScene();
                }
            }
        }

        private void BgmReset()
        {
            int nowFloor = PlayerState.Instance.NowFloor;
            int? bossArea = StageListData.Ary[(int)PlayData.Instance.SelectStage].BossArea;
            // Double negation: true when the stage mode is not a "not clear" mode.
            bool isYetStage = !(PlayData.Instance.StageMode.IsNotClear());

            // Boss music plays only when the player is on the stage's boss floor. A null BossArea
            // never equals an int, so such stages always get field music.
            if (isYetStage && nowFloor == bossArea)
            {
                if (PlayData.Instance.SelectStage == StageList.DemonCastle)
                {
                    // The final stage has two boss tracks, chosen by IsLastBattle.
                    if (!PlayData.Instance.IsLastBattle)
                    {
                        BgmPlayer.Instance.Start(BgmResource.LastBattle0);
                    }
                    else
                    {
                        BgmPlayer.Instance.Start(BgmResource.LastBattle1);
                    }
                }
                else
                {
                    BgmPlayer.Instance.Start(BgmResource.BossBattle);
                }
            }
            else
            {
                // Opening is the fallback for any stage not listed in the switch.
                BgmResource bgm = BgmResource.Opening;
                switch (PlayData.Instance.SelectStage)
                {
                    case StageList.Grassland:
                        bgm = BgmResource.GrasslandStage;
                        break;
                    case StageList.Darkness:
                        bgm = BgmResource.DarkNessStage;
                        break;
                    case StageList.Fire:
                        bgm = BgmResource.FireStage;
                        break;
                    case StageList.Cave:
                        bgm = BgmResource.CaveStage;
                        break;
                    case StageList.Mountain:
                        bgm = BgmResource.MountainStage;
                        break;
                    case StageList.DemonCastle:
                        bgm = BgmResource.DemonCastleStage;
                        break;
                    case StageList.GirlsEden:
                        bgm = BgmResource.GirlsEdenStage;
                        break;

                    default:
                        break;
                }
                BgmPlayer.Instance.Start(bgm);
            }
        }

        internal override void OnRender(DisplayRenderer dr)
        {

            dr.DrawString("・ゲームオーバー", 120, 15, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(image, Direction.Right, 40, 40);

            // Uses the same CanContinue check as OnEvent, so the prompt matches what the key will
            // do.
            if (PlayerState.Instance.CanContinue)
            {
                dr.DrawString("決定キーを押すと再開", 100, 420, new RawColor4(0, 1, 0, 1), 15);
            }
            else
            {
                dr.DrawString("決定キーを押すとメニューへ", 100, 420, new RawColor4(0, 1, 0, 1), 15);
            }

        }
    }
}
