// Stand-in for the ExternalStorageBuddy library: only registered as a game service; nothing calls a member of it.
namespace ExternalStorageBuddy
{
	/// <summary>Access to the device's external storage.</summary>
	public interface IExternalStorageHelper
	{
	}
}

namespace ExternalStorageBuddy.Android
{
	/// <summary>The Android external storage helper.</summary>
	public class ExternalStorageHelper : IExternalStorageHelper
	{
	}
}
