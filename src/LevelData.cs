namespace MoneyRunner
{
    /// <summary>
    /// The saved result of one level: cleared or not, the best score and the shortest finishing
    /// time in seconds (0 while the level was never finished).
    /// </summary>
    public class LevelData
    {
        public int levelId { get; set; }
        public bool isClear { get; set; }
        public int maxScore { get; set; }
        public float bestTime { get; set; }

        public LevelData()
        {
        }

        public LevelData(int levelId)
        {
            this.levelId = levelId;
        }

        public void setData(int score, bool clear, float time)
        {
            if (score > maxScore)
            {
                maxScore = score;
            }
            if (clear)
            {
                if (!isClear || time < bestTime)
                {
                    bestTime = time;
                }
                isClear = true;
            }
        }
    }
}
