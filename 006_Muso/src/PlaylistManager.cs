using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MP3db;

namespace Muso
{
    /// <summary>
    /// Saves the play queue to an .m3u playlist and reads one back.
    /// </summary>
    public class PlaylistManager
    {
        /// <summary>
        /// The playlists folder setting with "&lt;host&gt;" replaced by the server host; when it
        /// is empty, a Playlists folder under My Music.
        /// </summary>
        public string PlaylistFolder
        {
            get
            {
                string folder = Properties.Settings.Default.playlistsFolder.Replace("<host>", Properties.Settings.Default.ssHost);
                if (folder == "")
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), "Playlists");
                return folder;
            }
        }

        public void WritePlaylist(List<Track> tracks, string fileName)
        {
            using (StreamWriter m3u = new StreamWriter(fileName, false, new UTF8Encoding(false)))
            {
                m3u.WriteLine("#EXTM3U");
                foreach (Track t in tracks)
                {
                    m3u.WriteLine("#EXTINF:{0},{1}", t.TotalTime, t.Name);
                    m3u.WriteLine(HTMLGenerator.musoPath(t.FullPath));
                }
            }
        }

        /// <summary>
        /// The tracks of the playlist found in the library, in file order; lines naming a file the
        /// library does not hold are skipped.
        /// </summary>
        public List<Track> ReadPlaylist(string fileName)
        {
            List<Track> tracks = new List<Track>();
            foreach (string line in File.ReadAllLines(fileName))
            {
                string path = line.Trim();
                if (path == "" || path.StartsWith("#"))
                    continue;
                if (!Path.IsPathRooted(path))
                    path = Path.Combine(Path.GetDirectoryName(fileName), path);
                Track t = Helper.GetTrackFromPath(path);
                if (t != null)
                    tracks.Add(t);
            }
            return tracks;
        }
    }
}
