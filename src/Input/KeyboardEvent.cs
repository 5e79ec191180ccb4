/*
 * Polls the keyboard through DirectInput on each Updata call and answers questions about the
 * game's logical buttons and raw keys from that snapshot. One shared instance acquires the device
 * when it is created.
 */
using System;
using SharpDX.DirectInput;

namespace GirlsEden.Input
{
    sealed class KeyboardEvent : IDisposable
    {
        internal static KeyboardEvent Instance { get; } = new KeyboardEvent();


        Keyboard keyboard = new Keyboard(new DirectInput());
        KeyboardState keyboardState = new KeyboardState();


        KeyboardEvent()
        {
            keyboard.Acquire();
        }

        ~KeyboardEvent()
        {
            Dispose();
        }

        public void Dispose()
        {
            keyboard.Dispose();
        }


        internal void Updata()
        {
            keyboard.GetCurrentState(ref keyboardState);
            // Each button advances its press state from this snapshot, so Updata must run once per
            // frame before any GetUseKeyState read.
            foreach (var item in UseKeyButtonAttribute.Ary)
            {
                item.Updata(keyboardState);
            }
        }


        internal UseKeyState GetUseKeyState(UseKeyButton useKey)
        {
            // Indexing by (int)useKey relies on Ary being in UseKeyButton value order.
            return UseKeyButtonAttribute.Ary[(int)useKey].NowState;
        }

        internal bool GetUseKeyIsPress(UseKeyButton useKey)
        {
            return UseKeyButtonAttribute.Ary[(int)useKey].NowState.IsPress();
        }

        internal Key GetPressKey()
        {
            // Only valid after IsKeyPress returns true, since an empty PressedKeys has no element
            // 0.
            return keyboardState.PressedKeys[0];
        }

        internal bool IsKeyPress()
        {
            return keyboardState.PressedKeys.Count > 0;
        }
    }
}
