/*
 * Recursively copies .mp3 files from a source tree into target/initial/artist/album/ folders named
 * from tags read through the shared ID3 object; test mode prints planned paths instead of copying.
 */
using System;
using System.IO;
using ID3Provider;

namespace qualavik
{
	class FileHandle
	{
		public FileHandle()
		{
		}
		
		public static void MakeAll (string strPath, string strTarget, ref ID3 id3Obj, ref Spinner spn, Boolean bTest)
		{
			if (!strPath.EndsWith("/")) strPath += "/";
			if (!strTarget.EndsWith("/")) strTarget += "/";
			
			string[] files = Directory.GetFiles (strPath);
			foreach (string file in files)
			{
				if (file.EndsWith(".mp3"))
				{
					id3Obj.Path = file;
					// An empty artist yields an empty initial folder, since Math.Min caps the
					// substring length at zero.
					string strDir = strTarget + id3Obj.Artists.Substring(0, Math.Min(1, id3Obj.Artists.Length)) + "/" + id3Obj.Artists + "/" + id3Obj.Album + "/";
					string track = id3Obj.Title + " - " + id3Obj.Artists + " (" + id3Obj.Album + ").mp3";
					// Skips files whose tag-derived path resolves outside the target.
					if (!IsWithin(strTarget, strDir) || !IsWithin(strTarget, strDir + track))
						continue;
					if (!bTest)
						Directory.CreateDirectory (strDir);
					int iTick = 0;
					// Adds a counter suffix, _0 then _1 and so on, until the name is free.
					while (File.Exists(strDir + track))
					{
						track = id3Obj.Title + " - " + id3Obj.Artists + " (" + id3Obj.Album + ")_" + iTick + ".mp3" ;
						iTick++;
					}
					
					if (!bTest)
					{
						spn.Spin();
						File.Copy (file, strDir + track);
					}
					else
					{
						Console.WriteLine("{0}\n==>{1}", file, strDir + track );
					}
				}
			}
			string[] dirs = Directory.GetDirectories (strPath);
			foreach (string dir in dirs)
				MakeAll (dir, strTarget, ref id3Obj, ref spn, bTest);
		}
		
		/// <summary>
		/// Appending a separator keeps a sibling such as target2 from matching target.
		/// </summary>
		private static bool IsWithin (string strBase, string strPath)
		{
			string strRoot = Path.GetFullPath(strBase);
			if (!strRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
				strRoot += Path.DirectorySeparatorChar;
			return Path.GetFullPath(strPath).StartsWith(strRoot, StringComparison.Ordinal);
		}
	}
} //Handles operations transacted on files and directories
