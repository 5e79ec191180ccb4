// SharpDX の代役（スタンドイン）：座標・色・行列・大きさの値型。
// ゲームのコードが使うメンバーだけを持つ。
namespace SharpDX.Mathematics.Interop
{
    /// <summary>RGBA の色（各 0～1）</summary>
    public struct RawColor4
    {
        public float R, G, B, A;

        public RawColor4(float r, float g, float b, float a) { R = r; G = g; B = b; A = a; }
    }

    /// <summary>2次元の点</summary>
    public struct RawVector2
    {
        public float X, Y;

        public RawVector2(float x, float y) { X = x; Y = y; }
    }

    /// <summary>左上と右下で表す矩形</summary>
    public struct RawRectangleF
    {
        public float Left, Top, Right, Bottom;

        public RawRectangleF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
    }

    /// <summary>2次元のアフィン変換行列</summary>
    public struct RawMatrix3x2
    {
        public float M11, M12, M21, M22, M31, M32;

        public RawMatrix3x2(float m11, float m12, float m21, float m22, float m31, float m32)
        {
            M11 = m11; M12 = m12; M21 = m21; M22 = m22; M31 = m31; M32 = m32;
        }
    }
}

namespace SharpDX
{
    /// <summary>整数の大きさ</summary>
    public struct Size2
    {
        public int Width, Height;

        public Size2(int width, int height) { Width = width; Height = height; }
    }

    /// <summary>実数の大きさ</summary>
    public struct Size2F
    {
        public float Width, Height;

        public Size2F(float width, float height) { Width = width; Height = height; }
    }
}

namespace SharpDX.IO
{
    using System.IO;

    public enum NativeFileMode { Open = FileMode.Open }

    public enum NativeFileAccess { Read = FileAccess.Read }

    public enum NativeFileShare { Read = FileShare.Read }

    /// <summary>ファイルを読むストリーム</summary>
    public class NativeFileStream : FileStream
    {
        /// <summary>
        /// Here it derives from FileStream and opens the file through System.IO, whereas SharpDX's
        /// NativeFileStream derives from Stream and opens the file through the native Windows API.
        /// </summary>
        public NativeFileStream(string fileName, NativeFileMode fileMode, NativeFileAccess access, NativeFileShare share)
            : base(fileName, (FileMode)fileMode, (FileAccess)access, (FileShare)share) { }
    }
}
