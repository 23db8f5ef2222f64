/*
 * Base for combat menus that sit over the combat view. Their buttons fly from a start point to
 * their place and close the menu when clicked. It keeps the acting combatant and the combat
 * screen. LoadContent turns the combatant's world position into screen space so subclasses can
 * place buttons near it. The three Create helpers differ only in what the button holds: an
 * optional plain icon, an icon over a background, or that icon followed by a text label. AddTitle
 * puts a heading near the top of the title-safe area.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MenuBuddy;
using InputHelper;
using FontBuddyLib;
using ResolutionBuddy;
using FilenameBuddy;
using GameTimer;
using RenderBuddy;
using AnimationLib;
using Microsoft.Xna.Framework.Input;
using MenuBuddy.Transitions;
using MatrixExtensions;
using GameDonkeyLib;

namespace LanguageGame
{
	public abstract class SelectionScreen : WidgetScreen
	{
		protected Combatant Player { get; private set; } = null;
		protected CombatScreen CombatScreen { get; private set; } = null;
		protected Vector2 PlayerPosition { get; private set; } = Vector2.Zero;

		protected SelectionScreen(string screenname, Combatant player, CombatScreen combatScreen, Microsoft.Xna.Framework.Content.ContentManager content) : base(screenname, content)
		{
			this.Player = player;
			this.CombatScreen = combatScreen;
			// Marks this menu as covering the screens below it and as not being covered by screens
			// above it.
			CoveredByOtherScreens = false;
			CoverOtherScreens = true;
		}

		public override async Task LoadContent()
		{
			await base.LoadContent();
			// The camera's translation matrix maps the player's world position to screen pixels.
			// PlayerPosition stays zero until this runs.
			PlayerPosition = CombatScreen.Engine.Renderer.Camera.TranslationMatrix.Multiply(Player.Position);
		}

		protected IButton CreateButton(string iconImage, bool pulsateIcon, Vector2 size, Vector2 startPos, Vector2 endPos, Color color)
		{
			// The button and its icon share one transition object, so both move from startPos to
			// endPos together.
			var transObj = new PointTransitionObject(startPos);
			var button = new RelativeLayoutButton
			{
				Size = size,
				Position = endPos.ToPoint(),
				TransitionObject = transObj,
				Vertical = VerticalAlignment.Center,
				Horizontal = HorizontalAlignment.Center,
				ClickedSound = "MenuMove"
			};

			// An empty iconImage leaves an invisible hit area of the given size, which can serve
			// as a tap zone.
			if (!string.IsNullOrEmpty(iconImage))
			{
				button.AddItem(new Image(Content.Load<Texture2D>(iconImage))
				{
					Horizontal = HorizontalAlignment.Center,
					Vertical = VerticalAlignment.Center,
					Layer = 2,
					Size = size,
					FillRect = true,
					TransitionObject = transObj,
					FillColor = color,
					Highlightable = false,
					AlwaysPulsate = pulsateIcon,
				});
			}

			// Every button made here closes the menu on click. Callers attach their own handlers
			// to report the choice.
			button.OnClick += (obj, e) => ExitScreen();

			return button;
		}

		protected IButton CreateButtonWithBackground(string backgroundImage, string iconImage, bool pulsateIcon, float size, Vector2 startPos, Vector2 endPos)
		{
			var transObj = new PointTransitionObject(startPos);
			var button = new RelativeLayoutButton
			{
				Size = new Vector2(size),
				Position = endPos.ToPoint(),
				TransitionObject = transObj,
				Vertical = VerticalAlignment.Center,
				Horizontal = HorizontalAlignment.Center,
				ClickedSound = "MenuMove"
			};

			button.AddItem(CreateIconWithBackground(backgroundImage, iconImage, pulsateIcon, size, transObj));

			button.OnClick += (obj, e) => ExitScreen();

			return button;
		}

		protected IButton CreateButtonWithBackgroundAndText(string text, string backgroundImage, string iconImage, bool pulsateIcon, float size, Vector2 startPos, Vector2 endPos, IFontBuddy font, float fontScale)
		{
			var transObj = new PointTransitionObject(startPos);
			var button = new StackLayoutButton
			{
				Size = new Vector2(size),
				Position = endPos.ToPoint(),
				TransitionObject = transObj,
				Vertical = VerticalAlignment.Center,
				Horizontal = HorizontalAlignment.Center,
				Alignment = StackAlignment.Left,
				ClickedSound = "MenuMove"
			};

			var icon = CreateIconWithBackground(backgroundImage, iconImage, pulsateIcon, size, transObj);
			button.AddItem(icon);
			// An 8 by 8 shim spaces the icon from the label, and the label sits inside a padded
			// layout.
			button.AddItem(new Shim(8, 8));

			var textLabel = new Label(text, font)
			{
				Vertical = VerticalAlignment.Center,
				Horizontal = HorizontalAlignment.Left,
				Scale = fontScale,
				TransitionObject = transObj
			};

			var textItem = new PaddedLayout(0, 0, 32, 0, textLabel);
			button.AddItem(textItem);

			button.OnClick += (obj, e) => ExitScreen();

			return button;
		}

		private IconWithBackground CreateIconWithBackground(string backgroundImage, string iconImage, bool pulsateIcon, float size, PointTransitionObject transition)
		{
			// The icon and its background get a half-transparent white color and are centered in
			// the button.
			return new IconWithBackground(backgroundImage, iconImage, this, transition, pulsateIcon, size, new Color(1, 1, 1, .5f)) { Vertical = VerticalAlignment.Center, Horizontal = HorizontalAlignment.Center };
		}

		protected void AddTitle(string titleText)
		{
			var title = new Label(titleText, this.Content, FontSize.Medium)
			{
				Position = new Point(ResolutionBuddy.Resolution.TitleSafeArea.Center.X, ResolutionBuddy.Resolution.TitleSafeArea.Top + 128),
				Horizontal = HorizontalAlignment.Center,
				Vertical = VerticalAlignment.Top,
				TransitionObject = new WipeTransitionObject(TransitionWipeType.LeftToRight),
				Scale = .8f,
				Highlightable = false
			};

			AddItem(title);
		}
	}	
}
