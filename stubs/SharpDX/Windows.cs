// SharpDX.Windows の代役（スタンドイン）：フォームを表示し、閉じられるまで毎秒およそ60回コールバックを呼ぶ。
namespace SharpDX.Windows
{
    using System.Diagnostics;
    using System.Threading;
    using WinForm = System.Windows.Forms;

    /// <summary>フレームループ</summary>
    public static class RenderLoop
    {
        /// <summary>1フレームの時間（ミリ秒）</summary>
        private const double frameTime = 1000.0 / 60;

        public delegate void RenderCallback();

        /// <summary>フォームを表示し、閉じられるまで renderCallback を繰り返す</summary>
        public static void Run(WinForm.Control form, RenderCallback renderCallback)
        {
            bool closed = false;
            form.Disposed += (s, e) => closed = true;
            form.HandleDestroyed += (s, e) => closed = true;
            form.Show();

            var watch = Stopwatch.StartNew();
            long frame = 0;
            while (!closed)
            {
                WinForm.Application.DoEvents();
                if (closed)
                {
                    break;
                }
                renderCallback();
                frame++;
                // Unlike SharpDX, which calls back as often as idle time allows, frames are paced
                // to 1/60 s against the stopwatch.
                int wait = (int)(frame * frameTime - watch.Elapsed.TotalMilliseconds);
                if (wait > 0)
                {
                    Thread.Sleep(wait);
                }
            }
        }
    }
}
