// PresentationCore の MediaPlayer の代役（スタンドイン）。
// Mono には WPF の PresentationCore が無いため、BgmPlayer が呼ぶメンバーだけを持つ。
// 開いた曲・再生中か・音量・位置を覚えるだけで、音は鳴らさない。
using System;
#pragma warning disable CS0067 // 音を鳴らさないので曲の終わりは来ない

namespace System.Windows.Media
{
    /// <summary>音を鳴らさないメディアプレイヤーの代役</summary>
    public class MediaPlayer
    {
        /// <summary>開いている曲の場所</summary>
        public Uri Source { get; private set; }

        /// <summary>再生中か</summary>
        public bool IsPlaying { get; private set; }

        /// <summary>音量（0～1）</summary>
        public double Volume { get; set; } = 0.5;

        /// <summary>再生位置</summary>
        public TimeSpan Position { get; set; }

        /// <summary>曲の終わりに達した時</summary>
        public event EventHandler MediaEnded;

        /// <summary>曲を開く</summary>
        public void Open(Uri source)
        {
            // Only records the Uri; unlike WPF, no media loads or plays, so Position never
            // advances and MediaEnded never fires.
            Source = source;
            Position = TimeSpan.Zero;
            IsPlaying = false;
        }

        /// <summary>再生を始める</summary>
        public void Play() { IsPlaying = Source != null; }

        /// <summary>再生を止めて位置を戻す</summary>
        public void Stop()
        {
            IsPlaying = false;
            Position = TimeSpan.Zero;
        }
    }
}
