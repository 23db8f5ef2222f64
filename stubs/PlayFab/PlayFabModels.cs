// Stand-in for the PlayFab SDK's result and client models, as the project uses them.
namespace PlayFab
{
	/// <summary>
	/// Only the message is kept here; the SDK's PlayFabError also carries an error code and HTTP
	/// status.
	/// </summary>
	public class PlayFabError
	{
		public string ErrorMessage { get; set; }
	}

	public class PlayFabResult<T>
	{
		public PlayFabError Error { get; set; }

		public T Result { get; set; }
	}
}

namespace PlayFab.ClientModels
{
	public class LoginResult
	{
		public string PlayFabId { get; set; }

		public bool NewlyCreated { get; set; }
	}

	public class GetAccountInfoRequest
	{
		public string PlayFabId { get; set; }
	}

	public class GetAccountInfoResult
	{
		public UserAccountInfo AccountInfo { get; set; }
	}

	public class UserAccountInfo
	{
		public string PlayFabId { get; set; }

		public UserTitleInfo TitleInfo { get; set; }
	}

	public class UserTitleInfo
	{
		public string DisplayName { get; set; }
	}

	public class UpdateUserTitleDisplayNameRequest
	{
		public string DisplayName { get; set; }
	}

	public class UpdateUserTitleDisplayNameResult
	{
		public string DisplayName { get; set; }
	}
}
