/*
 * Lists every save slot plus a back entry and calls GameData.Save for the chosen slot. After a
 * save, that slot's entry is removed and the cursor jumps to the back entry. Cancel or the back
 * entry returns to the menu scene.
 */
using GirlsEden.Input;
using GirlsEden.State;
using GirlsEden.Resource;
using SharpDX.Mathematics.Interop;

namespace GirlsEden.GUI
{
	/// <summary>
	/// プレイデータを保存するシーンクラスです。
	/// </summary>
	internal sealed class DataSaveScene : Scene
	{
		private RenderMenuList<Menu> menuList = new RenderMenuList<Menu>(UseKeyButton.Up, UseKeyButton.Down);

		/// <summary>
		/// 新しいインスタンスを宣言します。
		/// </summary>
		internal DataSaveScene()
		{
			for (int i = 0; i < GameData.Length; i++) menuList.List.Add(this.CreateDataMenu(i));
			menuList.List.Add(this.CreateBackMenu());
		}

		/// <summary>
		/// データの選択項目を作ります。
		/// </summary>
		private Menu CreateDataMenu(int id)
		{
			Menu menu = new Menu();
			// Unlike the load screen, every slot is labelled by its number whether or not it holds
			// data.
			menu.Text = "データ " + (id + 1);
			menu.DataNumber = id;
			menu.X = 100;
			// Slot 0 sits at y 100 and slot 1 at 160, 60 apart.
			menu.Y = 100 + id * 60;
			menu.SelectEvent = delegate
			{
				GameData.Save(menu.DataNumber);
				// Removing the entry means each slot can be saved once per visit to this scene.
				// The remaining items keep their coordinates, so a gap is left on screen.
				menuList.List.Remove(menu);
				// Count - 1 is the back entry because it was added last. For example, with three
				// slots, one removal leaves two slots and back, so the index becomes 2.
				menuList.SelectIndex = menuList.List.Count - 1;
			};
			return menu;
		}

		/// <summary>
		/// 戻るメニュー項目を作ります。
		/// </summary>
		private Menu CreateBackMenu()
		{
			return new Menu() { Text = "戻る", X = 150, Y = 300, SelectEvent = Back };
		}

		internal override void OnEvent(KeyboardEvent e)
		{
			// Cancel is handled before the list update and returns, so the press does not also
			// reach the menu list.
			if (e.GetUseKeyState(UseKeyButton.CancelAndSword) == UseKeyState.StartPress)
			{
				Back();
				return;
			}
			menuList.Updata(e);
		}

		/// <summary>
		/// 戻る処理です。
		/// </summary>
		private void Back()
		{
			this.Display.Scene = new MenuScene();
		}

		internal override void OnRender(DisplayRenderer dr)
		{
			dr.DrawString("保存するデータの選択", 120, 20, new RawColor4(0f, 1f, 0f, 1f), 15);
			menuList.Render(dr);
		}

		/// <summary>
		/// 画面に表示するメニュー項目を表します。
		/// </summary>
		private sealed class Menu : RenderMenu
		{
			/// <summary>
			/// このメニュー項目が対応するデータのセーブ番号を取得または設定します。
			/// </summary>
			internal int DataNumber { get; set; }

			/// <summary>
			/// このメニュー項目が表示する文字を取得または設定します。
			/// </summary>
			internal string Text { get; set; }

			/// <summary>
			/// このメニュー項目の描画処理を行います。
			/// </summary>
			internal override void RenderBody(DisplayRenderer dr)
			{
				dr.DrawString(this.Text, this.X, this.Y, new RawColor4(0f, 1f, 0f, 1f), 15);
			}

			/// <summary>
			/// このメニュー項目のカーソルの描画処理を行います。
			/// </summary>
			internal override void RenderCursor(DisplayRenderer dr)
			{
				dr.DrawImage(BitmapResource.CursorText, Direction.Right, X - 20, Y);
			}
		}
	}
}
