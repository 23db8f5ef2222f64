/*
 * SQLite row holding one language id, keyed by an auto-incremented nullable Id.
 */
using SQLite;
using System;

namespace LanguageGame.Data
{
    [Table("CurrentLanguage")]
    public class CurrentLanguage
    {
        [PrimaryKey, AutoIncrement]
        public Int32? Id { get; set; }

        public int CurrentLanguageId { get; set; }
    }
}
