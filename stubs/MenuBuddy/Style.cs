// Stand-in for the MenuBuddy library: its enums and style sheet. Written from the project's call sites.
using Microsoft.Xna.Framework;

namespace MenuBuddy
{
	/// <summary>
	/// Which point of an item its Position names, left to right (Center and Centered are the same).
	/// </summary>
	public enum HorizontalAlignment
	{
		Left,
		Center,
		Centered,
		Right,
	}

	/// <summary>
	/// Which point of an item its Position names, top to bottom (Center, Centered and Middle are the same).
	/// </summary>
	public enum VerticalAlignment
	{
		Top,
		Center,
		Centered,
		Middle,
		Bottom,
	}

	/// <summary>
	/// How a StackLayout lines up its items. Top and Left: one under the other (the project's lists use both);
	/// Horizontal: in a row from the left; Right: in a row from the right.
	/// </summary>
	public enum StackAlignment
	{
		Top,
		Left,
		Right,
		Horizontal,
	}

	/// <summary>
	/// The style-sheet font a Label uses (Normal is the medium font).
	/// </summary>
	public enum FontSize
	{
		Small,
		Medium,
		Normal,
	}

	/// <summary>
	/// How an item moves while its screen comes on or goes off.
	/// </summary>
	public enum TransitionWipeType
	{
		Both,
		BottomToTop,
		DownRightReveal,
		Fade,
		FastRightToLeft,
		FlyIn,
		LeftIn,
		LeftToRight,
		OpenFromCenter,
		RadialOutToIn,
		Right,
		RightToLeft,
		SlideRight,
		Spin,
		TopToBottom,
	}

	/// <summary>
	/// Whether a screen (or a transition) is coming on or going off.
	/// </summary>
	public enum TransitionState
	{
		On,
		Off,
	}

	/// <summary>
	/// Fonts and colours shared by the menus. A null font resource means DejaVuSans.
	/// </summary>
	public static class StyleSheet
	{
		public static string LargeFontResource { get; set; }

		public static int LargeFontSize { get; set; } = 96;

		public static string MediumFontResource { get; set; }

		public static int MediumFontSize { get; set; } = 64;

		public static string SmallFontResource { get; set; }

		public static int SmallFontSize { get; set; } = 36;

		public static Color MessageBoxTextColor { get; set; } = Color.White;
	}
}

namespace MenuBuddy.Transitions
{
	/// <summary>
	/// Nothing of the project's lives here; this type only lets `using MenuBuddy.Transitions;` resolve.
	/// </summary>
	internal static class NamespaceMarker
	{
	}
}

namespace MenuBuddy.Store
{
	/// <summary>
	/// Nothing of the project's lives here; this type only lets `using MenuBuddy.Store;` resolve.
	/// </summary>
	internal static class NamespaceMarker
	{
	}
}
