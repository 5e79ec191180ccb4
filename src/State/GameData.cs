/*
 * Loads, saves and resets the whole game state across numbered save slots. Save and Load visit the
 * player state, weapon list, stage list, enemy list and play data in the same fixed order, one
 * line-based text file per slot. Because each reader consumes lines in turn, the two orders must
 * stay identical. The Init methods reset the blood pools and per-run state when a stage starts, a
 * floor starts or the next floor begins.
 */
using System.IO;

namespace GirlsEden.State
{
    static class GameData
    {
        /// <summary>
        /// Three slots: ids 0 to 2 map to data1.dat through data3.dat, relative to the working
        /// directory.
        /// </summary>
        public static int Length { get { return 3; } }
        public static string GetPath(int id) { return "data" + (id + 1) + ".dat"; }

        /// <summary>
        /// 指定したデータがあるか。
        /// </summary>
        /// <param name="id">データ番号。</param>
        /// <returns>指定したデータがあったらtrue。</returns>
        public static bool Exists(int id)
        {
            return File.Exists(GetPath(id));
        }

        public static void AllReset()
        {
            PlayerState.Instance.AllReset();
            foreach (var item in PlayerWeaponListData.Ary)
            { item.Reset(); }
            foreach (var item in StageListData.Ary)
            { item.Reset(); }
            foreach (var item in EnemyListData.Ary)
            { item.Reset(); }
            PlayData.Instance.AllReset();
        }

        /// <summary>
        /// Returns false and leaves the state untouched when the slot file is missing.
        /// </summary>
        public static bool Load(int id)
        {
            if (Exists(id))
            {
                using (StreamReader sr = new StreamReader(GetPath(id)))
                {
                    PlayerState.Instance.Load(sr);
                    foreach (var item in PlayerWeaponListData.Ary)
                    { item.Load(sr); }
                    foreach (var item in StageListData.Ary)
                    { item.Load(sr); }
                    foreach (var item in EnemyListData.Ary)
                    { item.Load(sr); }
                    PlayData.Instance.Load(sr);
                }
                return true;
            }
            else
            { return false; }
        }

        /// <summary>
        /// StreamWriter on a path replaces any existing file, so the slot is fully rewritten.
        /// </summary>
        public static void Save(int id)
        {
            using (StreamWriter sw = new StreamWriter(GetPath(id)))
            {
                PlayerState.Instance.Save(sw);
                foreach (var item in PlayerWeaponListData.Ary)
                { item.Save(sw); }
                foreach (var item in StageListData.Ary)
                { item.Save(sw); }
                foreach (var item in EnemyListData.Ary)
                { item.Save(sw); }
                PlayData.Instance.Save(sw);
            }
        }

        public static void InitStageStartTime(StageList stage, StageMode mode)
        {
            BloodBig.Init();
            BloodDot.Init();
            PlayData.Instance.InitStageStartTime(stage, mode);
            // The mode supplies the number of continues given to the player for this run.
            PlayerState.Instance.InitStageStartTime(mode.GetContinueCount());
        }

        public static void InitFloor()
        {
            BloodBig.Init();
            BloodDot.Init();
            PlayerState.Instance.InitFloorTime();
            ActionPart.Instance.Reset();
        }

        public static void InitNextFloor()
        {
            // Any time left on the limit is added to the score before the floor number advances
            // and the floor is reset.
            PlayData.Instance.Score += PlayerState.Instance.TimeLimit;
            PlayerState.Instance.NowFloor++;
            GameData.InitFloor();
        }
    }
}
