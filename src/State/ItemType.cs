/*
 * Enumerates the six item kinds, including three numbered score-up variants.
 */
namespace GirlsEden.State
{
	/// <summary>アイテムの種類の列挙定数</summary>
	public enum ItemType
	{
		LifeHeel,
		ShotHeel,
		TimeStop,
		ScoreUp0,
		ScoreUp1,
		ScoreUp2,
	}
}
