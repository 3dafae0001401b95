/*
 * Reads the title, album and first album artist from a media file's tag through TagLib; Path must
 * be set first, since it loads the file the getters read.
 */
using System.IO;
using TagLib;

namespace ID3Provider
{
    public class ID3
    {
        private TagLib.File file;


        public ID3() { }


        public string Path
        {
            set { this.file = TagLib.File.Create(value); }
        }

        public string Title => this.file.Tag.Title;

        public string Album => this.file.Tag.Album;

        public string Artists { get
            {
                string a = "";
                // Yields an empty string when no album artists are tagged.
                if (this.file.Tag.AlbumArtists.Length>0)
                {
                    a += this.file.Tag.AlbumArtists[0];
                }
                return a;
                } }
    }
}
