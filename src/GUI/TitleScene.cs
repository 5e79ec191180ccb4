/*
 * Title screen: draws the title image above a three-item vertical menu and plays the title music.
 * OnEvent passes keys to menuList, which moves the cursor with Up/Down and runs the selected
 * item's SelectEvent. Each item's handler replaces Display.Scene: new game (after resetting all
 * game data), load, or settings.
 */
using System.Collections.Generic;
using GirlsEden.Input;
using GirlsEden.Resource;
using GirlsEden.State;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.Mathematics.Interop;

namespace GirlsEden.GUI
{
    /// <summary>
    /// タイトルのシーン
    /// </summary>
    sealed class TitleScene : Scene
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
                // The cursor image sits 20 px left of the selected item's text.
                dr.DrawImage(BitmapResource.CursorText, Direction.Right, X - 20, Y);
            }
        } //class

        //----------------------------------------------------------
        // 構築
        //----------------------------------------------------------
        internal TitleScene()
        {
            BgmPlayer.Start(BgmResource.Title);
            //-- メニューの初期化
            menuList.List.Add(CreateNewGameMenu());
            // The order of addition is the cursor order; the items are spaced 50 px apart at x 170
            // (y 275, 325, 375).
            menuList.List.Add(CreateLoadGameMenu());
            menuList.List.Add(CreateConfigMenu());
        }

        /// <summary>
        /// 新ゲームメニューを作成
        /// </summary>
        /// <returns></returns>
        private Menu CreateNewGameMenu()
        {
            var menu = new Menu()
            {
                Text = "はじめから",
                X = 170,
                Y = 275
            };
            menu.SelectEvent += () =>
            {
                // Everything is reset before MenuScene is created, so the new game never sees data
                // from a previous session.
                GameData.AllReset(); //-- ゲームに必要なデータをすべて初期化
                Display.Scene = new MenuScene();
            };
            return menu;
        }

        /// <summary>
        /// データ読込メニューを作る
        /// </summary>
        /// <returns></returns>
        private Menu CreateLoadGameMenu()
        {
            var menu = new Menu()
            {
                Text = "つづきから",
                X = 170,
                Y = 325
            };
            menu.SelectEvent += () =>
            {
                Display.Scene = new DataLoadScene(); //-- データ読込シーンに入って、外部テキストからデータを取得する
            };
            return menu;
        }

        /// <summary>
        /// 設定メニューを作る
        /// </summary>
        /// <returns></returns>
        private Menu CreateConfigMenu()
        {
            var menu = new Menu()
            {
                Text = "せってい",
                X = 170,
                Y = 375
            };
            menu.SelectEvent += () =>
            {
                Display.Scene = new ConfigScene(); //-- 設定シーンに入る
            };
            return menu;
        }

        //----------------------------------------------------------
        // メソッド
        //----------------------------------------------------------
        internal override void OnEvent(KeyboardEvent e)
        {

            menuList.Updata(e);
        }

        internal override void OnRender(DisplayRenderer dr)
        {
            dr.DrawImage(BitmapResource.Title, Direction.Right, 70, 20);
            // The menu is drawn after the title image so it appears on top.
            menuList.Render(dr);
        }
    }
}
