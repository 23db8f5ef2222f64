/*
 * Reads and updates the player's title display name through the PlayFab client. GetDisplayName
 * looks up the account by the auth service's PlayFabId and caches the name it gets back.
 * SetDisplayName sends the new name and raises OnDisplayNameChange when the call succeeds.
 */
using PlayFab;
using PlayFab.ClientModels;
using PlayFabBuddyLib.Auth;
using System.Threading.Tasks;

namespace PlayFabBuddyLib.DisplayName
{
	public class PlayFabDisplayNameService : IPlayFabDisplayNameService
	{
		/// <summary>
		/// Last name fetched successfully; a failed fetch returns this earlier value, which is null
		/// before any success. SetDisplayName does not change it.
		/// </summary>
		private string _displayName;
		private IPlayFabClient _playfab;
		private IPlayFabAuthService _auth;

		public PlayFabDisplayNameService(IPlayFabClient playfab,
			IPlayFabAuthService auth)
		{
			_playfab = playfab;
			_auth = auth;
		}

		/// <summary>
		/// Get a players Display Name.
		/// </summary>
		/// <returns>User's display name</returns>
		public async Task<string> GetDisplayName()
		{
			PlayFabResult<GetAccountInfoResult> response = await _playfab.GetAccountInfoAsync(new GetAccountInfoRequest()
			{
				PlayFabId = _auth.PlayFabId,
			}, null, null);

			if (response.Error == null)
			{
				// A missing AccountInfo, TitleInfo or name yields null, which overwrites the
				// cached name.
				_displayName = response.Result?.AccountInfo?.TitleInfo?.DisplayName;
			}

			return _displayName;
		}

		public delegate void DisplayNameChangeEvent(string displayName);
		public event DisplayNameChangeEvent OnDisplayNameChange;
		
		/// <summary>
		/// Sets the players display name.
		/// </summary>
		/// <param name="displayName">displayName/player name string</param>
		/// <returns>Error Message if any</returns>
		public async Task<string> SetDisplayName(string displayName)
		{
			PlayFabResult<UpdateUserTitleDisplayNameResult> response = await _playfab.UpdateUserTitleDisplayNameAsync(new UpdateUserTitleDisplayNameRequest()
			{
				DisplayName = displayName
			}, null, null);

			if (response.Error == null)
			{
				// Fires only when the update succeeded, with the requested name.
				OnDisplayNameChange?.Invoke(displayName);
			}

			// Callers get an empty string on success, otherwise PlayFab's error message.
			return response.Error?.ErrorMessage ?? string.Empty;
		}
	}
}
