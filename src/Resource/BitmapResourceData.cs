/*
 * Holds metadata for each image: a file name plus a frame width and height read from the 画像リソース
 * CSV. It also loads the matching Direct2D bitmap on demand. CSVFileLoader builds the static array
 * when the class is first used, and the private constructor means only that loader lambda creates
 * entries. The bitmap is fetched through BitmapLoader on the first Load and cached until Unload
 * disposes it.
 */
using SharpDX;

namespace GirlsEden.Resource
{
	/// <summary>画像リソースの列挙定数</summary>
	enum BitmapResource
	{
		Title,
		CursorText,
		CursorIcon,

		Door,
		DoorKey,

		Player,
		PlayerLife,
		PlayerWeapon0,
		PlayerWeapon1,
		PlayerWeapon2,
		PlayerWeapon3,
		PlayerWeapon4,
		PlayerWeapon5,
		PlayerWeapon6,
		PlayerSpinAttack,
		PlayerShot,

		EnemyLife,
		Enemy0,
		Enemy1,
		Enemy2,
		Enemy3,
		Enemy4,
		Enemy5,
		Enemy6,
		Enemy7,
		Enemy8,
		Enemy9,
		Enemy10,
		Enemy11,
		Enemy12,
		Enemy13,
		Enemy14,
		Enemy15,
		Enemy16,
		Enemy17,
		Enemy18,
		Enemy19,
		Enemy20,
		Enemy21,
		Enemy22,
		Enemy23,
		Enemy24,
		Enemy25,
		Enemy26,
		Enemy27,

		EnemyShot0,
		EnemyShot1,
		EnemyShot2,
		EnemyShot3,
		EnemyShot4,
		EnemyShot5,
		EnemyShot6,
		EnemyShot7,
		EnemyShot8,
		EnemyShot9,

		WeaponIconNot,
		WeaponIcon0,
		WeaponIcon1,
		WeaponIcon2,
		WeaponIcon3,
		WeaponIcon4,
		WeaponIcon5,
		WeaponIcon6,
		WeaponIcon7,
		WeaponIcon8,
		WeaponIcon9,

		MapChip0,
		MapChip1,
		MapChip2,
		MapChip3,
		MapChip4,
		MapChip5,
		MapChip6,
		Blood,
		MapChipMessage,
		Item0,
		Item1,
		Item2,
		Item3,
		Item4,
		Item5,

		EventClear,
		EventGameOver0,
		EventGameOver1,
	}

	/// <summary>画像リソース情報</summary>
	sealed class BitmapResourceData
	{
		#region 画像リソース情報

		private const string fileName = "画像リソース";

		/// <summary>
		/// These are column indices into each CSV row, and column 0 is never read here. float.Parse
		/// throws when a width or height cell is not numeric.
		/// </summary>
		private const int nameTag = 1;
		private const int widthTag = 2;
		private const int heightTag = 3;

		/// <summary>画像リソース情報</summary>
		internal static BitmapResourceData[] Ary { get; } =
			CSVFileLoader.LoadFromEnumAll(fileName, (string[] args, BitmapResource e) => new BitmapResourceData()
            {
                Name = args[nameTag],
                FrameWidth = float.Parse(args[widthTag]),
                FrameHeight = float.Parse(args[heightTag]),
            });

		/// <summary>画像リソースの名前</summary>
		internal string Name { get; private set; }

		/// <summary>リソース枠の幅</summary>
		internal float FrameWidth { get; private set; }

		/// <summary>リソース枠の高さ</summary>
		internal float FrameHeight { get; private set; }

        /// <summary>リソース枠サイズ</summary>
        /// <returns>Size2F</returns>
        internal Size2F FrameSize { get { return new Size2F(FrameWidth, FrameHeight); } }

		/// <summary>画像リソースの画像情報</summary>
		internal SharpDX.Direct2D1.Bitmap Bitmap { get; private set; }

        #endregion

        #region メソッド

        /// <summary>情報をインスタンス化</summary>
		private BitmapResourceData() { }

        /// <summary>画像情報の読み込み</summary>
		/// <param name="dr">描画用</param>
		internal SharpDX.Direct2D1.Bitmap Load(GUI.DisplayRenderer dr)
		{
			// The file is read only once. Later calls return the cached bitmap, and after Unload
			// the next call reads the file again.
			if (Bitmap == null)
			{
				Bitmap = BitmapLoader.Load(dr, Name);
			}
			return Bitmap;
		}

        /// <summary>画像情報を削除</summary>
		internal void Unload()
		{
			// The using block disposes the old bitmap on exit, after the property has already been
			// set to null. When nothing is loaded, using a null value does nothing, so calling
			// Unload twice is harmless.
			using (Bitmap)
			{
				Bitmap = null;
			}
		}

        #endregion
    }
}
