/*
 * Scrolls ending text up the screen, taking it from one of two files depending on whether the
 * player used a continue. The scene moves on to EndingIntroductionScene on a fresh confirm press
 * or once the last line has passed y 100.
 */
using SharpDX.Mathematics.Interop;
using GirlsEden.Input;
using GirlsEden.Resource;
using GirlsEden.State;
using System.IO;

namespace GirlsEden.GUI
{
    sealed class EndingScene : Scene
    {
        sealed class Message
        {
            public string Text { get; set; }

            public float X { get; set; }

            public float Y { get; set; }

            public void Render(DisplayRenderer dr)
            {
                // A line is visible only while 150 < Y < 300, so lines show inside that band and
                // are hidden below and above it.
                if (Y > 150 & Y < 300)
                {
                    dr.DrawString(Text, X, Y, new RawColor4(0, 1, 0, 1), 13);
                }
            }
        }


        const string path0 = "end0.dat";
        const string path1 = "end1.dat";


        Message[] messages;


        internal EndingScene()
        {
            // 二択で分かれるストーリー

            string[] str = null;
            if (PlayerState.Instance.IsUseContinue)
            {
                // A continue leads to end0.dat and a run without one to end1.dat; the file needs
                // at least one line, because OnEvent reads the last message.
                str = File.ReadAllLines(path0);
            }
            else
            {
                str = File.ReadAllLines(path1);
            }

            messages = new Message[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                messages[i] = new Message { Text = str[i], X = 20, Y = 310 + 15 * i };
            }
            BgmPlayer.Start(BgmResource.Opening);
        }


        internal override void OnEvent(KeyboardEvent e)
        {
            if (e.GetUseKeyState(UseKeyButton.OkayAndJump) == UseKeyState.StartPress)
            {
                Display.Scene = new EndingIntroductionScene();
            }

            if (messages[messages.Length - 1].Y < 100)
            {
                Display.Scene = new EndingIntroductionScene();
            }
        }

        internal override void OnRender(DisplayRenderer dr)
        {
            for (int i = 0; i < messages.Length; i++)
            {
                messages[i].Y -= 0.3f;
                messages[i].Render(dr);
            }
        }
    }
}
