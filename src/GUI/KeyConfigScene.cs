/*
 * Key rebinding screen driven by a four-state machine held in flag. Selecting a key entry stores
 * it in targetMenu and sets flag to Start; from then on, input bypasses the menu list. Start waits
 * until no key is held, so the key that confirmed the selection is not captured as the new
 * binding. Changing takes the first pressed key from GetPressKey and writes it into that button's
 * UseKeyButtonAttribute.NowKey. End waits for another release before returning to NotTime, so the
 * binding press does not also drive the menu. Each label shows the bound key, read at render time.
 */
using SharpDX.Mathematics.Interop;
using GirlsEden.Input;
using GirlsEden.Resource;

namespace GirlsEden.GUI
{
	/// <summary>
	/// キー設定シーンの情報を表す
	/// </summary>
	internal sealed class KeyConfigScene : Scene
	{
		/// <summary>
		/// キー設定処理のフラグを表す
		/// </summary>
		private enum ConfigFlag
		{
			/// <summary>
			/// 通常状態（待機）
			/// </summary>
			NotTime,

			/// <summary>
			/// キー設定状態の開始
			/// </summary>
			Start,

			/// <summary>
			/// キー設定状態
			/// </summary>
			Changing,

			/// <summary>
			/// キー設定状態の終了
			/// </summary>
			End,
		}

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
			/// 設定する対象のメニューを取得・設定する
			/// </summary>
			internal UseKeyButton? Target { get; set; }

			/// <summary>
			/// 実態の描画処理
			/// </summary>
			/// <param name="dr">描画処理を行うレンダラー</param>
			internal override void RenderBody(DisplayRenderer dr)
			{
				string text = this.Text;
				// Target is null only for the back entry. Key entries append the currently bound
				// key, looked up by the button's integer value.
				if (this.Target != null)
				{
					text += " : " + UseKeyButtonAttribute.Ary[(int)this.Target.Value].NowKey.ToString();
				}
				dr.DrawString(text, this.X, this.Y, new RawColor4(0, 1, 0, 1));
			}

			/// <summary>
			/// カーソルの描画処理
			/// </summary>
			/// <param name="dr">描画処理を行うレンダラー</param>
			internal override void RenderCursor(DisplayRenderer dr)
			{
				// Same cursor placement as the settings menu: 20 pixels left of the label, facing
				// right.
				dr.DrawImage(BitmapResource.CursorText, Direction.Right, this.X - 20, this.Y);
			}
		}

		/// <summary>
		/// キー設定処理のフラグを表す
		/// </summary>
		private ConfigFlag flag;

		/// <summary>
		/// 設定する対象のメニューを表す
		/// </summary>
		private Menu targetMenu;

		/// <summary>
		/// メニューのリストを表す
		/// </summary>
		private RenderMenuList<Menu> menuList = new RenderMenuList<Menu>(UseKeyButton.Up, UseKeyButton.Down);

		/// <summary>
		/// インスタンスを初期化する
		/// </summary>
		internal KeyConfigScene()
		{
			this.BgmPlayer.Start(BgmResource.Title);

			this.menuList.List.Add(this.CreateUpKeyMenu());
			this.menuList.List.Add(this.CreateDownKeyMenu());
			this.menuList.List.Add(this.CreateLeftKeyMenu());
			this.menuList.List.Add(this.CreateRightKeyMenu());
			this.menuList.List.Add(this.CreateOkayKeyMenu());
			this.menuList.List.Add(this.CreateCancelKeyMenu());
			this.menuList.List.Add(this.CreateShotKeyMenu());
			this.menuList.List.Add(this.CreatePauseKeyMenu());
			this.menuList.List.Add(this.CreateBackMenu());
		}

		/// <summary>
		/// 上キーメニューを作成する
		/// </summary>
		/// <returns>作成した上キーメニュー</returns>
		private Menu CreateUpKeyMenu()
		{
			Menu menu = new Menu();
			menu.Text = "上キー";
			menu.Target = UseKeyButton.Up;
			menu.X = 50;
			menu.Y = 70;
			// The lambda captures this local menu, so the handler passes its own entry. It is
			// assigned with = rather than +=, which replaces any earlier handler.
			menu.SelectEvent = () => { this.MenuSelectEvent(menu); };
			return menu;
		}

		/// <summary>
		/// 下キーメニューを作成する
		/// </summary>
		/// <returns>作成した下キーメニュー</returns>
		private Menu CreateDownKeyMenu()
		{
			Menu menu = new Menu();
			menu.Text = "下キー";
			menu.Target = UseKeyButton.Down;
			menu.X = 50;
			menu.Y = 100;
			menu.SelectEvent = () => { this.MenuSelectEvent(menu); };
			return menu;
		}

		/// <summary>
		/// 左キーメニューを作成する
		/// </summary>
		/// <returns>作成した左キーメニュー</returns>
		private Menu CreateLeftKeyMenu()
		{
			Menu menu = new Menu();
			menu.Text = "左キー";
			menu.Target = UseKeyButton.Left;
			menu.X = 50;
			menu.Y = 130;
			menu.SelectEvent = () => { this.MenuSelectEvent(menu); };
			return menu;
		}

		/// <summary>
		/// 右キーメニューを作成する
		/// </summary>
		/// <returns>作成した右キーメニュー</returns>
		private Menu CreateRightKeyMenu()
		{
			Menu menu = new Menu();
			menu.Text = "右キー";
			menu.Target = UseKeyButton.Right;
			menu.X = 50;
			menu.Y = 160;
			menu.SelectEvent = () => { this.MenuSelectEvent(menu); };
			return menu;
		}

		/// <summary>
		/// 決定キーメニューを作成する
		/// </summary>
		/// <returns>作成した決定キーメニュー</returns>
		private Menu CreateOkayKeyMenu()
		{
			Menu menu = new Menu();
			// The leading full-width spaces pad this label to seven characters, matching
			// "キャンセルキー", so these labels line up at their right end; the shot and pause labels are
			// padded the same way.
			menu.Text = "　　　決定キー";
			menu.Target = UseKeyButton.OkayAndJump;
			menu.X = 50;
			menu.Y = 210;
			menu.SelectEvent = () => { this.MenuSelectEvent(menu); };
			return menu;
		}

		/// <summary>
		/// キャンセルキーメニューを作成する
		/// </summary>
		/// <returns>作成したキャンセルキーメニュー</returns>
		private Menu CreateCancelKeyMenu()
		{
			Menu menu = new Menu();
			menu.Text = "キャンセルキー";
			menu.Target = UseKeyButton.CancelAndSword;
			menu.X = 50;
			menu.Y = 240;
			menu.SelectEvent = () => { this.MenuSelectEvent(menu); };
			return menu;
		}

		/// <summary>
		/// ショットキーメニューを作成する
		/// </summary>
		/// <returns>作成したショットキーメニュー</returns>
		private Menu CreateShotKeyMenu()
		{
			Menu menu = new Menu();
			menu.Text = "　ショットキー";
			menu.Target = UseKeyButton.Shot;
			menu.X = 50;
			menu.Y = 270;
			menu.SelectEvent = () => { this.MenuSelectEvent(menu); };
			return menu;
		}

		/// <summary>
		/// 一時停止キーメニューを作成する
		/// </summary>
		/// <returns>作成した一時停止キーメニュー</returns>
		private Menu CreatePauseKeyMenu()
		{
			Menu menu = new Menu();
			menu.Text = "　一時停止キー";
			menu.Target = UseKeyButton.Pause;
			menu.X = 50;
			menu.Y = 300;
			menu.SelectEvent = () => { this.MenuSelectEvent(menu); };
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
			menu.X = 150;
			menu.Y = 400;
			// Back returns to the settings scene, whereas cancel in the NotTime state jumps to the
			// title scene.
			menu.SelectEvent = () => { this.Display.Scene = new ConfigScene(); };
			return menu;
		}

		/// <summary>
		/// イベントに反応する
		/// </summary>
		/// <param name="e">使用するイベント</param>
		internal override void OnEvent(KeyboardEvent e)
		{
			// The state decides who sees input: only NotTime lets the menu list and the cancel key
			// act.
			switch (this.flag)
			{
				case ConfigFlag.NotTime: OnEventNotTime(e); break;
				case ConfigFlag.Start: OnEventStart(e); break;
				case ConfigFlag.Changing: OnEventChanging(e); break;
				case ConfigFlag.End: OnEventEnd(e); break;
				default: throw new System.NotImplementedException();
			}
		}

		/// <summary>
		/// 通常状態（待機）
		/// </summary>
		/// <param name="e">使用するイベント</param>
		private void OnEventNotTime(KeyboardEvent e)
		{
			// Cancel is honoured only here. In the other states the cancel key is just a candidate
			// binding like any other key.
			if (e.GetUseKeyState(UseKeyButton.CancelAndSword) == UseKeyState.StartPress)
			{
				this.Display.Scene = new TitleScene();
			}

			this.menuList.Updata(e);
		}

		/// <summary>
		/// キー設定開始タイミング
		/// </summary>
		/// <param name="e">使用するイベント</param>
		private void OnEventStart(KeyboardEvent e)
		{
			// Advances only on a frame where IsKeyPress reports false, so a key held since the
			// selection is never read as the new binding.
			if (e.IsKeyPress() == false)
			{
				flag = ConfigFlag.Changing;
			}
		}

		/// <summary>
		/// キー設定変更タイミング
		/// </summary>
		/// <param name="e">使用するイベント</param>
		private void OnEventChanging(KeyboardEvent e)
		{
			if (e.IsKeyPress() == true)
			{
				// targetMenu is set by MenuSelectEvent before flag leaves NotTime, and only key
				// entries call it, so Target always has a value here.
				UseKeyButtonAttribute attr = UseKeyButtonAttribute.Ary[(int)this.targetMenu.Target.Value];
				// The key is stored without comparing it to other buttons' bindings, so two
				// buttons can end up sharing a key.
				attr.NowKey = e.GetPressKey();
				this.flag = ConfigFlag.End;
			}
		}

		/// <summary>
		/// キー設定終了タイミング
		/// </summary>
		/// <param name="e">使用するイベント</param>
		private void OnEventEnd(KeyboardEvent e)
		{
			// Holding the new key keeps the scene in End; it returns to normal menu handling only
			// after release.
			if (e.IsKeyPress() == false)
			{
				this.flag = ConfigFlag.NotTime;
			}
		}

		/// <summary>
		/// メニューの選択イベントに反応する
		/// </summary>
		/// <param name="menu">操作する対象のメニュー</param>
		private void MenuSelectEvent(Menu menu)
		{
			this.targetMenu = menu;
			this.flag = ConfigFlag.Start;
		}

		/// <summary>
		/// 描画処理に反応する
		/// </summary>
		/// <param name="dr">描画処理を行うレンダラー</param>
		internal override void OnRender(DisplayRenderer dr)
		{
			// Any state other than NotTime swaps the heading for the "press a key" prompt, so the
			// prompt stays visible through Start, Changing and End.
			switch (this.flag)
			{
				case ConfigFlag.NotTime:
				{
					dr.DrawString("・キー設定", 150, 10, new RawColor4(0, 1, 0, 1));
					break;
				}
				default:
				{
					dr.DrawString("・キーを押すと変更", 150, 10, new RawColor4(0, 1, 0, 1));
					break;
				}
			}

			this.menuList.Render(dr);
		}
	}
}
