/*
 * Binds each game action, through an attribute, to one DirectInput key, and a second enum records
 * whether a key is up, just pressed or still held.
 */
using SharpDX.DirectInput;

namespace GirlsEden.Input
{
	/// <summary>使用するキーの定義</summary>
	enum UseKeyButton
	{
		[UseKeyButtonAttribute(Key.UpArrow)]
		Up,

		[UseKeyButtonAttribute(Key.DownArrow)]
		Down,

		[UseKeyButtonAttribute(Key.LeftArrow)]
		Left,

		[UseKeyButtonAttribute(Key.RightArrow)]
		Right,

		[UseKeyButtonAttribute(Key.Z)]
		OkayAndJump,

		[UseKeyButtonAttribute(Key.X)]
		CancelAndSword,

		[UseKeyButtonAttribute(Key.C)]
		Shot,

        [UseKeyButtonAttribute(Key.P)]
        Pause,
    }

    /// <summary>使用キーの状態</summary>
    enum UseKeyState
    {
        NotPress,
        StartPress,
        Pressing,
    }
}
