/*
 * Fades the author text (Program.Author) in and then out in green at (158, 180), then switches to
 * OpeningScene. OnEvent advances the fade and OnRender draws with the current alpha. Pressing
 * OkayAndJump skips straight to the opening.
 */
using SharpDX;
using SharpDX.Windows;
using SharpDX.Direct2D1;
using SharpDX.DirectInput;
using SharpDX.Mathematics.Interop;
using GirlsEden.Input;

namespace GirlsEden.GUI
{
    /// <summary>
    /// 著作権に関するシーン
    /// </summary>
    sealed class CopyrightScene : Scene
    {
        //----------------------------------------------------------
        bool authorHide;
        float authorAlpha;
        //----------------------------------------------------------
        // メソッド
        //----------------------------------------------------------
        internal override void OnEvent(KeyboardEvent e)
        {
            if (!authorHide)
            {
                // Alpha climbs by 0.01 per event from 0, so it passes 1.5 after roughly 150 calls.
                // It then falls by 0.01 per call to below -0.5, roughly 200 calls later, before
                // the scene changes.
                authorAlpha += 0.01f;
                if (authorAlpha > 1.5)
                {
                    authorHide = true;
                }
            }
            else
            {
                authorAlpha -= 0.01f;
                if (authorAlpha < -0.5)
                {
                    Display.Scene = new OpeningScene();
                }
            }

            if (e.GetUseKeyState(GirlsEden.Input.UseKeyButton.OkayAndJump) == UseKeyState.StartPress)
            {
                Display.Scene = new OpeningScene();
            }
        }

        internal override void OnRender(DisplayRenderer dr)
        {
            dr.DrawString(Program.Author, 158, 180, new RawColor4(0, 1, 0, authorAlpha), 15);
        }
    }
}
