/*
 * Keeps the key bindings, display size and BGM volume in a plain text file between runs, one value
 * per line: each binding in UseKeyButtonAttribute.Ary order, then the size, then the volume. Load
 * and Save must walk the same order.
 */
using System.IO;
using GirlsEden.GUI;
using GirlsEden.Input;
using GirlsEden.Resource;

namespace GirlsEden.Config
{
    static class ConfigData
    {
        const string path = "config.txt";


        internal static void Load()
        {
            if (!File.Exists(path))
            {
                // With no file, the current defaults stay.
                return;
            }

            using (StreamReader st = new StreamReader(path))
            {
                foreach (var item in UseKeyButtonAttribute.Ary)
                {
                    // A missing or unreadable line leaves that setting as it is, because
                    // EnumHelper.Parse falls back to the value passed in.
                    item.NowKey = EnumHelper.Parse(st.ReadLine(), item.NowKey);
                }
                Display.Instance.SizePercent = EnumHelper.Parse(st.ReadLine(), Display.Instance.SizePercent);
                BgmPlayer.Instance.Volume = EnumHelper.Parse(st.ReadLine(), BgmPlayer.Instance.Volume);
            }
        }

        internal static void Save()
        {
            using (StreamWriter st = new StreamWriter(path))
            {
                foreach (var item in UseKeyButtonAttribute.Ary)
                {
                    st.WriteLine(item.NowKey);
                }
                st.WriteLine(Display.Instance.SizePercent);
                st.WriteLine(BgmPlayer.Instance.Volume);
            }
        }
    }
}
