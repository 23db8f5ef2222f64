/*
 * Maps a quest, and the sprites placed on it, to SQLite tables through sqlite-net attributes, with
 * SQLiteNetExtensions linking the two by QuestId. Image columns are stored as relative filename
 * strings but kept in FilenameBuddy.Filename objects. The ambient light colour and each sprite
 * position are stored as JSON text. The constructor must create every Filename wrapper before the
 * ORM assigns the string columns, because each string setter writes straight into its wrapper.
 */
using Microsoft.Xna.Framework;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;

namespace LanguageGame.Data
{
    [Table("Quests")]
    public class Quest
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        [Unique, MaxLength(32)]
        public string Name { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// The column holds only the relative filename. Reading it asks the wrapper and writing it
        /// updates the wrapper, so the stored string and the wrapper always agree.
        /// </summary>
        [MaxLength(64)]
        public string BackgroundImage 
        { 
            get => BackgroundImageFilename.GetRelFilename();
            set => BackgroundImageFilename.SetRelFilename(value); 
        }

        /// <summary>
        /// Marked Ignore so the wrapper object itself is not mapped. The BackgroundImage string
        /// above is its stored form.
        /// </summary>
        [Ignore]
        public FilenameBuddy.Filename BackgroundImageFilename { get; set; }

        [MaxLength(64)]
        public string LevelDotImage
        {
            get => LevelDotImageFilename.GetRelFilename();
            set => LevelDotImageFilename.SetRelFilename(value);
        }

        private FilenameBuddy.Filename LevelDotImageFilename { get; set; }

        /// <summary>
        /// Derived from the wrapper on each read, giving the relative path without its extension.
        /// Nothing is stored for it.
        /// </summary>
        [Ignore]
        public string LevelDotImageNoExt => LevelDotImageFilename.GetRelPathFileNoExt();

        [MaxLength(64)]
        public string LevelDotCompletedImage
        {
            get => LevelDotCompletedImageFilename.GetRelFilename();
            set => LevelDotCompletedImageFilename.SetRelFilename(value);
        }

        private FilenameBuddy.Filename LevelDotCompletedImageFilename { get; set; }

        [Ignore]
        public string LevelDotCompletedImageNoExt => LevelDotCompletedImageFilename.GetRelPathFileNoExt();

        [MaxLength(64)]
        public string IconImage
        {
            get => IconImageFilename.GetRelFilename();
            set => IconImageFilename.SetRelFilename(value);
        }

        private FilenameBuddy.Filename IconImageFilename { get; set; }

        [Ignore]
        public string IconImageNoExt => IconImageFilename.GetRelPathFileNoExt();

        [MaxLength(64)]
        public string BattleBackgroundImage
        {
            get => BattleBackgroundImageFilename.GetRelFilename();
            set => BattleBackgroundImageFilename.SetRelFilename(value);
        }
        
        [MaxLength(64)]
        public string QuestStartText { get; set; }

        [MaxLength(64)]
        public string QuestEndText { get; set; }

        [Ignore]
        public FilenameBuddy.Filename BattleBackgroundImageFilename { get; set; }

        [Ignore]
        public Color AmbientLightColor { get; set; }

        /// <summary>
        /// Round-trips AmbientLightColor as JSON text. A null or empty column value leaves the
        /// colour unchanged, so a row with no value keeps the grey set in the constructor.
        /// </summary>
        [MaxLength(32)]
        public string AmbientLight
        {
            get => Newtonsoft.Json.JsonConvert.SerializeObject(AmbientLightColor);
            set
            {
                if(!string.IsNullOrEmpty(value))
                {
                    AmbientLightColor = Newtonsoft.Json.JsonConvert.DeserializeObject<Color>(value);
                }                
            }
        }

        /// <summary>
        /// With cascade all, recursive reads and writes through SQLiteNetExtensions carry a quest's
        /// levels and sprites along with it, joined by their foreign keys.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<Level> Levels { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<QuestSprite> QuestSprites { get; set; }

        /// <summary>
        /// The ORM builds each row object with this constructor before filling its columns, so
        /// every wrapper must exist here before any string setter can run.
        /// </summary>
        public Quest()
        {
            BackgroundImageFilename = new FilenameBuddy.Filename();
            LevelDotImageFilename = new FilenameBuddy.Filename();
            LevelDotCompletedImageFilename = new FilenameBuddy.Filename();
            IconImageFilename = new FilenameBuddy.Filename();
            BattleBackgroundImageFilename = new FilenameBuddy.Filename();

            // Default ambient light is a dark grey, 0.2 of full intensity on each channel.
            AmbientLightColor = new Color(0.2f, 0.2f, 0.2f);

            Levels = new List<Level>();
            QuestSprites = new List<QuestSprite>();
        }

        public override string ToString() => Name;
    }

    [Table("QuestSprites")]
    public class QuestSprite
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        /// <summary>
        /// Links the sprite to its quest row. SQLiteNetExtensions uses this key to fill Quest below
        /// and the parent's QuestSprites list.
        /// </summary>
        [ForeignKey(typeof(Quest))]
        public int QuestId { get; set; }

        [MaxLength(64)]
        public string MonsterResource { get; set; }

        /// <summary>
        /// Stored as the JSON form of _position. The getter serializes the point on each read, and
        /// the setter replaces it by deserializing the column text.
        /// </summary>
        [MaxLength(32)]
        public string Position 
        {
            get => Newtonsoft.Json.JsonConvert.SerializeObject(_position);
            set => _position = Newtonsoft.Json.JsonConvert.DeserializeObject<Point>(value);
        }

        Point _position;

        [ManyToOne]
        public Quest Quest { get; set; }
    }
}
