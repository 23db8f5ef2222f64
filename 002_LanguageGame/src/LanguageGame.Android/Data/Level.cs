/*
 * Maps a level row of a Quest, with its name, order index, gate count and map position, and the
 * language resources and monsters linked to it. The Point field is persisted only as the JSON text
 * of Position, because PositionPoint is ignored by the mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;
using Microsoft.Xna.Framework;
using LanguageGame.Data;

namespace LanguageGame.Data
{
    [Table("Levels")]
    public class Level
    {
        private Point _position;

        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        [ForeignKey(typeof(Quest))]
        public int QuestId { get; set; }

        [MaxLength(32)]
        public string Name { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// Each read serializes the Point with Json.NET and each write parses it back, so the
        /// stored text must be valid Point JSON within 32 characters.
        /// </summary>
        [MaxLength(32)]
        public string Position
        {
            get
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(_position);

            }
            set
            {
                _position = Newtonsoft.Json.JsonConvert.DeserializeObject<Point>(value);
            }
        }

        [Ignore]
        public Point PositionPoint
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }
     
        public int GateAmount { get; set; }

        [ManyToOne]
        public Quest Quest { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<LevelLanguageResource> LevelLanguageResources { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<LevelMonster> LevelMonsters { get; set; }

        public bool HasLanguageResource(LanguageResource languageResource)
        {
            // Links whose LanguageResource is not loaded are skipped. Ids are int?, so two unsaved
            // resources with null Ids compare equal.
            return LevelLanguageResources.Exists(x => x.LanguageResource != null && x.LanguageResource.Id == languageResource.Id);
        }

        public Level()
        {
            // The default position is (128, 128); a loaded row overwrites it through the Position
            // setter.
            PositionPoint = new Point(128, 128);
            LevelLanguageResources = new List<LevelLanguageResource>();
            LevelMonsters = new List<LevelMonster>();
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
