/*
 * Pairs fixed enemy data from the 敵データ CSV (a name, a life value and a score award) with a defeat
 * counter that can change. CSVFileLoader fills the static array when the class is first used. Each
 * entry's counter starts at zero because the constructor calls Reset. Load and Save each handle
 * exactly one line per entry, so callers must visit the entries in the same order in both
 * directions.
 */
namespace GirlsEden.State
{
    /// <summary>敵リストの列挙定数</summary>
    enum EnemyList
    {
        JumpBall,
        Goblin,
        Orc,
        Hobbit,
        Maid,
        FishGirl,
        MimicItem,
        MimicDoor,
        NeedleRat,
        Needle,
        GuillotineBlade,
        Ghost,
        CrazyCloud,
        LaserCannon,
        Cockroach,
        HoppingGirl,
        SwordWoman,
        While,
        Satellite,
        ShieldGunner,
        Vomiter,
        GhostKnight,
        Succubus,
        BeastDevil,
        ShadowDevil,
        BurningDevil,
        RampageDevil,
        GigantDevil,
        LastBoss0,
        LastBoss1,
    }

    /// <summary>敵の図鑑リストに使用する情報のクラス</summary>
    sealed class EnemyListData
    {
        #region 敵リスト情報

        private const string fileName = "敵データ";

        /// <summary>
        /// Columns 1 to 3 give the name, life and score, and column 0 is not read. int.Parse throws
        /// when a life or score cell is not numeric.
        /// </summary>
        private const int nameTag = 1;
        private const int lifeTag = 2;
        private const int scoreTag = 3;

        /// <summary>敵リスト情報</summary>
        public static EnemyListData[] Ary { get; } =
            CSVFileLoader.LoadFromEnumAll(fileName, (string[] arg, EnemyList e) => new EnemyListData()
            {
                Name = arg[nameTag],
                Life = int.Parse(arg[lifeTag]),
                AddScore = int.Parse(arg[scoreTag]),
            });

        /// <summary>敵の名前</summary>
        public string Name { get; private set; }

        /// <summary>敵のライフ</summary>
        public int Life { get; private set; }

        /// <summary>倒した時の加算スコア</summary>
        public int AddScore { get; private set; }

        /// <summary>敵を倒した数</summary>
        public int DefeatCount { get; set; }

        /// <summary>敵を一度でも倒しているかの判定</summary>
        public bool IsDefeat { get { return DefeatCount > 0; } }

        #endregion

        #region メソッド

        /// <summary>このクラス生成</summary>
        private EnemyListData() { Reset(); }

        /// <summary>状態をリセット</summary>
        public void Reset() { DefeatCount = 0; }

        /// <summary>状態をファイルから読み込み</summary>
        /// <param name="sr">ストリーム</param>
        public void Load(System.IO.StreamReader sr)
        {
            // At the end of the stream ReadLine returns null, which int.Parse rejects with an
            // exception. The line must hold the plain integer that Save wrote.
            DefeatCount = int.Parse(sr.ReadLine());
        }

        /// <summary>状態をファイルに書き込み</summary>
        /// <param name="sw">ストリーム</param>
        public void Save(System.IO.StreamWriter sw)
        {
            sw.WriteLine(DefeatCount);
        }

        #endregion
    }
}
