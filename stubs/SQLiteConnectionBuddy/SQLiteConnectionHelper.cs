// Stand-in for the SQLiteConnectionBuddy library: opens sqlite-net connections, local ones in the app-data folder, and copies the game's embedded database there.
using System;
using System.IO;
using SQLite;

namespace SQLiteConnectionBuddy
{
	/// <summary>
	/// Opens database files; a local database lives in the app-data folder.
	/// </summary>
	public static class SQLiteConnectionHelper
	{
		/// <summary>
		/// The app-data folder that local databases live in.
		/// </summary>
		public static string Folder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LanguageWarriors");

		/// <summary>
		/// A connection to the file of that name in the app-data folder (localDatabase), or to the path as given.
		/// </summary>
		public static SQLiteConnection GetConnection(string databaseName, bool localDatabase)
		{
			return new SQLiteConnection(localDatabase ? LocalPath(databaseName) : databaseName);
		}

		/// <summary>
		/// Copies the embedded resource of that name, from whichever loaded assembly holds it, to the app-data folder.
		/// </summary>
		public static void CopyEmbeddedDatabase(string databaseName, object context, bool overwrite)
		{
			var path = LocalPath(databaseName);
			if (!overwrite && File.Exists(path))
			{
				return;
			}
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				using var stream = assembly.IsDynamic ? null : assembly.GetManifestResourceStream(databaseName);
				if (stream != null)
				{
					using var file = File.Create(path);
					stream.CopyTo(file);
					return;
				}
			}
			throw new FileNotFoundException($"No loaded assembly embeds {databaseName}");
		}

		private static string LocalPath(string databaseName)
		{
			Directory.CreateDirectory(Folder);
			return Path.Combine(Folder, Path.GetFileName(databaseName.Replace('\\', '/')));
		}
	}
}
