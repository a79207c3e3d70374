/*
 * Imports music files into the library on a background worker. ScanFolders packs the caller's
 * options into a ScanJob and starts ScanWorker. The worker opens a timestamped import log and
 * walks each location through scanFolder, which works in three steps per folder: it first reads
 * the tags of every matching file, then decides which of that folder's albums are compilations,
 * then passes each file to addFile and on to MyMusic.AddUpdateTrack. Only after that does it
 * recurse into subfolders. The static counters are reset at the start of each scan and reported in
 * the log's closing summary, and the watch-folder list is loaded from XML on first use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

using CustomFunctions;
using TagLibWrapper;

namespace MP3db
{
    /// <summary>
    /// Imports music folders: walks them on ScanWorker, reads the tags of each file of an allowed
    /// type and hands it to MyMusic.AddUpdateTrack. The watched folders (MusicFolders) are kept in
    /// the shared Muso folder, which is known before the library is opened.
    /// </summary>
    public class MP3Scanner
    {
        /// <summary>
        /// Created by the first ScanFolders call and reused after that; because there is only one
        /// worker, the IsBusy check allows a single scan at a time.
        /// </summary>
        public static BackgroundWorker ScanWorker;
        /// <summary>
        /// Counts every file with an allowed extension, including files skipped by the quick check
        /// and files that fail to read.
        /// </summary>
        public static int TotalScanned = 0;
        /// <summary>
        /// Albums whose compilation flags the last scan set.
        /// </summary>
        public static int CompilationFlagsSet = 0;

        /// <summary>
        /// Null until MusicFolders is first read, then cached for the rest of the process.
        /// </summary>
        private static Watches _musicFolders;

        public static string WatchFoldersFile
        {
            get { return Path.Combine(MyMusic.SharedMusoFolder, "WatchFolders.xml"); }
        }

        public static Watches MusicFolders
        {
            get
            {
                // Loads only once; when the XML file does not exist yet, an empty Watches is kept,
                // and SaveWatchFolders will later create the file from it.
                if (_musicFolders == null)
                {
                    _musicFolders = new Watches();
                    if (File.Exists(WatchFoldersFile))
                    {
                        _musicFolders.ReadXml(WatchFoldersFile);
                    }
                }
                return _musicFolders;
            }
        }

        public static void SaveWatchFolders()
        {
            MusicFolders.WriteXml(WatchFoldersFile);
        }

        private class ScanJob
        {
            public List<DirectoryInfo2> Locations;
            public bool Commit;
            public bool OpenLog;
            public string[] FileTypes;
            /// <summary>
            /// 0 adds only new tracks, 1 fills empty fields, 2 overwrites fields; ScanFolders
            /// derives this value from its two flags.
            /// </summary>
            public int UpdateType;
            public bool PreserveSourceDate;
            /// <summary>
            /// Only the value 1 selects the folder's creation time; any other value uses the file's
            /// last write time.
            /// </summary>
            public int PreserveSourceDateSetting;
            public ImportActions Actions;
        }

        /// <summary>
        /// Starts the scan on ScanWorker; false when a scan is already running. fileTypes holds the
        /// allowed extensions, space separated (".mp3 .flac"). checkUpdate fills empty fields of
        /// known tracks, forceUpdate overwrites them. preserveSourceDateSetting 0 dates a new
        /// track by its file, 1 by its folder. Without commit, a cancelled or failed scan is
        /// rolled back.
        /// </summary>
        public static bool ScanFolders(List<DirectoryInfo2> locations, bool commit, bool log, string fileTypes, bool checkUpdate, bool forceUpdate, bool preserveSourceDate, int preserveSourceDateSetting, ImportActions ia)
        {
            if (ScanWorker == null)
            {
                ScanWorker = new BackgroundWorker();
                ScanWorker.WorkerReportsProgress = true;
                ScanWorker.WorkerSupportsCancellation = true;
                // The handler is attached inside the null check, so it is never attached twice.
                ScanWorker.DoWork += scanWorker_DoWork;
            }
            if (ScanWorker.IsBusy)
            {
                return false;
            }
            ScanJob job = new ScanJob();
            job.Locations = locations;
            job.Commit = commit;
            job.OpenLog = log;
            // Extensions are lowercased and split on spaces, and empty entries are dropped, so
            // extra spaces are harmless. They are compared against FileInfo.Extension, which
            // includes the dot, so ".MP3 .flac" gives [".mp3", ".flac"]. A null fileTypes throws
            // here.
            job.FileTypes = fileTypes.ToLower().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // forceUpdate wins when both flags are set, giving 2.
            job.UpdateType = forceUpdate ? 2 : checkUpdate ? 1 : 0;
            job.PreserveSourceDate = preserveSourceDate;
            job.PreserveSourceDateSetting = preserveSourceDateSetting;
            job.Actions = ia;
            // The job is passed as the worker argument, and scanWorker_DoWork casts it back.
            ScanWorker.RunWorkerAsync(job);
            return true;
        }

        /// <summary>
        /// A log file under the shared folder's logs; ShowLog opens it.
        /// </summary>
        internal static StreamWriter NewLog(string name, out string file)
        {
            string folder = Path.Combine(MyMusic.SharedMusoFolder, "logs");
            Directory.CreateDirectory(folder);
            // The name gets a stamp down to the second; a second log with the same name in the
            // same second reuses the path, and the StreamWriter overwrites that file. The caller
            // owns the returned writer and must dispose it.
            file = Path.Combine(folder, name + "_" + DateTime.Now.ToString("yyMMdd_HHmmss") + ".log");
            return new StreamWriter(file);
        }

        internal static void ShowLog(string file)
        {
            try
            {
                DefaultPlayer.Open(file, "open");
            }
            catch (Exception e)
            {
                // A failure to open the log is only written to debug output; it is never rethrown
                // to the caller.
                LogDebug.WriteLine("Cannot open log {0}: {1}", file, e.Message);
            }
        }

        private static void scanWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ScanJob job = (ScanJob)e.Argument;
            BackgroundWorker bw = (BackgroundWorker)sender;
            // Resets the MyMusic stats and both counters, so the summary line reflects only this
            // scan.
            MyMusic.ResetStats();
            TotalScanned = 0;
            CompilationFlagsSet = 0;
            string logFile;
            // An empty Result means success; the catch block sets a message, which the rollback
            // test reads as failure.
            e.Result = "";
            using (StreamWriter log = NewLog("Import", out logFile))
            {
                log.WriteLine("Folder import " + DateTime.Now);
                if (job.Actions != null)
                {
                    job.Actions.LogActions(log);
                }
                try
                {
                    foreach (DirectoryInfo2 location in job.Locations)
                    {
                        log.WriteLine("Folder " + location.DirectoryInfo.FullName);
                        scanFolder(bw, job, location.DirectoryInfo, location.QuickCheck, log);
                        // scanFolder returns early on cancellation but leaves CancellationPending
                        // set, so this check stops the remaining locations.
                        if (bw.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Read errors on single files are handled inside scanFolder. Anything that
                    // reaches here, for example from directory listing or AddUpdateTrack, abandons
                    // all remaining locations.
                    LogDebug.WriteLine("MP3Scanner: " + ex.Message);
                    log.WriteLine("Error: " + ex.Message);
                    e.Result = "Folder scan failed: " + ex.Message;
                }
                // With commit set, changes made up to the point of cancellation or failure are
                // kept. Without it, RejectChanges is called on MusicDatabase.
                if ((e.Cancel || (string)e.Result != "") && !job.Commit)
                {
                    log.WriteLine("Rolled back");
                    MyMusic.MusicDatabase.RejectChanges();
                }
                // The error count is the sum of tracks not added, tracks not updated, and
                // unreadable files.
                log.WriteLine(string.Format("{0} files, {1} added, {2} updated, {3} errors, {4} albums marked as compilations",
                    TotalScanned, MyMusic.SongsAdded, MyMusic.SongsUpdated, MyMusic.SongsNotAdded + MyMusic.SongsNotUpdated + MyMusic.ScanErrors, CompilationFlagsSet));
            }
            // The using block has already closed the writer, so the log file is complete before it
            // is opened.
            if (job.OpenLog)
            {
                ShowLog(logFile);
            }
        }

        /// <summary>
        /// What was read from one file.
        /// </summary>
        private class FileTags
        {
            public FileInfo File;
            public TagWrapper Tags;
            public TagLib.Properties Properties;
            /// <summary>
            /// Index 0 holds the release id and index 2 the track id; index 1 is always null here.
            /// </summary>
            public string[] MusicBrainz;
            /// <summary>
            /// Starts from the file's own tag, and setCompilationFlags may raise it to true.
            /// </summary>
            public bool Compilation;
        }

        /// <summary>
        /// Scans one folder's files, then its subfolders. On a quick check, a file already in the
        /// library and not written since it was last updated there is left unread.
        /// </summary>
        private static void scanFolder(BackgroundWorker bw, ScanJob job, DirectoryInfo dir, bool quickCheck, StreamWriter log)
        {
            // Reading every file before adding any lets compilation flags be decided across the
            // whole folder first.
            List<FileTags> read = new List<FileTags>();
            // Files are sorted by name so the import order does not depend on the file system.
            foreach (FileInfo fi in dir.GetFiles().OrderBy(f => f.Name))
            {
                if (bw.CancellationPending)
                {
                    return;
                }
                // A file without an extension has an empty Extension, and since empty entries were
                // removed from FileTypes, it never matches.
                if (!job.FileTypes.Contains(fi.Extension.ToLower()))
                {
                    continue;
                }
                TotalScanned++;
                // The progress value cycles from 0 to 99 instead of being a true percentage; for
                // example, 250 files report 50.
                bw.ReportProgress(TotalScanned % 100, TotalScanned + " files");
                string[] keys = fi.FullName.GetKeysFromPath();
                MusicDB.TrackRow row = MyMusic.MusicDatabase.Track.FindByLastFolderFileName(keys[0], keys[1]);
                // The file is skipped only when a row exists, the row's Updated value is set, and
                // the file has not been written since then.
                if (quickCheck && row != null && !row.IsUpdatedNull() && fi.LastWriteTime <= row.Updated)
                {
                    continue;
                }
                try
                {
                    FileTags ft = new FileTags();
                    ft.File = fi;
                    // The file is opened twice, through TagWrapper and through TagLib; a failure
                    // in either counts as a scan error, and the file is left out of the import.
                    ft.Tags = new TagWrapper(fi.FullName);
                    using (TagLib.File f = TagLib.File.Create(fi.FullName))
                    {
                        ft.Properties = f.Properties;
                        ft.MusicBrainz = new string[] { f.Tag.MusicBrainzReleaseId, null, f.Tag.MusicBrainzTrackId };
                    }
                    ft.Compilation = ft.Tags.Compilation;
                    read.Add(ft);
                }
                catch (Exception ex)
                {
                    MyMusic.ScanErrors++;
                    log.WriteLine(". cannot read " + fi.FullName + ": " + ex.Message);
                }
            }

            // Only this folder's files are grouped, so an album split across subfolders is judged
            // separately in each folder.
            setCompilationFlags(read);

            foreach (FileTags ft in read)
            {
                // A cancellation here leaves the files already added in the database unless the
                // scan is later rolled back.
                if (bw.CancellationPending)
                {
                    return;
                }
                addFile(job, ft, log);
            }

            // Subfolders are visited after the folder's own files, depth first and in name order.
            foreach (DirectoryInfo sub in dir.GetDirectories().OrderBy(d => d.Name))
            {
                scanFolder(bw, job, sub, quickCheck, log);
                if (bw.CancellationPending)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// An album of a folder is a compilation, as collation takes it, when its album artist is
        /// the no-artist name, or when it has no album artist and its tracks have more than one
        /// artist. Its tracks then get the compilation flag.
        /// </summary>
        private static void setCompilationFlags(List<FileTags> read)
        {
            // Files with an empty album are ignored, and album names are grouped by exact,
            // case-sensitive match.
            foreach (var album in read.Where(f => f.Tags.Album != "").GroupBy(f => f.Tags.Album))
            {
                // Albums with only one track are skipped, as are albums whose tracks are already
                // all flagged.
                if (album.Count() < 2 || album.All(f => f.Compilation))
                {
                    continue;
                }
                // Every track must carry the no-artist name, compared without regard to case.
                bool noArtistName = album.All(f => string.Equals(f.Tags.AlbumArtists, MyMusic.NoArtistGroupName, StringComparison.OrdinalIgnoreCase));
                // Artist comparison is case-sensitive, so "A" and "a" count as two artists. For
                // example, three tracks with an empty album artist and artists A, A and B are all
                // flagged.
                bool mixedArtists = album.All(f => f.Tags.AlbumArtists == "") && album.Select(f => f.Tags.Artists).Distinct().Count() > 1;
                if (noArtistName || mixedArtists)
                {
                    foreach (FileTags f in album)
                    {
                        f.Compilation = true;
                    }
                    // Counts albums, not tracks.
                    CompilationFlagsSet++;
                }
            }
        }

        private static short? nonZero(short v)
        {
            // Zero or negative tag numbers become null; for example, a Year of 0 is stored as no
            // year.
            return v > 0 ? v : (short?)null;
        }

        private static void addFile(ScanJob job, FileTags ft, StreamWriter log)
        {
            TagWrapper tw = ft.Tags;
            string title = tw.Title, artist = tw.Artists, albumArtist = tw.AlbumArtists, comments = tw.Comments,
                composer = tw.Composers, conductor = tw.Conductor, band = tw.Band, soloist = tw.Performers, label = tw.Label,
                album = tw.Album, genre = tw.Genres, lyrics = tw.Lyrics, groupHeader = tw.GetExtendedTag("GROUPHEADING"),
                albumSub = tw.GetExtendedTag("ALBUMSUBHEADER"), diskSub = tw.GetExtendedTag("DISCSUBHEADER"), albumNotes = "";
            string[] custom = new string[10];
            // CUSTOM1 through CUSTOM10 fill indexes 0 through 9.
            for (int i = 0; i < 10; i++)
            {
                custom[i] = tw.GetExtendedTag("CUSTOM" + (i + 1));
            }
            string bonusTag = tw.GetExtendedTag("BONUS");
            // An empty BONUS tag means unknown, "1" means true, and any other value means false.
            bool? bonus = bonusTag == "" ? (bool?)null : bonusTag == "1";
            if (job.Actions != null)
            {
                // Import actions may rewrite any of these fields through ref and can read further
                // extended tags through the getter. albumNotes can only be filled here.
                job.Actions.ProcessActions((o, key) => ((TagWrapper)o).GetExtendedTag(key), tw, ref custom, ref title, ref artist, ref albumArtist, ref comments,
                    ref composer, ref conductor, ref band, ref soloist, ref label, ref album, ref genre, ref lyrics, ref bonus, ref groupHeader, ref albumSub, ref diskSub, ref albumNotes);
            }
            DateTime? added = null;
            if (job.PreserveSourceDate)
            {
                // added stays null unless PreserveSourceDate is set.
                added = job.PreserveSourceDateSetting == 1 ? ft.File.Directory.CreationTime : ft.File.LastWriteTime;
            }
            // The rating on a 0–100 scale is rounded to tenths in the call below; for example, 85
            // becomes (85+5)/10 = 9, and 0 becomes null.
            int rating = tw.RatingBase100;
            // DateTime.MinValue marks a track that was never played and is passed on as null.
            DateTime lastPlayed = tw.LastPlayed;
            string[] keys = ft.File.FullName.GetKeysFromPath();
            MusicDB.TrackRow row;
            MyMusic.AddUpdateTrack(ft.File.FullName, keys[0], keys[1], artist, albumArtist, album, title, genre, comments,
                nonZero(tw.DiscNumber), nonZero(tw.DiscCount), nonZero(tw.TrackNumber), nonZero(tw.TrackCount), nonZero(tw.Year),
                ft.Properties.Duration, ft.Compilation, rating > 0 ? (short?)((rating + 5) / 10) : null, added, job.PreserveSourceDate,
                tw.PlayCount, lastPlayed == DateTime.MinValue ? (DateTime?)null : lastPlayed, null,
                composer, conductor, band, soloist, label, groupHeader, albumSub, diskSub, custom, lyrics, albumNotes,
                ft.MusicBrainz[0] ?? "", ft.MusicBrainz[1] ?? "", ft.MusicBrainz[2] ?? "",
                ft.File.Length, ft.Properties.AudioBitrate, ft.Properties.AudioSampleRate, ft.Properties.BitsPerSample,
                bonus, 0, job.UpdateType, job.Actions, false, false, log, log, out row);
        }
    }
}
