/*
 * Each UseKeyButton member carries this attribute naming its default key. The instances loaded
 * once into Ary also hold the key currently bound and the button's press state, which
 * KeyboardEvent advances on each poll. UseKeyStateEx defines the state steps and which states
 * count as pressed.
 */
using SharpDX.DirectInput;

namespace GirlsEden.Input
{
    sealed class UseKeyButtonAttribute : System.Attribute
    {
        /// <summary>
        /// Ary[(int)button] is the live record for that button; ConfigData reads and writes NowKey
        /// through these same instances.
        /// </summary>
        internal static UseKeyButtonAttribute[] Ary { get; } = AttributeLoader.LoadFromEnumAll<UseKeyButton, UseKeyButtonAttribute>();


        internal Key DefaultKey { get; }

        internal Key NowKey { get; set; }

        internal UseKeyState NowState { get; private set; }


        internal UseKeyButtonAttribute(Key defaultKey)
        {
            DefaultKey = defaultKey;
            Reset();
        }


        internal void Reset()
        {
            NowKey = DefaultKey;
        }

        internal void Updata(KeyboardState keyboardState)
        {
            // While the key is held the state goes to StartPress and then Pressing, and releasing
            // it drops the state to NotPress; a key held over three polls reads StartPress,
            // Pressing, Pressing.
            if (keyboardState.IsPressed(NowKey))
            {
                NowState = NowState.NextState();
            }
            else
            {
                NowState = UseKeyState.NotPress;
            }
        }
    }

    static class UseKeyStateEx
    {
        internal static UseKeyState NextState(this UseKeyState ex)
        {
            switch (ex)
            {
                case UseKeyState.NotPress:
                    return UseKeyState.StartPress;
                case UseKeyState.StartPress:
                    return UseKeyState.Pressing;
                case UseKeyState.Pressing:
                    return UseKeyState.Pressing;
                default:
                    throw new System.NotImplementedException();
            }
        }

        internal static bool IsPress(this UseKeyState ex)
        {
            switch (ex)
            {
                case UseKeyState.NotPress:
                    return false;
                case UseKeyState.StartPress:
                    return true;
                case UseKeyState.Pressing:
                    return true;
                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
