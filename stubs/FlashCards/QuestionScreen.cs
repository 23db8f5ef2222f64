// Stand-in for the FlashCards library's question screen: asks one card of a deck and offers the right answer among wrong ones. Written from the project's call sites.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ResolutionBuddy;

namespace FlashCards
{
	/// <summary>
	/// Whether a question was answered correctly.
	/// </summary>
	public class QuestionEventArgs : EventArgs
	{
		public QuestionEventArgs(bool answeredCorrectly)
		{
			AnsweredCorrectly = answeredCorrectly;
		}

		public bool AnsweredCorrectly { get; }
	}

	/// <summary>
	/// A modal screen with a question as its title (and ScreenName) and a button per answer: the right one and up to three wrong ones, shuffled.
	/// Clicking an answer raises QuestionAnswered once and exits the screen.
	/// </summary>
	public class QuestionScreen : WidgetScreen
	{
		private readonly List<string> _answers;
		private readonly Dictionary<string, IButton> _answerButtons = new Dictionary<string, IButton>();
		private bool _answered;

		/// <summary>
		/// Asks a random card of the deck: its Word, answered by Translations; flipped, its Translation, answered by Words.
		/// The wrong answers come from the deck's other cards.
		/// </summary>
		public QuestionScreen(Deck cards, ContentManager content = null, bool flipQuestion = false) : this(Ask(cards, flipQuestion), content, flipQuestion)
		{
			Deck = cards;
		}

		public QuestionScreen(string question, string correctAnswer, List<string> wrongAnswers, ContentManager content = null, bool flipQuestion = false) : base(question, content)
		{
			CorrectAnswerText = correctAnswer;
			FlipQuestion = flipQuestion;
			Modal = true;
			_answers = wrongAnswers.Where(a => a != correctAnswer).Distinct().OrderBy(a => Random.Shared.Next()).Take(3)
				.Append(correctAnswer).OrderBy(a => Random.Shared.Next()).ToList();
		}

		private QuestionScreen((string question, string correct, List<string> wrong) asked, ContentManager content, bool flipQuestion) : this(asked.question, asked.correct, asked.wrong, content, flipQuestion)
		{
		}

		public event EventHandler<QuestionEventArgs> QuestionAnswered;

		protected bool FlipQuestion { get; }

		protected Deck Deck { get; }

		protected string CorrectAnswerText { get; }

		/// <summary>
		/// The answer buttons by their text (filled by LoadContent), so that a click can be made on a chosen answer.
		/// </summary>
		public IReadOnlyDictionary<string, IButton> AnswerButtons => _answerButtons;

		private static (string question, string correct, List<string> wrong) Ask(Deck deck, bool flip)
		{
			string Answer(FlashCard card) => flip ? card.Word : card.Translation;
			var asked = deck.Cards[Random.Shared.Next(deck.Cards.Count)];
			var wrong = deck.Cards.Where(c => c != asked).Select(Answer).ToList();
			return (flip ? asked.Translation : asked.Word, Answer(asked), wrong);
		}

		public override async Task LoadContent()
		{
			await base.LoadContent();
			var area = Resolution.TitleSafeArea;
			var title = new Label(ScreenName, Content)
			{
				Position = new Point(area.Center.X, area.Top),
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Top,
			};
			title.ShrinkToFit(area.Width);
			AddItem(title);

			for (var i = 0; i < _answers.Count; i++)
			{
				var answer = _answers[i];
				var button = new RelativeLayoutButton
				{
					Size = new Vector2(700f, 90f),
					Position = new Point(area.Center.X, area.Top + 130 + i * 110),
					Horizontal = HorizontalAlignment.Center,
					Vertical = VerticalAlignment.Top,
				};
				button.AddItem(new Image(ScreenManager.WhiteTexture) { Size = button.Size, FillColor = new Color(60, 120, 200) });
				var label = new Label(answer, Content) { Horizontal = HorizontalAlignment.Center, Vertical = VerticalAlignment.Center };
				label.ShrinkToFit(660);
				button.AddItem(label);
				button.OnClick += (sender, e) => Answered(answer == CorrectAnswerText);
				AddItem(button);
				_answerButtons[answer] = button;
			}
		}

		private void Answered(bool correct)
		{
			if (_answered)
			{
				return;
			}
			_answered = true;
			QuestionAnswered?.Invoke(this, new QuestionEventArgs(correct));
			ExitScreen();
		}

		public override void Draw(GameTime gameTime)
		{
			ScreenManager.SpriteBatchBegin();
			FadeBackground();
			ScreenManager.SpriteBatchEnd();
			base.Draw(gameTime);
		}
	}
}
