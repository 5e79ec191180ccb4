/*
 * Plays one background track at a time through a single shared MediaPlayer, and moves the position
 * back to zero whenever the media ends. Start skips reopening when asked for the current track, so
 * a scene change that keeps the same music does not restart it.
 */
using System;

namespace GirlsEden.Resource
{
	/// <summary>BGMの再生を行うクラス</summary>
	/// <remarks>シーングラフが遷移した時に楽曲を変更しない場合、楽曲を再生し直さない</remarks>
    sealed class BgmPlayer
    {
		static internal BgmPlayer Instance { get; } = new BgmPlayer();
		private System.Windows.Media.MediaPlayer player = new System.Windows.Media.MediaPlayer();
        private BgmResource? nowBgm;
		private BgmVolume volume;

		private BgmPlayer()
		{
			player.MediaEnded += (sender, e) => { player.Position = new TimeSpan(); };
		}

        #region プロパティ

        /// <summary>ボリュームの取得</summary>
        internal BgmVolume Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                player.Volume = BgmVolumeEx.GetPercentValue(value);
            }
        }
        #endregion

        #region メソッド

        /// <summary>再生開始</summary>
        internal void Start(BgmResource bgm)
		{
			// The check compares against the last requested track, not the player's state; Stop
			// sets nowBgm to null, so a later Start of the same track opens the file again.
			if (nowBgm != bgm)
			{
				player.Open(new Uri(bgm.GetPath(), UriKind.Relative));
				player.Play();
			}
			nowBgm = bgm;
		}

		/// <summary>再生停止</summary>
        internal void Stop()
		{
			player.Stop();
			nowBgm = null;
		}
        #endregion
    }
}
