/*
 * Maps a local player-progress row with its language, quest and level indexes, FirstTimeMovieShown
 * flag and start count; both indexes are kept at 1 or above.
 */
using SQLite;

namespace LanguageGame.Data
{
    [Table("PlayerData")]
    public class PlayerData
    {
        private int _currentLevelIndex;
        private int _currentQuestIndex;
        
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public int LanguageId { get; set; }
        /// <summary>
        /// Clamped on both sides: setting 0 or -3 stores 1, and a backing value of 0 or below also
        /// reads as 1, so the index is 1-based.
        /// </summary>
        public int CurrentLevelIndex
        {
            get
            {
                if(_currentLevelIndex <= 0)
                {
                    return 1;
                }
                else
                {
                    return _currentLevelIndex;
                }
            }
            set
            {
                _currentLevelIndex = value > 0 ? value : 1;
            }
        }
        /// <summary>
        /// Uses the same clamping as CurrentLevelIndex.
        /// </summary>
        public int CurrentQuestIndex
        {
            get
            {
                if (_currentQuestIndex <= 0)
                {
                    return 1;
                }
                else
                {
                    return _currentQuestIndex;
                }
            }
            set
            {
                _currentQuestIndex = value > 0 ? value : 1;
            }
        }

        public bool FirstTimeMovieShown { get; set; }

        public int NumTimeStarted { get; set; }

        public PlayerData()
        {
            CurrentLevelIndex = 1;
            CurrentQuestIndex = 1;
            FirstTimeMovieShown = false;
            NumTimeStarted = 0;
        }
    }
}
