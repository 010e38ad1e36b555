// Stand-in for the Android host API (Java.IO.File): a plain replacement holding only what the app calls; it does no device work.

using System.IO;
using System;

namespace Java.IO;

/// <summary>A file path.</summary>
public class File : Java.Lang.Object
{
	public File(string path) { Path = path; }
	public File(File dir, string name) { Path = System.IO.Path.Combine(dir.Path, name); }
	public File(string dirPath, string name) { Path = System.IO.Path.Combine(dirPath, name); }
	public string Path { get; }
	public string AbsolutePath => System.IO.Path.GetFullPath(Path);
	/// <summary>
	/// The absolute path is returned without resolving symbolic links, unlike Java's
	/// getCanonicalPath.
	/// </summary>
	public string CanonicalPath => AbsolutePath;
	public string Name => System.IO.Path.GetFileName(Path);
	public string Parent => System.IO.Path.GetDirectoryName(AbsolutePath);
	public File ParentFile => Parent == null ? null : new File(Parent);
	public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);
	public bool IsDirectory => Directory.Exists(Path);
	public bool IsFile => System.IO.File.Exists(Path);
	public long Length() => System.IO.File.Exists(Path) ? new FileInfo(Path).Length : 0;
	public bool Mkdirs() { if (Directory.Exists(Path)) return false; Directory.CreateDirectory(Path); return true; }
	/// <summary>
	/// Deleting a non-empty directory throws IOException here, whereas Java's delete returns false.
	/// </summary>
	public bool Delete() { if (System.IO.File.Exists(Path)) { System.IO.File.Delete(Path); return true; } if (Directory.Exists(Path)) { Directory.Delete(Path); return true; } return false; }
	public File[] ListFiles() => Directory.Exists(Path) ? Array.ConvertAll(Directory.GetFileSystemEntries(Path), p => new File(p)) : null;
	public override string ToString() => Path;
}
