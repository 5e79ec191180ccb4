/*
 * Turns text into enum values, either strictly or with a fallback value.
 */
using System;

namespace GirlsEden
{
    static class EnumHelper
    {
        internal static T Parse<T>(string str) where T : struct
        {
            // Enum.Parse throws on text it cannot match, unlike the overload below.
            return (T)Enum.Parse(typeof(T), str);
        }

        /// <summary>文字列を列挙値にする。読めない時（行がない、名前が違う）は既定値のまま</summary>
        internal static T Parse<T>(string str, T defaultValue) where T : struct
        {
            T value;
            return Enum.TryParse(str, out value) ? value : defaultValue;
        }
    }
}
