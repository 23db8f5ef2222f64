using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using HadoukInput;
using FontBuddyLib;
using MenuBuddy;
using FlashCards;
using Microsoft.Xna.Framework.Content;
using System.Threading.Tasks;
using InputHelper;
using ResolutionBuddy;
using System;

namespace LanguageGame
{
    public class LanguageQuestionScreen : QuestionScreen
    {
        public event EventHandler<ClickEventArgs> OnDontKnowButton;

        public LanguageQuestionScreen( Deck cards, ContentManager content = null, bool flipQuestion = false) : base(cards, content, flipQuestion)
        {
        }

        public LanguageQuestionScreen(string question, string correctAnswer, List<string> wrongAnswers, ContentManager content = null, bool flipQuestion = false) : base(question, correctAnswer, wrongAnswers, content, flipQuestion)
        {
        }

        public async override Task LoadContent()
        {
            await base.LoadContent();

            // Add an item to ask for help
            PulsateBuddy font = new PulsateBuddy()
            {
                ShadowSize = 1f,
                ShadowOffset = Vector2.Zero,
            };
            // The label font is 45% of the medium font size.
            font.LoadContent(Content, StyleSheet.MediumFontResource, true, (int)(StyleSheet.MediumFontSize * 0.45f));

            Label label = new Label("I don't know!", font)
            {
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Center,
                TransitionObject = new WipeTransitionObject(TransitionWipeType.Spin)
            };

            // Anchored at the bottom centre of the title-safe area. It is sized 1.5 times the
            // label and must be created after the label so the label's size is known.
            RelativeLayoutButton button = new RelativeLayoutButton()
            { 
                Position = new Point(Resolution.TitleSafeArea.Center.X, Resolution.TitleSafeArea.Bottom),
                Horizontal = HorizontalAlignment.Center,
                Vertical = VerticalAlignment.Bottom,
                Size = label.Rect.Size.ToVector2() * 1.5f,
                TransitionObject = new WipeTransitionObject(TransitionWipeType.Spin)
            };

            button.AddItem(label);

            AddItem(button);

            button.OnClick += Button_OnClick;
        }

        private void Button_OnClick(object sender, ClickEventArgs e)
        {
            OnDontKnowButton?.Invoke(sender, e);
        }

        public OkScreen GetAnswerScreen()
        {
            // The language follows FlipQuestion: the primary language when flipped, otherwise the
            // translation language. The screen's name is passed as the question text.
            return new AnswerScreen(FlipQuestion ? Deck.PrimaryLanguage : Deck.TranslationLanguage, ScreenName, CorrectAnswerText, Content);
        }
    }
}
