using System;

namespace LanguageGame
{
	/// <summary>
	/// The party position that was targeted, or none when targeting was cancelled.
	/// </summary>
	public class TargetSelectedEventArgs : EventArgs
	{
		public PartyPosition? TargetPosition { get; private set; }

		public bool Cancelled => TargetPosition == null;

		public TargetSelectedEventArgs(PartyPosition? position)
		{
			TargetPosition = position;
		}
	}
}
