/*
 * Loads a named PNG from the image folder into a Direct2D bitmap tied to the renderer's render
 * target. The file is opened read-only and decoded with WIC. Its first frame is converted to
 * premultiplied 32-bit BGRA and handed to Direct2D. Every WIC object is disposed when the method
 * returns. The bitmap it returns belongs to the caller, and the one static factory is shared by
 * all loads.
 */
using SharpDX;
using SharpDX.IO;
using SharpDX.WIC;
using SharpDX.Direct2D1;

namespace GirlsEden.Resource
{
	/// <summary>画像リソースの読み込みを行うクラス</summary>
	static class BitmapLoader
	{
		#region 公開フィールド

        /// <summary>読み込む画像ファイルのある場所</summary>
		private const string directory = "リソース/画像/";

        /// <summary>読み込む画像ファイルの拡張子</summary>
		private const string extenstion = ".png";

        #endregion

        #region プロパティ

        /// <summary>画像ファイル読み込み用</summary>
        private static ImagingFactory factory { get; } = new ImagingFactory();
		#endregion

		#region メソッド

        /// <summary>指定された名前の画像のロード</summary>
		/// <param name="dr">ロードしたものを張り付ける場所</param>
		/// <param name="imageName">読み込む画像の名前</param>
        /// <returns>読み込み済みの画像</returns>
		static internal SharpDX.Direct2D1.Bitmap Load(GUI.DisplayRenderer dr, string imageName)
		{
			// For example, the imageName "abc" gives "リソース/画像/abc.png", a path relative to the
			// current directory.
			var path = directory + imageName + extenstion;

			var pixelFormat = SharpDX.WIC.PixelFormat.Format32bppPBGRA;
			var decodeOption = DecodeOptions.CacheOnDemand;

			using (var file_stream = new NativeFileStream(path, NativeFileMode.Open, NativeFileAccess.Read, NativeFileShare.Read))
			{
				using (var decoder = new BitmapDecoder(factory, file_stream, decodeOption))
				{
					// Only frame 0 is read, so a file with several frames contributes just its
					// first image.
					using (var frame = decoder.GetFrame(0))
					{
						using (var converter = new FormatConverter(factory))
						{
							converter.Initialize(frame, pixelFormat);
							return SharpDX.Direct2D1.Bitmap.FromWicBitmap(dr.RenderTarget, converter);
						}
					}
				}
			}
		}

		#endregion
	}
}
