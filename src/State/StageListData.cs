/*
 * Holds the data for each stage. Ary is built by CSVFileLoader.LoadFromEnumAll, with the static
 * Load as the builder for each row. That builder takes the checker and default flag from the
 * StageList value's attribute, the name from column 1 and the boss floor from column 2. Only
 * IsClear is saved and loaded, as one line per stage.
 */
namespace GirlsEden.State
{
    using System;
    internal sealed class StageListData
    {
        private const String fileName = "ダンジョンデータ";
        private const int nameTag = 1;
        private const int bossAreaTag = 2;

        public String Name { get; private set; }
        public int? BossArea { get; private set; }
        public bool IsEndlessModeOnly => !this.BossArea.HasValue;
        public bool CanPlayEndlessMode => this.PlayChecker.EndlessModePlayCondition;
        public bool DefaultPlayCheck { get; }
        public StagePlayChecker PlayChecker { get; }
        public bool IsClear { get; set; }
        private StageListData(StageListAttribute att)
        {
            this.DefaultPlayCheck = att.DefaultPlayCheck;
            this.PlayChecker = att.PlayChecker;
            this.Reset();
        }
        public void Reset()
        {
            this.IsClear = false;
        }
        public void Load(System.IO.StreamReader sr)
        {
            // Boolean.Parse accepts only true or false text, so a malformed save line throws
            // FormatException.
            this.IsClear = Boolean.Parse(sr.ReadLine());
        }
        public void Save(System.IO.StreamWriter sw)
        {
            sw.WriteLine(this.IsClear);
        }

        private static StageListData Load(String[] arg, StageList e)
        {
            StageListData ret = new StageListData(AttributeLoader.LoadFromEnum<StageList, StageListAttribute>(e));
            ret.Name = arg[nameTag];
            // A non-numeric column leaves BossArea null, which makes the stage endless-only and
            // keeps ActionPart from building boss rooms for it.
            if (int.TryParse(arg[bossAreaTag], out int bossArea))
                ret.BossArea = bossArea;
            return ret;
        }
        public static StageListData[] Ary { get; } = CSVFileLoader.LoadFromEnumAll<StageList, StageListData>(fileName, Load);
    }
}
