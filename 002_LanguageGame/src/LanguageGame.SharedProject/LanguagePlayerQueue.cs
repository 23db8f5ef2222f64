/*
 * Player queue whose AI and human factory methods both build the same LanguagePlayerObject, using
 * the queue's clock and id.
 */
using GameDonkeyLib;
using Microsoft.Xna.Framework;

namespace LanguageGameDonkey.SharedProject
{
	public class LanguagePlayerQueue : PlayerQueue
	{
		public LanguagePlayerQueue(Color playerColor)
			: base(playerColor)
		{
		}

		public override PlayerObject CreateAiPlayer()
		{
			return new LanguagePlayerObject(CharacterClock, QueueId);
		}

		public override PlayerObject CreateHumanPlayer()
		{
			return new LanguagePlayerObject(CharacterClock, QueueId);
		}
	}
}
