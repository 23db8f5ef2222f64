/*
 * Maps the join row that places a Monster in a Level, with that instance's own health and its
 * order index within the level.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace LanguageGame.Data
{
    [Table("LevelMonsters")]
    public class LevelMonster
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        [ForeignKey(typeof(Level))]
        public int LevelId { get; set; }

        [ForeignKey(typeof(Monster))]
        public int MonsterId { get; set; }

        public int Health { get; set; }
        public int LevelMonstersIndex { get; set; }

        [ManyToOne]
        public Monster Monster { get; set; }

        [ManyToOne]
        public Level Level { get; set; }

        public LevelMonster()
        {
            // The default health is 600; a loaded row replaces it.
            Health = 600;
        }

        public override string ToString()
        {
            // Prints, for example, "Goblin HP:600" when the monster is loaded, and just "HP:600"
            // when it is not.
            if(this.Monster != null)
            {
                return string.Format("{0} HP:{1}", this.Monster.Name, Health);
            }

            return string.Format("HP:{0}", Health);
        }
    }
}
