using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;

namespace LanguageGame.Data
{
	#region Data Model for user languages

	/// <summary>
	/// Users Languages
	/// </summary>
	[Table("Languages")]
	public class Language
	{
		/// <summary>
		/// row ID
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int? Id { get; set; }

		/// <summary>
		/// The target language that is supposed to
		/// be spoken
		/// </summary>
		[MaxLength(64)]
		public string LanguageName { get; set; }

        /// <summary>
		/// LanguageResource in the Deck
		/// </summary>
		[OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<LanguageResource> LanguageResources { get; set; }

		/// <summary>
		/// Initialize a new Language
		/// </summary>
		public Language()
        {
            // Starts with an empty list so resources can be added before the row is saved.
            LanguageResources = new List<LanguageResource>();
        }

		public Language(string languageName) : this()
		{
			LanguageName = languageName;
		}

		/// <summary>
		/// Returns LanguageName, which stays null after the parameterless constructor.
		/// </summary>
		public override string ToString()
        {
            return LanguageName;
        }
	}
	#endregion
}
