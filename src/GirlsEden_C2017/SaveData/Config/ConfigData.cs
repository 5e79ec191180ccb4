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
                return;
            }

            using (StreamReader st = new StreamReader(path))
            {
                foreach (var item in UseKeyButtonAttribute.Ary)
                {
                    item.NowKey = EnumHelper.Parse<SharpDX.DirectInput.Key>(st.ReadLine());
                }
                Display.Instance.SizePercent = EnumHelper.Parse<DisplaySizePercent>(st.ReadLine());
                BgmPlayer.Instance.Volume = EnumHelper.Parse<BgmVolume>(st.ReadLine());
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
