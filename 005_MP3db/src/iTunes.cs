/*
 * Imports the tracks of an iTunes library XML property list into MyMusic, and writes tag and
 * star-rating playlists back into the running iTunes application over COM. MergeItunesIntoDB packs
 * its arguments into an ImportJob and hands it to the shared static ScanWorker. The worker's
 * DoWork handler parses the file, passes each local file of an allowed type to
 * MyMusic.AddUpdateTrack, and writes the counts to a log. The dict, str, num, shortNum and date
 * helpers read the key/value pairs of plist dicts. ExportPlaylists gathers track lists by playlist
 * name, then finds or creates each iTunes playlist and fills it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using CustomFunctions;
using iTunesLib;

namespace MP3db
{
    /// <summary>
    /// The iTunes library: imports its tracks from the library file (a property list) on
    /// ScanWorker, and exports tag and rating playlists into the iTunes application.
    /// </summary>
    public class iTunes
    {
        /// <summary>
        /// Created on the first MergeItunesIntoDB call and reused afterwards, so DoWork is attached
        /// only once. It reports progress as a percentage plus an "n of total" string, and supports
        /// cancellation.
        /// </summary>
        public static BackgroundWorker ScanWorker;

        /// <summary>
        /// Carries the arguments of one import across to the worker thread as its single argument.
        /// </summary>
        private class ImportJob
        {
            public string XmlPath;
            public bool Commit;
            public bool OpenLog;
            public string[] FileTypes;
            public bool UseDateAdded;
        }

        /// <summary>
        /// Starts the import on ScanWorker; false when one is already running. fileTypes holds the
        /// allowed extensions, space separated. useDateAdded takes iTunes' date added for new
        /// tracks. Without commit, a cancelled or failed import is rolled back.
        /// </summary>
        public static bool MergeItunesIntoDB(string xmlPath, bool commit, bool log, string fileTypes, bool useDateAdded)
        {
            // Lazy creation means no import can run, and nothing can subscribe to ScanWorker,
            // before the first call.
            if (ScanWorker == null)
            {
                ScanWorker = new BackgroundWorker();
                ScanWorker.WorkerReportsProgress = true;
                ScanWorker.WorkerSupportsCancellation = true;
                ScanWorker.DoWork += scanWorker_DoWork;
            }
            // Only one import runs at a time; a second request while busy is refused instead of
            // queued.
            if (ScanWorker.IsBusy)
            {
                return false;
            }
            ImportJob job = new ImportJob();
            job.XmlPath = xmlPath;
            job.Commit = commit;
            job.OpenLog = log;
            // Lowercased and split on spaces, with empty entries dropped. Entries are compared
            // with Path.GetExtension, so they need the leading dot, e.g. ".mp3 .m4a" gives
            // [".mp3", ".m4a"].
            job.FileTypes = fileTypes.ToLower().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            job.UseDateAdded = useDateAdded;
            ScanWorker.RunWorkerAsync(job);
            return true;
        }

        /// <summary>
        /// The value element that follows each key of a property list dict, by key.
        /// </summary>
        private static Dictionary<string, XElement> dict(XElement d)
        {
            // A plist dict alternates key elements with value elements, so each key maps to the
            // element right after it. A repeated key keeps its last value.
            Dictionary<string, XElement> r = new Dictionary<string, XElement>();
            foreach (XElement k in d.Elements("key"))
            {
                r[k.Value] = (XElement)k.NextNode;
            }
            return r;
        }

        private static string str(Dictionary<string, XElement> d, string key)
        {
            return d.ContainsKey(key) ? d[key].Value : "";
        }

        private static int? num(Dictionary<string, XElement> d, string key)
        {
            long n;
            // Parsed as a long and narrowed to int; a missing key or non-numeric text gives null.
            return d.ContainsKey(key) && long.TryParse(d[key].Value, out n) ? (int)n : (int?)null;
        }

        private static short? shortNum(Dictionary<string, XElement> d, string key)
        {
            int? n = num(d, key);
            // Zero and negative values become null, so a Year or Disc Number of 0 counts as
            // absent.
            return n.HasValue && n > 0 ? (short?)n.Value : null;
        }

        private static DateTime? date(Dictionary<string, XElement> d, string key)
        {
            DateTime t;
            // Plist dates are read as UTC and returned in local time; missing or unparsable text
            // gives null.
            return d.ContainsKey(key) && DateTime.TryParse(d[key].Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out t) ? t.ToLocalTime() : (DateTime?)null;
        }

        private static void scanWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ImportJob job = (ImportJob)e.Argument;
            BackgroundWorker bw = (BackgroundWorker)sender;
            // Stats are reset so that the counts logged at the end cover only this import.
            MyMusic.ResetStats();
            // An empty Result means success; the catch below replaces it with the error text, and
            // the rollback check relies on that.
            e.Result = "";
            string logFile;
            using (StreamWriter log = MP3Scanner.NewLog("iTunes", out logFile))
            {
                log.WriteLine("iTunes import " + job.XmlPath + " " + DateTime.Now);
                try
                {
                    // The root dict's "Tracks" value is itself a dict whose values are one dict
                    // per track. A missing key throws, which the catch turns into a failed import.
                    XElement tracks = dict(XDocument.Load(job.XmlPath).Root.Element("dict"))["Tracks"];
                    List<XElement> entries = tracks.Elements("dict").ToList();
                    int n = 0;
                    foreach (XElement entry in entries)
                    {
                        // Cancellation is checked before each track, so tracks already merged stay
                        // in the dataset until the rollback decision below.
                        if (bw.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }
                        // ++n runs before the division, so the last track reports 100. With 200
                        // tracks, track 1 reports 0 and track 100 reports 50. An empty list never
                        // enters the loop, so there is no division by zero.
                        bw.ReportProgress(100 * ++n / entries.Count, n + " of " + entries.Count);
                        Dictionary<string, XElement> t = dict(entry);
                        string location = str(t, "Location");
                        if (!location.StartsWith("file://"))
                        {
                            continue;
                        }
                        string path = new Uri(location).LocalPath;
                        if (!job.FileTypes.Contains(Path.GetExtension(path).ToLower()))
                        {
                            continue;
                        }
                        string[] keys = path.GetKeysFromPath();
                        int? rating = num(t, "Rating");
                        int? ms = num(t, "Total Time");
                        // Missing numbers reach AddUpdateTrack as null and missing text as empty,
                        // while Size, Bit Rate and Sample Rate fall back to 0. Rating is divided
                        // by 10 (80 becomes 8), and a rating of 0 or none becomes null. Total Time
                        // in milliseconds becomes a TimeSpan. Compilation is true only when its
                        // value element is <true/>. Date Added is passed only when UseDateAdded is
                        // set.
                        MusicDB.TrackRow row;
                        MyMusic.AddUpdateTrack(path, keys[0], keys[1], str(t, "Artist"), str(t, "Album Artist"), str(t, "Album"), str(t, "Name"), str(t, "Genre"), str(t, "Comments"),
                            shortNum(t, "Disc Number"), shortNum(t, "Disc Count"), shortNum(t, "Track Number"), shortNum(t, "Track Count"), shortNum(t, "Year"),
                            ms.HasValue ? TimeSpan.FromMilliseconds(ms.Value) : (TimeSpan?)null, t.ContainsKey("Compilation") && t["Compilation"].Name == "true",
                            rating.HasValue && rating > 0 ? (short?)(rating.Value / 10) : null,
                            job.UseDateAdded ? date(t, "Date Added") : null, job.UseDateAdded, num(t, "Play Count"), date(t, "Play Date UTC"), null,
                            str(t, "Composer"), "", "", "", "", str(t, "Grouping"), "", "", new string[0], "", "",
                            "", "", "", num(t, "Size") ?? 0, num(t, "Bit Rate") ?? 0, num(t, "Sample Rate") ?? 0, 0,
                            null, 0, 1, null, false, false, log, log, out row);
                    }
                }
                catch (Exception ex)
                {
                    LogDebug.WriteLine("iTunes import: " + ex.Message);
                    log.WriteLine("Error: " + ex.Message);
                    e.Result = "iTunes import failed: " + ex.Message;
                }
                // A cancelled or failed import is undone with RejectChanges unless Commit was
                // requested. In that case whatever was merged before the stop is kept.
                if ((e.Cancel || (string)e.Result != "") && !job.Commit)
                {
                    log.WriteLine("Rolled back");
                    MyMusic.MusicDatabase.RejectChanges();
                }
                log.WriteLine(string.Format("{0} songs, {1} added, {2} updated", MyMusic.SongsScanned, MyMusic.SongsAdded, MyMusic.SongsUpdated));
            }
            if (job.OpenLog)
            {
                MP3Scanner.ShowLog(logFile);
            }
        }

        /// <summary>
        /// Makes iTunes playlists "muso #tag" for tags (ttype "tag") and "muso N stars" for ratings
        /// (ttype "*", name "4 stars" or "3.5 stars"); name "*" exports all of them. Incremental
        /// adds only the tracks a playlist lacks; otherwise the playlist is filled anew.
        /// </summary>
        public static void ExportPlaylists(string xmlPath, string name, string ttype, bool incremental, bool log)
        {
            // Maps each iTunes playlist name to the tracks it should hold.
            Dictionary<string, List<Track>> lists = new Dictionary<string, List<Track>>();
            if (name == "*" || ttype == "tag")
            {
                // Each value is an object array whose element 0 is the tag name and element 2 is
                // an ArrayList of tracks.
                foreach (DictionaryEntry de in MyMusic.GetTagAndGenrePlaylists(true, false, 0, true, 0, true, 0, 'M'))
                {
                    object[] pl = (object[])de.Value;
                    if (name == "*" || (string)pl[0] == name)
                    {
                        lists["muso #" + pl[0]] = ((ArrayList)pl[2]).OfType<Track>().ToList();
                    }
                }
            }
            foreach (string stars in new[] { "3.5 stars", "4 stars", "5 stars" })
            {
                if (name == "*" || (ttype == "*" && name == stars))
                {
                    // The star count is doubled to match the 0–10 rating scale: "3.5 stars" gives
                    // 7 and "4 stars" gives 8. The test is >=, so the "4 stars" list also holds
                    // five-star tracks.
                    int minRating = (int)(double.Parse(stars.Split(' ')[0], CultureInfo.InvariantCulture) * 2);
                    lists["muso " + stars] = MyMusic._tracks.Values.Where(t => t.Rating >= minRating).ToList();
                }
            }

            iTunesApp app = new iTunesApp();
            string logFile;
            using (StreamWriter lw = MP3Scanner.NewLog("iTunesExport", out logFile))
            {
                foreach (KeyValuePair<string, List<Track>> list in lists)
                {
                    // A playlist found by name is reused; otherwise a new one is created.
                    IITUserPlaylist p = app.LibrarySource.Playlists.get_ItemByName(list.Key) as IITUserPlaylist;
                    if (p == null)
                    {
                        p = (IITUserPlaylist)app.CreatePlaylist(list.Key);
                    }
                    HashSet<string> have = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    // The track collection is 1-based and shrinks as tracks are deleted. Walking
                    // down from Count keeps the lower indexes valid.
                    for (int i = p.Tracks.Count; i >= 1; i--)
                    {
                        if (incremental)
                            have.Add(p.Tracks[i].Location);
                        else
                            p.Tracks[i].Delete();
                    }
                    int added = 0;
                    foreach (Track t in list.Value)
                    {
                        // The same path form is what iTunes reports as Location, so the
                        // case-insensitive lookup skips tracks the playlist already holds.
                        string file = HTMLGenerator.musoPath(t.FullPath);
                        if (!have.Contains(file))
                        {
                            p.AddFile(file);
                            added++;
                        }
                    }
                    lw.WriteLine("{0}: {1} tracks added", list.Key, added);
                    LogDebug.WriteLine("iTunes export {0}: {1} tracks added", list.Key, added);
                }
            }
            if (log)
            {
                MP3Scanner.ShowLog(logFile);
            }
        }
    }
}
