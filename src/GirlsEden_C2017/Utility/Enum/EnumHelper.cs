using System;

namespace GirlsEden
{
    static class EnumHelper
    {
        internal static T Parse<T>(string str) where T : struct
        {
            return (T)Enum.Parse(typeof(T), str);
        }
    }
}
