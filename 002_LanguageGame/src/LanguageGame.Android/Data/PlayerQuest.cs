/*
 * Maps a row linking a PlayerData to a quest and language; only PlayerDataId is declared a foreign
 * key.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace LanguageGame.Data
{
    [Table("PlayerQuest")]
    public class PlayerQuest
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public int QuestId { get; set; }
        public int LanguageId { get; set; }

        [ForeignKey(typeof(PlayerData))]
        public int PlayerDataId { get; set; }
    }
}
