// SharpDX.DirectWrite の代役（スタンドイン）：フォントを System.Drawing のフォントファミリで表す。
// グリフ番号は文字コードそのもの（描画時に文字へ戻す）。ゲームのコードが使うメンバーだけを持つ。
namespace SharpDX.DirectWrite
{
    using System;
    using System.Linq;
    using Drawing = System.Drawing;
    using Text = System.Drawing.Text;

    /// <summary>DirectWrite のファクトリ</summary>
    public class Factory
    {
        /// <summary>システムに入っているフォントの集まりを取得する</summary>
        public FontCollection GetSystemFontCollection(bool checkForUpdates)
        {
            return new FontCollection();
        }
    }

    /// <summary>フォントファミリの集まり</summary>
    public class FontCollection
    {
        private readonly Drawing.FontFamily[] families = new Text.InstalledFontCollection().Families;

        /// <summary>名前でファミリを探す（無ければ index は -1）</summary>
        public bool FindFamilyName(string familyName, out int index)
        {
            index = Array.FindIndex(families, f => string.Equals(f.Name, familyName, StringComparison.OrdinalIgnoreCase));
            return index >= 0;
        }

        /// <summary>ファミリを取得する（見つからなかった名前には既定のファミリ）</summary>
        public FontFamily GetFontFamily(int index)
        {
            return new FontFamily(index >= 0 ? families[index] : Drawing.FontFamily.GenericSansSerif);
        }
    }

    /// <summary>フォントファミリ</summary>
    public class FontFamily
    {
        internal Drawing.FontFamily Family { get; }

        internal FontFamily(Drawing.FontFamily family) { Family = family; }

        /// <summary>
        /// index is ignored; the font is just the family, with no weight, stretch or style.
        /// </summary>
        public Font GetFont(int index) { return new Font(Family); }
    }

    /// <summary>フォント</summary>
    public class Font
    {
        internal Drawing.FontFamily Family { get; }

        internal Font(Drawing.FontFamily family) { Family = family; }
    }

    /// <summary>フォントファイル</summary>
    public class FontFile
    {
        internal Drawing.FontFamily Family { get; }

        public FontFile(Factory factory, string filePath)
        {
            var collection = new Text.PrivateFontCollection();
            collection.AddFontFile(filePath);
            Family = collection.Families[0];
        }
    }

    public enum FontFaceType { Unknown }

    public enum FontSimulations { None }

    /// <summary>描画に使うフォントフェイス</summary>
    public class FontFace
    {
        internal Drawing.FontFamily Family { get; }

        public FontFace(Factory factory, FontFaceType fontFaceType, FontFile[] fontFiles, int faceIndex, FontSimulations fontFaceSimulationFlags)
        {
            // Only the first font file and its first family are used; faceIndex and the simulation
            // flags are ignored.
            Family = fontFiles[0].Family;
        }

        public FontFace(Font font) { Family = font.Family; }

        /// <summary>文字コードからグリフ番号を得る（この代役では文字コードそのもの）</summary>
        public short[] GetGlyphIndices(int[] codePoints)
        {
            // Unlike DirectWrite, which returns font-specific glyph IDs, these are the code points
            // cut to 16 bits.
            return codePoints.Select(c => unchecked((short)c)).ToArray();
        }
    }

    /// <summary>一続きのグリフ</summary>
    public class GlyphRun
    {
        public FontFace FontFace { get; set; }

        public short[] Indices { get; set; }

        public float FontSize { get; set; }

        /// <summary>グリフ番号を文字列に戻す</summary>
        internal string Text
        {
            get { return new string(Indices.Select(i => (char)(ushort)i).ToArray()); }
        }
    }
}
