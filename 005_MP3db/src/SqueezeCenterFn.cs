using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using CustomFunctions;
using SlimServer;

namespace MP3db
{
    /// <summary>
    /// Music server jobs outside playing: tag and genre playlists written into its playlist
    /// folder, and rescans.
    /// </summary>
    public class SqueezeCenterFn
    {
        /// <summary>
        /// Writes "#tag" and "$genre" playlists (.m3u, paths as the server sees them) into folder
        /// and asks the server to rescan its playlists. A tag playlist takes tracks rated
        /// minRatingTags or more (or unrated, with unratedTags), a genre playlist likewise. One with
        /// fewer than minTracks tracks goes into "#OTHERS" or "$OTHERS" instead. prefix picks what
        /// is written: "*" all, "#" or "$" all of that kind, else the one playlist of that name.
        /// </summary>
        public static void ExportPlaylists(string folder, bool log, int minRatingTags, bool unratedTags, int minRatingGenres, bool unratedGenres,
            int minTracks, string host, int port, string user, string pass, string prefix)
        {
            Dictionary<string, List<Track>> lists = new Dictionary<string, List<Track>>(StringComparer.OrdinalIgnoreCase);
            foreach (DictionaryEntry de in MyMusic.GetTagAndGenrePlaylists(true, true, minRatingTags, unratedTags, minRatingGenres, unratedGenres, 0, 'M'))
            {
                object[] pl = (object[])de.Value;
                string kind = de.Key.ToString().Substring(8, 1) == "t" ? "#" : "$";
                List<Track> tracks = ((ArrayList)pl[2]).OfType<Track>().ToList();
                string name = tracks.Count < minTracks ? kind + "OTHERS" : kind + pl[0];
                if (!lists.ContainsKey(name))
                {
                    lists[name] = new List<Track>();
                }
                lists[name].AddRange(tracks.Where(t => !lists[name].Contains(t)));
            }

            Directory.CreateDirectory(folder);
            string logFile;
            using (StreamWriter lw = MP3Scanner.NewLog("LMSPlaylists", out logFile))
            {
                foreach (KeyValuePair<string, List<Track>> list in lists)
                {
                    if (prefix != "*" && prefix != list.Key.Substring(0, 1) && !string.Equals(prefix, list.Key, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    string file = Path.Combine(folder, string.Concat(list.Key.Select(c => "<>:\"/\\|?*".IndexOf(c) < 0 ? c : '_')) + ".m3u");
                    using (StreamWriter m3u = new StreamWriter(file, false, new UTF8Encoding(false)))
                    {
                        m3u.WriteLine("#EXTM3U");
                        foreach (Track t in list.Value)
                        {
                            m3u.WriteLine("#EXTINF:{0},{1} - {2}", t.TotalTime, t.PrimaryAttribute, t.Name);
                            m3u.WriteLine(HTMLGenerator.scPath(t.FullPath));
                        }
                    }
                    lw.WriteLine("{0}: {1} tracks", file, list.Value.Count);
                    LogDebug.WriteLine("LMS playlist {0}: {1} tracks", file, list.Value.Count);
                }
                lw.WriteLine(rescan(host, port, user, pass, "rescan playlists"));
            }
            if (log)
            {
                MP3Scanner.ShowLog(logFile);
            }
        }

        /// <summary>
        /// Asks the server to rescan its whole library.
        /// </summary>
        public static void RescanAll(bool log, string host, int port, string user, string pass)
        {
            string result = rescan(host, port, user, pass, "rescan");
            if (log)
            {
                string logFile;
                using (StreamWriter lw = MP3Scanner.NewLog("LMSRescan", out logFile))
                {
                    lw.WriteLine(result);
                }
                MP3Scanner.ShowLog(logFile);
            }
        }

        private static string rescan(string host, int port, string user, string pass, string cmd)
        {
            SlimServerAPI ss = new SlimServerAPI(host, port);
            if (!ss.Connect(user, pass))
            {
                LogDebug.WriteLine("LMS {0}:{1} not reached for {2}", host, port, cmd);
                return "Server not reached: " + cmd + " not sent";
            }
            string r = ss.Send(cmd);
            ss.Disconnect();
            LogDebug.WriteLine("LMS {0} -> {1}", cmd, r);
            return cmd + " sent";
        }
    }
}
