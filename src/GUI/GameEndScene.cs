/*
 * Closes a play session. The constructor starts the game-end music, folds the session into saved
 * progress (weapon unlock flags and high score) and builds a two-item menu. OnEvent forwards keys
 * to menuList, which moves the cursor with Up/Down and runs the chosen item's SelectEvent.
 * OnRender draws the menu along with the final floor and score.
 */
using System.Collections.Generic;
using GirlsEden.Input;
using GirlsEden.Resource;
using GirlsEden.State;
using SharpDX.Mathematics.Interop;

namespace GirlsEden.GUI
{
    /// <summary>
    /// ゲームが終わったときに使うシーン
    /// </summary>
    sealed class GameEndScene : Scene
    {
        //----------------------------------------------------------
        RenderMenuList<Menu> menuList = new RenderMenuList<Menu>(UseKeyButton.Up, UseKeyButton.Down);
        //----------------------------------------------------------
        /// <summary>
        /// メニュー
        /// </summary>
        sealed class Menu : RenderMenu
        {
            internal string Text { get; set; }

            internal override void RenderBody(DisplayRenderer dr)
            {
                dr.DrawString(Text, X, Y, new RawColor4(0, 1, 0, 1), 15);
            }

            internal override void RenderCursor(DisplayRenderer dr)
            {
                // The cursor image is drawn 20 px left of the selected item's text.
                dr.DrawImage(BitmapResource.CursorText, Direction.Right, X - 20, Y);
            }
        }
        //----------------------------------------------------------
        // 構築
        //----------------------------------------------------------
        internal GameEndScene()
        {
            BgmPlayer.Start(BgmResource.GameEnd);

            PlayerDataUpdata();

            //-- メニューの初期化
            menuList.List.Add(CreateResumeMenu());
            // The order of addition sets the cursor order: "return to menu" (y 100) first, then
            // "replay" (y 180).
            menuList.List.Add(CreateRestartMenu());
        }
        //----------------------------------------------------------
        // 構築アシスト
        //----------------------------------------------------------
        private void PlayerDataUpdata()
        {
            //---------武器の取得チェック------------
            foreach (var item in PlayerWeaponListData.Ary)
            {
                // Only unset flags are recomputed, so a weapon once marked obtained stays marked
                // even if its checker later reports false.
                if (!item.IsGetCheck)
                {
                    item.IsGetCheck = item.GetChecker.GetCheck;
                }
            }

            // Strict comparison: a score equal to the high score leaves it unchanged.
            if (PlayData.Instance.HighScore < PlayData.Instance.Score)
            {
                PlayData.Instance.HighScore = PlayData.Instance.Score;
            }
            //---------------------------------------
        }

        private Menu CreateResumeMenu()
        {
            return new Menu()
            {
                X = 70,
                Y = 100,
                Text = "メニューに戻る",
                SelectEvent = () => Display.Scene = new MenuScene()
            };
        }

        private Menu CreateRestartMenu()
        {
            return new Menu()
            {
                X = 70,
                Y = 180,
                Text = "もう一度ステージをプレイ",
                SelectEvent = () =>
                {
                    // The stage start time is re-initialised with the same stage and mode, and
                    // ActionPart is reset before the new ActionScene is built, so the replay
                    // starts from fresh state.
                    GameData.InitStageStartTime(PlayData.Instance.SelectStage, PlayData.Instance.StageMode);
                    ActionPart.Instance.Reset();

                    Display.Scene = new ActionScene();
                }
            };
        }

        //----------------------------------------------------------
        // 処理
        //----------------------------------------------------------
        internal override void OnEvent(KeyboardEvent e)
        {
            menuList.Updata(e);
        }

        internal override void OnRender(DisplayRenderer dr)
        {
            menuList.Render(dr);
            dr.DrawString("・ゲーム終了時のデータ", 150, 280, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawString(PlayerState.Instance.NowFloorText, 100, 310, new RawColor4(0, 1, 0, 1), 15);
            dr.DrawString(PlayData.Instance.ScoreText, 100, 340, new RawColor4(0, 1, 0, 1), 15);
        }
    }
}
