/*
 * Starts a stage in two steps: first a stage is picked, then a difficulty for it. The isModeSelect
 * flag decides which step receives input. Each stage has its own difficulty list, so the
 * right-hand column follows the stage under the cursor. Locked stages and modes show "???" and
 * refuse selection. Choosing an unlocked mode resets the stage start time and floor in GameData
 * and starts ActionScene. Cancel steps back one level, and from stage selection it returns to the
 * menu scene.
 */
using System.Collections.Generic;
using GirlsEden.State;
using GirlsEden.Input;
using GirlsEden.Resource;
using SharpDX.Mathematics.Interop;

namespace GirlsEden.GUI
{
	/// <summary>
	/// ステージ選択シーンです。
	/// </summary>
	internal sealed class StageSelectScene : Scene
	{
		/// <summary>
		/// 難易度を選択中かどうかを表す値です。
		/// </summary>
		private bool isModeSelect;

		/// <summary>
		/// ステージ選択メニューを束ねる物です。
		/// </summary>
		private RenderMenuList<StageMenu> stageMenuList = new RenderMenuList<StageMenu>(UseKeyButton.Up, UseKeyButton.Down);

		/// <summary>
		/// Holds one difficulty list per entry of StageListData.Ary. The lists are indexed by the
		/// stage enum cast to int, which is how StageMenu.StageListNumber finds its list.
		/// </summary>
		private RenderMenuList<ModeMenu>[] modeMenuList = new RenderMenuList<ModeMenu>[StageListData.Ary.Length];

		/// <summary>
		/// 新しいインスタンスを宣言します。
		/// </summary>
		internal StageSelectScene()
		{
			BgmPlayer.Start(BgmResource.Menu);

			// ステージ選択メニューを作成処理
			this.stageMenuList.List.Add(this.CreateStageMenu(StageList.Grassland, 50, 50));
			// Stage entries sit 30 apart from y 50. The back entry is added last and placed lower,
			// at y 350.
			this.stageMenuList.List.Add(this.CreateStageMenu(StageList.Darkness, 50, 80));
			this.stageMenuList.List.Add(this.CreateStageMenu(StageList.Fire, 50, 110));
			this.stageMenuList.List.Add(this.CreateStageMenu(StageList.Cave, 50, 140));
			this.stageMenuList.List.Add(this.CreateStageMenu(StageList.Mountain, 50, 170));
			this.stageMenuList.List.Add(this.CreateStageMenu(StageList.DemonCastle, 50, 200));
			this.stageMenuList.List.Add(this.CreateStageMenu(StageList.GirlsEden, 50, 230));
			this.stageMenuList.List.Add(this.CreateStageSelectBackMenu(50, 350));

			// 各ステージのモード選択メニューを作成
			for (int i = 0; i < modeMenuList.Length; i++)
			{
				StageListData stageData = StageListData.Ary[i];
				this.modeMenuList[i] = new RenderMenuList<ModeMenu>(UseKeyButton.Up, UseKeyButton.Down);

				// Endless-only stages get just the Endless and back entries. Other stages also get
				// Easy, Normal and Hard above them, at y 50, 80 and 110.
				if (!stageData.IsEndlessModeOnly)
				{
					this.modeMenuList[i].List.Add(this.CreateModeMenu(StageMode.Easy, stageData, false, 250, 50));
					this.modeMenuList[i].List.Add(this.CreateModeMenu(StageMode.Normal, stageData, false, 250, 80));
					this.modeMenuList[i].List.Add(this.CreateModeMenu(StageMode.Hard, stageData, false, 250, 110));
				}
				// Endless is placed at y 140 whether or not the three standard modes exist, so it
				// keeps the same position in every column.
				this.modeMenuList[i].List.Add(this.CreateModeMenu(StageMode.Endless, stageData, true, 250, 140));
				this.modeMenuList[i].List.Add(this.CreateModeSelectBackMenu(250, 350));
			}
		}

		/// <summary>
		/// ステージの難易度選択を行うメニューを作ります。
		/// </summary>
		/// <param name="mode">作成するメニューの難易度です。</param>
		/// <param name="x">X座標です。</param>
		/// <param name="y">Y座標です。</param>
		/// <returns>作成したメニューです。</returns>
		private ModeMenu CreateModeMenu(StageMode mode, StageListData data, bool isEndlessMode, float x, float y)
		{
			ModeMenu menu = new ModeMenu();
			// Standard modes unlock with PlayChecker.Check and Endless with
			// EndlessModePlayCondition. An unlocked entry shows its enum member name, such as
			// "Easy".
			if (!isEndlessMode) menu.Text = data.PlayChecker.Check ? mode.ToString() : "???";
			else menu.Text = data.PlayChecker.EndlessModePlayCondition ? mode.ToString() : "???";
			menu.StageMode = mode;
			menu.X = x;
			menu.Y = y;
			menu.SelectEvent = delegate
			{
				// The unlock test is repeated here so that a locked entry, shown as "???", does
				// nothing when chosen.
				bool playAllow = false;
				if (!isEndlessMode)
				{
					if (data.PlayChecker.Check) playAllow = true;
				}
				else
				{
					if (data.PlayChecker.EndlessModePlayCondition) playAllow = true;
				}

				if (playAllow)
				{
					// The stage comes from the stage list's cursor and the mode from that stage's
					// own list. Input only reaches the list of the highlighted stage, so that
					// list's selected item is this entry.
					StageMenu selectedStage = this.stageMenuList.SelectObject;
					ModeMenu selectedMode = this.modeMenuList[selectedStage.StageListNumber].SelectObject;
					GameData.InitStageStartTime(selectedStage.StageList, selectedMode.StageMode);
					// Both GameData resets run before ActionScene is constructed.
					GameData.InitFloor();
					this.Display.Scene = new ActionScene();
				}
			};
			return menu;
		}

		/// <summary>
		/// ステージの難易度選択シーンから戻るためのメニューを作ります。
		/// </summary>
		private ModeMenu CreateModeSelectBackMenu(float x, float y)
		{
			ModeMenu menu = new ModeMenu();
			menu.Text = "戻る";
			menu.X = x;
			menu.Y = y;
			// Only leaves difficulty selection; the stage cursor stays where it was.
			menu.SelectEvent = delegate { this.isModeSelect = false; };
			return menu;
		}

		/// <summary>
		/// ステージの選択を行うメニューを作ります。
		/// </summary>
		/// <param name="stage">作成するメニューのステージです。</param>
		/// <param name="x">X座標です。</param>
		/// <param name="y">Y座標です。</param>
		/// <returns>作成したメニューです。</returns>
		private StageMenu CreateStageMenu(StageList stage, float x, float y)
		{
			StageMenu menu = new StageMenu();
			StageListData data = StageListData.Ary[(int)stage];
			// The stage name stays hidden as "???" until PlayChecker.Check is true.
			menu.Text = data.PlayChecker.Check ? data.Name : "???";
			menu.StageList = stage;
			menu.X = x;
			menu.Y = y;
			menu.SelectTime = delegate
			{
				// Puts every stage's difficulty cursor back on its first entry. That entry is
				// Easy, or Endless for endless-only stages.
				foreach (RenderMenuList<ModeMenu> modeMenu in this.modeMenuList) modeMenu.SelectIndex = 0;
			};
			menu.SelectEvent = delegate
			{
				// A locked stage stays in stage selection, so its difficulty list is never
				// entered.
				if (data.PlayChecker.Check) this.isModeSelect = true;
			};
			return menu;
		}

		/// <summary>
		/// ステージの選択シーンから戻るためのメニューを作ります。
		/// </summary>
		private StageMenu CreateStageSelectBackMenu(float x, float y)
		{
			StageMenu menu = new StageMenu();
			// IsBackMenu tells OnRender not to draw a difficulty column for this entry. Its
			// StageList is left at the enum's default value.
			menu.IsBackMenu = true;
			menu.Text = "戻る";
			menu.X = x;
			menu.Y = y;
			menu.SelectTime = delegate
			{
				// Runs the same reset as the stage entries, so moving onto back also clears the
				// difficulty cursors.
				foreach (RenderMenuList<ModeMenu> modeMenu in this.modeMenuList) modeMenu.SelectIndex = 0;
			};
			menu.SelectEvent = delegate { this.Display.Scene = new MenuScene(); };
			return menu;
		}

		internal override void OnEvent(KeyboardEvent e)
		{
			if (e.GetUseKeyState(UseKeyButton.CancelAndSword) == UseKeyState.StartPress)
			{
				// Cancel steps back one level: out of the scene during stage selection, or from
				// difficulty selection back to stage selection.
				if (!this.isModeSelect) this.Display.Scene = new MenuScene();
				else this.isModeSelect = false;
			}
			else
			{
				// During difficulty selection the highlighted stage entry is never the back entry,
				// because only stage entries set isModeSelect. Indexing by its StageListNumber
				// therefore picks a real stage's list.
				if (!this.isModeSelect) this.stageMenuList.Updata(e);
				else this.modeMenuList[this.stageMenuList.SelectObject.StageListNumber].Updata(e);
			}
		}

		internal override void OnRender(DisplayRenderer dr)
		{
			dr.DrawString("・ステージ選択", 60, 10, new RawColor4(0f, 1f, 0f, 1f), 15);
			dr.DrawString("・難易度選択", 260, 10, new RawColor4(0f, 1f, 0f, 1f), 15);

			this.stageMenuList.Render(dr);
			// When the back entry is highlighted, no difficulty column is drawn. Otherwise the
			// highlighted stage's column is shown even before it is entered.
			if (!this.stageMenuList.SelectObject.IsBackMenu)
				this.modeMenuList[stageMenuList.SelectObject.StageListNumber].Render(dr);
		}

		/// <summary>
		/// 画面に表示する、ステージ選択メニュー項目を表します。
		/// </summary>
		private sealed class StageMenu : RenderMenu
		{
			/// <summary>
			/// このメニュー項目が対応するステージを取得または設定します。
			/// </summary>
			internal StageList StageList { get; set; }

			/// <summary>
			/// ステージを表す整数値を取得します。
			/// </summary>
			internal int StageListNumber { get { return (int)StageList; } }

			/// <summary>
			/// 戻るためのメニュー項目かどうかを取得または設定します。
			/// </summary>
			internal bool IsBackMenu { get; set; }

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

		/// <summary>
		/// 画面に表示する、難易度ステージ選択メニュー項目を表します。
		/// </summary>
		private sealed class ModeMenu : RenderMenu
		{
			/// <summary>
			/// このメニュー項目が対応するステージの難易度を取得または設定します。
			/// </summary>
			internal StageMode StageMode { get; set; }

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
