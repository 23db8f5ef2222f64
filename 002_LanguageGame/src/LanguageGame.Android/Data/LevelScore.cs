/*
 * Maps a stored level score for one language; both constructors leave PrevScore at 0, and the
 * constructor takes levelId, score and languageId in that order.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace LanguageGame.Data
{
    [Table("LevelScores")]
    public class LevelScore
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public int LevelId { get; set; }
        public int LanguageId { get; set; }
        public int PrevScore { get; set; }

        public int Score { get; set; }

        public LevelScore()
        {
        }

        public LevelScore(int levelId, int score, int languageId)
        {
            LevelId = levelId;
            Score = score;
            LanguageId = languageId;
        }
    }
}
