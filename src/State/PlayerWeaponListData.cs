/*
 * Holds per-weapon data for each PlayerWeaponList value. Ary is built once at type initialisation
 * by CSVFileLoader from the CSV named by fileName, which calls Load with each row's fields and its
 * enum value. Load pairs the row's name, performance and acquisition text with that enum member's
 * PlayerWeaponListAttribute, which supplies the default-owned flag and a conditioner. IsGetCheck
 * is the owned flag: Reset restores the attribute default, and Save/Load keep it as one line.
 */
using GirlsEden.State;
using System;
using System.IO;
namespace GirlsEden.State
{
    sealed class PlayerWeaponListData
    {
        #region ローダー
        private const string fileName = "近接武器データ";
        /// <summary>
        /// These are CSV column indices, and column 0 is not read here.
        /// </summary>
        private const int nameTag = 1, performanceTag = 2, getConditionTextTag = 3;
        private static PlayerWeaponListData Load(string[] args, PlayerWeaponList e)
        {
            // The constructor has already run Reset before the initializer fills in the CSV text.
            return new PlayerWeaponListData(AttributeLoader.LoadFromEnum<PlayerWeaponList, PlayerWeaponListAttribute>(e))
            {
                Name = args[nameTag],
                Performance = args[performanceTag],
                GetConditionText = args[getConditionTextTag],
            };
        }
        public static PlayerWeaponListData[] Ary { get; }
            = CSVFileLoader.LoadFromEnumAll<PlayerWeaponList, PlayerWeaponListData>(fileName, Load);
        #endregion

        #region 取得時のみ書き換わる内容
        public string Name { get; private set; }
        public string Performance { get; private set; }
        public string GetConditionText { get; private set; }
        #endregion

        #region 初期値
        public bool DefaultGet { get; }
        public PlayerWeaponGetConditioner GetChecker { get; }
        #endregion

        public bool IsGetCheck { get; set; }
        public bool CanEquip { get { return IsGetCheck; } }
        public bool GetCondition { get { return GetChecker.GetCheck; } }
        private PlayerWeaponListData(PlayerWeaponListAttribute att)
        {
            DefaultGet = att.DefaultGet;
            GetChecker = att.GetChecker;
            Reset();//アトリビュートを反映
        }
        #region ロード、セーブ
        public void Reset() {
            IsGetCheck = DefaultGet;
        }
        public void Load(StreamReader sr)
        {
            // bool.Parse throws FormatException unless the line reads True or False, ignoring
            // case.
            IsGetCheck = bool.Parse(sr.ReadLine());
        }
        public void Save(StreamWriter sw)
        {
            sw.WriteLine(IsGetCheck);
        }
        #endregion
    }

    sealed class PlayerWeaponListAttribute : Attribute
    {
        public bool DefaultGet { get; }
        public PlayerWeaponGetConditioner GetChecker { get; }
        public PlayerWeaponListAttribute(bool defaultGet, Type playerWeaponConditionerType)
        {
            //引数
            DefaultGet = defaultGet;
            // Activator.CreateInstance needs a parameterless constructor, and the cast throws
            // InvalidCastException if the type does not derive from PlayerWeaponGetConditioner.
            GetChecker = (PlayerWeaponGetConditioner)Activator.CreateInstance(playerWeaponConditionerType);
        }
    }
}
