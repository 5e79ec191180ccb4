/*
 * Reads a comma-separated data file and builds one object per enum value, with the caller's
 * function turning each row's fields into that object.
 */
using System;
using System.IO;
using System.Text;

namespace GirlsEden
{
    static class CSVFileLoader
    {
        const string directory = "リソース/データ/";
        const string extention = ".dat";

        internal static T[] LoadFromEnumAll<TEnum, T>(string fileName, Func<string[], TEnum, T> loadAct)
            where TEnum : struct
        {
            var path = directory + fileName + extention;
            var enums = (TEnum[])Enum.GetValues(typeof(TEnum));
            var ret = new T[enums.Length];
            using (StreamReader st = new StreamReader(path, Encoding.Default))
            {
                // Skips the header line; row i then belongs to the i-th value of Enum.GetValues,
                // so the rows must follow enum order.
                st.ReadLine();
                for (int i = 0; i < enums.Length; i++)
                {
                    ret[i] = loadAct(st.ReadLine().Split(','), enums[i]);
                }
            }
            return ret;
        }
    }
}
