/*
 * Owns the one game window, its renderer and the active scene, and drives the frame loop.
 * DisplaySizePercentEx maps each size setting to a scale factor, the next setting and a short
 * label. The constructor creates the form before the renderer because the renderer is built on the
 * form's handle. Show hands the form to SharpDX's RenderLoop, which calls MainLoop every frame:
 * keyboard input is polled and sent to the scene only while this form is active, and then the
 * scene draws between Begin and End. Scene has to be assigned before Show, because MainLoop
 * dereferences it unconditionally.
 */
using SharpDX.Windows;
using WinForm = System.Windows.Forms;
using Drawing = System.Drawing;
using GirlsEden.Input;
using GirlsEden.Resource;

namespace GirlsEden.GUI
{
	/// <summary>
	/// 画像描画時の処理を実現する為の、画面の大きさを表す
	/// </summary>
	internal static class DisplaySizePercentEx
	{
		/// <summary>
		/// 画面サイズのパーセントから、その値を取得する
		/// </summary>
		/// <param name="ex">操作する画面サイズのパーセント</param>
		/// <returns>値を取得する</returns>
		internal static float GetPercentValue(this DisplaySizePercent ex)
		{
			switch (ex)
			{
				// These factors multiply DefaultWidth and DefaultHeight in the SizePercent setter.
				// For example, Medium makes each client dimension 1.5 times the default.
				case DisplaySizePercent.Small: return 1;
				case DisplaySizePercent.Medium: return 1.5F;
				case DisplaySizePercent.Big: return 2;
			}
			// Any value not handled by the cases above throws here; GetNext and GetString below do
			// the same.
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// 画面サイズのパーセントから、次に切り替える予定の画面サイズを取得する
		/// </summary>
		/// <param name="ex">操作する画面サイズのパーセント</param>
		/// <returns>次に切り替える予定の画面サイズ</returns>
		internal static DisplaySizePercent GetNext(this DisplaySizePercent ex)
		{
			switch (ex)
			{
				// This is the cycle the config menu walks through: Small → Medium → Big, then back
				// to Small.
				case DisplaySizePercent.Small: return DisplaySizePercent.Medium;
				case DisplaySizePercent.Medium: return DisplaySizePercent.Big;
				case DisplaySizePercent.Big: return DisplaySizePercent.Small;
			}
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// 画面サイズのパーセントから、文字列を取得する
		/// </summary>
		/// <param name="ex">操作する画面サイズのパーセント</param>
		/// <returns>文字列を取得する</returns>
		internal static string GetString(this DisplaySizePercent ex)
		{
			switch (ex)
			{
				case DisplaySizePercent.Small: return "小";
				case DisplaySizePercent.Medium: return "中";
				case DisplaySizePercent.Big: return "大";
			}
			throw new System.NotImplementedException();
		}
	}

	/// <summary>
	/// 画像描画時の処理を実現する為の表示処理を表す
	/// </summary>
	internal sealed class Display
	{
		/// <summary>
		/// インスタンスを取得する
		/// </summary>
		internal static Display Instance { get; } = new Display();

		/// <summary>
		/// ゲーム上の横の幅を取得する
		/// </summary>
		internal static int DefaultWidth { get { return Program.DefaultWidth; } }

		/// <summary>
		/// ゲーム上の縦の幅を取得する
		/// </summary>
		internal static int DefaultHeight { get { return Program.DefaultHeight; } }

		/// <summary>
		/// 処理に使用するウィンドウフォームを表す
		/// </summary>
		private WinForm.Form form;

		/// <summary>
		/// 描画処理を行うレンダラーを表す
		/// </summary>
		private DisplayRenderer renderer;

		/// <summary>
		/// 画面サイズのパーセント表す
		/// </summary>
		private DisplaySizePercent sizePercent;

		/// <summary>
		/// 処理を行うシーンを表す
		/// </summary>
		private Scene scene;

		/// <summary>
		/// 処理を行うシーンを取得・設定する
		/// </summary>
		internal Scene Scene
		{
			get { return this.scene; }
			set
			{
				// The scene gets its Display reference before it is stored, so its own handlers
				// can switch scenes or resize the window. ResourceClean then unloads every bitmap;
				// DrawImage reloads each one the next time it is drawn.
				value.Display = this;
				this.scene = value;
				this.ResourceClean();
			}
		}

		/// <summary>
		/// 画面サイズのパーセントを取得・設定する
		/// </summary>
		internal DisplaySizePercent SizePercent
		{
			get { return this.sizePercent; }
			set
			{
				// The int cast truncates, so a 1.5 factor applied to an odd default dimension
				// drops the half pixel. Only the form's client size changes here; the render
				// target keeps the pixel size it was created with.
				int width = (int)(DefaultWidth * value.GetPercentValue());
				int height = (int)(DefaultHeight * value.GetPercentValue());
				this.form.ClientSize = new Drawing.Size(width, height);
				this.sizePercent = value;
			}
		}

		/// <summary>
		/// インスタンスを初期化する
		/// </summary>
		private Display()
		{
			this.form = this.CreateForm();
			this.renderer = new DisplayRenderer(this.form.Handle);
		}

		/// <summary>
		/// フォームを作成する
		/// </summary>
		/// <returns>作成したフォーム</returns>
		private WinForm.Form CreateForm()
		{
			// The fixed single border and the disabled maximize box leave SizePercent as the only
			// way to resize. The client size starts at the defaults, which matches the Small
			// factor of 1. The icon is taken from the program's own assembly file.
			return new WinForm.Form()
			{
				Text = Program.Name,
				Icon = Drawing.Icon.ExtractAssociatedIcon(typeof(Program).Assembly.Location),
				MaximizeBox = false,
				FormBorderStyle = WinForm.FormBorderStyle.FixedSingle,
				ClientSize = new Drawing.Size(DefaultWidth, DefaultHeight),
			};
		}

		/// <summary>
		/// 表示処理を開始する
		/// </summary>
		internal void Show()
		{
			RenderLoop.Run(this.form, this.MainLoop);
		}

		/// <summary>
		/// 表示処理を行うメインループ
		/// </summary>
		private void MainLoop()
		{
			// Input reaches the scene only while the game window has focus, so key presses made in
			// other windows are ignored. Rendering continues either way.
			if (WinForm.Form.ActiveForm == this.form)
			{
				KeyboardEvent key = KeyboardEvent.Instance;
				key.Updata();
				this.scene.OnEvent(key);
			}

			this.renderer.Begin();

			this.scene.OnRender(this.renderer);

			this.renderer.End();
		}

		/// <summary>
		/// リソース（画像）をリリースし、メモリを解放する
		/// </summary>
		private void ResourceClean()
		{
			// Every entry in BitmapResourceData.Ary is unloaded, whether or not it was loaded. A
			// forced collection then reclaims the released memory at once.
			foreach (BitmapResourceData data in BitmapResourceData.Ary)
			{
				data.Unload();
			}

			System.GC.Collect();
		}
	}
}
