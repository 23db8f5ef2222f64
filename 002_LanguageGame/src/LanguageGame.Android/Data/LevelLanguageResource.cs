/*
 * Maps the join row that links a Level to a LanguageResource, with an index for the resource's
 * place in that level.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace LanguageGame.Data
{
    [Table("LevelLanguageResources")]
    public class LevelLanguageResource
    {        
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        [ForeignKey(typeof(Level))]
        public int LevelId { get; set; }

        [ForeignKey(typeof(LanguageResource))]
        public int LanguageResourceId { get; set; }

        public int LevelLanguageResourceIndex { get; set; }

        [ManyToOne]
        public Level Level { get; set; }

        [ManyToOne]
        public LanguageResource LanguageResource { get; set; }

        public override string ToString()
        {
            // Gives an empty string rather than throwing when the linked resource has not been
            // loaded onto this object.
            if(this.LanguageResource == null)
            {
                return "";
            }

            return this.LanguageResource.LanguageContentItem;
        }
    }
}
