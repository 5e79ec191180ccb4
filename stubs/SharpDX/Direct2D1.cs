// SharpDX.Direct2D1 の代役（スタンドイン）：System.Drawing (GDI+) で描く。
// 450×450 などの PixelSize の裏画面に描き、EndDraw でウィンドウのクライアント領域へ引き伸ばして映す。
// ゲームのコードが使うメンバーだけを持つ。
namespace SharpDX.Direct2D1
{
    using System;
    using System.Collections.Generic;
    using SharpDX.Mathematics.Interop;
    using Drawing = System.Drawing;
    using Drawing2D = System.Drawing.Drawing2D;
    using Imaging = System.Drawing.Imaging;
    using WinForm = System.Windows.Forms;

    /// <summary>Direct2D のファクトリ</summary>
    public class Factory { }

    public enum AntialiasMode { PerPrimitive, Aliased }

    public enum TextAntialiasMode { Default, Aliased }

    public enum BitmapInterpolationMode { NearestNeighbor, Linear }

    public enum OpacityMaskContent { Graphics }

    public enum MeasuringMode { Natural, GdiClassic }

    /// <summary>レンダーターゲットの設定</summary>
    public struct RenderTargetProperties { }

    /// <summary>ウィンドウに結びつくレンダーターゲットの設定</summary>
    public struct HwndRenderTargetProperties
    {
        public IntPtr Hwnd;

        public Size2 PixelSize;
    }

    /// <summary>描画先の画像</summary>
    public class Bitmap : IDisposable
    {
        internal Drawing.Bitmap Image { get; private set; }

        private Bitmap(Drawing.Bitmap image) { Image = image; }

        /// <summary>WIC で読み込んだ画像から作る</summary>
        public static Bitmap FromWicBitmap(RenderTarget renderTarget, WIC.BitmapSource wicBitmap)
        {
            return new Bitmap(new Drawing.Bitmap(wicBitmap.Image));
        }

        public void Dispose() { Image.Dispose(); }
    }

    /// <summary>単色のブラシ</summary>
    public class SolidColorBrush
    {
        public RawColor4 Color { get; set; }

        public SolidColorBrush(RenderTarget renderTarget, RawColor4 color) { Color = color; }

        /// <summary>GDI+ の色にする（範囲外の値は 0～1 に収める）</summary>
        internal Drawing.Color ToColor()
        {
            Func<float, int> to = v => (int)(Math.Max(0, Math.Min(1, v)) * 255 + 0.5f);
            return Drawing.Color.FromArgb(to(Color.A), to(Color.R), to(Color.G), to(Color.B));
        }
    }

    /// <summary>裏画面に描くレンダーターゲット</summary>
    public class RenderTarget
    {
        private readonly Stack<Drawing.Region> clips = new Stack<Drawing.Region>();

        private RawMatrix3x2 transform = new RawMatrix3x2(1, 0, 0, 1, 0, 0);

        internal Drawing.Bitmap Buffer { get; }

        internal Drawing.Graphics Graphics { get; }

        /// <summary>
        /// Only stored here; unlike Direct2D, neither mode changes how the GDI+ graphics draw,
        /// which keep the settings made in the constructor.
        /// </summary>
        public AntialiasMode AntialiasMode { get; set; }

        public TextAntialiasMode TextAntialiasMode { get; set; }

        /// <summary>この後に描くものに掛かる変換</summary>
        public RawMatrix3x2 Transform
        {
            get { return transform; }
            set
            {
                transform = value;
                Graphics.Transform = new Drawing2D.Matrix(value.M11, value.M12, value.M21, value.M22, value.M31, value.M32);
            }
        }

        internal RenderTarget(Size2 pixelSize)
        {
            Buffer = new Drawing.Bitmap(pixelSize.Width, pixelSize.Height, Imaging.PixelFormat.Format32bppPArgb);
            Graphics = Drawing.Graphics.FromImage(Buffer);
            Graphics.InterpolationMode = Drawing2D.InterpolationMode.NearestNeighbor;
            Graphics.PixelOffsetMode = Drawing2D.PixelOffsetMode.Half;
            Graphics.TextRenderingHint = Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
        }

        /// <summary>
        /// Does nothing; unlike Direct2D, draw calls go straight to the buffer whether or not it
        /// was called.
        /// </summary>
        public void BeginDraw() { }

        /// <summary>塗りつぶす（ウィンドウに映すのでアルファは無視する）</summary>
        public void Clear(RawColor4 clearColor)
        {
            Graphics.Clear(Drawing.Color.FromArgb(255, new SolidColorBrush(this, clearColor).ToColor()));
        }

        /// <summary>画像を原点から等倍で描く</summary>
        public void DrawBitmap(Bitmap bitmap, float opacity, BitmapInterpolationMode interpolationMode)
        {
            // Unlike Direct2D, opacity and interpolationMode are ignored, and the image is always
            // drawn at full opacity.
            var image = bitmap.Image;
            Graphics.DrawImage(image, new Drawing.RectangleF(0, 0, image.Width, image.Height));
        }

        /// <summary>画像のアルファを型にしてブラシの色で塗る</summary>
        public void FillOpacityMask(Bitmap opacityMask, SolidColorBrush brush, OpacityMaskContent content)
        {
            // Direct2D requires AntialiasMode.Aliased for this call; this stub checks nothing and
            // ignores content, and the matrix keeps only the mask's alpha, scaled by the brush
            // alpha, with the brush colour unclamped.
            var image = opacityMask.Image;
            var color = brush.Color;
            var matrix = new Imaging.ColorMatrix(new[]
            {
                new float[] { 0, 0, 0, 0, 0 },
                new float[] { 0, 0, 0, 0, 0 },
                new float[] { 0, 0, 0, 0, 0 },
                new float[] { 0, 0, 0, color.A, 0 },
                new float[] { color.R, color.G, color.B, 0, 1 },
            });
            using (var attributes = new Imaging.ImageAttributes())
            {
                attributes.SetColorMatrix(matrix);
                Graphics.DrawImage(image, new Drawing.Rectangle(0, 0, image.Width, image.Height),
                    0, 0, image.Width, image.Height, Drawing.GraphicsUnit.Pixel, attributes);
            }
        }

        public void FillRectangle(RawRectangleF rect, SolidColorBrush brush)
        {
            using (var fill = new Drawing.SolidBrush(brush.ToColor()))
            {
                Graphics.FillRectangle(fill, rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
            }
        }

        /// <summary>グリフを、ベースラインを origin に合わせて描く</summary>
        public void DrawGlyphRun(RawVector2 baselineOrigin, DirectWrite.GlyphRun glyphRun, SolidColorBrush brush, MeasuringMode measuringMode)
        {
            // Unlike Direct2D, measuringMode is ignored, and the text is laid out by GDI+ rather
            // than by DirectWrite glyph advances.
            var family = glyphRun.FontFace.Family;
            var style = Drawing.FontStyle.Regular;
            float ascent = glyphRun.FontSize * family.GetCellAscent(style) / family.GetEmHeight(style);
            using (var font = new Drawing.Font(family, glyphRun.FontSize, style, Drawing.GraphicsUnit.Pixel))
            using (var fill = new Drawing.SolidBrush(brush.ToColor()))
            {
                Graphics.DrawString(glyphRun.Text, font, fill, baselineOrigin.X, baselineOrigin.Y - ascent, Drawing.StringFormat.GenericTypographic);
            }
        }

        /// <summary>矩形の外を描かないようにする（今の変換を掛けた矩形）</summary>
        public void PushAxisAlignedClip(RawRectangleF clipRect, AntialiasMode antialiasMode)
        {
            // antialiasMode is ignored. The transform is cleared so the saved region is kept in
            // device pixels, then put back so that IntersectClip maps clipRect through it.
            Graphics.ResetTransform();
            clips.Push(Graphics.Clip);
            Transform = transform;
            Graphics.IntersectClip(new Drawing.RectangleF(clipRect.Left, clipRect.Top, clipRect.Right - clipRect.Left, clipRect.Bottom - clipRect.Top));
        }

        public void PopAxisAlignedClip()
        {
            Graphics.ResetTransform();
            Graphics.Clip = clips.Pop();
            Transform = transform;
        }
    }

    /// <summary>ウィンドウに映すレンダーターゲット</summary>
    public class WindowRenderTarget : RenderTarget
    {
        private readonly WinForm.Control window;

        public WindowRenderTarget(Factory factory, RenderTargetProperties renderTargetProperties, HwndRenderTargetProperties hwndProperties)
            : base(hwndProperties.PixelSize)
        {
            window = WinForm.Control.FromHandle(hwndProperties.Hwnd);
        }

        /// <summary>裏画面をウィンドウのクライアント領域いっぱいに映す</summary>
        public void EndDraw()
        {
            Graphics.Flush();
            if (window == null || !window.Visible)
            {
                return;
            }
            using (var screen = window.CreateGraphics())
            {
                screen.InterpolationMode = Drawing2D.InterpolationMode.NearestNeighbor;
                screen.PixelOffsetMode = Drawing2D.PixelOffsetMode.Half;
                screen.DrawImage(Buffer, new Drawing.Rectangle(Drawing.Point.Empty, window.ClientSize));
            }
            // Mono の X11 ではウィンドウへ描いた後の DoEvents が次のイベントを待って止まる（1回15ms ほど）ので、空の処理を送って起こす
            window.BeginInvoke((Action)(() => { }));
        }
    }
}
