// SharpDX.DirectInput の代役（スタンドイン）：キーボードの状態を、ゲームのウィンドウが受け取る
// WM_KEYDOWN / WM_KEYUP から作る。Key の値は Windows の仮想キーコード。
// ゲームのコードが使うメンバーだけを持つ。
namespace SharpDX.DirectInput
{
    using System;
    using System.Collections.Generic;
    using WinForm = System.Windows.Forms;

    /// <summary>キー（値は仮想キーコード。名前の無いキーも番号のまま扱える）</summary>
    public enum Key
    {
        LeftArrow = 37,
        UpArrow = 38,
        RightArrow = 39,
        DownArrow = 40,
        C = 67,
        P = 80,
        X = 88,
        Z = 90,
    }

    /// <summary>DirectInput 本体（状態は持たない）</summary>
    public class DirectInput { }

    /// <summary>ある時点で押されているキー</summary>
    public class KeyboardState
    {
        public List<Key> PressedKeys { get; } = new List<Key>();

        public bool IsPressed(Key key) { return PressedKeys.Contains(key); }
    }

    /// <summary>キーボード（ウィンドウのキーメッセージから押されているキーを覚える）</summary>
    public class Keyboard : IDisposable
    {
        /// <summary>押されているキー（キーメッセージから）</summary>
        internal static readonly HashSet<Key> Held = new HashSet<Key>();

        private static readonly MessageFilter filter = new MessageFilter();

        public Keyboard(DirectInput directInput) { }

        /// <summary>キーメッセージを受け取り始める</summary>
        public void Acquire()
        {
            WinForm.Application.RemoveMessageFilter(filter);
            WinForm.Application.AddMessageFilter(filter);
        }

        /// <summary>今押されているキーを state に書く</summary>
        public void GetCurrentState(ref KeyboardState state)
        {
            state.PressedKeys.Clear();
            state.PressedKeys.AddRange(Held);
        }

        public void Dispose() { WinForm.Application.RemoveMessageFilter(filter); }

        /// <summary>WM_KEYDOWN / WM_KEYUP を見るフィルタ</summary>
        private sealed class MessageFilter : WinForm.IMessageFilter
        {
            public bool PreFilterMessage(ref WinForm.Message m)
            {
                const int keyDown = 0x100, keyUp = 0x101;
                if (m.Msg == keyDown || m.Msg == keyUp)
                {
                    // Unlike DirectInput, which reads the device itself, state comes only from key
                    // messages in this application's message loop, so key presses while the
                    // application is not focused go unseen.
                    var key = (Key)(m.WParam.ToInt64() & 0xFF);
                    if (m.Msg == keyDown) Held.Add(key); else Held.Remove(key);
                }
                return false;
            }
        }
    }
}
