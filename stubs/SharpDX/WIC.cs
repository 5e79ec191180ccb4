// SharpDX.WIC の代役（スタンドイン）：PNG を System.Drawing のビットマップに読み込む。
// ゲームのコードが使うメンバーだけを持つ。
namespace SharpDX.WIC
{
    using System;
    using System.IO;
    using Drawing = System.Drawing;

    /// <summary>画像読み込みのファクトリ（状態は持たない）</summary>
    public class ImagingFactory { }

    /// <summary>ピクセル形式</summary>
    public static class PixelFormat
    {
        /// <summary>乗算済みアルファ付き 32bit BGRA</summary>
        public static readonly Guid Format32bppPBGRA = Guid.NewGuid();
    }

    public enum DecodeOptions { CacheOnDemand }

    /// <summary>読み込んだ画像を持つ基底</summary>
    public abstract class BitmapSource : IDisposable
    {
        internal Drawing.Bitmap Image { get; set; }

        public void Dispose()
        {
            Image?.Dispose();
            Image = null;
        }
    }

    /// <summary>デコードした1フレーム</summary>
    public sealed class BitmapFrameDecode : BitmapSource { }

    /// <summary>画像ファイルのデコーダ</summary>
    public sealed class BitmapDecoder : IDisposable
    {
        private Drawing.Bitmap image;

        public BitmapDecoder(ImagingFactory factory, Stream stream, DecodeOptions options)
        {
            using (var read = new Drawing.Bitmap(stream))
            {
                image = new Drawing.Bitmap(read);
            }
        }

        /// <summary>フレームを取り出す（PNG は 0 のみ）</summary>
        public BitmapFrameDecode GetFrame(int index)
        {
            // index is ignored; each call returns a fresh copy of the one decoded image.
            return new BitmapFrameDecode { Image = new Drawing.Bitmap(image) };
        }

        public void Dispose() { image.Dispose(); }
    }

    /// <summary>ピクセル形式の変換</summary>
    public sealed class FormatConverter : BitmapSource
    {
        public FormatConverter(ImagingFactory factory) { }

        /// <summary>乗算済みアルファの形式に変換する</summary>
        public void Initialize(BitmapSource source, Guid pixelFormat)
        {
            // The pixelFormat argument is ignored; every source becomes GDI+ premultiplied ARGB.
            Image = source.Image.Clone(new Drawing.Rectangle(0, 0, source.Image.Width, source.Image.Height),
                Drawing.Imaging.PixelFormat.Format32bppPArgb);
        }
    }
}
