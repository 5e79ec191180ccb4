/*
 * Lets the player choose the equipped weapon from a grid of icons and shows details of the icon
 * under the cursor. Icon entries and a text back entry share one list typed as the base
 * RenderMenu. Selecting an obtained weapon writes it to PlayerState. Locked weapons show a
 * placeholder icon and ignore selection. Cancel or the back entry returns to the menu scene.
 */
using GirlsEden.Input;
using GirlsEden.State;
using GirlsEden.Resource;
using SharpDX.Mathematics.Interop;

namespace GirlsEden.GUI
{
	/// <summary>
	/// プレイヤーの装備を変更するためのシーンクラスです。
	/// </summary>
	internal sealed class PlayerEquipChangeScene : Scene
	{
		/// <summary>
		/// Left and Right move the cursor. The base element type lets IconMenu and TextMenu sit in
		/// the same list.
		/// </summary>
		private RenderMenuList<RenderMenu> menuList = new RenderMenuList<RenderMenu>(UseKeyButton.Left, UseKeyButton.Right);

		/// <summary>
		/// 新しいインスタンスを宣言します。
		/// </summary>
		internal PlayerEquipChangeScene()
		{
			BgmPlayer.Start(BgmResource.Menu);
			// Ten weapons fill two rows of five at y 250 and y 300, with x running from 50 to 250
			// in steps of 50. The list index runs across the first row and then the second.
			this.menuList.List.Add(this.CreateChangeMenu(PlayerWeaponList.Sword, BitmapResource.WeaponIcon0, 50, 250));
			this.menuList.List.Add(this.CreateChangeMenu(PlayerWeaponList.SwordPlus, BitmapResource.WeaponIcon1, 100, 250));
			this.menuList.List.Add(this.CreateChangeMenu(PlayerWeaponList.HolySword, BitmapResource.WeaponIcon2, 150, 250));
			this.menuList.List.Add(this.CreateChangeMenu(PlayerWeaponList.DragonSlayer, BitmapResource.WeaponIcon3, 200, 250));
			this.menuList.List.Add(this.CreateChangeMenu(PlayerWeaponList.BarrierSword, BitmapResource.WeaponIcon4, 250, 250));
			this.menuList.List.Add(this.CreateChangeMenu(PlayerWeaponList.Hammer, BitmapResource.WeaponIcon5, 50, 300));
			this.menuList.List.Add(this.CreateChangeMenu(PlayerWeaponList.MegatonHammer, BitmapResource.WeaponIcon6, 100, 300));
			this.menuList.List.Add(this.CreateChangeMenu(PlayerWeaponList.SpinCutter, BitmapResource.WeaponIcon7, 150, 300));
			this.menuList.List.Add(this.CreateChangeMenu(PlayerWeaponList.SpinCutterPlus, BitmapResource.WeaponIcon8, 200, 300));
			this.menuList.List.Add(this.CreateChangeMenu(PlayerWeaponList.LongSword, BitmapResource.WeaponIcon9, 250, 300));
			// The back entry is added last, after all ten icons.
			this.menuList.List.Add(this.CreateBackMenu());
		}

		/// <summary>
		/// 装備変更のメニューを作ります。
		/// </summary>
		/// <param name="weapon">変更する武器の種類です。</param>
		/// <param name="icon">メニューのアイコン画像です。</param>
		/// <param name="x">メニューのX座標です。</param>
		/// <param name="y">メニューのY座標です。</param>
		/// <returns>作成したメニューです。</returns>
		private IconMenu CreateChangeMenu(PlayerWeaponList weapon, BitmapResource icon, float x, float y)
		{
			IconMenu menu = new IconMenu();
			// Whether the weapon has been obtained is read once here. The icon and selectability
			// then stay fixed until the scene is constructed again.
			menu.IsGetWeapon = PlayerWeaponListData.Ary[(int)weapon].IsGetCheck;
			menu.Weapon = weapon;
			menu.Icon = icon;
			menu.X = x;
			menu.Y = y;
			menu.SelectEvent = delegate
			{
				// Selecting a locked weapon does nothing; both the equipped weapon and the scene
				// stay unchanged.
				if (menu.IsGetWeapon) PlayerState.Instance.EquipWeapon = menu.Weapon;
			};
			return menu;
		}

		private TextMenu CreateBackMenu()
		{
			return new TextMenu()
			{
				Text = "戻る",
				X = 220,
				Y = 400,
				SelectEvent = delegate { this.Display.Scene = new MenuScene(); }
			};
		}

		internal override void OnEvent(KeyboardEvent e)
		{
			// Cancel returns to the menu scene and skips the list update for this event.
			if (e.GetUseKeyState(UseKeyButton.CancelAndSword) == UseKeyState.StartPress)
			{
				this.Display.Scene = new MenuScene();
				return;
			}
			this.menuList.Updata(e);
		}

		internal override void OnRender(DisplayRenderer dr)
		{
			PlayerState playerState = PlayerState.Instance;
			// The lookup indexes the weapon table with the enum cast to int, as the menu scene
			// does.
			string equipWeaponName = PlayerWeaponListData.Ary[(int)playerState.EquipWeapon].Name;
			dr.DrawString("・" + equipWeaponName + " を装備中", 40, 20, new RawColor4(0f, 1f, 0f, 1f), 15);
			this.RenderWeaponData(dr);

			this.menuList.Render(dr);
		}

		/// <summary>
		/// 選択中の武器情報を表示します。
		/// </summary>
		private void RenderWeaponData(DisplayRenderer dr)
		{
			// 選択中の武器情報表示
			IconMenu selected = this.menuList.SelectObject as IconMenu;
			// The as-cast yields null when the back entry is selected, so the weapon panel is
			// hidden then.
			if (selected != null)
			{
				// Details come straight from the weapon table without checking IsGetWeapon. Locked
				// weapons therefore also show their name, performance and unlock condition.
				PlayerWeaponListData weaponData = PlayerWeaponListData.Ary[(int)selected.Weapon];
				dr.DrawString("・選択中の武器データ", 40, 100, new RawColor4(0f, 1f, 0f, 1f), 15);
				dr.DrawString("名前 " + weaponData.Name, 20, 130, new RawColor4(0f, 1f, 0f, 1f), 15);
				dr.DrawString("性能 " + weaponData.Performance, 20, 160, new RawColor4(0f, 1f, 0f, 1f), 15);
				dr.DrawString("条件 " + weaponData.GetConditionText, 20, 190, new RawColor4(0f, 1f, 0f, 1f), 15);
			}
		}

		/// <summary>
		/// 武器を選ぶための画像アイコンメニューです。
		/// </summary>
		private sealed class IconMenu : RenderMenu
		{
			/// <summary>
			/// このメニュー項目が対応している武器を取得または設定します。
			/// </summary>
			internal PlayerWeaponList Weapon { get; set; }

			/// <summary>
			/// メニュー項目のアイコン画像を取得または設定します。
			/// </summary>
			internal BitmapResource Icon { get; set; }

			/// <summary>
			/// 武器を手に入れているかを取得または設定します。
			/// </summary>
			internal bool IsGetWeapon { get; set; }

			internal override void RenderBody(DisplayRenderer dr)
			{
				// A locked weapon shows BitmapResource.WeaponIconNot in place of its own icon.
				BitmapResource icon = this.IsGetWeapon ? this.Icon : BitmapResource.WeaponIconNot;
				dr.DrawImage(icon, Direction.Right, this.X, this.Y);
			}

			internal override void RenderCursor(DisplayRenderer dr)
			{
				// The icon cursor is drawn at the icon's own position, over it, unlike the text
				// cursor, which is drawn 20 to the left of the text.
				dr.DrawImage(BitmapResource.CursorIcon, Direction.Right, this.X, this.Y);
			}
		}

		/// <summary>
		/// 画面に表示するメニュー項目を表します。
		/// </summary>
		private sealed class TextMenu : RenderMenu
		{
			/// <summary>
			/// このメニュー項目が表示する文字を取得または設定します。
			/// </summary>
			internal string Text { get; set; }

			internal override void RenderBody(DisplayRenderer dr)
			{
				dr.DrawString(this.Text, this.X, this.Y, new RawColor4(0f, 1f, 0f, 1f), 15);
			}

			internal override void RenderCursor(DisplayRenderer dr)
			{
				dr.DrawImage(BitmapResource.CursorText, Direction.Right, X - 20, Y);
			}
		}
	}
}
