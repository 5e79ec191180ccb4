using GirlsEden.Input;
using GirlsEden.Resource;

namespace GirlsEden.GUI
{
	/// <summary>
	/// シーンの情報を表す
	/// </summary>
	internal abstract class Scene
	{
		/// <summary>
		/// 描画処理に反応する
		/// </summary>
		/// <param name="dr">描画処理を行うレンダラー</param>
		internal abstract void OnRender(DisplayRenderer dr);

		/// <summary>
		/// イベントに反応する
		/// </summary>
		/// <param name="e">使用するイベント</param>
		internal abstract void OnEvent(KeyboardEvent e);

		/// <summary>
		/// 表示処理を取得する
		/// </summary>
		internal Display Display { get; set; }

		/// <summary>
		/// BGM処理を取得する
		/// </summary>
		internal BgmPlayer BgmPlayer
		{
			get { return BgmPlayer.Instance; }
		}
	}
}
