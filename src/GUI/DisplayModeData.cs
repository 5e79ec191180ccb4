/*
 * Two small enums: a left or right facing, and three main-screen sizes.
 */
namespace GirlsEden.GUI
{
	/// <summary>左右の向き</summary>
	enum Direction
	{
		Left,
		Right,
	}

	/// <summary>メイン画面のサイズの列挙定数</summary>
	enum DisplaySizePercent
	{
		Small,
		Medium,
		Big,
	}
}
