/*
 * Hub scene that the load, save, equipment and stage selection screens return to. It starts the
 * menu BGM and offers three entries, each of which replaces the scene with equipment change, stage
 * selection or saving. It also draws the equipped weapon and play statistics beside the list.
 */
using System.Collections.Generic;
using GirlsEden.Input;
using GirlsEden.State;
using GirlsEden.Resource;
using SharpDX.Mathematics.Interop;

namespace GirlsEden.GUI
{
	/// <summary>
	/// メニューシーンのクラスです。
	/// </summary>
	internal sealed class MenuScene : Scene
	{
		/// <summary>
		/// Items are added in display order from top to bottom, so Up and Down step through them in
		/// that order.
		/// </summary>
		private RenderMenuList<Menu> menuList = new RenderMenuList<Menu>(UseKeyButton.Up, UseKeyButton.Down);

		/// <summary>
		/// 新しいインスタンスを宣言します。
		/// </summary>
		internal MenuScene()
		{
			// Every return to this scene constructs a new instance, so this call runs again on
			// each return.
			BgmPlayer.Start(BgmResource.Menu);
			this.menuList.List.Add(this.CreatePlayerEquipSelectMenu());
			this.menuList.List.Add(this.CreateStageSelectMenu());
			this.menuList.List.Add(this.CreateSaveMenu());
		}

		/// <summary>
		/// プレイヤー装備選択メニーを作ります。
		/// </summary>
		private Menu CreatePlayerEquipSelectMenu()
		{
			return new Menu()
			{
				X = 300,
				Y = 50,
				Text = "装備変更",
				SelectEvent = delegate { this.Display.Scene = new PlayerEquipChangeScene(); }
			};
		}

		/// <summary>
		/// ステージ選択メニュ-を作ります。
		/// </summary>
		private Menu CreateStageSelectMenu()
		{
			return new Menu()
			{
				X = 300,
				Y = 100,
				Text = "ステージ選択",
				SelectEvent = delegate { this.Display.Scene = new StageSelectScene(); }
			};
		}

		/// <summary>
		/// セーブメニューを作ります。
		/// </summary>
		private Menu CreateSaveMenu()
		{
			// Placed at y 300, which leaves a gap below the other two entries at y 50 and 100.
			return new Menu()
			{
				X = 300,
				Y = 300,
				Text = "セーブ",
				SelectEvent = delegate { this.Display.Scene = new DataSaveScene(); }
			};
		}

		internal override void OnEvent(KeyboardEvent e)
		{
			// Only the menu list handles input; this screen has no cancel shortcut.
			this.menuList.Updata(e);
		}

		internal override void OnRender(DisplayRenderer dr)
		{
			// Both panels read the shared PlayerState and PlayData instances every frame, so
			// changes made in other scenes show up here directly.
			this.RenderPlayerState(dr);
			this.RenderPlayData(dr);

			this.menuList.Render(dr);
		}

		/// <summary>
		/// プレイヤーのステータスを描画します。
		/// </summary>
		private void RenderPlayerState(DisplayRenderer dr)
		{
			PlayerState playerState = PlayerState.Instance;
			// The equipped weapon enum is cast to int to index PlayerWeaponListData.Ary, so the
			// enum's order must match the array's.
			string equipWeaponName = PlayerWeaponListData.Ary[(int)playerState.EquipWeapon].Name;
			dr.DrawString("・ステータス", 40, 10, new RawColor4(0f, 1f, 0f, 1f), 15);
			dr.DrawString("装備 " + equipWeaponName, 20, 40, new RawColor4(0f, 1f, 0f, 1f), 15);
		}

		/// <summary>
		/// プレイデータを描画します。
		/// </summary>
		private void RenderPlayData(DisplayRenderer dr)
		{
			PlayData playData = PlayData.Instance;
			dr.DrawString("・プレイデータ", 40, 100, new RawColor4(0f, 1f, 0f, 1f), 15);
			// The three statistic lines are spaced 30 apart, starting at y 130.
			dr.DrawString(playData.HighScoreText, 20, 130, new RawColor4(0f, 1f, 0f, 1f), 15);
			dr.DrawString(playData.EnemyDefeatCountText, 20, 160, new RawColor4(0f, 1f, 0f, 1f), 15);
			dr.DrawString(playData.PlayCountText, 20, 190, new RawColor4(0f, 1f, 0f, 1f), 15);
		}

		/// <summary>
		/// 画面に表示するメニュー項目を表します。
		/// </summary>
		private sealed class Menu : RenderMenu
		{
			/// <summary>
			/// このメニュー項目が表示する文字を取得または設定します。
			/// </summary>
			internal string Text { get; set; }

			internal Menu() { }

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
