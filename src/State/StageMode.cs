/*
 * Four difficulty modes, with helpers that give each mode's starting continue count and say
 * whether its clears go unsaved.
 */
using System;

namespace GirlsEden.State
{
	/// <summary>ステージのモードの列挙定数</summary>
	enum StageMode
	{
		Easy,
		Normal,
		Hard,
		Endless,
	}

    /// <summary>ステージモードの拡張メソッドを定義したクラス</summary>
    static class StageModeEx
    {
		/// <summary>
		/// Continue counts lie between 0 and 6.
		/// </summary>
		public static int MinContinueCount { get { return 0;} }
		public static int MaxContinueCount { get { return 6; } }

        /// <summary>残機数を取得</summary>
        /// <param name="ex">拡張メソッドを使用する型の値</param>
		public static int GetContinueCount(this StageMode ex)
		{
			switch (ex)
			{
			// Easy gets 6, Normal gets 6 - 3 = 3, and Hard and Endless get 0.
			case StageMode.Easy: return MaxContinueCount;
			case StageMode.Normal: return MaxContinueCount - 3;
			case StageMode.Hard: return MinContinueCount;
			case StageMode.Endless: return MinContinueCount;
			default: throw new NotImplementedException();
			}
		}

        /// <summary>クリアステージの保存が行われないかの判定</summary>
        /// <param name="ex">拡張メソッドを使用する型の値</param>
		public static bool IsNotClear(this StageMode ex)
		{
			switch (ex)
			{
			// Only Endless returns true. Values outside the enum throw in both helpers.
			case StageMode.Easy: return false;
			case StageMode.Normal: return false;
			case StageMode.Hard: return false;
			case StageMode.Endless: return true;
			default: throw new NotImplementedException();
			}
		}
	}
}
