/*
 * Shows a reward as a coin or gem icon followed by its amount in a horizontal row, all sized by
 * one scale factor and sharing the caller's transition object.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MenuBuddy;
using FontBuddyLib;
using LanguageGame.Data;

namespace LanguageGame
{
	public class RewardAmount : AbsoluteLayout
	{
		public RewardAmount(IScreen screen, RewardItem rewardItem, ITransitionObject transition, float scale=1)
		{
			StackLayout mainLayout = new StackLayout(StackAlignment.Horizontal)
			{
				Vertical = VerticalAlignment.Top, Horizontal = HorizontalAlignment.Center
			};

			// Any reward type other than "Gold" gets the gem icon.
			mainLayout.AddItem(new PaddedLayout(0, 0, 0, (int)(4*scale), new Image(screen.Content.Load<Texture2D>(
				rewardItem.RewardType == "Gold" ? "SingleGold" : "SingleGem"))
			{
				Highlightable = false,
				TransitionObject = transition,
				Scale = .48f*scale
			}) {Vertical = VerticalAlignment.Center, Horizontal = HorizontalAlignment.Center });

			// The gap and paddings grow with scale: at scale 2 the shim is 16 wide and each
			// padding is 8.
			mainLayout.AddItem(new Shim(8*scale, 0));
			ShadowTextBuddy buddy = new ShadowTextBuddy
			{
				ShadowOffset = new Vector2(0, 1.5f),
				ShadowSize = 1.1f
			};
			buddy.LoadContent(screen.Content, StyleSheet.MediumFontResource, true, StyleSheet.MediumFontSize);
			mainLayout.AddItem(new PaddedLayout(0, 0, (int)(4 * scale), 0,new Label(
				string.Format("{0}", rewardItem.Amount),buddy)
			{
				Highlightable = false,
				TransitionObject = transition,
				Scale = .4f*scale
			})
			{Vertical = VerticalAlignment.Center, Horizontal = HorizontalAlignment.Center});

			// The layout takes the row's size after the icon, gap and amount are added, so its
			// bounds wrap all three.
			Size = mainLayout.Rect.Size.ToVector2();

			AddItem(mainLayout);
		}
	}
}
