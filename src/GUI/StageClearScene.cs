/*
 * Shown after a stage is cleared. The constructor starts the clear music, marks the selected stage
 * as cleared and records a no-damage clear if the player took no damage. On OkayAndJump it goes to
 * EndingScene only for a qualifying boss-floor clear of DemonCastle; every other case goes to
 * GameEndScene.
 */
using GirlsEden.Input;
using GirlsEden.Resource;
using GirlsEden.State;
using SharpDX.Mathematics.Interop;

namespace GirlsEden.GUI
{
    /// <summary>
    /// ゲームクリア時に使うシーン
    /// </summary>
    sealed class StageClearScene : Scene
    {
        //----------------------------------------------------------
        public StageClearScene()
        {
            BgmPlayer.Start(BgmResource.StageClear);

            StageClearUpdata();
        }

        private void StageClearUpdata()
        {
            //ステージクリアフラグを建てる
            StageListData.Ary[(int)PlayData.Instance.SelectStage].IsClear = true;

            // The flag is only ever set here, never cleared, so one no-damage clear keeps it true.
            if (!PlayerState.Instance.IsGetDamaged)
            {
                PlayData.Instance.IsNoDamageClear = true;
            }
        }

        //----------------------------------------------------------
        // メソッド
        //----------------------------------------------------------

        internal override void OnEvent(KeyboardEvent e)
        {
            if (e.GetUseKeyState(UseKeyButton.OkayAndJump) == UseKeyState.StartPress)
            {
                int nowFloor = PlayerState.Instance.NowFloor;
                int? bossArea = StageListData.Ary[(int)PlayData.Instance.SelectStage].BossArea;
                bool isYetStage = !(PlayData.Instance.StageMode.IsNotClear());

                // Same boss-floor test as in GameOverScene: stage mode not "not clear" and current
                // floor equal to BossArea. A null BossArea never matches.
                if (isYetStage && nowFloor == bossArea)
                {
                    if (PlayData.Instance.SelectStage == StageList.DemonCastle)
                    {
                        Display.Scene = new EndingScene();
                    }
                    else
                    {
                        Display.Scene = new GameEndScene();
                    }
                }
                else
                {
                    Display.Scene = new GameEndScene();
                }
            }
        }

        internal override void OnRender(DisplayRenderer dr)
        {

            dr.DrawString("・ステージクリア", 120, 15, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawImage(BitmapResource.EventClear, Direction.Right, 40, 40);
            dr.DrawString("決定キーを押してください", 100, 420, new RawColor4(0, 1, 0, 1), 15);
        }
    }
}
