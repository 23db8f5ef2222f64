// Stand-in for the FlashCards library's deck: cards read from a plain XML file under Content.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FilenameBuddy;
using Microsoft.Xna.Framework.Content;

namespace FlashCards
{
	/// <summary>
	/// A word and its translation.
	/// </summary>
	public class FlashCard
	{
		public string Word { get; set; }

		public string Translation { get; set; }
	}

	/// <summary>
	/// A list of cards. The file is &lt;Deck&gt;&lt;Card Word="..." Translation="..." /&gt;...&lt;/Deck&gt;, relative to the Content folder.
	/// </summary>
	public class Deck
	{
		private readonly Filename _filename;

		public List<FlashCard> Cards { get; } = new List<FlashCard>();

		public string PrimaryLanguage { get; set; }

		public string TranslationLanguage { get; set; }

		public Deck()
		{
		}

		public Deck(string contentRelFilename)
		{
			_filename = new Filename(contentRelFilename);
		}

		/// <summary>
		/// Reads the cards from the file under the content manager's root folder.
		/// </summary>
		public void ReadXmlFile(ContentManager content)
		{
			var path = Path.Combine(AppContext.BaseDirectory, content.RootDirectory, _filename.GetRelFilename());
			Cards.AddRange(XDocument.Load(path).Root.Elements("Card").Select(x => new FlashCard
			{
				Word = (string)x.Attribute("Word"),
				Translation = (string)x.Attribute("Translation")
			}));
		}

		public void AddDeck(Deck deck)
		{
			Cards.AddRange(deck.Cards);
		}
	}
}
