/*
 * Pause screen offering to resume, restart the current stage, or go to the game end scene. Each
 * entry replaces the scene. Restart first resets the stage start time and the action part, then
 * starts a fresh ActionScene.
 */
using System.Collections.Generic;
using GirlsEden.Input;
using GirlsEden.State;
using GirlsEden.Resource;
using SharpDX.Mathematics.Interop;

namespace GirlsEden.GUI
{
	/// <summary>
	/// 一時停止中のメニューシーンクラスです。
	/// </summary>
	internal sealed class PauseMenuScene : Scene
	{
		private RenderMenuList<Menu> menuList = new RenderMenuList<Menu>(UseKeyButton.Up, UseKeyButton.Down);

		/// <summary>
		/// 新しいインスタンスを宣言します。
		/// </summary>
		internal PauseMenuScene()
		{
			this.menuList.List.Add(CreateResumeMenu());
			this.menuList.List.Add(CreateRestartMenu());
			this.menuList.List.Add(CreateGameEndMenu());
		}

		private Menu CreateResumeMenu()
		{
			// Resume creates a new ActionScene without resetting ActionPart or the stage start
			// time.
			return new Menu()
			{
				X = 100,
				Y = 100,
				Text = "ゲームを続行する",
				SelectEvent = delegate { this.Display.Scene = new ActionScene(); }
			};
		}

		private Menu CreateRestartMenu()
		{
			return new Menu()
			{
				X = 100,
				Y = 180,
				Text = "ステージの最初からやり直す",
				SelectEvent = delegate
				{
					// Stage and mode are taken from PlayData, so the restart uses the same stage
					// and difficulty as the paused run.
					GameData.InitStageStartTime(PlayData.Instance.SelectStage, PlayData.Instance.StageMode);
					// The reset runs before the new ActionScene is constructed.
					ActionPart.Instance.Reset();
					this.Display.Scene = new ActionScene();
				}
			};
		}

		private Menu CreateGameEndMenu()
		{
			return new Menu()
			{
				X = 100,
				Y = 260,
				Text = "ゲーム終了",
				SelectEvent = delegate { this.Display.Scene = new GameEndScene(); }
			};
		}

		internal override void OnEvent(KeyboardEvent e)
		{
			// Every key event goes to the menu list; unlike the load and save screens, there is no
			// cancel shortcut.
			this.menuList.Updata(e);
		}

		internal override void OnRender(DisplayRenderer dr)
		{
			dr.DrawString("・一時停止中", 120, 10, new RawColor4(0f, 1f, 0f, 1f), 15);
			this.menuList.Render(dr);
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
