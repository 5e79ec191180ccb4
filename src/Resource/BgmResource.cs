/*
 * Lists the background tracks and turns each one into a relative mp3 path made from the member's
 * numeric value.
 */
namespace GirlsEden.Resource
{
	/// <summary>BGMリソースの列挙定数</summary>
	enum BgmResource
	{
		/// <summary>
		/// Member order fixes the file numbers: Opening maps to 0.mp3 and Title to 1.mp3. Inserting
		/// or reordering members changes which file each one plays.
		/// </summary>
		Opening,
		Title,
		Menu,
		GrasslandStage,
		DarkNessStage,
		FireStage,
		CaveStage,
		MountainStage,
		DemonCastleStage,
		GirlsEdenStage,
		GameOver,
		StageClear,
        GameEnd,
		BossBattle,
		LastBattle0,
		LastBattle1,
		Ending,
	}

    /// <summary>BGMリソースの拡張メソッドを定義したクラス</summary>
    static class BgmResourceEx
    {
        /// <summary>・ビルド時にコンテンツを含んだ相対パスを取得</summary>
        /// <param name="ex">拡張メソッドを使用する型の値</param>
        static internal string GetPath(this BgmResource ex) { return @"リソース/Bgm/" + ((int)ex) + ".mp3"; }
    }
}
