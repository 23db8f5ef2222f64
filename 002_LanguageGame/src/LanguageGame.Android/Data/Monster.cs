/*
 * Maps a monster row whose resource path column is backed by a FilenameBuddy Filename object
 * rather than a string field, together with the level placements that cascade with it.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;
using FilenameBuddy;

namespace LanguageGame.Data
{
    [Table("Monsters")]
    public class Monster
    {       
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        [MaxLength(32)]
        public string Name { get; set; }

        /// <summary>
        /// Ignored by the mapper; only its relative form is stored, through MonsterResource.
        /// </summary>
        [Ignore]
        public Filename MonsterResourceFilename{get; set;}

        /// <summary>
        /// Both the getter and the setter go through MonsterResourceFilename, so that object must
        /// exist before the mapper sets this column; the constructor creates it.
        /// </summary>
        [MaxLength(64)]
        public string MonsterResource 
        {
            get
            {
                return MonsterResourceFilename.GetRelFilename();
            }

            set
            {
                MonsterResourceFilename.SetRelFilename(value);
            }
        }

        [Ignore]
        public string MonsterResourceNoExt
        { 
            get
            {
                return MonsterResourceFilename.GetRelPathFileNoExt();
            }
        }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<LevelMonster> LevelMonsters{get; set;}

        public Monster()
        {
            LevelMonsters = new List<LevelMonster>();
            MonsterResourceFilename = new Filename();
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
