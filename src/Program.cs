using GirlsEden.Config;
using GirlsEden.GUI;

namespace GirlsEden
{
    static class Program
    {
        internal static string Name { get { return "少女たちのエデン"; } }

        internal static string Author { get { return "(C) 2016 gallera"; } }

        internal static int DefaultWidth { get { return 450; } }

        internal static int DefaultHeight { get { return 450; } }
        //↑ゲームの窓サイズ


        static void Main()
        {
            // Loading first lets the saved keys, size and volume apply from the first scene.
            ConfigData.Load();
            Start();
            ConfigData.Save();
        }

        static void Start()
        {
            var dis = Display.Instance;
            dis.Scene = new CopyrightScene();
            dis.Show();
        }
    }
}
