// Stand-in for the InputHelper library: the click that the menus hand to their buttons. Written from the project's call sites.
using System;
using Microsoft.Xna.Framework;

namespace InputHelper
{
	/// <summary>
	/// One click (or tap) at a point of the 1920x1080 game screen.
	/// </summary>
	public class ClickEventArgs : EventArgs
	{
		/// <summary>
		/// Where the click landed, in game-screen coordinates. Code may set it to click by hand.
		/// </summary>
		public Vector2 Position { get; set; }
	}
}
