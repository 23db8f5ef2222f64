// Stand-in for Microsoft.AppCenter and Microsoft.AppCenter.Crashes: Start only remembers what it was given.
using System;

namespace Microsoft.AppCenter
{
	/// <summary>The crash and usage reporting service.</summary>
	public static class AppCenter
	{
		private static Type[] _services;

		public static void Start(string appSecret, params Type[] services)
		{
			_services = services;
		}
	}
}

namespace Microsoft.AppCenter.Crashes
{
	/// <summary>The crash reporting service, named by type in AppCenter.Start.</summary>
	public class Crashes
	{
	}
}
