// Stand-in for PerpetualEngine.Storage: only SetContext is called (by Activity1).
using Android.Content;

namespace PerpetualEngine.Storage
{
	/// <summary>Key-value storage on the device; holds the context it is given.</summary>
	public static class SimpleStorage
	{
		private static Context _context;

		/// <summary>
		/// This stub only keeps the context and offers no way to store anything, unlike
		/// SimpleStorage, which stores values through it.
		/// </summary>
		public static void SetContext(Context context)
		{
			_context = context;
		}
	}
}
