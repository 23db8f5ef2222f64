/*
 * Maps one row of the LanguageResources table: a content item of up to 64 characters owned by a
 * Language, with the level links that use it and that cascade with it.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace LanguageGame.Data
{
    [Table("LanguageResources")]
    public class LanguageResource
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        [ForeignKey(typeof(Language))]
        public int LanguageId { get; set; }

        [MaxLength(64)]
        public string LanguageContentItem { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<LevelLanguageResource> LevelLanguageResources { get; set; }

        [ManyToOne]
        public Language Language { get; set; }

        public LanguageResource()
        {
            // Starts as an empty list so links can be added without a null check.
            LevelLanguageResources = new List<LevelLanguageResource>();
        }

        public override string ToString()
        {
            return this.LanguageContentItem;
        }
    }
}
