/*
 * Wraps Direct2D and DirectWrite for all game drawing: one window render target sized to the
 * default game size, one shared solid brush and one reusable glyph run. Every draw call adds
 * RenderOffset to its coordinates. Begin clears the target to all-zero (transparent black) and
 * resets the offset, so an offset set by a scene lasts for one frame only. DrawString and
 * FillRectangle install an identity transform before drawing. The image methods install their own
 * flip-and-translate transform and restore identity afterwards. Because the brush and glyph run
 * are shared, each call writes its colour, size and glyphs just before drawing.
 */
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using SharpDX.Mathematics.Interop;
using GirlsEden.Resource;
using IO = System.IO;

namespace GirlsEden.GUI
{
	/// <summary>
	/// 画像描画時の処理を実現する為の方向を表す
	/// </summary>
	internal static class DirectionEx
	{
		/// <summary>
		/// 方向から値を取り出す
		/// </summary>
		/// <param name="ex">操作する方向</param>
		/// <returns>方向から取り出した値</returns>
		internal static float GetValue(this Direction ex)
		{
			// This value becomes the X scale of the image transform: Right leaves the bitmap as
			// is, and Left mirrors it horizontally.
			switch (ex)
			{
				case Direction.Left: return -1;
				case Direction.Right: return +1;
			}
			throw new System.NotImplementedException();
		}
	}

	/// <summary>
	/// 描画処理を行うレンダラーを表す
	/// </summary>
	internal sealed class DisplayRenderer
	{
		/// <summary>
		/// Direct2Dで使用するファクトリを取得する
		/// </summary>
		internal SharpDX.Direct2D1.Factory Dx2DFactory { get; private set; }

		/// <summary>
		/// ターゲットになるレンダーターゲットを取得する
		/// </summary>
		internal SharpDX.Direct2D1.WindowRenderTarget RenderTarget { get; private set; }

		/// <summary>
		/// ブラシを取得する（共有）
		/// </summary>
		internal SharpDX.Direct2D1.SolidColorBrush Brush { get; private set; }

		/// <summary>
		/// DirectWriteで使用するファクトリを取得する
		/// </summary>
		internal SharpDX.DirectWrite.Factory DxWriteFactory { get; private set; }

		/// <summary>
		/// フォント描画に使用するグリフランを取得する
		/// </summary>
		internal SharpDX.DirectWrite.GlyphRun GryphRun { get; private set; }

		/// <summary>
		/// 描画のオフセットを取得・設定する
		/// </summary>
		internal RawVector2 RenderOffset { get; set; }

		/// <summary>
		/// インスタンスを初期化する
		/// </summary>
		/// <param name="hwnd">リソースの作成に使用するハンドルを取得する</param>
		internal DisplayRenderer(System.IntPtr hwnd)
		{
			this.InitDx2D(hwnd);
			this.InitDxWrite();
		}

		/// <summary>
		/// Dx2Dの初期化処理を行う
		/// </summary>
		/// <param name="hwnd">リソースの作成に使用するハンドルを取得する</param>
		private void InitDx2D(System.IntPtr hwnd)
		{
			this.Dx2DFactory = new SharpDX.Direct2D1.Factory();

			// The pixel size is fixed at the default game size, independent of the window's
			// current client size set through SizePercent.
			this.RenderTarget = new WindowRenderTarget(this.Dx2DFactory,
			new SharpDX.Direct2D1.RenderTargetProperties(),
			new SharpDX.Direct2D1.HwndRenderTargetProperties()
			{
				Hwnd = hwnd,
				PixelSize = new SharpDX.Size2(Program.DefaultWidth, Program.DefaultHeight),
			});
			// Aliased modes keep sprite and glyph edges hard, with no smoothing.
			this.RenderTarget.AntialiasMode = SharpDX.Direct2D1.AntialiasMode.Aliased;
			this.RenderTarget.TextAntialiasMode = SharpDX.Direct2D1.TextAntialiasMode.Aliased;

			// The brush starts with an all-zero colour. Every drawing method that uses it sets
			// Color first.
			this.Brush = new SharpDX.Direct2D1.SolidColorBrush(this.RenderTarget, new RawColor4());
		}

		/// <summary>
		/// DxWriteの初期化処理を行う
		/// </summary>
		private void InitDxWrite()
		{
			this.DxWriteFactory = new SharpDX.DirectWrite.Factory();

			this.GryphRun = new SharpDX.DirectWrite.GlyphRun();
			// This one font face serves every DrawString call; only Indices and FontSize change
			// per call.
			this.GryphRun.FontFace = this.LoadFont();
		}

		/// <summary>
		/// フォントを読み込む
		/// </summary>
		/// <returns>作成したフォントフェイス</returns>
		private SharpDX.DirectWrite.FontFace LoadFont()
		{
			// A font file found at this relative path (resolved against the working directory)
			// takes precedence. Otherwise the first font of a named system family is used.
			if (IO.File.Exists("みかちゃん.ttf") == true)
			{
				FontFile fontFile = new FontFile(this.DxWriteFactory, "みかちゃん.ttf");
				return new FontFace(this.DxWriteFactory, FontFaceType.Unknown, new[] { fontFile }, 0, SharpDX.DirectWrite.FontSimulations.None);
			}
			int familyIndex = 0;
			SharpDX.DirectWrite.FontCollection fontCollection = this.DxWriteFactory.GetSystemFontCollection(false);
			fontCollection.FindFamilyName("MS Gothic", out familyIndex);
			return new FontFace(fontCollection.GetFontFamily(familyIndex).GetFont(0));
		}

		/// <summary>
		/// 文字列を描画する
		/// </summary>
		/// <param name="text">描画する文字列</param>
		/// <param name="x">描画するX座標</param>
		/// <param name="y">描画するY座標</param>
		/// <param name="color">描画する色</param>
		/// <param name="fontSize">フォントのサイズ</param>
		internal void DrawString(string text, float x, float y, RawColor4 color, float fontSize = 15)
		{
			float scaleX = +1;
			float scaleY = +1;
			RawMatrix3x2 matrix = new RawMatrix3x2(scaleX, 0, 0, scaleY, 0, 0);

			// DrawGlyphRun positions text by its baseline. Adding fontSize moves the baseline down
			// so y behaves roughly like the top of the text. For example, y = 100 with the default
			// size 15 puts the baseline at 115, plus the offset.
			RawVector2 vector = new RawVector2(x + RenderOffset.X, y + RenderOffset.Y + fontSize);

			// Each UTF-16 char is widened to its code value, and GetGlyphIndices maps those codes
			// to glyph indices in the loaded face.
			int[] codeArray = new int[text.Length];
			for (int i = 0; i < codeArray.Length; i++)
			{
				codeArray[i] = text[i];
			}

			this.GryphRun.Indices = this.GryphRun.FontFace.GetGlyphIndices(codeArray);
			this.GryphRun.FontSize = fontSize;
			this.Brush.Color = color;

			this.RenderTarget.Transform = matrix;
			this.RenderTarget.DrawGlyphRun(vector, this.GryphRun, this.Brush, SharpDX.Direct2D1.MeasuringMode.GdiClassic);
		}

		/// <summary>
		/// 画像を描画する
		/// </summary>
		/// <param name="resource">描画する画像</param>
		/// <param name="dir">描画する向き</param>
		/// <param name="x">描画するX座標</param>
		/// <param name="y">描画するY座標</param>
		/// <param name="frameX">描画するフレームX座標</param>
		/// <param name="frameY">描画するフレームY座標</param>
		internal void DrawImage(BitmapResource resource, Direction dir, float x, float y, float frameX = 0, float frameY = 0)
		{
			// The enum's integer value indexes BitmapResourceData.Ary, so the enum's order has to
			// match the array's order.
			BitmapResourceData data = BitmapResourceData.Ary[(int)resource];

			// Load is called on every draw, which covers bitmaps that ResourceClean unloaded on a
			// scene change.
			SharpDX.Direct2D1.Bitmap bitmap = data.Load(this);

			float scaleX = +1 * dir.GetValue();
			float scaleY = +1;

			RawVector2 vector = new RawVector2(0, 0);
			// The clip is one frame in size, FrameWidth × FrameHeight at (x, y) plus the offset,
			// so only the selected cell of the sprite sheet is visible.
			RawRectangleF rect = new RawRectangleF();
			rect.Left = x + RenderOffset.X;
			rect.Right = rect.Left + data.FrameWidth;
			rect.Top = y + RenderOffset.Y;
			rect.Bottom = rect.Top + data.FrameHeight;
			// The translation shifts the sheet so that frame (frameX, frameY) lands inside the
			// clip. For example, with FrameWidth 32, frameX 2 and x 100: Right places the sheet's
			// origin at 36, so columns 64–96 appear at 100–132. Left mirrors around an origin at
			// 100 + 32·3 = 196, so the same columns appear at 132 down to 100.
			if (dir == Direction.Right)
			{
				vector.X = x + RenderOffset.X - data.FrameWidth * frameX;
			}
			else
			{
				vector.X = x + RenderOffset.X + data.FrameWidth * (frameX + 1);
			}
			// Shifting up by FrameHeight·frameY selects the row, just as frameX selects the
			// column.
			vector.Y = y + RenderOffset.Y - data.FrameHeight * frameY;
			RawMatrix3x2 matrix = new RawMatrix3x2(scaleX, 0, 0, scaleY, vector.X, vector.Y);

			// The clip is pushed before the sprite transform is set, so the rectangle is in screen
			// coordinates. Every push has to be matched by the pop below before End.
			this.RenderTarget.PushAxisAlignedClip(rect, SharpDX.Direct2D1.AntialiasMode.Aliased);
			this.RenderTarget.Transform = matrix;
			this.RenderTarget.DrawBitmap(bitmap, 1.0F, SharpDX.Direct2D1.BitmapInterpolationMode.NearestNeighbor);
			this.RenderTarget.Transform = new RawMatrix3x2(1, 0, 0, 1, 0, 0); // 座標操作用の変数を初期化する方向で処理
			this.RenderTarget.PopAxisAlignedClip();
		}

		/// <summary>
		/// マスク付き画像を描画する
		/// </summary>
		/// <param name="resource">描画する画像</param>
		/// <param name="dir">描画する向き</param>
		/// <param name="color">描画する色</param>
		/// <param name="x">描画するX座標</param>
		/// <param name="y">描画するY座標</param>
		/// <param name="frameX">描画するフレームX座標</param>
		/// <param name="frameY">描画するフレームY座標</param>
		internal void DrawImageMask(BitmapResource resource, Direction dir, RawColor4 color, float x, float y, float frameX = 0, float frameY = 0)
		{
			BitmapResourceData data = BitmapResourceData.Ary[(int)resource];

			// Uses the same frame and mirror arithmetic as DrawImage. FillOpacityMask paints the
			// brush colour wherever the bitmap has alpha, which gives a solid-coloured silhouette
			// of the frame.
			Bitmap bitmap = data.Load(this);

			float scaleX = +1 * dir.GetValue();
			float scaleY = +1;

			RawVector2 vector = new RawVector2(0, 0);
			RawRectangleF rect = new RawRectangleF();
			rect.Left = x + RenderOffset.X;
			rect.Right = rect.Left + data.FrameWidth;
			rect.Top = y + RenderOffset.Y;
			rect.Bottom = rect.Top + data.FrameHeight;
			if (dir == Direction.Right)
			{
				vector.X = x + RenderOffset.X - data.FrameWidth * frameX;
			}
			else
			{
				vector.X = x + RenderOffset.X + data.FrameWidth * (frameX + 1);
			}
			vector.Y = y + RenderOffset.Y - data.FrameHeight * frameY;
			RawMatrix3x2 matrix = new RawMatrix3x2(scaleX, 0, 0, scaleY, vector.X, vector.Y);

			this.RenderTarget.PushAxisAlignedClip(rect, SharpDX.Direct2D1.AntialiasMode.Aliased);
			this.Brush.Color = color;

			this.RenderTarget.Transform = matrix;
			this.RenderTarget.FillOpacityMask(bitmap, this.Brush, SharpDX.Direct2D1.OpacityMaskContent.Graphics);

			this.RenderTarget.Transform = new RawMatrix3x2(1, 0, 0, 1, 0, 0); // 座標操作用の変数を初期化する方向で処理
			this.RenderTarget.PopAxisAlignedClip();
		}

		/// <summary>
		/// 矩形を描画する
		/// </summary>
		/// <param name="x">描画するX座標</param>
		/// <param name="y">描画するY座標</param>
		/// <param name="width">描画する幅</param>
		/// <param name="height">描画する高さ</param>
		/// <param name="color">描画する色</param>
		internal void FillRectangle(float x, float y, float width, float height, RawColor4 color)
		{
			float scaleX = +1;
			float scaleY = +1;
			RawMatrix3x2 matrix = new RawMatrix3x2(scaleX, 0, 0, scaleY, 0, 0);

			// Unlike the image methods, this works directly in screen space plus RenderOffset.
			// width and height extend right and down from (x, y).
			RawVector2 vector = new RawVector2(x + RenderOffset.X, y + RenderOffset.Y);

			this.Brush.Color = color;

			this.RenderTarget.Transform = matrix;
			this.RenderTarget.FillRectangle(new SharpDX.Mathematics.Interop.RawRectangleF(vector.X, vector.Y, vector.X + width, vector.Y + height), this.Brush);
		}

		/// <summary>
		/// 描画を開始する
		/// </summary>
		internal void Begin()
		{
			// The clear uses an all-zero colour, and resetting RenderOffset here means offsets
			// never carry over from one frame to the next.
			this.RenderTarget.BeginDraw();
			this.RenderTarget.Clear(new RawColor4());

			this.RenderOffset = new RawVector2();
		}

		/// <summary>
		/// 描画を終了する
		/// </summary>
		internal void End()
		{
			// Closes the BeginDraw opened in Begin. Each frame needs exactly one Begin/End pair
			// around the scene's drawing.
			this.RenderTarget.EndDraw();
		}
	}
}
