using System;
using System.Collections.Generic;
using System.IO;

namespace Calvirix.Util
{
	public static class DiskIO
	{
		/// <summary>
		/// Matches on extension, ignoring case, and on a file-name prefix, so "report" also matches
		/// "report Rev 2".
		/// </summary>
		static List<string> MatchedFile(string outfile)
		{
			List<string> files = new List<string>();
			string dir = Path.GetDirectoryName(outfile);
			string fn = Path.GetFileNameWithoutExtension(outfile);
			string ext = Path.GetExtension(outfile).ToLower();

			foreach(string sf in Directory.GetFiles(dir)) 
			{
				string se = Path.GetExtension(sf).ToLower();
				string sfn = Path.GetFileNameWithoutExtension(sf);
				if (se==ext && sfn.StartsWith(fn, StringComparison.CurrentCultureIgnoreCase))
					files.Add(sf);
			}
			return files;
		}
		public static void MoveFile(string src, string dst)
		{
			if (File.Exists(dst))
			{
				// multiple revs 
				int nRev=1;
				string fn = Path.GetFileNameWithoutExtension(dst);
				string ext = Path.GetExtension(dst);
				string dir = Path.GetDirectoryName(dst);
				// Tries "a Rev 1.txt", then "a Rev 2.txt", and so on until a name is free.
				while (File.Exists(dst))
				{
					dst = Path.Combine(dir,fn + " Rev " + nRev + ext);
					++nRev;
				}
			}
			File.Move(src, dst);
		}
		public static string NthFileName(string baseFile, int nth)
		{
			string ext = Path.GetExtension(baseFile);
			string fn = Path.GetFileNameWithoutExtension(baseFile);
			// For example, "C:\d\a.txt" with nth 3 gives "C:\d\a -- 3.txt".
			return Path.Combine(Path.GetDirectoryName(baseFile), fn) + " -- " + nth + ext;
		}

		/// <summary>
		/// Tests a file for lock status
		/// </summary>
		/// <param name="file">filename path</param>
		/// <returns>returns false if not locked, true if locked</returns>
		public static bool IsFileLocked(FileInfo file)
		{
			FileStream stream = null;

			try
			{
				// An exclusive read-write open fails on any other open handle. A missing file also
				// throws an IOException, so it reports true as well.
				stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
			}
			catch (IOException)
			{
				//the file is unavailable because it is:
				//still being written to
				//or being processed by another thread
				//or does not exist (has already been processed)
				return true;
			}
			finally
			{
				if (stream != null)
					stream.Close();
			}
			//file is not locked
			return false;
		}
		public static void DeleteFiles(List<string> files)
		{
			foreach (string f in files)
			{
				DeleteFile(f);
			}
		}
		public static void DeleteFile(string f)
		{
			try
			{
				// Errors are swallowed, so callers cannot tell whether the file is gone.
				if (File.Exists(f))
					File.Delete(f);
			}
			catch (Exception)
			{   // nothing to do but pretend it never happened
			}
		}	
	}
}
