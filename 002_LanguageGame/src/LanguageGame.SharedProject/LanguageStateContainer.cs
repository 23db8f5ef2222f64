/*
 * Builds a player's state containers from its model. It reads the first entry of the model's
 * States, then creates one SingleStateContainer around a new LanguageStateMachine, loads it and
 * adds it to StateContainers.
 */
using GameDonkeyLib;
using Microsoft.Xna.Framework.Content;
using FilenameBuddy;

namespace LanguageGameDonkey.SharedProject
{
	public class LanguageStateContainer : PlayerObjectStateContainer
	{
		#region Public Methods

		public override void LoadContent(BaseObjectModel baseObjectmodel,
										 BaseObject owner,
										 IGameDonkey engine,
										 ContentManager content)
		{
			// baseObjectmodel.States needs at least one entry, or this index fails.
			StateContainerModel model = baseObjectmodel.States[0];

			ReadXmlGroundStates(model, engine, baseObjectmodel, owner, content);
		}

		private void ReadXmlGroundStates(StateContainerModel statesModel,
										 IGameDonkey engine,
										 BaseObjectModel baseObjectmodel,
										 BaseObject owner,
										 ContentManager content)
		{
			SingleStateContainer playerState = new SingleStateContainer(new LanguageStateMachine(),
                                                                        nameof(LanguagePlayerObject));
			playerState.LoadContent(baseObjectmodel, owner, engine, content);
			// Loaded before it is added, so StateContainers only receives a container whose
			// content is ready.
			StateContainers.Add(playerState);
		}
		#endregion
	}
}
