/*
 * Builds the settings screen as four vertically placed menu entries. Each entry is wired to a
 * lambda that either cycles a setting or replaces the current scene. The display-size and BGM
 * entries read their current value through GetLastText on every render, so the label follows
 * whatever the select handler changed without any extra bookkeeping. OnEvent checks the cancel key
 * first and then passes the event to the menu list, which moves the cursor with Up/Down and fires
 * the chosen entry's SelectEvent.
 */
using SharpDX.Mathematics.Interop;
using GirlsEden.Input;
using GirlsEden.Resource;

namespace GirlsEden.GUI
{
	/// <summary>
	/// 設定シーンの情報を表す
	/// </summary>
	internal sealed class ConfigScene : Scene
	{
		/// <summary>
		/// メニューの情報を表す
		/// </summary>
		private sealed class Menu : RenderMenu
		{
			/// <summary>
			/// テキストを取得・設定する
			/// </summary>
			internal string Text { get; set; }

			/// <summary>
			/// ラスト表示のテキストを表すデリゲート
			/// </summary>
			internal System.Func<string> GetLastText { get; set; }

			/// <summary>
			/// 実態の描画処理
			/// </summary>
			/// <param name="dr">描画処理を行うレンダラー</param>
			internal override void RenderBody(DisplayRenderer dr)
			{
				string text = this.Text;
				// GetLastText is left null for the key-config and back entries, so they draw only
				// Text. The other entries append " : " and the value returned at this moment.
				if (this.GetLastText != null)
				{
					text += " : " + this.GetLastText();
				}
				dr.DrawString(text, this.X, this.Y, new RawColor4(0, 1, 0, 1));
			}

			/// <summary>
			/// カーソルの描画処理
			/// </summary>
			/// <param name="dr">描画処理を行うレンダラー</param>
			internal override void RenderCursor(DisplayRenderer dr)
			{
				// The cursor sprite sits 20 pixels left of the entry's X on the same Y, facing
				// right.
				dr.DrawImage(BitmapResource.CursorText, Direction.Right, this.X - 20, this.Y);
			}
		}

		/// <summary>
		/// メニューのリストを表す
		/// </summary>
		private RenderMenuList<Menu> menuList = new RenderMenuList<Menu>(UseKeyButton.Up, UseKeyButton.Down);

		/// <summary>
		/// インスタンスを初期化する
		/// </summary>
		internal ConfigScene()
		{
			this.BgmPlayer.Start(BgmResource.Title);

			this.menuList.List.Add(this.CreateDisplayChangeMenu());
			this.menuList.List.Add(this.CreateBgmChangeMenu());
			this.menuList.List.Add(this.CreateKeyConfigMenu());
			this.menuList.List.Add(this.CreateBackMenu());
		}

		/// <summary>
		/// 画面サイズ変更メニューを作成する
		/// </summary>
		/// <returns>作成した画面サイズ変更メニュー</returns>
		private Menu CreateDisplayChangeMenu()
		{
			Menu menu = new Menu();
			menu.Text = "画面サイズ";
			menu.X = 100;
			menu.Y = 100;
			// The lambda is evaluated at render time rather than stored once, so the label always
			// shows the current Display.SizePercent.
			menu.GetLastText = () => { return this.Display.SizePercent.GetString(); };
			// Each selection advances Small → Medium → Big → Small. Display's SizePercent setter
			// resizes the window client area as a side effect.
			menu.SelectEvent += () => { this.Display.SizePercent = this.Display.SizePercent.GetNext(); };
			return menu;
		}

		/// <summary>
		/// BGM音量変更メニューを作成する
		/// </summary>
		/// <returns>作成したBGM音量変更メニュー</returns>
		private Menu CreateBgmChangeMenu()
		{
			Menu menu = new Menu();
			menu.Text = "BGMの設定";
			menu.X = 100;
			menu.Y = 170;
			menu.GetLastText = () => { return this.BgmPlayer.Volume.GetString(); };
			// The volume cycles in its own GetNext order, and the label picks up the new value on
			// the next render through GetLastText.
			menu.SelectEvent += () => { this.BgmPlayer.Volume = this.BgmPlayer.Volume.GetNext(); };
			return menu;
		}

		/// <summary>
		/// キー設定メニューを作成する
		/// </summary>
		/// <returns>作成したキー設定メニュー</returns>
		private Menu CreateKeyConfigMenu()
		{
			Menu menu = new Menu();
			menu.Text = "キー設定";
			menu.X = 100;
			menu.Y = 250;
			// Assigning Scene goes through Display's setter, which attaches the new scene and
			// unloads all bitmaps.
			menu.SelectEvent += () => { this.Display.Scene = new KeyConfigScene(); };
			return menu;
		}

		/// <summary>
		/// 戻るメニューを作成する
		/// </summary>
		/// <returns>作成した戻るメニュー</returns>
		private Menu CreateBackMenu()
		{
			Menu menu = new Menu();
			menu.Text = "戻る";
			menu.X = 200;
			menu.Y = 340;
			menu.SelectEvent += () => { this.Display.Scene = new TitleScene(); };
			return menu;
		}

		/// <summary>
		/// イベントに反応する
		/// </summary>
		/// <param name="e">使用するイベント</param>
		internal override void OnEvent(KeyboardEvent e)
		{
			// The cancel key goes straight to the title scene. Execution continues, so this menu
			// list still receives the same event after the switch.
			if (e.GetUseKeyState(UseKeyButton.CancelAndSword) == UseKeyState.StartPress)
			{
				this.Display.Scene = new TitleScene();
			}

			this.menuList.Updata(e);
		}

		/// <summary>
		/// 描画処理に反応する
		/// </summary>
		/// <param name="dr">描画処理を行うレンダラー</param>
		internal override void OnRender(DisplayRenderer dr)
		{
			dr.DrawString("・設定", 195, 10, new RawColor4(0, 1, 0, 1));

			this.menuList.Render(dr);
		}
	}
}
