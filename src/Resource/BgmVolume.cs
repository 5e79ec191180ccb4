/*
 * Three volume levels, with helpers that turn a level into a 0–1 player volume, step to the next
 * level and give its On/Half/Off label.
 */
using System;

namespace GirlsEden.Resource
{
	/// <summary>音量の列挙定数</summary>
	enum BgmVolume
	{
		Full,
		Half,
		Not,
	}

    /// <summary>音量の拡張メソッドを定義したクラス</summary>
	static class BgmVolumeEx
	{
        /// <summary>音量を0～1にしてdouble型で取得</summary>
        /// <param name="ex">拡張メソッドを使用する型の値</param>
        static internal double GetPercentValue(this BgmVolume ex)
		{
			switch (ex)
			{
			case BgmVolume.Full: return 1.0;
			case BgmVolume.Half: return 0.5;
			case BgmVolume.Not: return 0.0;
			// A value outside the three members, such as a cast integer, throws here, and the
			// other two helpers do the same.
			default: throw new NotImplementedException();
			}
		}

        /// <summary>次に変更する音量を取得</summary>
        /// <param name="ex">拡張メソッドを使用する型の値</param>
        /// <returns>BgmVolumeクラス</returns>
        static internal BgmVolume GetNext(this BgmVolume ex)
		{
			switch (ex)
			{
			// Stepping repeatedly runs Full → Half → Not → Full, so a toggle that calls this in a
			// loop keeps cycling through all three levels.
			case BgmVolume.Full: return BgmVolume.Half;
			case BgmVolume.Half: return BgmVolume.Not;
			case BgmVolume.Not: return BgmVolume.Full;
			default: throw new NotImplementedException();
			}
		}

        /// <summary>BGM音量の情報が記載された文字列を取得</summary>
        /// <param name="ex">拡張メソッドを使用する型の値</param>
        static internal string GetString(this BgmVolume ex)
		{
			switch (ex)
			{
			case BgmVolume.Full: return "On";
			case BgmVolume.Half: return "Half";
			case BgmVolume.Not: return "Off";
			default: throw new NotImplementedException();
			}
		}
	}
}
