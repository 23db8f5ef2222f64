using System.Threading.Tasks;

namespace PlayFabBuddyLib.DisplayName
{
	/// <summary>
	/// Reads and changes the player's display name on PlayFab.
	/// </summary>
	public interface IPlayFabDisplayNameService
	{
		event PlayFabDisplayNameService.DisplayNameChangeEvent OnDisplayNameChange;

		Task<string> GetDisplayName();

		Task<string> SetDisplayName(string displayName);
	}
}
