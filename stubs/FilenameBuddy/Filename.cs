// Stand-in for the FilenameBuddy library: a file name relative to the game's Content folder. Written from the project's call sites.
using System.IO;

namespace FilenameBuddy
{
	/// <summary>
	/// A file name relative to the Content folder.
	/// </summary>
	public class Filename
	{
		private string _relFilename = string.Empty;

		/// <summary>
		/// The folder that relative names start from.
		/// </summary>
		public static string ContentFolder { get; set; } = Path.Combine(System.AppContext.BaseDirectory, "Content");

		public Filename()
		{
		}

		public Filename(string relFilename)
		{
			SetRelFilename(relFilename);
		}

		public string GetRelFilename()
		{
			return _relFilename;
		}

		public void SetRelFilename(string relFilename)
		{
			_relFilename = (relFilename ?? string.Empty).Replace('\\', '/');
		}

		/// <summary>
		/// The relative name without its extension: the name that ContentManager.Load takes.
		/// </summary>
		public string GetRelPathFileNoExt()
		{
			var ext = Path.GetExtension(_relFilename);
			return string.IsNullOrEmpty(ext) ? _relFilename : _relFilename.Substring(0, _relFilename.Length - ext.Length);
		}

		/// <summary>
		/// The full path on this machine.
		/// </summary>
		public string File => Path.Combine(ContentFolder, _relFilename);

		public override string ToString()
		{
			return _relFilename;
		}
	}
}
