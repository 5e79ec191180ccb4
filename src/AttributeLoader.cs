/*
 * Reads the TAtt attribute placed on enum members, for one value or for every value, so an enum
 * declaration can carry data for each of its members.
 */
using System;
using System.Reflection;

namespace GirlsEden
{
    static class AttributeLoader
    {
        internal static TAtt LoadFromEnum<TEnum, TAtt>(TEnum e)
            where TEnum : struct
            where TAtt : Attribute
        {
            return (TAtt)Attribute.GetCustomAttribute(typeof(TEnum).GetField(e.ToString()), typeof(TAtt));
        }

        internal static TAtt[] LoadFromEnumAll<TEnum, TAtt>()
            where TEnum : struct
            where TAtt : Attribute
        {
            // Results follow Enum.GetValues order, which is ascending by underlying value, so for
            // members 0..n-1 the entry ret[(int)value] belongs to that value.
            var enums = (TEnum[])Enum.GetValues(typeof(TEnum));
            var ret = new TAtt[enums.Length];
            for (int i = 0; i < enums.Length; i++)
            {
                ret[i] = LoadFromEnum<TEnum, TAtt>(enums[i]);
            }
            return ret;
        }
    }
}
