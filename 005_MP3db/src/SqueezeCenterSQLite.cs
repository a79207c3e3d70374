/*
 * Imports the music server's SQLite library file on a background worker and passes each audio
 * track to MyMusic.AddUpdateTrack. ScanDatabase packs the options into a ScanJob and starts
 * ScanWorker. scanWorker_DoWork then optionally copies the file, asks the server whether it is
 * rescanning, and loads the statistics table into a map keyed by URL. It then runs one query whose
 * correlated subqueries gather contributors, genres and comments, and hands each row to addTrack.
 * addTrack filters rows by URL scheme, cue state and extension, converts ratings, dates and sizes,
 * runs the import actions and stores the track. TotalScanned and MyMusic's counters are reset at
 * each run and summed up in the log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;

using CustomFunctions;
using Mono.Data.Sqlite;
using SlimServer;

namespace MP3db
{
    /// <summary>
    /// Imports the music server's own library database (SQLite) on ScanWorker: its tracks with
    /// their albums, contributors, genres and comments, and the ratings, play counts and last
    /// played dates of the TrackStat plugin (or of the server's persistent table without it).
    /// </summary>
    public class SqueezeCenterSQLite
    {
        /// <summary>
        /// Created on first use and shared by all imports; because of its IsBusy check, only one
        /// import runs at a time.
        /// </summary>
        public static BackgroundWorker ScanWorker;
        /// <summary>
        /// Counts the rows that pass addTrack's filters. It is written on the worker thread and
        /// reset at the start of each run.
        /// </summary>
        public static int TotalScanned = 0;

        // LMS contributor roles
        private const int ARTIST = 1, COMPOSER = 2, CONDUCTOR = 3, BAND = 4, ALBUMARTIST = 5, TRACKARTIST = 6;

        /// <summary>
        /// Carries one import's options from ScanDatabase to the worker thread as its argument.
        /// </summary>
        private class ScanJob
        {
            public string Host;
            public int Port;
            public string User;
            public string Pass;
            public string Path;
            public bool OpenLog;
            /// <summary>
            /// Lower-cased and compared with Path.GetExtension output, so each entry needs its
            /// leading dot, e.g. ".mp3".
            /// </summary>
            public string[] FileTypes;
            public bool PreserveSource;
            public int PreserveSourceSetting;
            /// <summary>
            /// Local time; it is converted to UTC Unix seconds for the query.
            /// </summary>
            public DateTime? Since;
            public ImportActions Actions;
            public bool TrackStatOnly;
            public bool ImportCue;
            public bool CacheDB;
        }

        /// <summary>
        /// Starts the import of the database file at path on ScanWorker; false when one is
        /// already running. preserveSourceSetting 0 dates new tracks by the server's added date, 1
        /// by the file's timestamp. since limits the import to tracks added or updated from then
        /// on. trackStatOnly updates only the tracks already in the library. importCue takes the
        /// tracks of cue sheets too. cacheDB reads a local copy of the file.
        /// </summary>
        public static bool ScanDatabase(string host, int port, string user, string pass, string path, bool log, string fileTypes,
            bool preserveSource, int preserveSourceSetting, DateTime? since, ImportActions ia, bool trackStatOnly, bool importCue, bool cacheDB)
        {
            if (ScanWorker == null)
            {
                ScanWorker = new BackgroundWorker();
                ScanWorker.WorkerReportsProgress = true;
                ScanWorker.WorkerSupportsCancellation = true;
                ScanWorker.DoWork += scanWorker_DoWork;
            }
            // While an import runs, a new request is dropped rather than queued.
            if (ScanWorker.IsBusy)
            {
                return false;
            }
            ScanJob job = new ScanJob();
            job.Host = host;
            job.Port = port;
            job.User = user;
            job.Pass = pass;
            job.Path = path;
            job.OpenLog = log;
            // For example, ".MP3  .flac" becomes [".mp3", ".flac"]; repeated spaces leave no empty
            // entries.
            job.FileTypes = fileTypes.ToLower().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            job.PreserveSource = preserveSource;
            job.PreserveSourceSetting = preserveSourceSetting;
            job.Since = since;
            job.Actions = ia;
            job.TrackStatOnly = trackStatOnly;
            job.ImportCue = importCue;
            job.CacheDB = cacheDB;
            ScanWorker.RunWorkerAsync(job);
            return true;
        }

        /// <summary>
        /// A server URL as a path, the way the player and playlist paths are read.
        /// </summary>
        public static string UrlToPath(string url)
        {
            string c = myFormatting.SQDecode(url).Replace("file://", "").Replace("/", @"\");
            if (c.Length > 2 && c.Substring(2, 1) == ":")
                c = c.Substring(1);
            return c;
        }

        private static DateTime? epoch(object o)
        {
            // Converts Unix seconds to local time; null, DBNull, zero and negative values all mean
            // no date.
            return o == null || o == DBNull.Value || Convert.ToInt64(o) <= 0 ? (DateTime?)null : new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(Convert.ToInt64(o)).ToLocalTime();
        }

        private static string text(IDataRecord r, string col)
        {
            object o = r[col];
            // A database NULL reads as "".
            return o == DBNull.Value ? "" : o.ToString();
        }

        private static short? shortNum(IDataRecord r, string col)
        {
            object o = r[col];
            // NULL, 0 and negative values all give null, so track number 0 counts as absent.
            // Values above 32767 make Convert.ToInt16 throw, which ends the import through
            // DoWork's catch.
            return o == DBNull.Value || Convert.ToInt32(o) <= 0 ? (short?)null : Convert.ToInt16(o);
        }

        private static int intNum(IDataRecord r, string col)
        {
            object o = r[col];
            // A database NULL reads as 0.
            return o == DBNull.Value ? 0 : Convert.ToInt32(o);
        }

        private static string contributors(int role)
        {
            // Builds a correlated subquery that joins every name with the given role on track t,
            // separated by @sep. A track with none gets NULL, which text() reads as "".
            return string.Format("(SELECT group_concat(c.name, @sep) FROM contributor_track ct JOIN contributors c ON c.id = ct.contributor WHERE ct.track = t.id AND ct.role = {0})", role);
        }

        private static bool tableExists(SqliteConnection db, string table)
        {
            using (SqliteCommand cmd = new SqliteCommand("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @name", db))
            {
                cmd.Parameters.AddWithValue("@name", table);
                // sqlite_master lists every table in the file.
                return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
            }
        }

        /// <summary>
        /// Rating (0-100), play count and last played by URL.
        /// </summary>
        private static Dictionary<string, object[]> readStats(SqliteConnection db)
        {
            Dictionary<string, object[]> stats = new Dictionary<string, object[]>();
            // track_statistics is preferred over tracks_persistent. With neither table, the map is
            // empty and every track is imported without rating, play count or last played.
            string table = tableExists(db, "track_statistics") ? "track_statistics" : tableExists(db, "tracks_persistent") ? "tracks_persistent" : null;
            if (table == null)
            {
                return stats;
            }
            using (SqliteCommand cmd = new SqliteCommand("SELECT url, rating, playcount, lastplayed FROM " + table, db))
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    // A repeated URL overwrites the earlier row. The values are kept raw, possibly
                    // DBNull, and addTrack converts them.
                    stats[r.GetString(0)] = new object[] { r[1], r[2], r[3] };
                }
            }
            return stats;
        }

        private static void scanWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ScanJob job = (ScanJob)e.Argument;
            BackgroundWorker bw = (BackgroundWorker)sender;
            // Counters are reset before any row is read, so the summary covers this run only.
            MyMusic.ResetStats();
            TotalScanned = 0;
            // "" means success. Only a caught exception replaces it, so a cancelled run also
            // leaves "".
            e.Result = "";
            string logFile;
            // The log stays open for the whole run, so the summary line is written even after an
            // error or a cancel.
            using (StreamWriter log = MP3Scanner.NewLog("LMS", out logFile))
            {
                log.WriteLine("LMS import " + job.Path + " " + DateTime.Now);
                try
                {
                    string dbFile = job.Path;
                    if (job.CacheDB)
                    {
                        // Each run overwrites the same temporary copy and then reads from it.
                        dbFile = Path.Combine(Path.GetTempPath(), "muso_lms_library.db");
                        File.Copy(job.Path, dbFile, true);
                    }
                    // The server is asked whether it is scanning: its library is then incomplete.
                    SlimServerAPI ss = job.Host == "" ? null : new SlimServerAPI(job.Host, job.Port);
                    // An empty host skips the check, and a failed login skips it silently. A
                    // rescan only adds a warning to the log; the import still runs.
                    if (ss != null && ss.Connect(job.User, job.Pass))
                    {
                        if (ss.Send("rescan ?") == "1")
                        {
                            log.WriteLine("The server is scanning its library; the import may be incomplete");
                        }
                        ss.Disconnect();
                    }
                    using (SqliteConnection db = new SqliteConnection("Data Source=" + dbFile + ";Version=3;Read Only=True"))
                    {
                        db.Open();
                        // The whole statistics table is read into memory before the main query
                        // starts.
                        Dictionary<string, object[]> stats = readStats(db);
                        // Only rows with audio = 1 are read, in URL order. When @since is bound, a
                        // track qualifies if either its added_time or its updated_time is at or
                        // after it.
                        string sql = "SELECT t.id, t.url, t.title, t.tracknum, t.disc, t.secs, t.year, t.filesize, t.bitrate, t.samplerate, t.samplesize, t.timestamp, t.added_time, " +
                            "a.title AS album, a.compilation, a.discc, " +
                            contributors(ARTIST) + " AS artist, " + contributors(TRACKARTIST) + " AS trackartist, " + contributors(ALBUMARTIST) + " AS albumartist, " +
                            contributors(COMPOSER) + " AS composer, " + contributors(CONDUCTOR) + " AS conductor, " + contributors(BAND) + " AS band, " +
                            "(SELECT group_concat(g.name, @sep) FROM genre_track gt JOIN genres g ON g.id = gt.genre WHERE gt.track = t.id) AS genre, " +
                            "(SELECT value FROM comments WHERE track = t.id LIMIT 1) AS comment " +
                            "FROM tracks t LEFT JOIN albums a ON a.id = t.album " +
                            "WHERE t.audio = 1 AND (@since IS NULL OR t.added_time >= @since OR t.updated_time >= @since) ORDER BY t.url";
                        using (SqliteCommand cmd = new SqliteCommand(sql, db))
                        {
                            // The delimiter plus a space joins several contributor or genre names
                            // into one field.
                            cmd.Parameters.AddWithValue("@sep", MyMusic.DelimiterString + " ");
                            // Without Since, DBNull makes "@since IS NULL" true for every row.
                            cmd.Parameters.AddWithValue("@since", job.Since.HasValue ? (object)(long)(job.Since.Value.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds : DBNull.Value);
                            using (SqliteDataReader r = cmd.ExecuteReader())
                            {
                                while (r.Read())
                                {
                                    // Cancellation is checked before each row; rows already stored
                                    // stay in the library.
                                    if (bw.CancellationPending)
                                    {
                                        e.Cancel = true;
                                        break;
                                    }
                                    addTrack(job, r, stats, log);
                                    // The percentage is TotalScanned % 100, a rolling 0-99 value
                                    // rather than a share of all rows; the count itself goes in
                                    // the state text.
                                    bw.ReportProgress(TotalScanned % 100, TotalScanned + " tracks");
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception stops the import at that row. Tracks stored before it remain.
                    LogDebug.WriteLine("LMS import: " + ex.Message);
                    log.WriteLine("Error: " + ex.Message);
                    e.Result = "LMS import failed: " + ex.Message;
                }
                log.WriteLine(string.Format("{0} tracks, {1} added, {2} updated", TotalScanned, MyMusic.SongsAdded, MyMusic.SongsUpdated));
            }
            if (job.OpenLog)
            {
                // The log is shown after it has been closed and flushed.
                MP3Scanner.ShowLog(logFile);
            }
        }

        private static void addTrack(ScanJob job, SqliteDataReader r, Dictionary<string, object[]> stats, StreamWriter log)
        {
            string url = text(r, "url");
            // Only local file URLs are imported, and cue sheet entries only when ImportCue is set.
            if (!url.StartsWith("file://") || (!job.ImportCue && SlimServerAPI.IsCued(url)))
            {
                return;
            }
            string path = UrlToPath(url);
            // The extension is taken from SlimServerAPI.CuedFile(path), not from path itself.
            if (!job.FileTypes.Contains(Path.GetExtension(SlimServerAPI.CuedFile(path)).ToLower()))
            {
                return;
            }
            // Counted only after both filters have passed.
            TotalScanned++;
            object[] stat;
            stats.TryGetValue(url, out stat);
            // Statistics hold 0-100, and integer division gives 0-10, e.g. 85 becomes 8 and 5
            // becomes 0. A stored 0 or a missing value gives null rather than 0.
            short? rating = stat != null && stat[0] != DBNull.Value && Convert.ToInt32(stat[0]) > 0 ? (short?)(Convert.ToInt32(stat[0]) / 10) : null;
            int? plays = stat != null && stat[1] != DBNull.Value ? Convert.ToInt32(stat[1]) : (int?)null;
            // Through epoch, a stored 0 last played means none.
            DateTime? lastPlayed = stat != null ? epoch(stat[2]) : null;
            // Only the first two entries of the keys are passed on, as keys[0] and keys[1].
            string[] keys = path.GetKeysFromPath();
            MusicDB.TrackRow row;
            // The query reads no soloist, label, lyrics or header fields, so they start as "".
            string title = text(r, "title"), artist = text(r, "trackartist"), albumArtist = text(r, "albumartist"), comments = text(r, "comment"),
                composer = text(r, "composer"), conductor = text(r, "conductor"), band = text(r, "band"), soloist = "", label = "",
                album = text(r, "album"), genre = text(r, "genre"), lyrics = "", groupHeader = "", albumSub = "", diskSub = "", albumNotes = "";
            // The ARTIST role is used only when the track has no TRACKARTIST.
            if (artist == "")
            {
                artist = text(r, "artist");
            }
            // Ten empty custom values for ProcessActions to fill.
            string[] custom = new string[10].Select(s => "").ToArray();
            bool? bonus = null;
            // ProcessActions may rewrite any of the ref fields; the data row r is passed as its
            // source.
            if (job.Actions != null)
            {
                // The server's database holds no other tags, so #TAG terms find nothing.
                job.Actions.ProcessActions((o, key) => "", r, ref custom, ref title, ref artist, ref albumArtist, ref comments,
                    ref composer, ref conductor, ref band, ref soloist, ref label, ref album, ref genre, ref lyrics, ref bonus, ref groupHeader, ref albumSub, ref diskSub, ref albumNotes);
            }
            DateTime? added = null;
            if (job.PreserveSource)
            {
                // Setting 1 dates the track by the file timestamp; any other value uses
                // added_time. Without PreserveSource, added stays null.
                added = epoch(job.PreserveSourceSetting == 1 ? r["timestamp"] : r["added_time"]);
            }
            object secs = r["secs"];
            // secs may be fractional. Compilation is true only for a stored 1. Bitrate is divided
            // by 1000, e.g. 320000 becomes 320. The row's id from column 0 is passed, and
            // sbsMaster selects 2 instead of 1.
            MyMusic.AddUpdateTrack(path, keys[0], keys[1], artist, albumArtist, album, title, genre, comments,
                shortNum(r, "disc"), shortNum(r, "discc"), shortNum(r, "tracknum"), null, shortNum(r, "year"),
                secs == DBNull.Value ? (TimeSpan?)null : TimeSpan.FromSeconds(Convert.ToDouble(secs)),
                r["compilation"] == DBNull.Value ? (bool?)null : Convert.ToInt32(r["compilation"]) == 1,
                rating, added, job.PreserveSource, plays, lastPlayed, null,
                composer, conductor, band, soloist, label, groupHeader, albumSub, diskSub, custom, lyrics, albumNotes,
                "", "", "", r["filesize"] == DBNull.Value ? 0 : Convert.ToInt64(r["filesize"]), intNum(r, "bitrate") / 1000, intNum(r, "samplerate"), intNum(r, "samplesize"),
                bonus, r.GetInt32(0), MyMusic.sbsMaster ? 2 : 1, job.Actions, false, job.TrackStatOnly, log, log, out row);
        }
    }
}
