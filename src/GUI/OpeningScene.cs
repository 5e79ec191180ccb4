/*
 * Scrolls the story text upward like a crawl, then moves on to the title. The constructor reads
 * the story file and lays out one Message per line, 15 px apart, starting below the visible band.
 * OnRender moves every line up 0.3 px per call and draws only lines inside the 150–300 band.
 * OnEvent goes to TitleScene on OkayAndJump, or once the last line has risen above y 100.
 */
using GirlsEden.Input;
using GirlsEden.State;
using GirlsEden.Resource;
using System.IO;
using SharpDX.Mathematics.Interop;

namespace GirlsEden.GUI
{
    /// <summary>
    /// PS1オープニング風のシーンを作る
    /// </summary>
    sealed class OpeningScene : Scene
    {
        //----------------------------------------------------------
        const string path = "ストーリー.txt";
        //----------------------------------------------------------
        Message[] messages;
        //----------------------------------------------------------
        sealed class Message
        {
            public string Text { get; set; }
            public float X { get; set; }
            public float Y { get; set; }

            public void Render(DisplayRenderer dr)
            {
                // Lines outside 150 < Y < 300 are skipped, which makes text appear and vanish at
                // the band edges.
                if (Y > 150 & Y < 300)
                {
                    dr.DrawString(Text, X, Y, new RawColor4(0, 1, 0, 1), 13);
                }
            }
        }
        //----------------------------------------------------------
        // メソッド
        //----------------------------------------------------------
        internal OpeningScene()
        {
            var ary = File.ReadAllLines(path);

            messages = new Message[ary.Length];
            for (int i = 0; i < ary.Length; i++)
            {
                messages[i] = new Message()
                {
                    Text = ary[i],
                    X = 20,
                    Y = 310 + (15 * i)
                };
            }

            BgmPlayer.Start(BgmResource.Opening);
        }

        internal override void OnEvent(KeyboardEvent e)
        {
            if (e.GetUseKeyState(UseKeyButton.OkayAndJump) == UseKeyState.StartPress)
            {
                Display.Scene = new TitleScene();
            }

            // An empty story file leaves the array empty; the index is then -1 and throws.
            if (messages[messages.Length - 1].Y < 100)
            {
                Display.Scene = new TitleScene();
            }
        }
        internal override void OnRender(DisplayRenderer dr)
        {
            //-- 上に消えてく感じにしています
            for (int i = 0; i < messages.Length; i++)
            {
                // Scroll speed follows the render rate, not the event rate.
                messages[i].Y -= 0.3f;
                messages[i].Render(dr);
            }
        }
    }
}
