/*
 * PlayData is a single shared instance holding both the current run and lifetime totals. Only
 * HighScore, EnemyDefeatCount and PlayCount are persisted, as three lines. Score, the selected
 * stage and mode, and the boss and damage flags last only for one run. The Text properties put a
 * Japanese label before each number for display.
 */
using System.IO;

namespace GirlsEden.State
{
    sealed class PlayData
    {
        public StageList SelectStage { get; set; }
        public StageMode StageMode { get; set; }

        public int Score { get; set; }
        public string ScoreText { get { return "スコア " + Score; } }

        public int HighScore { get; set; }
        public string HighScoreText { get { return "ハイスコア " + HighScore; } }

        public int EnemyDefeatCount { get; set; }
        public string EnemyDefeatCountText { get { return "総敵撃破数 " + EnemyDefeatCount; } }

        public int PlayCount { get; set; }
        public string PlayCountText { get { return "プレイ回数 " + PlayCount; } }

        public static PlayData Instance { get; } = new PlayData();

        /// <summary>
        /// Calling AllReset here makes the saved totals start at zero before any slot is loaded.
        /// </summary>
        private PlayData() { this.AllReset(); }

        public bool IsDefeatLastBossInMelleWeapon { get; set; }
        public bool IsDefeatLastBossInSword { get; set; }
        public bool IsNoDamageClear { get; set; }

        public bool IsLastBattle { get; set; }

        /// <summary>
        /// Clears only the persisted totals; Score and the run flags are left as they are.
        /// </summary>
        public void AllReset()
        {
            this.HighScore = 0;
            this.EnemyDefeatCount = 0;
            this.PlayCount = 0;
        }

        public void Load(StreamReader sr)
        {
            // ReadLine returns null at end of file, so a truncated save makes int.Parse throw.
            this.HighScore = int.Parse(sr.ReadLine());
            this.EnemyDefeatCount = int.Parse(sr.ReadLine());
            this.PlayCount = int.Parse(sr.ReadLine());
        }

        public void Save(StreamWriter sw)
        {
            sw.WriteLine(this.HighScore);
            sw.WriteLine(this.EnemyDefeatCount);
            sw.WriteLine(this.PlayCount);
        }

        public void InitStageStartTime(StageList stage, StageMode mode)
        {
            this.IsLastBattle = false;
            // Every stage start counts as one play and begins with a score of zero.
            this.PlayCount++;
            this.Score = 0;
            this.SelectStage = stage;
            this.StageMode = mode;
        }
    }
}
