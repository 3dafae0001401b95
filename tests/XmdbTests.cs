/*
 * Tests run the xmdb program end to end. Each test builds tagged MP3 files under a temporary root,
 * calls the program's entry point through reflection while capturing console output, then checks
 * the files created or the text printed. One test reads tags back through ID3 directly.
 */
using System;
using System.IO;
using System.Reflection;
using ID3Provider;
using Xunit;

namespace qualavik.Tests
{
	public class XmdbTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets its own empty root.
		/// </summary>
		string strRoot = Directory.CreateTempSubdirectory().FullName;

		// One MPEG-1 Layer III frame, tagged through TagLib.
		string Mp3 (string strName, string strTitle, string strAlbum, string strArtist)
		{
			string strPath = Path.Combine(strRoot, strName);
			Directory.CreateDirectory(Path.GetDirectoryName(strPath));
			// Only the frame header bytes are set; the rest of the frame stays zero.
			byte[] abFrame = new byte[417];
			abFrame[0] = 0xFF; abFrame[1] = 0xFB; abFrame[2] = 0x90;
			File.WriteAllBytes(strPath, abFrame);
			TagLib.File file = TagLib.File.Create(strPath);
			file.Tag.Title = strTitle;
			file.Tag.Album = strAlbum;
			// A null artist leaves AlbumArtists unset, giving the tests an untagged case.
			if (strArtist != null)
				file.Tag.AlbumArtists = new[] { strArtist };
			file.Save();
			return strPath;
		}

		static string Run (params string[] args)
		{
			StringWriter sw = new StringWriter();
			TextWriter twOld = Console.Out;
			Console.SetOut(sw);
			// Console.Out is restored in finally, so a throwing entry point does not leave later
			// output captured.
			try { Assembly.Load("xmdb").EntryPoint.Invoke(null, new object[] { args }); }
			finally { Console.SetOut(twOld); }
			return sw.ToString();
		}

		void MakeSource ()
		{
			Mp3("src/a.mp3", "One", "First", "Abba");
			Mp3("src/sub/b.mp3", "One", "First", "Abba");
			Mp3("src/sub/c.mp3", "Two", "Second", "Queen");
			// A non-MP3 file that the count of four in OrganisesByArtistAndAlbum shows is not
			// copied.
			File.WriteAllText(Path.Combine(strRoot, "src/notes.txt"), "x");
		}

		[Fact]
		public void OrganisesByArtistAndAlbum ()
		{
			MakeSource();
			Mp3("src/d.mp3", "Three", "Third", null);
			Run(strRoot + "/src", strRoot + "/dst");
			// With no artist, the letter and artist folders are skipped and the name has an empty
			// slot.
			Assert.True(File.Exists(strRoot + "/dst/Third/Three -  (Third).mp3"));
			string strAlbum = strRoot + "/dst/A/Abba/First/";
			Assert.True(File.Exists(strAlbum + "One - Abba (First).mp3"));
			// Identical tags give the same name, so the second copy gets the _0 suffix.
			Assert.True(File.Exists(strAlbum + "One - Abba (First)_0.mp3"));
			Assert.True(File.Exists(strRoot + "/dst/Q/Queen/Second/Two - Queen (Second).mp3"));
			Assert.Equal(4, Directory.GetFiles(strRoot + "/dst", "*", SearchOption.AllDirectories).Length);
		}

		[Fact]
		public void DryRunPrintsPairsOnly ()
		{
			MakeSource();
			Directory.CreateDirectory(strRoot + "/dst");
			string strOut = Run(strRoot + "/src", strRoot + "/dst", "test");
			// The dry run prints source and target separated by a newline and "==>", and writes
			// nothing.
			Assert.Contains(strRoot + "/src/sub/c.mp3\n==>" + strRoot + "/dst/Q/Queen/Second/Two - Queen (Second).mp3", strOut);
			Assert.Empty(Directory.GetFileSystemEntries(strRoot + "/dst"));
		}

		[Fact]
		public void ErrorsArePrinted ()
		{
			// A single argument yields the usage text.
			Assert.Contains("Error: Bad parameters.\nUsage:\n\txmdb.exe", Run(strRoot));
			Assert.Contains("Error: Could not find a part of the path", Run(strRoot + "/none", strRoot + "/dst"));
		}

		[Fact]
		public void SkipsTagLeadingOutsideTarget ()
		{
			// This album tag would climb out of dst; only the good file may land.
			Mp3("src/bad.mp3", "Bad", "../../../x", "Abba");
			Mp3("src/good.mp3", "Two", "Second", "Queen");
			Run(strRoot + "/src", strRoot + "/dst");
			Assert.False(Directory.Exists(strRoot + "/x"));
			Assert.Single(Directory.GetFiles(strRoot + "/dst", "*", SearchOption.AllDirectories));
		}

		[Fact]
		public void ID3ReadsTags ()
		{
			ID3 id3 = new ID3();
			id3.Path = Mp3("a.mp3", "One", "First", "Abba");
			Assert.Equal("One|First|Abba", id3.Title + "|" + id3.Album + "|" + id3.Artists);
			// Setting Path again reloads tags, and a missing artist reads as an empty string.
			id3.Path = Mp3("b.mp3", "Two", "Second", null);
			Assert.Equal("", id3.Artists);
		}
	}
}
