/*
 * Holds the whole in-memory music library as static state. It chooses the data folder and loads
 * the compressed track database, falling back to the XML copy and then to older backups. It seeds
 * reference tables for composers, periods and the classical, jazz and audiobook genres, along with
 * default tags and bookmarks. It then collates track rows into Album objects and the artist,
 * genre, composer, conductor, band, soloist, month and year groups that other code reads. Imports
 * merge one track row at a time through AddUpdateTrack, after which CollateAlbums must run again;
 * album keys that changed are carried over to covers, reference rows and bookmarks by
 * ChangedAlbumKey. SaveMusicDB batches row changes and rotates .bck2, .db and .bck1 or a timed
 * savepoint around each write, giving the loader older copies to fall back on.
 */
using System;
using System.IO;
using System.Web;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

using HtmlAgilityPack;

using CustomFunctions;

using iTunesLib;

using System.Linq;

namespace MP3db
{
    /// <summary>
    /// All members are static, so one library and one set of settings exist per process; on the
    /// splash path InitDb fills these fields from a worker thread while the UI thread only pumps
    /// messages and waits for it.
    /// </summary>
    public class MyMusic
    {
        #region Constants and Variables / Declarations
        public static string Version = "2.7.06";
        /// <summary>
        /// When true and ModeM is off, CollateAlbums drops tracks whose genre fits no active mode;
        /// GetTagAndGenrePlaylists then takes every track whatever mode character it is given.
        /// </summary>
        public static bool preFilterMode = false;
        public static ExistsClass _exists_ = new ExistsClass(15);
        /// <summary>
        /// Album key, as built by NewAlbumKey, to Album; CollateAlbums and ClearDatabase assign a
        /// new dictionary rather than clearing this one, so a caller still holding the old instance
        /// keeps the old contents.
        /// </summary>
        public static IDictionary<String, Album> _albums = null;
        /// <summary>
        /// TrackID to Track for each row that passed the CollateAlbums filters; a row dropped by
        /// drive, file type, mode or Selected has no entry, which is why GetTagAndGenrePlaylists
        /// checks ContainsKey and may store null.
        /// </summary>
        public static IDictionary<int, Track> _tracks = null;
        /// <summary>
        /// Sum of Track.Size over the tracks placed in _tracks; it is reset to zero at the start of
        /// every CollateAlbums.
        /// </summary>
        public static long _size = 0;
        /// <summary>
        /// Every collated album, qualifying or not, in the order CollateAlbum processed them;
        /// ExcludeAlbum and RemoveAlbum remove an album from this and from _albums together.
        /// </summary>
        public static AlbumCollection _allAlbums = new AlbumCollection();
        /// <summary>
        /// One GroupCollection per browse dimension; CollateAlbum puts an album into a group's
        /// Albums list when it qualifies as a real album and into OtherAlbums when it does not.
        /// </summary>
        public static GroupCollection _artistGroups = new GroupCollection(GroupCollection.GroupField.GroupbyArtist);
        public static GroupCollection _monthGroups = new GroupCollection(GroupCollection.GroupField.GroupbyMonthAdded);
        public static GroupCollection _genreGroups = new GroupCollection(GroupCollection.GroupField.GroupbyGenre);
        public static GroupCollection _composerGroups = new GroupCollection(GroupCollection.GroupField.GroupByComposer);
        public static GroupCollection _conductorGroups = new GroupCollection(GroupCollection.GroupField.GroupByConductor);
        public static GroupCollection _bandGroups = new GroupCollection(GroupCollection.GroupField.GroupByBand);
        public static GroupCollection _soloistGroups = new GroupCollection(GroupCollection.GroupField.GroupBySoloist);
        public static GroupCollection _yearGroups = new GroupCollection(GroupCollection.GroupField.GroupbyYear);
        /// <summary>
        /// Artist key to the ids of every album on which any track credits that name as album
        /// artist, artist, composer, conductor, band or soloist; addAlbumForArtist fills it without
        /// repeating an id.
        /// </summary>
        public static IDictionary<string, ArrayList> _artistAlbumKeys;
        /// <summary>
        /// Minimum track count for an album to qualify in CollateAlbum; the next field is the
        /// minimum total duration in minutes. Both are set by initDb and by every CollateAlbums
        /// call, and RollbackToSavepoint reuses them.
        /// </summary>
        private static int AlbumQualification;
        private static int AlbumQualificationDuration;
        public static Equivalences Equivalences;
        public static Equivalences HQEquivalences;
        /// <summary>
        /// Backing datasets for track rows, the reference cache, user tags and bookmarks. Each is
        /// loaded from its file under dataFolder and replaced wholesale on reload, so other code
        /// reads them through the properties further down instead of keeping an older instance.
        /// </summary>
        private static MusicDB musicDatabase;
        private static ReferenceDB cacheDatabase;
        private static TagDB tagDatabase;
        public static BookmarkDB bookmarkDatabase;

        public static string IgnorePrefixes = "the el la los las le les";
        public static bool CopyArt = false;
        public static bool UseTags = true;
        public static bool UseRatings = true;
        /// <summary>
        /// Browse mode flags. ModeM admits all music, while ModeR, ModeC, ModeJ and ModeA admit
        /// rock/pop, classical, jazz and audiobook genres through IsRockPopGenre and the other
        /// Is...Genre tests. They filter tracks in CollateAlbums only when preFilterMode is on and
        /// ModeM is off.
        /// </summary>
        public static bool ModeR = false;
        public static bool ModeC = false;
        public static bool ModeJ = false;
        public static bool ModeA = false;
        public static bool ModeM = true;
        public static bool AllowMultipleModes = false;

        public static bool updateMetadataOnImport = false;
        public static bool sbsMaster = false;
        public static bool tagMaster = false;

        /// <summary>
        /// When true, a track with CollateType 0 and an album name is keyed by album name plus its
        /// folder instead of by artist. DeduceCollateType may also give new tracks type 2 when they
        /// sit in a disk folder such as CD1.
        /// </summary>
        public static bool collateByFolder = false;

        /// <summary>
        /// Folder holding every database file. initDb builds the location fields below from it
        /// once, and they are not rebuilt if dataFolder changes later.
        /// </summary>
        public static string dataFolder;
        public static string xmlLocation;
        public static string dbLocation;
        public static string cacheLocation;
        public static string tagLocation;
        public static string bookmarkLocation;
        /// <summary>
        /// Every character of DelimiterString is a separate delimiter for multi-valued tags. After
        /// changing it, call setDelimiters to regenerate Delimiters, because Split reads Delimiters
        /// while FirstItem reads DelimiterString directly.
        /// </summary>
        public static string DelimiterString = ";";
        public static string[] Delimiters = new string[] { ";" };
        /// <summary>
        /// Category switches. While one is off, CollateAlbums leaves its genre table empty and the
        /// matching Is...Genre test returns false for every genre, so IsRockPopGenre treats those
        /// genres as rock/pop.
        /// </summary>
        public static bool ClassicalSpecialized = false;
        public static bool JazzCategory = false;
        public static bool AudiobookCategory = false;
        public static bool OpenCollapsed = false;
        public static bool CloudExpand = true;
        public static bool Trackstat = true;
        public static bool Reflection = true;
        public static bool ArtworkBackground = true;
        public static bool TextThumb = true;
        public static bool TimeLine = false;
        public static bool TimeLineVisible = false;
        public static bool AnimationEffects = true;
        public static int ScoreBase = 5;
        public static int WizNum = 10;
        /// <summary>
        /// Group name used for albums with no artist. ArtistKey maps this exact name and the empty
        /// string to the fixed key ~VA~, and CollateAlbum treats a titled artist equal to it as a
        /// compilation.
        /// </summary>
        public static string NoArtistGroupName = "Various Artists";
        public static bool NoArtistShow = false;
        public static bool GroupHeaderNP = true;
        /// <summary>
        /// When set, NewAlbumKey rewrites two host addresses in a folder path to a third before
        /// hashing it, so the same folder reached through any of those hosts yields one album key.
        /// </summary>
        public static bool BralenixOnly = false;
        public static bool BralenixSlave = false;
        /// <summary>
        /// True makes InitDb run the load on a worker thread and pump UI messages while it waits;
        /// false runs the load on the calling thread.
        /// </summary>
        public static bool ShowSplash = true;
        public static bool FeedSort = false;
        public static string[] FeedSortTags = new string[] { };
        public static int RoleAttribFlag = 0;
        /// <summary>
        /// An empty value means no folder has been chosen yet, and the SharedMusoFolder getter then
        /// fills it from DefaultSharedMusoFolder.
        /// </summary>
        private static string _sharedMusoFolder = "";
        private static string _defaultSharedMusicFolder = "";
        // dynamic status fields
        public static string InitStatus = "";
        /// <summary>
        /// initDb overwrites InitStatus at each loading stage so a splash screen can show progress.
        /// Setting InitAbort to true makes InitDb stop waiting for the loader thread and return at
        /// once.
        /// </summary>
        public static bool InitAbort = false;
        #endregion

        #region Initialisation
        /// <summary>
        /// Splits DelimiterString into one-character strings, so ";/" gives ";" and "/" as two
        /// delimiters and an empty string gives an empty array.
        /// </summary>
        public static void setDelimiters()
        {
            Delimiters = DelimiterString.ToCharArray().Select(c => c.ToString()).ToList().ToArray();
        }

        /// <summary>
        /// Replaces every character below 32 or above 127 with '~', so a path with non-ASCII
        /// letters becomes printable ASCII, then collapses runs of '~' into one.
        /// </summary>
        static String asciiPath(String orig)
        {

            StringBuilder buff = new StringBuilder();
            foreach (char c in orig)
            {
                if (c < 32 || c > 127)
                { //we don't have to worry about ascii numbers below 32, since these are non printable.
                    buff.Append("~");
                }
                else
                {
                    buff.Append(c);
                }
            }

            // Each non-overlapping Replace turns a run of n tildes into ceil(n/2), for example 5,
            // 3, 2, 1. Eight passes therefore bring any run of up to 256 tildes down to a single
            // '~'.
            return buff.ToString().Replace("~~", "~").Replace("~~", "~").Replace("~~", "~").Replace("~~", "~").Replace("~~", "~").Replace("~~", "~").Replace("~~", "~").Replace("~~", "~");
            // needs 8 replaces, since a single replace stops a two char sequence, that is often seen.
        }

        /// <summary>
        /// The first read while the backing field is empty stores the default, so later changes to
        /// the default are not seen. Assigning an empty string makes the next read take the default
        /// again.
        /// </summary>
        public static string SharedMusoFolder
        {
            get
            {
                if (_sharedMusoFolder == "") { _sharedMusoFolder = DefaultSharedMusoFolder; }
                return _sharedMusoFolder;
            }
            set
            {
                _sharedMusoFolder = value;
            }
        }

        public static string DefaultSharedMusoFolder
        {
            get
            {
                // The default is computed once per process and cached. When the registry value is
                // empty or missing, the user's My Music folder is used instead, and a "muso"
                // subfolder is appended in either case.
                if (string.IsNullOrEmpty(_defaultSharedMusicFolder))
                {
                    // GetValue takes the full key name. The "" default keeps o non-null when the
                    // value is missing, and ?? "" when the key is (as under Mono).
                    var o = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "CommonMusic", "") ?? "";
                    if (o.ToString() == "")
                    {
                        _defaultSharedMusicFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), "muso");
                    }
                    else
                    {
                        _defaultSharedMusicFolder = Path.Combine(o.ToString(), "muso");
                    }
                }
                return _defaultSharedMusicFolder;
            }
        }

        #endregion

        #region Load Music from file / Database

        /// <summary>
        /// Public entry point for loading; both paths pass an empty folder so initDb chooses the
        /// folder from privateDB. The drive and file type lists go on to CollateAlbums, which keeps
        /// them for later recollates that do not pass filters.
        /// </summary>
        public static void InitDb(int albumQualification, int albumQualificationDuration, bool privateDB, bool switchOffer, ArrayList _drives, ArrayList _filetypes)
        {
            if (ShowSplash)
            {
                LogDebug.WriteLine("initdb background");
                Exception initError = null;
                // The worker stores its own exception in initError because an exception left
                // unhandled on a plain Thread would end the process instead of reaching this
                // caller.
                Thread thr = new Thread(() => { try { initDb(albumQualification, albumQualificationDuration, privateDB, switchOffer, "", _drives, _filetypes); } catch (Exception ex) { initError = ex; } });
                LogDebug.WriteLine("wait for initDB");
                thr.Start();
                // now wait until the thread has finished or abandoned
                do
                {
                    // Polling every 250 ms with Application.DoEvents keeps the splash window
                    // painting and lets its handlers set InitAbort. The loop ends when the worker
                    // finishes or InitAbort is set.
                    Thread.Sleep(250);
                    Application.DoEvents();
                }
                while (thr.IsAlive && !InitAbort);
                // An abort returns without joining the worker, so initDb may still be running and
                // changing the static state after InitDb has returned.
                if (InitAbort)
                {
                    LogDebug.WriteLine("initDb ABORTED"); return;
                }
                // A failure on the worker is thrown again here, as the foreground load throws it.
                if (initError != null) throw initError;
                LogDebug.WriteLine("initdb done");
                return;
            }

            LogDebug.WriteLine("initdb foreground");
            initDb(albumQualification, albumQualificationDuration, privateDB, switchOffer, "", _drives, _filetypes);
            LogDebug.WriteLine("initdb done");

        }

        // extract file data into memory db - move into loading thread for slowish machine.
        private static ArrayList excluded_filetypes = null;
        /// <summary>
        /// Filters from the last full CollateAlbums call; the short overload and
        /// RollbackToSavepoint reuse them. Null or empty means no drive or file type filtering.
        /// </summary>
        private static ArrayList drives = null;
        /// <summary>
        /// Chooses the folder, builds the file paths, optionally offers to carry the loaded library
        /// into a new folder, then loads or creates the databases and collates. A non-empty
        /// dbFolder wins over privateDB. A private database lives in "muso" under My Music, or
        /// under Personal when My Music has no path; otherwise it is "database" under the shared
        /// folder.
        /// </summary>
        static void initDb(int albumQualification, int albumQualificationDuration, bool privateDB, bool switchOffer, string dbFolder, ArrayList _drives, ArrayList _filetypes)
        {
            LogDebug.WriteLine(string.Format("InitDb folder={0}", dataFolder));
            // True keeps the datasets already in memory instead of creating new ones, so the
            // first-run branch below writes the old library into the new folder.
            bool switchDbOrigin = false;

            InitStatus = "Initialising database";

            if (!string.IsNullOrEmpty(dbFolder))
            {
                dataFolder = dbFolder;
            }
            else if (privateDB)
            {
                if (!string.IsNullOrEmpty(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic)))
                {
                    dataFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), @"muso\");
                }
                else
                {
                    dataFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"muso\");
                }
            }
            else
            {
                dataFolder = SharedMusoFolder + "\\database\\";
            }

            xmlLocation = System.IO.Path.Combine(dataFolder, "Music Library.xml");
            dbLocation = System.IO.Path.Combine(dataFolder, "Music Library.db");
            cacheLocation = System.IO.Path.Combine(dataFolder, "Reference.xml");
            tagLocation = System.IO.Path.Combine(dataFolder, "Tags.xml");
            bookmarkLocation = System.IO.Path.Combine(dataFolder, "Bookmarks.xml");

            // The offer appears only when tracks are already loaded and the target folder does not
            // exist yet. Answering No leaves switchDbOrigin false, so the old data is replaced by
            // empty datasets.
            if (switchOffer && musicDatabase != null && musicDatabase.Track.Rows.Count > 0 && !Directory.Exists(dataFolder))
            {
                string s = privateDB ? "personal" : "shared";
                if (MessageBox.Show("Would you like to copy this database to the new " + s + " database? (if you answer No it will start with a new empty database)", "New " + s + " database", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    switchDbOrigin = true;
                }
            }

            LogDebug.WriteLine("InitDb start");
            // open a reference cache database
            if (!switchDbOrigin)
            {
                musicDatabase = new MusicDB();
            }
            LogDebug.WriteLine("InitDb 1");
            // EnforceConstraints makes the dataset check its key and relation rules while rows are
            // read or merged in, rather than leaving them unchecked until later.
            musicDatabase.EnforceConstraints = true;
            if (!switchDbOrigin)
            {
                cacheDatabase = new ReferenceDB();
            }
            LogDebug.WriteLine("InitDb 2");
            cacheDatabase.EnforceConstraints = true;
            AlbumQualification = albumQualification;
            AlbumQualificationDuration = albumQualificationDuration;
            LogDebug.WriteLine("InitDb 3");
            // A folder without a library (missing, or holding only the shared folders where both
            // are one, as under Mono) means a first run. Empty files are written at once so later
            // loads find them.
            if (!Directory.Exists(dataFolder) || Directory.GetFiles(dataFolder, "Music Library.*").Length == 0)
            {
                InitStatus = "Creating database";
                LogDebug.WriteLine("Set up db folder forthe first time");
                Directory.CreateDirectory(dataFolder);
                // set up empty Music DB
                if (!switchDbOrigin) { musicDatabase = new MusicDB(); }
                // Both the compressed .db and the XML copy of the empty library are written, so
                // the next start takes the load branch below and finds a readable file.
                Datasets.WriteCompressedDataset(musicDatabase, dbLocation);
                musicDatabase.WriteXml(xmlLocation);
                // setup empty reference cache database
                if (!switchDbOrigin) { cacheDatabase = new ReferenceDB(); }
                cacheDatabase.WriteXml(cacheLocation);
            }
            else
            {
                // Load order: the compressed .db, then the XML file if the .db fails or is absent,
                // then .bck1, then .bck2. Only when all of these fail does an exception leave
                // initDb.
                InitStatus = privateDB ? "Loading personal database" : "Loading shared database";
                // read in the music db from the previously saved xml file
                try
                {
                    if (File.Exists(dbLocation))
                    {
                        LogDebug.WriteLine(InitStatus + " " + dbLocation);
                        try
                        {
                            LogDebug.WriteLine("Read DB");
                            // ReadCompressedDataset returns a DataSet that must be a MusicDB, or
                            // the cast throws; its rows are merged into a fresh MusicDB that
                            // becomes the live database.
                            DataSet ds = Datasets.ReadCompressedDataset(dbLocation);
                            musicDatabase = new MusicDB();
                            musicDatabase.Merge((MusicDB)ds);
                            LogDebug.WriteLine("Done read db");
                        }
                        catch (Exception dbEx)
                        {
                            // A .db that cannot be read or cast falls back to the XML copy only if
                            // that file exists; otherwise the exception is rethrown into the
                            // backup handling below.
                            LogDebug.WriteLine(". exception reading .db: " + dbEx.Message);
                            if (File.Exists(xmlLocation))
                            {
                                LogDebug.WriteLine("Fallback to read XML");
                                musicDatabase.ReadXml(xmlLocation);
                                LogDebug.WriteLine("Done fallback read xml");
                            }
                            else
                            {
                                throw;
                            }
                        }

                    }
                    else if (File.Exists(xmlLocation))
                    {
                        LogDebug.WriteLine(InitStatus + " " + xmlLocation);
                        LogDebug.WriteLine("Read XML");
                        musicDatabase.ReadXml(xmlLocation);
                        LogDebug.WriteLine("Done read xml");
                    }
                    else
                    {
                        throw new Exception("No xml file");
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        // probably unreadable
                        musicDatabase = new MusicDB();
                        LogDebug.WriteLine("Error opening db/xml: " + ex.Message);
                        LogDebug.WriteLine("Open backup file instead");
                        if (File.Exists(dbLocation.Replace(".db", ".bck1")))
                        {
                            // SaveMusicDB copies each newly written .db to .bck1 and the file it
                            // replaced to .bck2, so .bck1 is the more recent backup and is tried
                            // first.
                            musicDatabase = Datasets.ReadCompressedDataset(dbLocation.Replace(".db", ".bck1")) as MusicDB;
                        }
                        else
                        {
                            throw new Exception("No bck1 file");
                        }
                    }
                    catch (Exception ex2)
                    {
                        musicDatabase = new MusicDB();

                        // .db and .bck1 unreadable - try .bck2
                        LogDebug.WriteLine("Error opening backup file: " + ex2.Message);
                        LogDebug.WriteLine("Open older backup file instead");
                        if (File.Exists(dbLocation.Replace(".db", ".bck2")))
                        {
                            musicDatabase = Datasets.ReadCompressedDataset(dbLocation.Replace(".db", ".bck2")) as MusicDB;
                        }
                        else
                        {
                            // This exception leaves initDb, and on the splash path InitDb throws
                            // it again on the calling thread.
                            throw new Exception("Could not locate or read music database file");
                        }
                    }
                }
                LogDebug.WriteLine("done read Music db");
                // Load reference cache database
                LogDebug.WriteLine("read Reference db {0}", cacheLocation);
                // The reference cache is optional. A read error is ignored, and LoadClassicalData
                // later refills only the reference tables that are still empty.
                try
                {
                    if (File.Exists(cacheLocation))
                    {
                        ReferenceDatabase.ReadXml(cacheLocation);
                    }
                }
                catch { } // not serious
                LogDebug.WriteLine("done read Reference db");
            }
            // AcceptChanges to reset the dirty flag
            musicDatabase.AcceptChanges();
            cacheDatabase.AcceptChanges();

            // Pruning runs only after dataFolder is set, because SortedSavepoints lists the
            // savepoint files in that folder.
            ClearOldSavepoints();

            LogDebug.WriteLine("LoadClassicalData");
            // Reference tables are seeded before collating because CollateAlbums builds its genre
            // lookups from the ClassicalGenre, JazzGenre and AudiobookGenre tables.
            LoadClassicalData();

            getBookmarks();

            LogDebug.WriteLine("Collate from initDB");
            // Collating may rewrite AlbumKey and LastFolder on rows; the AcceptChanges calls that
            // follow keep those updates from counting as unsaved edits.
            CollateAlbums(AlbumQualification, AlbumQualificationDuration, _drives, _filetypes);
            LogDebug.WriteLine("done collate");
            musicDatabase.AcceptChanges();
            cacheDatabase.AcceptChanges();

            getTags(); // do it here becasue it relies on tracks being loaded

            LogDebug.WriteLine("InitDb end");
        }

        #endregion

        #region References
        // returns ReferenceDatabase Rows
        public static ReferenceDB.ClassicalPeriodRow FindClassicalPeriod(string name)
        {
            // Returns null when no period has this exact name; addPeriod relies on that to skip
            // periods that already exist.
            return (cacheDatabase.ClassicalPeriod.FindByName(name));
        }

        public static ReferenceDB.ComposerRow FindComposer(string name)
        {
            // Returns null when no composer row has this name. addComposer uses it to decide
            // between adding and updating, and ComposerName uses it to decide whether a name is a
            // known composer. Whether case is ignored depends on the table's CaseSensitive
            // setting.
            return (cacheDatabase.Composer.FindByName(name));
        }

        public static ReferenceDB.AlbumRow FindAlbum(string albumKey)
        {
            // Returns null when the reference cache has no row for this album key;
            // ChangedAlbumKey, ExcludeAlbum and RemoveAlbum rely on that.
            return cacheDatabase.Album.FindByAlbumKey(albumKey);
        }

        // this has to be exact case, per the database
        public static ReferenceDB.ArtistRow FindArtist(string artistKey)
        {
            return cacheDatabase.Artist.FindByArtistKey(artistKey);
        }

        public static ReferenceDB.SimilarArtistRow FindSimilarArtist(string artistKey, string artist)
        {
            // The lookup uses a two-part key, the artist key and the similar artist's name, and
            // returns null when that pair is absent.
            return cacheDatabase.SimilarArtist.FindByArtistKeySimilarArtistName(artistKey, artist);
        }

        public static bool checkClassicalGenre(string genre)
        {
            // Upper-cases the single genre and checks it against the table CollateAlbums built
            // from the reference genres. It is false for every genre before the first
            // CollateAlbums, or if ClassicalSpecialized was off at the last collate.
            return classicalGenres.ContainsKey(genre.ToUpper());
        }

        public static bool checkJazzGenre(string genre)
        {
            // Same test against the jazz table, which is filled only when JazzCategory was on at
            // the last collate.
            return jazzGenres.ContainsKey(genre.ToUpper());
        }

        public static bool checkAudiobookGenre(string genre)
        {
            // Same test against the audiobook table, which is filled only when AudiobookCategory
            // was on at the last collate.
            return audiobookGenres.ContainsKey(genre.ToUpper());
        } 
        #endregion

        #region Clear Database (Tracks and References)
        /// <summary>
        /// Empties the track table and the album, artist and similar-artist caches, replaces every
        /// in-memory collection with an empty one, and writes both databases. The composer, period
        /// and genre tables are not cleared.
        /// </summary>
        public static void ClearDatabase()
        {
            // clear the datasets
            musicDatabase.Track.Rows.Clear();
            cacheDatabase.Album.Rows.Clear();
            cacheDatabase.SimilarArtist.Rows.Clear();
            cacheDatabase.Artist.Rows.Clear();
            _albums = new Dictionary<String, Album>();
            _tracks = new Dictionary<Int32, Track>();
            _allAlbums = new AlbumCollection();
            _yearGroups = new GroupCollection(GroupCollection.GroupField.GroupbyYear);
            _artistGroups = new GroupCollection(GroupCollection.GroupField.GroupbyArtist);
            _monthGroups = new GroupCollection(GroupCollection.GroupField.GroupbyMonthAdded);
            _genreGroups = new GroupCollection(GroupCollection.GroupField.GroupbyGenre);
            _composerGroups = new GroupCollection(GroupCollection.GroupField.GroupByComposer);
            _conductorGroups = new GroupCollection(GroupCollection.GroupField.GroupByConductor);
            _bandGroups = new GroupCollection(GroupCollection.GroupField.GroupByBand);
            _soloistGroups = new GroupCollection(GroupCollection.GroupField.GroupBySoloist);
            _artistAlbumKeys = new Dictionary<String, ArrayList>();
            // save db
            SaveMusicDB(true, true, false, false, false);
            SaveReferenceDB(true);
        }
        #endregion

        #region Album Cover Downloads

        #region for single album
        /// <summary>
        /// Records once that this album must not be matched to this ASIN, then clears the album's
        /// cached lookup data so the next lookup starts over without that match.
        /// </summary>
        public static void AddASINExclude(string AlbumKey, string ASIN)
        {
            ReferenceDB.AlbumASINExcludeRow row = cacheDatabase.AlbumASINExclude.FindByAlbumKeyExcludeASINExclude(AlbumKey, ASIN);
            if (row == null)
            {
                row = cacheDatabase.AlbumASINExclude.NewAlbumASINExcludeRow();
                row.AlbumKeyExclude = AlbumKey;
                row.ASINExclude = ASIN;
                cacheDatabase.AlbumASINExclude.AddAlbumASINExcludeRow(row);
            }
            ReferenceDB.AlbumRow r = cacheDatabase.Album.FindByAlbumKey(AlbumKey);
            if (r != null)
            {
                r.SetAmazonLastCheckedNull();
                r.SetAlbumASINNull();
                r.SetReviewsNull();
                r.SetLinksNull();
                r.SetTrackListingNull();
                // Image URLs are cleared only when the small image URL contains "amazon", so a
                // cover found through another source stays. Setting CoverSearched to false lets
                // the cover search run again.
                if (!r.IssmallImageUrlNull() && r.smallImageUrl.Contains("amazon"))
                {
                    r.SetsmallImageUrlNull();
                    r.SetlargeImageUrlNull();
                    r.CoverSearched = false;
                }
            }
        }

        /// <summary>
        /// Clears the same cached lookup data as AddASINExclude and also deletes every exclusion
        /// recorded for the album, so previously rejected ASINs can be matched again.
        /// </summary>
        public static void ResetAmazonCache(string AlbumKey)
        {
            ReferenceDB.AlbumRow r = cacheDatabase.Album.FindByAlbumKey(AlbumKey);
            if (r != null)
            {
                r.SetAmazonLastCheckedNull();
                r.SetAlbumASINNull();
                r.SetReviewsNull();
                r.SetLinksNull();
                r.SetTrackListingNull();
                if (!r.IssmallImageUrlNull() && r.smallImageUrl.Contains("amazon"))
                {
                    r.SetsmallImageUrlNull();
                    r.SetlargeImageUrlNull();
                    r.CoverSearched = false;
                }
                // GetAlbumASINExcludeRows returns an array, so deleting rows inside the loop does
                // not disturb the enumeration.
                foreach (ReferenceDB.AlbumASINExcludeRow excludedRow in r.GetAlbumASINExcludeRows())
                {
                    excludedRow.Delete();
                }
            }
        }

        /// <summary>
        /// True only while AddASINExclude has recorded this exact pair of album key and ASIN and
        /// ResetAmazonCache has not removed it since.
        /// </summary>
        public static bool IsASINExcluded(string AlbumKey, string ASIN)
        {
            ReferenceDB.AlbumASINExcludeRow row = cacheDatabase.AlbumASINExclude.FindByAlbumKeyExcludeASINExclude(AlbumKey, ASIN);
            return (row != null);
        }
        #endregion
        #endregion

        #region Tags and Bookmarks

        /// <summary>
        /// Updates the name and in-use flag of an existing tag number, or adds a new row for it.
        /// Changes stay in memory until SaveTags writes Tags.xml.
        /// </summary>
        public static void SetTag(Int16 tagno, string tagname, bool inuse)
        {
            TagDB.TagsRow t = tagDatabase.Tags.FindByTagNo(tagno);
            if (t != null)
            {
                t.TagNo = tagno;
                t.TagName = tagname;
                t.TagInUse = inuse;
            }
            else
            {
                tagDatabase.Tags.AddTagsRow(tagno, tagname, inuse);
            }
        }

        /// <summary>
        /// Writes the tag dataset to Tags.xml as it stands, without accepting changes first.
        /// </summary>
        public static void SaveTags()
        {
            tagDatabase.WriteXml(tagLocation);
        }

        /// <summary>
        /// Seeds a default tag without overriding user choices. A missing number is added with the
        /// given name and flag. An existing row only takes the name when its own name is null or
        /// empty and the new name is not, and its in-use flag is never changed.
        /// </summary>
        private static void newTag(Int16 tagno, string tagname, bool inuse)
        {
            TagDB.TagsRow row = tagDatabase.Tags.FindByTagNo(tagno);
            if (row == null)
            {
                TagDB.TagsRow newrow = tagDatabase.Tags.NewTagsRow();
                newrow.TagNo = tagno;
                newrow.TagName = tagname;
                newrow.TagInUse = inuse;
                tagDatabase.Tags.AddTagsRow(newrow);
            }
            else
            {
                if (row.IsTagNameNull() || row.TagName == "")
                {
                    if (!string.IsNullOrEmpty(tagname))
                    {
                        row.TagName = tagname;
                    }
                }
            }
        }

        /// <summary>
        /// Reads Tags.xml if present; a read error is logged and only the defaults are used. It
        /// then tops the data up with default tags and a category row, and writes the file back
        /// only when something was added or changed.
        /// </summary>
        private static void getTags()
        {
            tagDatabase = new TagDB();
            if (File.Exists(tagLocation))
            {
                try
                {
                    tagDatabase.ReadXml(tagLocation);
                }
                catch (Exception ex)
                {
                    LogDebug.WriteLine("Exception reading tag xml " + ex.Message);
                }
            }
            // GetTagAndGenrePlaylists maps bit T of a track's tag bits to the row at position T in
            // this table, so the order in which rows are added matters as well as their numbers.
            newTag(1, "Cheerful", true);
            newTag(2, "Melancholy", true);
            newTag(3, "Angry", true);
            newTag(4, "Energetic", true);
            newTag(5, "Brooding", true);
            newTag(6, "Ethereal", true);
            newTag(7, "Hypnotic", true);
            newTag(8, "Mellow", true);
            newTag(9, "Nostalgic", false);
            newTag(10, "Quirky", false);
            newTag(11, "Sophisticated", false);
            newTag(12, "Plaintive", false);
            newTag(13, "Spiritual", false);
            newTag(14, "Eclectic", false);
            newTag(15, "Esoteric", false);
            // An empty default name creates an unnamed row for this number when it is missing and
            // never renames an existing row; number 32 below works the same way.
            newTag(16, "", false);
            newTag(17, "Personal", true);
            newTag(18, "To Share", true);
            newTag(19, "Party", true);
            newTag(20, "Dinner Party", true);
            newTag(21, "Children's Party", true);
            newTag(22, "Snooze", true);
            newTag(23, "Romantic", false);
            newTag(24, "Heartbreak", false);
            newTag(25, "Sunshine", false);
            newTag(26, "Night Music", false);
            newTag(27, "Morning Music", false);
            newTag(28, "Christmas", false);
            newTag(29, "Driving Music", false);
            newTag(30, "Music to Work To", false);
            newTag(31, "Exercise", false);
            newTag(32, "", false);
            newTag(33, "Love It!", true);
            newTag(34, "Hate It!", true);
            newTag(35, "For Review", true);
            newTag(36, "Gold Award", false);
            newTag(37, "Silver Award", false);
            newTag(38, "Bronze Award", false);
            newTag(39, "To Be Deleted", false);
            newTag(40, "Send to MP3 Player", false);
            newTag(41, "British", false);
            newTag(42, "European", false);
            newTag(43, "Americana", false);
            newTag(44, "Ethnic", false);
            newTag(45, "Red Flag", false);
            newTag(46, "Green Flag", false);
            newTag(47, "Singer/Songwriter", false);
            newTag(38, "", false);
            // A single category row holds the three captions. It is added only when no row exists,
            // so captions the user has edited are kept.
            if (tagDatabase.TagCategory.Rows.Count == 0)
            {
                TagDB.TagCategoryRow row = tagDatabase.TagCategory.NewTagCategoryRow();
                row.Category1 = "Moods:";
                row.Category2 = "Scenarios:";
                row.Category3 = "General:";
                tagDatabase.TagCategory.AddTagCategoryRow(row);
            }

            // The file is written only when the dataset reports pending changes, and those changes
            // are accepted first so the next check starts clean.
            if (tagDatabase.GetChanges() != null)
            {
                tagDatabase.AcceptChanges();
                tagDatabase.WriteXml(tagLocation);
            }

        }

        /// <summary>
        /// Loads Bookmarks.xml and accepts it as unchanged, then stamps the current time on
        /// bookmarks that lack a creation date; the file is saved only if such a stamp was made. A
        /// read error is not caught here, so it leaves initDb.
        /// </summary>
        private static void getBookmarks()
        {

            bookmarkDatabase = new BookmarkDB();
            if (File.Exists(bookmarkLocation))
            {
                bookmarkDatabase.ReadXml(bookmarkLocation);
            }
            bookmarkDatabase.AcceptChanges();
            foreach (BookmarkDB.BookmarkRow row in bookmarkDatabase.Bookmark.Rows)
            {
                if (row.IsdateCreatedNull()) { row.dateCreated = DateTime.Now; }
            }
            if (bookmarkDatabase.HasChanges())
            {
                SaveBookmarks();
            }

        }

        /// <summary>
        /// Changes are accepted before the write, so the dataset reports no changes once the file
        /// has been written.
        /// </summary>
        public static void SaveBookmarks()
        {
            bookmarkDatabase.AcceptChanges();
            bookmarkDatabase.WriteXml(bookmarkLocation);
        } 
        #endregion

        #region Collate Albums

        /// <summary>
        /// Asks every collated album and track to drop its cached values. CollateAlbums must have
        /// run first, since _tracks starts as null.
        /// </summary>
        public static void DecacheAll()
        {
            foreach (Album album in _allAlbums)
            {
                album.Decache();
            }


            foreach (Track t in _tracks.Values)
            {
                t.Decache();
            }
        }

        // calculate albums dataset "AlbumKey" field before calling this
        public static void CollateAlbums(int albumQualification, int albumQualificationDuration)
        {
            // Reuses the drive and file type filters from the last full call. They are null before
            // the first full call, which means no filtering.
            CollateAlbums(albumQualification, albumQualificationDuration, drives, excluded_filetypes);
        }

        // calculate albums dataset "AlbumKey" field before calling this
        public static void CollateAlbums(int albumQualification, int albumQualificationDuration, ArrayList _drives, ArrayList _excludedfiletypes)
        {
            // Rebuilds the whole in-memory library from musicDatabase in order: genre lookups
            // first, then one Track per admitted row grouped into Albums by album key, then
            // CollateAlbum for each album. Album key changes are applied last, after the rekey
            // trace file has been closed.
            LogDebug.WriteLine("CollateAlbums start modes={0}{1}{2}{3}{4} preFiltermode={5}", ModeM ? "M" : "-", ModeR ? "R" : "-", ModeC ? "C" : "-", ModeJ ? "J" : "-", ModeA ? "A" : "-", preFilterMode);
            InitStatus = "Collating albums";
            // The filters are stored so the two-argument overload and RollbackToSavepoint can
            // collate again with the same drives and file types.
            drives = _drives;
            excluded_filetypes = _excludedfiletypes;

            LogDebug.TraceFileOn(LogDebugFileType.RekeyLog);

            AlbumQualification = albumQualification;
            AlbumQualificationDuration = albumQualificationDuration;
            // Pairs of old and new keys found during the track loop. They are applied only after
            // every track is keyed, because ChangedAlbumKey copies covers, reference rows and
            // bookmarks to the new key.
            List<DictionaryEntry> keysToRekey = new List<DictionaryEntry>();
 
            // Genre tables are rebuilt before the track loop because NewAlbumKey and the mode
            // filter test each row's genre against them. Names are upper-cased, and names that
            // repeat after upper-casing are skipped because Hashtable.Add throws on a repeated
            // key.
            classicalGenres = new Hashtable();
            jazzGenres = new Hashtable();
            audiobookGenres = new Hashtable();
            if (ClassicalSpecialized)
            {
                foreach (ReferenceDB.ClassicalGenreRow row in ReferenceDatabase.ClassicalGenre.Rows)
                {
                    if (!classicalGenres.ContainsKey(row.Name.ToUpper()))
                    {
                        classicalGenres.Add(row.Name.ToUpper(), null);
                    }
                }
            }

            if (JazzCategory)
            {
                foreach (ReferenceDB.JazzGenreRow row in ReferenceDatabase.JazzGenre.Rows)
                {
                    if (!jazzGenres.ContainsKey(row.Name.ToUpper()))
                    {
                        jazzGenres.Add(row.Name.ToUpper(), null);
                    }
                }
            }
            
            if (AudiobookCategory)
            {
                foreach (ReferenceDB.AudiobookGenreRow row in ReferenceDatabase.AudiobookGenre.Rows)
                {
                    if (!audiobookGenres.ContainsKey(row.Name.ToUpper()))
                    {
                        audiobookGenres.Add(row.Name.ToUpper(), null);
                    }
                }
            }

            // Fresh instances replace the old collections, so nothing from the previous collate
            // survives into this one.
            _albums = new Dictionary<String, Album>();
            _tracks = new Dictionary<Int32, Track>();
            _allAlbums = new AlbumCollection();
            _yearGroups = new GroupCollection(GroupCollection.GroupField.GroupbyYear);
            _artistGroups = new GroupCollection(GroupCollection.GroupField.GroupbyArtist);
            _monthGroups = new GroupCollection(GroupCollection.GroupField.GroupbyMonthAdded);
            _genreGroups = new GroupCollection(GroupCollection.GroupField.GroupbyGenre);
            _composerGroups = new GroupCollection(GroupCollection.GroupField.GroupByComposer);
            _conductorGroups = new GroupCollection(GroupCollection.GroupField.GroupByConductor);
            _bandGroups = new GroupCollection(GroupCollection.GroupField.GroupByBand);
            _soloistGroups = new GroupCollection(GroupCollection.GroupField.GroupBySoloist);
            _artistAlbumKeys = new Dictionary<String, ArrayList>();

            _size = 0;

            try
            {
            LogDebug.WriteLine(string.Format("Parse {0} tracks", musicDatabase.Track.Rows.Count));
            foreach (MusicDB.TrackRow r in musicDatabase.Track.Rows)
            {
                    // Each filter below can only turn OK off. A row is collated only if it is not
                    // deleted, passes the drive and file type filters and the mode filter, and is
                    // Selected.
                    bool OK = r.RowState != DataRowState.Deleted;
                    if (OK && drives != null && drives.Count > 0)
                {
                        LogDebug.WriteLine(". check {0} drives", drives.Count);
                    // get drive letter
                    string driveLetter;

                    // Drive label: for a UNC path, the server name between the leading two
                    // backslashes and the next one, so \\SERVER\music\x.mp3 gives SERVER. For a
                    // path with a single leading backslash it is the text up to the next
                    // backslash; otherwise it is the first character, such as D for D:\Music. The
                    // label is upper-cased and must appear in drives.
                    if (r.FullPath.StartsWith(@"\\"))
                        driveLetter = r.FullPath.Substring(2, r.FullPath.IndexOf(@"\", 2) - 2);
                    else if (r.FullPath.StartsWith(@"\"))
                        driveLetter = r.FullPath.Substring(1, r.FullPath.IndexOf(@"\", 2) - 1);
                    else
                        driveLetter = r.FullPath.Substring(0, 1);
                    // filter by drive
                    if (!drives.Contains(driveLetter.ToUpper()))
                            OK = false;
                }
                    if (OK && excluded_filetypes != null && excluded_filetypes.Count > 0)
                {
                        LogDebug.WriteLine(". check {0} excluded filetypes", excluded_filetypes.Count);
                    // get filetype
                    string cuedFile = SlimServer.SlimServerAPI.CuedFile(r.FullPath);
                    string filetypestring = cuedFile.Substring(cuedFile.LastIndexOf('.')).Trim();
                    // filter by file types
                    if (excluded_filetypes.Contains(filetypestring.ToLower()))
                            OK = false;
                }
                    // A track is dropped only if it fails every active mode. An inactive mode
                    // counts as failed.
                    if (OK && preFilterMode && !ModeM)
                    {
                        // edge case when this row has been added via dataview
                        bool nonClassical = !ModeC || !IsClassicalGenre(r.Genre);
                        // Example: with ModeC and ModeJ on, a "Jazz" track passes because nonJazz
                        // is false, while a "Rock" track has all four flags true and is dropped.
                        bool nonPopRock = !ModeR || !IsRockPopGenre(r.Genre);
                        bool nonJazz = !ModeJ || !IsJazzGenre(r.Genre);
                        bool nonAudiobook = !ModeA || !IsAudiobookGenre(r.Genre);
                        if (nonClassical && nonPopRock && nonJazz && nonAudiobook)
                        {
                            OK = false;
                        }
                    }

                    // just to be extra safe
                    if (OK && !r.Selected)
                {
                        OK = false;
                }

                    if (OK)
                {
                    try
                    {
                        // Everything from here to the end of the try runs per track. An exception
                        // is logged, only that track is left out, and the loop continues.
                        int databaseId = r.TrackID;
                        string albumName = r.Album;

                            LogDebug.WriteLine(". Track {0} instantiate", databaseId);
                            Track t = new Track(databaseId, r);

                        // Type 3 is set on the Track only; the row stays null, and NewAlbumKey(r)
                        // treats a null type as 0 when it builds the key.
                        if (r.IsCollateTypeNull())
                        {
                            // 3 = collate per album artist
                            t.CollateType = 3;
                        }

                            LogDebug.WriteLine(". NewAlbumKey");
                        string albumKey = NewAlbumKey(r);

                            LogDebug.WriteLine(". albumKey {0}", albumKey);

                            // The first element from GetKeysFromPath is compared with the stored
                            // LastFolder. A mismatch is written to the row and accepted at once,
                            // so SaveMusicDB does not count it as an edit, yet it is kept the next
                            // time the file is written. AddUpdateTrack finds rows by LastFolder
                            // plus FileName.
                            var lastFolder = t.FullPath.GetKeysFromPath()[0];
                            if (lastFolder != r.LastFolder)
                            {
                                LogDebug.WriteLine(". lastFolder rekey: {0} -> {1}", r.LastFolder, lastFolder);
                                r.LastFolder = lastFolder;
                                r.AcceptChanges();
                            }

                        // Rows whose key changed are queued as old and new pairs before taking the
                        // new key. DictionaryEntry compares its key and value by value, so an
                        // album with many tracks queues its pair only once.
                        if ((r.IsAlbumKeyNull()) || (r.AlbumKey != albumKey))
                        {
                                if ((!r.IsAlbumKeyNull()) && (r.AlbumKey != albumKey))
                                {
                                    LogDebug.WriteLine(". track needs rekey {0} -> {1}", r.AlbumKey, albumKey);

                                    DictionaryEntry d = new DictionaryEntry(r.AlbumKey, albumKey);

                                    // add key to list to rekey
                                    if (!keysToRekey.Contains(d))
                                        keysToRekey.Add(d);
                            }

                                LogDebug.WriteLine(". copy to row albumKey");
                            // may have changed but by now the number of tracks willbe known
                            r.AlbumKey = albumKey;
                            r.AcceptChanges();
                        }

                        // The first track with a key creates the Album. An empty album name gives
                        // that album the Artist playlist class instead of Album.
                        if (_albums.ContainsKey(albumKey))
                        {
                                LogDebug.WriteLine(". add track to existing album");
                            _albums[albumKey].AddTrack(t);
                        }
                        else
                        {
                                LogDebug.WriteLine(". 1st track of new album");
                            Album.PlaylistClass category = Album.PlaylistClass.Album;
                            if (albumName == "")
                                category = Album.PlaylistClass.Artist;
                            Album newAlbum = new Album(albumKey, t.Album, category, t);
                            _albums.Add(albumKey, newAlbum);
                        }
                            LogDebug.WriteLine(". add to _tracks");
                            if (t.FullPath.Contains("storage")) { LogDebug.WriteLine("here"); }
                        // Tracks are indexed by database id, and their sizes are added to _size.
                        _tracks.Add(t.TrackDatabaseID, t);
                            LogDebug.WriteLine(". add size {0}", t.Size);
                            _size += t.Size;
                    }
                    catch (Exception ex)
                    {
                            LogDebug.WriteLine(". exception " + ex.Message);
                    }
                }
                
                    LogDebug.WriteLine(". end track loop");
            }
                // then populate all the collections using the track groupings
                InitStatus = "Collating collections";
            LogDebug.WriteLine(string.Format("Populate collections from {0} albums", _albums.Count));
            // Albums are categorised only after every track has been placed, because
            // qualification, titled artists, genres and years all depend on the full track list.
            foreach (Album item in _albums.Values)
            {
                CollateAlbum(item);

                    LogDebug.WriteLine(". end album loop");
                }
            }
            finally
            { 
                // The rekey trace started at the top of the method is closed even if collation
                // throws.
                LogDebug.TraceFileOff(false);
            }

            LogDebug.WriteLine("CollateAlbums end");

            try
            {
                LogDebug.WriteLine(". {0} albums", _albums.Count);
                LogDebug.WriteLine(". {0} tracks", _tracks.Count);
                LogDebug.WriteLine(". {0} allAlbums", _allAlbums.Count);
                LogDebug.WriteLine(". {0} artistGroups", _artistGroups.Count);
                LogDebug.WriteLine(". {0} monthGroups", _monthGroups.Count);
                LogDebug.WriteLine(". {0} genreGroups", _genreGroups.Count);
                LogDebug.WriteLine(". {0} composerGroups", _composerGroups.Count);
                LogDebug.WriteLine(". {0} conductorGroups", _conductorGroups.Count);
                LogDebug.WriteLine(". {0} bandGroups", _bandGroups.Count);
                LogDebug.WriteLine(". {0} soloistGroups", _soloistGroups.Count);
                LogDebug.WriteLine(". {0} yearGroups", _yearGroups.Count);
                LogDebug.WriteLine(". {0} artistAlbumKeys", _artistAlbumKeys.Count);
                LogDebug.WriteLine(". {0} bytes", _size);
            }
            catch { }

            // Rekeys are traced to a time-stamped file under the shared logs folder only when no
            // listener besides the default one is attached, and needToTrace records whether that
            // file must be closed. Because the catch sits outside the loop, one failing rekey
            // stops the remaining ones.
            if (keysToRekey.Count > 0)
            {
                bool needToTrace = false;
                LogDebug.WriteLine("{0} Album rekeys:", keysToRekey.Count);
                if (Trace.Listeners.Count <= 1)
                {
                    string rekeylogfolder = Path.Combine(SharedMusoFolder, @"logs\");
                    Directory.CreateDirectory(rekeylogfolder);
                    LogDebug.TraceFileOn(Path.Combine(rekeylogfolder, "Rekey_" + DateTime.Now.ToString("yyMMdd_HHmmss") + ".log"), false);
                    needToTrace = true;
                }
                try
                {
                    foreach (DictionaryEntry de in keysToRekey)
                    {
                        string oldkey = de.Key.ToString();
                        string newkey = de.Value.ToString();
                        ChangedAlbumKey(oldkey, newkey);
                    }
                }
                catch (Exception ex)
                {
                    LogDebug.WriteLine("Exception rekeying: {0} {1}", ex.Message, ex.StackTrace);
                }
                finally
                {
                    if (needToTrace)
                    {
                        LogDebug.TraceFileOff();
                    }
                }
            }
        }

        // populate all the collections using the track groupings
        private static void CollateAlbum(Album a)
        {
            // Works in three stages. It links every credited name on every track to the album in
            // _artistAlbumKeys, then decides whether the album qualifies and sets its category,
            // then files it into the artist, contributor, genre, composer, conductor, band,
            // soloist, month and year groups.
            string titledArtists, onlyArtists;
            string[] artists, composers;

            foreach (Track t in a.UnsortedTracks)
            {
                // artist for album
                LogDebug.WriteLine(". set track artist links to album, using delimiters {0}", DelimiterString);
                // Each delimited name counts on its own, so "A; B" as album artist links both A
                // and B. The same is done below for track artist, composer, conductor, band and
                // soloist.
                if (!string.IsNullOrEmpty(t.AlbumArtist))
                {
                    foreach (String s in AllItems(t.AlbumArtist))
                    {
                        addAlbumForArtist(ArtistKey(s), a.Id);
                    }
                    // set up array of links from "titled artists" to Albums ie. which albums our artist / composer / conductor worked on
                    // this bit of the array is used when generating the list of other albums by the same artist/composer
                }

                // artist for track
                LogDebug.WriteLine(". set track primary artist links to album");
                string combinedArtists = t.ArtistForCollation;
                if (!string.IsNullOrEmpty(combinedArtists))
                {
                    foreach (String s in AllItems(combinedArtists))
                    {
                        addAlbumForArtist(ArtistKey(s), a.Id);
                    }
                }
                // composer for track
                LogDebug.WriteLine(". set track composer links to album");
                string combinedComposer = t.Composer;
                if (!string.IsNullOrEmpty(combinedComposer))
                {
                    foreach (String s in AllItems(combinedComposer))
                    {
                        addAlbumForArtist(ArtistKey(s), a.Id);
                    }
                }

                LogDebug.WriteLine(". set track conductor links to album");
                if (!string.IsNullOrEmpty(t.Conductor))
                {
                    foreach (String s in AllItems(t.Conductor))
                    {
                        addAlbumForArtist(ArtistKey(s), a.Id);
                    }
                }

                LogDebug.WriteLine(". set track band links to album");
                if (!string.IsNullOrEmpty(t.Band))
                {
                    foreach (String s in AllItems(t.Band))
                    {
                        addAlbumForArtist(ArtistKey(s), a.Id);
                    }
                }

                LogDebug.WriteLine(". set track soloist links to album");
                if (!string.IsNullOrEmpty(t.Soloist))
                {
                    foreach (String s in AllItems(t.Soloist))
                    {
                        addAlbumForArtist(ArtistKey(s), a.Id);
                    }
                }
                LogDebug.WriteLine(". done set");
            }

            // see if the album contains any tracks that allow it to be considered a real album
            // ie. it meets the minimum requirement of number of tracks / % tracks last updated
            LogDebug.WriteLine(". get total time");
            bool album = false;
            int totalTime = a.TotalTime; // slow for some reason
            LogDebug.WriteLine(". total time {0}", totalTime);
            LogDebug.WriteLine(". check album qualification tracks=" + AlbumQualification.ToString() + " time=" + AlbumQualificationDuration.ToString());
            // An album qualifies if any of these holds: it has enough tracks; its TotalTime
            // reaches the duration setting times 60; its TotalTime is 0; or a non-zero MaxTracks
            // equals TrackCount. It must also have a name. Example with 4 tracks and 20 minutes
            // required: 3 tracks totalling 1500 qualify (1500 ≥ 1200), while 3 tracks totalling
            // 600 do not unless MaxTracks is 3.
            if (a.TrackCount >= AlbumQualification || totalTime >= AlbumQualificationDuration * 60 || totalTime == 0 || (a.TrackCount == a.MaxTracks && a.MaxTracks > 0))
            {
                if (a.Name != "") // no such things as anonymous albums
                {
                    album = true;
                }
            }
            LogDebug.WriteLine(". add to _allAlbums");
            // Albums are added to _allAlbums before categorising, so the list holds qualifying and
            // non-qualifying albums alike.
            _allAlbums.Add(a);

            LogDebug.WriteLine(". get TitledArtists");
            titledArtists = a.TitledArtists;
            LogDebug.WriteLine(". deduce album category");
            // from here we know all the tracks in the album
            if (album)
            {
                // A qualifying album is a Compilation when its titled artist is empty or equals
                // the no-artist name, or when every track carries the compilation flag; otherwise
                // it is a FullAlbum. Non-qualifying albums become NonAlbum without a name and
                // NonQualifyingAlbum with one.
                if (titledArtists == NoArtistGroupName || a.AllCompilationFlagsSet || titledArtists == "")
                {
                    //no artist so it is a compilation
                    a._albumCategory = Album.AlbumCategory.Compilation;
                }
                else
                {
                    a._albumCategory = Album.AlbumCategory.FullAlbum;
                }
            }
            else
            {
                if (String.IsNullOrEmpty(a.Name))
                {
                    a._albumCategory = Album.AlbumCategory.NonAlbum;
                }
                else
                {
                    a._albumCategory = Album.AlbumCategory.NonQualifyingAlbum;
                }
            }
            LogDebug.WriteLine(". album category = {0}", a._albumCategory.ToString());

            onlyArtists = a.OnlyArtists;

            // Artist grouping uses OnlyArtists. For a classical album an empty value falls back to
            // TitledArtists, and if that is still empty the album goes under NoArtistGroupName, so
            // every album lands in at least one artist group.
            if (string.IsNullOrEmpty(onlyArtists))
            {
                if (a.IsClassical)
                {
                    onlyArtists = a.TitledArtists;
                }
                if (string.IsNullOrEmpty(onlyArtists))
                {
                    onlyArtists = NoArtistGroupName;
                }
            }

            artists = AllItems(onlyArtists);
            LogDebug.WriteLine(". add to artist groups");
            foreach (string artistName in artists)
            {
                // Groups are found by ArtistKey, so spellings such as "The Xs" and "Xs" share one
                // group. Register receives the spelling used here and this album's track count.
                string artistKey = ArtistKey(artistName, true);

                Group g = _artistGroups.FindGroup(artistKey);
                if (g == null)
                {
                    g = new Group(GroupCollection.GroupField.GroupbyArtist, artistName, artistKey);
                    _artistGroups.Add(g);
                }
                g.Register(artistName, a.UnsortedTracks.Length);
                if (album)
                    g.Albums.Add(a);		// array of all the albums by this artist / composer / conductor
                else
                    g.OtherAlbums.Add(a);	// array of all the other tracks/compilations in the library with this artist / composer / conductor
            }

            LogDebug.WriteLine(". register other contributing artists");

            // register other contributing artists
            foreach (string contributor in a.AllArtists(true))
            {
                // if this artist was not named in the album artist nor in  the tracks then this is an other contributing artist
                // (we have to check the tracks as well as the album artist because often this field is not completed but every track is marked as an artist and we don't want each artist show up in the "other contributing artists")
                if (!ArtistMatch(titledArtists, contributor, true, true) && !ArtistMatch(onlyArtists, contributor, false, true))
                {
                    // A contributor with no group yet gets a new group registered with a count of
                    // 1. The album goes only into AlsoContributedTo, never into Albums or
                    // OtherAlbums.
                    string artistKey = ArtistKey(contributor, true);

                    Group g = _artistGroups.FindGroup(artistKey);
                    if (g == null)
                    {
                        g = new Group(GroupCollection.GroupField.GroupbyArtist, contributor, artistKey);
                        g.Register(contributor, 1);
                        _artistGroups.Add(g);
                    }
                    g.AlsoContributedTo.Add(a);
                }
            }

            // add this album to each of the genres it is a member of
            LogDebug.WriteLine(". genre groups");
            // Each genre entry may itself hold several delimited genres. Groups are keyed by
            // upper-case text, so "Rock" and "ROCK" share one group, which keeps the spelling that
            // created it as its name.
            List<string> genreArray = a.GenresList;
            if (genreArray.Count > 0)
            {
                foreach (string genreText in genreArray)
                {
                    foreach (string genre in AllItems(genreText))
                    {
                        Group g = _genreGroups.FindGroup(genre.ToUpper());
                        if (g == null)
                        {
                            g = new Group(GroupCollection.GroupField.GroupbyGenre, genre, genre.ToUpper());
                            _genreGroups.Add(g);
                        }
                        if (album)
                            g.Albums.Add(a);
                        else
                            g.OtherAlbums.Add(a);
                    }
                }
            }

            LogDebug.WriteLine(". composer groups");
            composers = a.Composers;
            if (composers.Length != 0)
            {
                foreach (string composerText in composers)
                {
                    foreach (string composer in AllItems(composerText))
                    {
                        if (composer.ToUpper().Contains("GINAST")) { LogDebug.WriteLine("here"); }
                        // Composer groups are keyed by ArtistKey, so variants that differ in
                        // accents, quotes or a leading "The" merge into one group; conductor, band
                        // and soloist groups below do not merge such variants.
                        string composerKey = ArtistKey(composer);
                        Group g = _composerGroups.FindGroup(composerKey);
                        if (g == null)
                        {
                            g = new Group(GroupCollection.GroupField.GroupByComposer, composer, composerKey);
                            _composerGroups.Add(g);
                        }
                        if (album)
                            g.Albums.Add(a);
                        else
                            g.OtherAlbums.Add(a);
                    }
                }
            }

            LogDebug.WriteLine(". conductor groups");
            string[] conductors = a.Conductors;
            if (conductors.Length != 0)
            {
                foreach (string conductorText in conductors)
                {
                    foreach (string conductor in AllItems(conductorText))
                    {
                        // Conductor, band and soloist groups key on plain upper-case text, so
                        // "Dvořák" and "Dvorak" form separate groups.
                        Group g = _conductorGroups.FindGroup(conductor.ToUpper());
                        if (g == null)
                        {
                            g = new Group(GroupCollection.GroupField.GroupByConductor, conductor, conductor.ToUpper());
                            _conductorGroups.Add(g);
                        }
                        if (album)
                            g.Albums.Add(a);
                        else
                            g.OtherAlbums.Add(a);
                    }
                }
            }

            LogDebug.WriteLine(". band groups");
            string[] bands = a.Bands;
            if (bands.Length != 0)
            {
                foreach (string bandText in bands)
                {
                    foreach (string band in AllItems(bandText))
                    {
                        Group g = _bandGroups.FindGroup(band.ToUpper());
                        if (g == null)
                        {
                            g = new Group(GroupCollection.GroupField.GroupByBand, band, band.ToUpper());
                            _bandGroups.Add(g);
                        }
                        if (album)
                            g.Albums.Add(a);
                        else
                            g.OtherAlbums.Add(a);
                    }
                }
            }

            LogDebug.WriteLine(". performer groups");
            string[] soloists = a.Soloists;
            if (soloists.Length != 0)
            {
                foreach (string soloistText in soloists)
                {
                    foreach (string soloist in AllItems(soloistText))
                    {
                        Group g = _soloistGroups.FindGroup(soloist.ToUpper());
                        if (g == null)
                        {
                            g = new Group(GroupCollection.GroupField.GroupBySoloist, soloist, soloist.ToUpper());
                            _soloistGroups.Add(g);
                        }
                        if (album)
                            g.Albums.Add(a);
                        else
                            g.OtherAlbums.Add(a);
                    }
                }
            }

            LogDebug.WriteLine(". month groups");
            // add this album to the album groups of the month it was added
            DateTime d = a.Added;
            // For year y and month m the key is y*100+m. Because a month number never reaches 100,
            // keys are unique per month and sort in time order.
            int ym = d.Year * 100 + d.Month; // key
            {
                // get the group for this album's month
                Group g = _monthGroups.FindGroup(ym);
                if (g == null)
                {
                    // The display name is the full month name in the current culture, followed by
                    // the four-digit year.
                    string n = d.ToString("MMMMM yyyy");
                    g = new Group(GroupCollection.GroupField.GroupbyMonthAdded, n, ym);
                    _monthGroups.Add(g);
                }
                // add the album to where it belongs
                if (album)
                {
                    g.Albums.Add(a);
                }
                else
                {
                    g.OtherAlbums.Add(a);
                }

                LogDebug.WriteLine(". year groups");
                // now deal with years, this album might work for various years
                int[] years = a.Years;
                // add this album to the file byYear group
                foreach (int year in years)
                {
                    // Years of 1800 or earlier, or more than two years ahead of now, are ignored,
                    // so a zero or garbled tag year adds no year group.
                    if (year > 1800 && year <= DateTime.Now.Year + 2) // plausibility yrs
                    {
                        Group yearGroup = _yearGroups.FindGroup(year);
                        if (yearGroup == null)
                        {
                            yearGroup = new Group(GroupCollection.GroupField.GroupbyYear, year.ToString(), year);
                            _yearGroups.Add(yearGroup);
                        }
                        // add the album to where it belongs
                        if (album)
                        {
                            yearGroup.Albums.Add(a);
                        }
                        else
                        {
                            yearGroup.OtherAlbums.Add(a);
                        }
                    }
                }

            }

        }
        // used to populate an array of links from "titled artists" to Albums ie. which albums our artist / composer / conductor worked on
        // this bit of the array is by the similar artists function when generating the list of other albums by the same artist/composer
        static void addAlbumForArtist(string artistKey, string albumKey)
        {
            // Keeps one list of album ids per artist key with no repeats; ArrayList.Contains scans
            // the list linearly each time.
            if (_artistAlbumKeys.ContainsKey(artistKey))
            {
                ArrayList artistAlbumKeys = _artistAlbumKeys[artistKey];
                if (!artistAlbumKeys.Contains(albumKey))
                {
                    artistAlbumKeys.Add(albumKey);
                }
            }
            else
            {
                ArrayList artistAlbumKeys = new ArrayList();
                artistAlbumKeys.Add(albumKey);
                _artistAlbumKeys.Add(artistKey, artistAlbumKeys);
            }
        }

        static void removeAlbumForArtist(string artistKey, string albumKey)
        {
            // Reverses addAlbumForArtist. An artist left with no albums is removed entirely, so
            // ContainsKey still means the artist has albums.
            if (_artistAlbumKeys.ContainsKey(artistKey))
            {
                ArrayList artistAlbumKeys = _artistAlbumKeys[artistKey];
                if (artistAlbumKeys.Contains(albumKey))
                {
                    artistAlbumKeys.Remove(albumKey);
                    if (artistAlbumKeys.Count == 0) { _artistAlbumKeys.Remove(artistKey); }
                }
            }
        }

        // calculate albums dataset "AlbumKey" field using this function
        // Album Key has unique scope per CD if CD name is defined. Else unique scope per artist (no album name given or collation per artist set).
        // always albumname by artistid with pascal case convention.

        public static string NewAlbumKey(MusicDB.TrackRow r)
        {
            // The artist part is chosen only when the key will be artist-based: collate type null
            // or 3, no album name, or type 0 without folder collation. Order of choice: album
            // artist; then artist unless the genre is classical; then composer; then artist for
            // classical. So a classical track with both artist and composer is keyed by composer,
            // and a pop track by artist.
            string artist = "";
            if (r.IsCollateTypeNull() || (r.CollateType == 3) || r.IsAlbumNull() || string.IsNullOrEmpty(r.Album) || (r.CollateType == 0 && !collateByFolder))
            {
                bool isClassical = IsClassicalGenre(r.Genre);
                if (!r.IsAlbumArtistNull() && !string.IsNullOrEmpty(r.AlbumArtist))
                {
                    artist = r.AlbumArtist;
                }
                else if (!isClassical && !r.IsArtistNull() && !string.IsNullOrEmpty(r.Artist))
                {
                    artist = r.Artist;
                }
                else if (!r.IsComposerNull() && !string.IsNullOrEmpty(r.Composer))
                {
                    artist = r.Composer;
                }
                else if (isClassical && !r.IsArtistNull() && !string.IsNullOrEmpty(r.Artist))
                {
                    artist = r.Artist;
                }
            }
            // A null collate type is passed as 0 and a null compilation flag as false.
            return (NewAlbumKey(artist, r.Album, !r.IsCompilationNull() && r.Compilation, r.FullPath, r.IsCollateTypeNull() ? (short)0 : r.CollateType));
        }

        /// <summary>
        /// Makes the same decision from a Track, except that the fallbacks after album artist are
        /// PrimaryAttribute and then SecondaryAttribute, and Track.CollateType is used as it is.
        /// </summary>
        public static string NewAlbumKey(Track t)
        {
            string artist = "";
            if (t.CollateType == 3 || string.IsNullOrEmpty(t.Album) || (t.CollateType == 0 && !collateByFolder))
            {
                if (!string.IsNullOrEmpty(t.AlbumArtist))
                {
                    artist = t.AlbumArtist;
                }
                else if (!string.IsNullOrEmpty(t.PrimaryAttribute))
                {
                    artist = t.PrimaryAttribute;
                }
                else if (!string.IsNullOrEmpty(t.SecondaryAttribute))
                {
                    artist = t.SecondaryAttribute;
                }
            }
            return (NewAlbumKey(artist, t.Album, t.Compilation, t.FullPath, t.CollateType));
        }

        /// <summary>
        /// Builds one of three key shapes. Folder collation (type 1, or type 0 with
        /// collateByFolder) gives the album name plus a hash of the track's folder. Type 2 uses the
        /// parent folder, so disk subfolders share one key. Otherwise it is album plus artist key,
        /// album alone for compilations or when there is no artist key, or the artist key alone
        /// when there is no album. The result goes through tofilename, the same function
        /// ChangedAlbumKey uses to build cover file names.
        /// </summary>
        public static string NewAlbumKey(string artist, string album, bool compilation, string fullPath, short collateType)
        {
            string key = "";
            // generate collation key
            if ((collateType == 1 || (collateType == 0 && collateByFolder)) && !string.IsNullOrEmpty(album))
            {
                string folderStr = fullPath.GetDirectoryName();
                // Bralenix replacements
                if (MyMusic.BralenixOnly)
                    folderStr = folderStr.Replace("192.168.0.10", "192.168.0.18").Replace("192.168.0.49", "192.168.0.18");
                // Two folders holding albums with the same name get different folder hashes and so
                // different keys. Under type 2, an album split over X\CD1 and X\CD2 hashes X for
                // both discs.
                key = string.Format("{0} {1}", AlbumDataManager.tofilename(RemoveAccents(album.ToUpper())), folderStr.GetHashCode());
            }
            else if (collateType == 2 && !string.IsNullOrEmpty(album))
            {
                string parentFolderStr = fullPath.GetParentDirectoryName();
                key = string.Format("{0} {1}", AlbumDataManager.tofilename(RemoveAccents(album.ToUpper())), parentFolderStr.GetHashCode());
            }
            else // not using collation folder
            {
                string artistKey = ArtistKey(artist);
                if (string.IsNullOrEmpty(album))
                {
                    key = artistKey;
                }
                else
                {
                    if (compilation || string.IsNullOrEmpty(artistKey))
                    {
                        // Quotes and apostrophes are removed and the name is upper-cased. Example:
                        // album "Rock 'n' Roll" by "The Xs" gives "ROCK N ROLL XS" before
                        // tofilename.
                        key = album.ToUpper().Replace("\"", "").Replace("'", "").Trim();
                    }
                    else
                    {
                        key = album.ToUpper().Replace("\"", "").Replace("'", "").Trim() + " " + artistKey;
                    }
                }
            }
            return AlbumDataManager.tofilename(key);
        }

        // builds a normalised key from the upper-case letters and digits of an artist name
        public static string ArtistKey(string artist, bool stripAttributesREDUNDANT = false)
        {
            // Results are memoised per exact input string for the life of the process. The first
            // key computed for a name is therefore reused even if NoArtistGroupName or the role
            // rules change later.
            object o = _artistKeys[artist];
            

            if (o != null) { return (string)o; }
            string result = "";
            if (artist == "" || artist == NoArtistGroupName)
            {
                result = "~VA~";
            }
            else
            {
                // Normalising steps: upper-case, drop quotes, trim spaces, replace " & " with "
                // AND ", drop a leading "THE ", strip accents and role attributes. Only characters
                // whose codes pass the range test below are kept, and spaces never do. Example:
                // "The Xs & Ys" becomes "XS AND YS" and then "XSANDYS".
                string s = artist.ToUpper().Replace("\"", "").Replace("'", "").TrimStart(new char[] { ' ' }).TrimEnd(new char[] { ' ' });
                if (s.Contains(" & ")) { s = s.Replace(" & ", " AND "); }
                if (s.ToUpper().StartsWith("THE ")) { s = s.Substring(4); }
                s = RemoveAccents(s);
                s = RoleAttributes.Strip(s);
                foreach (char c in s)
                {
                    int i = c;
                    if ((i >= 64 && i <= 90) || (i >= 48 && i < 57))
                    {
                        result += c.ToString();
                    }
                }
            }
            // A name with no admitted characters, for example one written wholly in a non-Latin
            // script, falls back to its upper-cased self, so distinct names of that kind keep
            // distinct keys.
            if (result == "") { result = artist.ToUpper(); }
            _artistKeys[artist] = result;
            return result;

        }
        /// <summary>
        /// Applies three tests in order: the two strings are identical; the whole strings have the
        /// same key; and, with checkMultiple, some delimited item has the same key as the single
        /// artist. Example: "X; Y" against "Y" fails the first two tests and matches on the item
        /// test.
        /// </summary>
        public static bool ArtistMatch(string multipleArtists, string singleArtist, bool checkMultiple, bool stripAttributesREDUNDANT = false)
        {
            bool result = false;
            if (multipleArtists == singleArtist)
            {
                result = true;
            }
            else if (ArtistKey(multipleArtists, stripAttributesREDUNDANT) == ArtistKey(singleArtist, stripAttributesREDUNDANT))
            {
                result = true;
            }
            else if (checkMultiple)
            {
                string[] artists = AllItems(multipleArtists);
                foreach (string a in artists)
                {
                    if (ArtistKey(a, stripAttributesREDUNDANT) == ArtistKey(singleArtist, stripAttributesREDUNDANT))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false for an empty list or an empty artist; otherwise true as soon as one list
        /// entry has the same key as the artist.
        /// </summary>
        public static bool ArtistMatch(List<string> multipleArtists, string singleArtist, bool stripAttributesREDUNDANT = false)
        {
            if (multipleArtists.Count == 0 || string.IsNullOrEmpty(singleArtist)) { return false; }
            foreach (var a in multipleArtists)
            {
                if (ArtistKey(a, stripAttributesREDUNDANT) == ArtistKey(singleArtist, stripAttributesREDUNDANT))
                {
                    return true;
                }
            }
            return false;
        }

        // for Various Artists comparisons
        public static bool ArtistsAllMatch(string multipleArtists1, string multipleArtists2, bool stripAttributesREDUNDANT = false)
        {
            // Splits both strings with ToArtistList and compares the resulting lists with the
            // overload below.
            return ArtistsAllMatch(multipleArtists1.ToArtistList(), multipleArtists2.ToArtistList(), stripAttributesREDUNDANT);
        }
            
        /// <summary>
        /// The lists match when they have the same count and every artist in the first is found in
        /// the second by ContainsArtist. Order does not matter, so "X; Y" matches "Y; X".
        /// </summary>
        public static bool ArtistsAllMatch(List<string> a1, List<string> a2, bool stripAttributesREDUNDANT = false)
        {
            if (a1.Count != a2.Count) { return false; }
            bool result = true;
            foreach (var artist in a1)
            {
                if(!a2.ContainsArtist(artist, stripAttributesREDUNDANT)) { result = false; }
            }
            return result;
        }

        /// <summary>
        /// Compatibility decomposition splits accented letters into a base letter and a combining
        /// mark. Encoding to ASCII with an empty replacement then drops every non-ASCII character,
        /// so "Dvořák" becomes "Dvorak". Characters with no ASCII base are removed rather than
        /// replaced, and any exception returns the input unchanged.
        /// </summary>
        public static string RemoveAccents(string input)
        {
            try
            {
                string nrmlInput = input.Normalize(NormalizationForm.FormKD);
                Encoding removal = Encoding.GetEncoding(Encoding.ASCII.CodePage, new EncoderReplacementFallback(""), new DecoderReplacementFallback(""));
                byte[] bytes = removal.GetBytes(nrmlInput);
                return System.Text.Encoding.ASCII.GetString(bytes);
            }
            catch (Exception ex) { LogDebug.WriteLine("Exception {0} in RemoveAccents with {1}", ex.Message, input); return input; }
        }

        /// <summary>
        /// initDb and RollbackToSavepoint replace the database instance, so callers fetch it again
        /// through this property after a reload.
        /// </summary>
        public static MusicDB MusicDatabase
        {
            get
            {
                return musicDatabase;
            }
            
        }
        public static ReferenceDB ReferenceDatabase
        {
            get
            {
                return cacheDatabase;
            }
        }
        public static TagDB TagDatabase
        {
            get
            {
                return tagDatabase;
            }
        }
        #endregion
        #region Save & Compress Databases

        /// <summary>
        /// Two-flag form: the save is not forced and writes no tags or XML copy; autoSavepoint
        /// chooses a savepoint copy instead of .bck1.
        /// </summary>
        public static void SaveMusicDB(bool full, bool autoSavepoint)
        {
            SaveMusicDB(full, false, false, false, autoSavepoint);
        }

        // save the music db for next time
        public static void SaveMusicDB(bool full, bool force = true, bool doWriteTags = false, bool backupXML = false, bool autoSavepoint = false)
        {

            // Counts pending row changes, then writes the database file when forced, when a full
            // save has anything pending, or when more than ten changed rows have built up,
            // rotating backups around the write. With doWriteTags it then writes tags back to the
            // files of rows whose tag fields changed; those rows are gathered in this list.
            ArrayList writetagsurgence = new ArrayList();
            try
            {
                LogDebug.WriteLine("SaveMusicDB start");
                if (full) { LogDebug.WriteLine(". full"); }
                if (force) { LogDebug.WriteLine(". force"); }
                if (doWriteTags) { LogDebug.WriteLine(". doWriteTags"); }
                if (backupXML) { LogDebug.WriteLine(". backupXML"); }
                if (autoSavepoint) { LogDebug.WriteLine(". autoSavepoint"); }
                // HasChanges is read before the loop because the loop accepts each modified row as
                // it goes.
                bool changed = musicDatabase.HasChanges();
                if (changed) {
                    LogDebug.WriteLine(". changes");
                    // go thru existing tracks
                    int update = 0;
                    int add = 0;
                    int delete = 0;
                    foreach (DataRow row in musicDatabase.Track.Rows)
                    {
                        bool needsWriting = false;
                        // Modified rows get a fresh Updated time and are accepted at once, so each
                        // counts once in unsavedRows and is not counted again on the next call.
                        if (row.RowState == DataRowState.Modified)
                        {
                            row["Updated"] = DateTime.Now;
                            update++;
                            if (doWriteTags && row.HasVersion(DataRowVersion.Original))
                            {
                                // A modified row needs its file tags written only if one of these
                                // tag-backed columns differs from its original version. Edits to
                                // other columns, such as rating or play count, do not trigger a
                                // write.
                                if (row["Artist", DataRowVersion.Original].ToString() != row["Artist", DataRowVersion.Current].ToString() ||
                                    row["Composer", DataRowVersion.Original].ToString() != row["Composer", DataRowVersion.Current].ToString() ||
                                    row["Custom1", DataRowVersion.Original].ToString() != row["Custom1", DataRowVersion.Current].ToString() ||
                                    row["Custom2", DataRowVersion.Original].ToString() != row["Custom2", DataRowVersion.Current].ToString() ||
                                    row["Custom3", DataRowVersion.Original].ToString() != row["Custom3", DataRowVersion.Current].ToString() ||
                                    row["Custom4", DataRowVersion.Original].ToString() != row["Custom4", DataRowVersion.Current].ToString() ||
                                    row["Custom5", DataRowVersion.Original].ToString() != row["Custom5", DataRowVersion.Current].ToString() ||
                                    row["Custom6", DataRowVersion.Original].ToString() != row["Custom6", DataRowVersion.Current].ToString() ||
                                    row["Custom7", DataRowVersion.Original].ToString() != row["Custom7", DataRowVersion.Current].ToString() ||
                                    row["Custom8", DataRowVersion.Original].ToString() != row["Custom8", DataRowVersion.Current].ToString() ||
                                    row["Custom9", DataRowVersion.Original].ToString() != row["Custom9", DataRowVersion.Current].ToString() ||
                                    row["Custom10", DataRowVersion.Original].ToString() != row["Custom10", DataRowVersion.Current].ToString() ||
                                    row["AlbumArtist", DataRowVersion.Original].ToString() != row["AlbumArtist", DataRowVersion.Current].ToString() ||
                                    row["Genre", DataRowVersion.Original].ToString() != row["Genre", DataRowVersion.Current].ToString() ||
                                    row["Title", DataRowVersion.Original].ToString() != row["Title", DataRowVersion.Current].ToString() ||
                                    row["GroupHeader", DataRowVersion.Original].ToString() != row["GroupHeader", DataRowVersion.Current].ToString() ||
                                    row["Band", DataRowVersion.Original].ToString() != row["Band", DataRowVersion.Current].ToString() ||
                                    row["Comment", DataRowVersion.Original].ToString() != row["Comment", DataRowVersion.Current].ToString() ||
                                    row["Compilation", DataRowVersion.Original].ToString() != row["Compilation", DataRowVersion.Current].ToString() ||
                                    row["Conductor", DataRowVersion.Original].ToString() != row["Conductor", DataRowVersion.Current].ToString() ||
                                    row["TotalDisks", DataRowVersion.Original].ToString() != row["TotalDisks", DataRowVersion.Current].ToString() ||
                                    row["Label", DataRowVersion.Original].ToString() != row["Label", DataRowVersion.Current].ToString() ||
                                    row["Lyrics", DataRowVersion.Original].ToString() != row["Lyrics", DataRowVersion.Current].ToString() ||
                                    row["Soloist", DataRowVersion.Original].ToString() != row["Soloist", DataRowVersion.Current].ToString() ||
                                    row["TotalTracks", DataRowVersion.Original].ToString() != row["TotalTracks", DataRowVersion.Current].ToString() ||
                                    row["Album", DataRowVersion.Original].ToString() != row["Album", DataRowVersion.Current].ToString() ||
                                    row["TrackNumber", DataRowVersion.Original].ToString() != row["TrackNumber", DataRowVersion.Current].ToString()
                                )
                                {
                                    needsWriting = true;
                                }
                            }
                            // don't update the original
                            row.AcceptChanges();
                        }
                        else if (row.RowState == DataRowState.Deleted)
                        {
                            delete++;
                        }
                        else if (row.RowState == DataRowState.Added)
                        {
                            // A new row is checked through a temporary Track with id -1, and
                            // NeedsWriteStaticTags decides whether its file needs tags written.
                            if (doWriteTags)
                            {
                                Track tempTrack = new Track(-1, (MusicDB.TrackRow)row);
                                LogDebug.WriteLine("Check Write Tag on New Track");
                                if (tempTrack.NeedsWriteStaticTags())
                                {
                                    needsWriting = true;
                                }
                                LogDebug.WriteLine(". checked");
                            }
                            add++;
                        }
                        if (needsWriting)
                        {
                            writetagsurgence.Add(row);
                        }
                    }
                    LogDebug.WriteLine(". updated {0}, added {1}, deleted {2}", update, add, delete);
                    // unsavedRows carries the counts across calls until a file write resets it to
                    // zero.
                    unsavedRows += (update + add + delete);
                }
                else
                {
                    LogDebug.WriteLine(". no changes");
                }

                // Changes to the custom tag or artist sort tables always force a write, because
                // the counting above looks only at track rows.
                if (musicDatabase.CustomTags.GetChanges() != null || musicDatabase.ArtistSort.GetChanges() != null) { force = true; }

                // Example with non-full saves: 4 changed rows per call give unsavedRows 4, 8 and
                // then 12, so the third call writes (12 > 10). A full save writes as soon as
                // anything is pending.
                if (force || (full && (changed || unsavedRows > 0)) || unsavedRows > 10)
                {
                    #region File Handling
                    // file handling
                    // copy the music lib to .bck2
                    try
                    {
                        LogDebug.WriteLine(". copy opriginal");
                        // Backup rotation: the previous file is copied to .bck2, the new .db is
                        // written, then the new file is copied to .bck1 or to a savepoint, and
                        // initDb reads them back in the reverse order. If no .db exists yet, the
                        // XML file is copied to .bck2 instead.
                        if (File.Exists(dbLocation)) { File.Copy(dbLocation, dbLocation.Replace(".db", ".bck2"), true); }
                        else if (File.Exists(xmlLocation)) { File.Copy(xmlLocation, xmlLocation.Replace(".xml", ".bck2"), true); }
                        LogDebug.WriteLine(". copied original to bck2");
                    }
                    catch (Exception ex)
                    {
                        LogDebug.WriteLine(". exception copying original to bck2: " + ex.Message);
                    }
                    // save the current db as .xml - no longer gpo by default
                    if (backupXML)
                    {
                        LogDebug.WriteLine(". now save current xml");
                        musicDatabase.WriteXml(xmlLocation);
                        LogDebug.WriteLine(". current xml saved");
                    }
                    // save as .db for next time
                    LogDebug.WriteLine(". now save db");
                    Datasets.WriteCompressedDataset(musicDatabase, dbLocation);
                    LogDebug.WriteLine(". saved db");
                    // for safety back up new file as a savepoint or .bck1
                    if (autoSavepoint)
                    {
                        // When a savepoint is made, .bck1 is not refreshed and keeps the previous
                        // non-savepoint save. Savepoints made in the same minute share one name,
                        // and the later copy overwrites the earlier.
                        var savepointFile = SavepointFile(DateTime.Now);
                        LogDebug.WriteLine(". copy new to savepoint " + savepointFile);
                        File.Copy(dbLocation, savepointFile, true);
                        LogDebug.WriteLine(". copied new to savepoint");
                    }
                    else
                    {
                        LogDebug.WriteLine(". copy new to bck1");
                        File.Copy(dbLocation, dbLocation.Replace(".db", ".bck1"), true);
                        LogDebug.WriteLine(". copied new to bck1");
                    }
                    unsavedRows = 0;
                    #endregion
                }
                // Added and deleted rows are still pending here. Accepting them clears the dirty
                // state whether or not a file was written, while unsavedRows keeps the count until
                // the next write.
                if (musicDatabase.HasChanges())
                {
                    LogDebug.WriteLine(". acceptChanges");
                    musicDatabase.AcceptChanges();
                    LogDebug.WriteLine(". acceptedChanges");
                }

                #region File Handling
                // now write changes back if this is a full save
                int updated = 0;
                int errors = 0;
                if (writetagsurgence.Count > 0)
                {
                    LogDebug.WriteLine(". write {0} tags back", writetagsurgence.Count);
                    string exceptionText = "";
                    // Tags are written only for files reachable through musoPath. A non-empty
                    // message counts as written and a non-empty exception text counts as an error.
                    // Only the text of the last error is shown.
                    foreach (Object row in writetagsurgence)
                    {
                        Track t = new Track(-1, (MusicDB.TrackRow)row);
                        if (exists.FileExists(HTMLGenerator.musoPath(t.FullPath)))
                        {
                            string message = "";
                            if (t != null)
                            {
                                t.WriteTags(true, true, true, out message, out exceptionText);
                            }
                            if (message != "")
                            {
                                updated++;
                            }
                            else if (exceptionText != "")
                            {
                                LogDebug.WriteLine(". " + exceptionText);
                                errors++;
                            }

                        }
                    }
                    if (errors > 0)
                    {
                        MessageBox.Show(string.Format("Written {0} tags, {1} errors. Last error:\r\n\r\n{2}", updated, errors, exceptionText),
                            "Write Tags", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // On any error the pending row changes are accepted, so the next save does not see
                // them as changes.
                LogDebug.WriteLine(". Exception Saving db: " + ex.Message);
                // don't save
                musicDatabase.AcceptChanges();
            }
            LogDebug.WriteLine("SaveMusicDB end");
        }

        /// <summary>
        /// Savepoint names carry the time to the minute in yyMMdd_HHmm form, which is the same form
        /// SortedSavepoints parses back from the file name.
        /// </summary>
        public static string SavepointFile(DateTime dt)
        {
            return Path.Combine(dataFolder, "Music Library.savepoint-" + dt.ToString("yyMMdd_HHmm"));
        }

        public static void RollbackToSavepoint(DateTime savepoint)
        {
            //change thd db file to the savepoint, reload, recollate and save
            LogDebug.WriteLine("Rollback to " + savepoint.ToLongTimeString());
            // A missing or unreadable savepoint throws before musicDatabase is replaced, so the
            // current library stays loaded.
            var ds = Datasets.ReadCompressedDataset(SavepointFile(savepoint));
            musicDatabase = new MusicDB();
            musicDatabase.Merge((MusicDB)ds);
            CollateAlbums(AlbumQualification, AlbumQualificationDuration, drives, excluded_filetypes);
            musicDatabase.AcceptChanges();
            SaveMusicDB(true, true, false, false, false); // force it to save, else nothing has changed in the db, so it's not copied to bck1!
            LogDebug.WriteLine("Done rollback db");
        }

        /// <summary>
        /// Keys are the seconds elapsed since each savepoint, so the SortedList runs from newest to
        /// oldest; the values are the savepoint times. A file whose suffix does not parse as
        /// yyMMdd_HHmm throws FormatException.
        /// </summary>
        public static SortedList SortedSavepoints()
        {
            System.IO.DirectoryInfo d = new System.IO.DirectoryInfo(dataFolder);
            System.IO.FileInfo[] files = d.GetFiles("Music Library.savepoint*");
            DateTime now = DateTime.Now;

            var b = new SortedList();
            foreach (var f in files)
            {
                var date = DateTime.ParseExact(f.Name.Replace("Music Library.savepoint-", ""), "yyMMdd_HHmm", System.Globalization.CultureInfo.InvariantCulture);
                b.Add(now.Subtract(date).TotalSeconds, date);
            }
            return b;
        }

        // keep today's savepoints, one per earlier day, and none older than 10 days
        private static void ClearOldSavepoints()
        {
            // Walks from newest to oldest, remembering the day distance of the previous savepoint.
            // Savepoints at distance 0 are all kept. For an earlier day the first one seen, which
            // is the newest, is kept and later ones at the same distance are deleted; anything
            // more than 10 days old is deleted. Example: distances 0, 0, 1, 1, 2, 12 keep 0, 0, 1,
            // 2 and delete the second 1 and the 12.
            try
            {
                LogDebug.WriteLine("ClearOldSavepoints");
                var today = DateTime.Now.Date;
                var sorted = SortedSavepoints();
                int lastDateDiff = 0;
                foreach (var t in sorted.Values )
                {
                    var dt = (DateTime)t;
                    int dateDiff = today.Subtract(dt.Date).Days;
                    if (dateDiff > 0)
                    {
                        LogDebug.WriteLine(dt.ToString("yyMMdd_HHmm"));
                        if (dateDiff == lastDateDiff || dateDiff > 10)
                        {
                            // Deleting files does not disturb the loop because it walks the
                            // SortedList built beforehand, not the folder.
                            File.Delete(SavepointFile(dt));
                        }
                    }
                    lastDateDiff = dateDiff;
                }
            }
            catch (Exception e) { LogDebug.WriteLine("ClearOldSavepoints error " + e.Message); }
        }

        /// <summary>
        /// True while rows are pending or counted changes have not yet reached a file.
        /// </summary>
        public static bool MusicDatabaseChanged()
        {
            return musicDatabase.HasChanges() || unsavedRows > 0;
        }
        public static bool SaveReferenceDB()
        {
            return SaveReferenceDB(false);
        }

        // returns true if changed and saved
        public static bool SaveReferenceDB(bool force)
        {
            // Writes Reference.xml only when forced or changed, then marks the dataset clean.
            // Returns true only when written; on any error it logs and returns false, leaving the
            // changes pending.
            try
            {
                if (force || (cacheDatabase.GetChanges() != null))
                {
                    LogDebug.WriteLine("SaveReferenceDB start");
                    // save as xml
                    cacheDatabase.WriteXml(cacheLocation);
                    // mark up-to-date
                    cacheDatabase.AcceptChanges();
                    LogDebug.WriteLine("SavereferenceDB end");
                    return true;
                }
                else
                {
                    LogDebug.WriteLine("SavereferenceDB : no changes");
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine("SavereferenceDB : Exception " + ex.Message);
                return false;
            }
        }
        #endregion
        #region Music Loading
        /// <summary>
        /// Zeroes the import counters and turns the rating-conflict prompt back on after a Cancel
        /// in AddUpdateTrack turned it off; call it before each import run.
        /// </summary>
        public static void ResetStats()
        {
            SongsAdded = 0;
            SongsNotAdded = 0;
            SongsUpdated = 0;
            SongsNotUpdated = 0;
            SongsScanned = 0;
            ScanErrors = 0;
            Duplicates = 0;
            SortAdded = 0;
            ignoreRatingDifferences = false;
        }

        /// <summary>
        /// Count of rows changed since the database file was last written, as kept by SaveMusicDB.
        /// </summary>
        public static int unsavedRows = 0;
        /// <summary>
        /// Import counters incremented by AddUpdateTrack, read after a run and zeroed by
        /// ResetStats.
        /// </summary>
        public static int SongsAdded = 0;
        public static int SongsNotAdded = 0;
        public static int SongsUpdated = 0;
        public static int SongsNotUpdated = 0;
        public static int SongsScanned = 0;
        public static int ScanErrors = 0;
        public static int Duplicates = 0;
        public static int SortAdded = 0;
        /// <summary>
        /// Set when the user cancels a rating-conflict prompt; later conflicts in the run keep the
        /// local rating without asking.
        /// </summary>
        private static bool ignoreRatingDifferences = false;
        static ExistsClass exists = new ExistsClass(15);

        // outputs to a log which is both displayed to user and kept local
        private static void addLog(StreamWriter log, string str)
        {
            // Either log may be null, in which case the line is simply not written.
            if (log != null) { log.WriteLine(str); }
        }

        // Add or update a single track
        public static short AddUpdateTrack(
             // file specs
             string FullPath
             , string DirName
             , string FileName
             , string Artist
             , string AlbumArtist
             , string Album
             , string SongTitle
             , string Genre
             , string Comments
             , short? DiskNumber
             , short? TotalDisks
             , short? TrackNum
             , short? TrackCount
             , short? Year
             , TimeSpan? Duration
             , bool? Compilation
             , short? Stars
             , DateTime? DateAdded
             , bool forceDateAdded
             , int? PlayCount
             , DateTime? LastPlayed
             , bool? Selected
             // custom group handling
             , string Composer
             , string Conductor
             , string Band
             , string Soloist
             , string Label
             , string GroupHeader
             , string AlbumSubheader
             , string DiskSubheader
             , string[] CustomColumns
             , string Lyrics
             , string AlbumNotes
             // speciality
             , string Musicbrainz_AlbumID
             , string Musicbrainz_ReleaseTrackID
             , string Musicbrainz_TrackID
             // play statistics
             , long filesize, int bitrate, int samplerate, int samplesize
             // flags
             , bool? Bonus
             , int ExternalTrackId
             // import handling
             , int updateType
             , ImportActions ia
             , bool skipCheckMusoAccessToFile
             , bool updateOnly
             // logs
             , StreamWriter log
             , StreamWriter elog
             // return values
             , out MusicDB.TrackRow dbRow)
        {
            // returns 1 if rating changed
            short result = 0;
            // Looks the track up by folder and file name. If it is not found and updateOnly is
            // set, nothing happens; if it is not found otherwise, a new row is added when the file
            // can be reached. A found row has the path reconciled and the incoming values merged
            // by updateType: 0 touches only the path, 1 fills blanks and mapped fields, 2
            // overwrites. dbRow is the matched or added row, else null. The result is 0 or a
            // stored rating that the caller's data lacked or that was not replaced.
            dbRow = null;
            SongsScanned++;

            LogDebug.WriteLine(". . AddUpdateTrack {0}|{1}|{2}", FullPath, DirName, FileName);

            // The key is LastFolder plus FileName, not FullPath, so the same folder and file name
            // under a different root count as the same track; this is how duplicates are detected
            // below.
            MusicDB.TrackRow newrow = musicDatabase.Track.FindByLastFolderFileName(DirName, FileName);
            dbRow = newrow;
            if ((newrow == null) && (updateOnly))
            {
                LogDebug.WriteLine(". . skipped as not in DB and update-only set");
            }
            else if (newrow == null)
            {
                LogDebug.WriteLine(". . not in DB");
                // new track to add
                try
                {
                    // The file must be reachable at its cued path or through musoPath unless
                    // skipCheckMusoAccessToFile is set; otherwise it is logged as not found and
                    // counted in ScanErrors.
                    if (skipCheckMusoAccessToFile || (exists.FileExists(SlimServer.SlimServerAPI.CuedFile(FullPath)) || exists.FileExists(HTMLGenerator.musoPath(SlimServer.SlimServerAPI.CuedFile(FullPath)))))
                    {
                        if (!skipCheckMusoAccessToFile) { LogDebug.WriteLine(". . file exists"); }
                        newrow = musicDatabase.Track.NewTrackRow();
                        // Text fields store an empty string for null input rather than a database
                        // null.
                        newrow.Album = Album == null ? "" : Album;
                        newrow.Artist = Artist == null ? "" : Artist;
                        newrow.AlbumArtist = AlbumArtist == null ? "" : AlbumArtist;
                        newrow.Title = SongTitle == null ? "" : SongTitle;
                        if (Duration != null) { newrow.Duration = (TimeSpan)Duration; }
                        newrow.FullPath = FullPath;
                        newrow.LastFolder = DirName;
                        newrow.FileName = FileName;
                        newrow.Composer = Composer == null ? "" : Composer;
                        newrow.Conductor = Conductor == null ? "" : Conductor;
                        newrow.Band = Band == null ? "" : Band;
                        newrow.Soloist = Soloist == null ? "" : Soloist;
                        newrow.Label = Label == null ? "" : Label;
                        newrow.GroupHeader = GroupHeader == null ? "" : GroupHeader;
                        newrow.AlbumSubheader = AlbumSubheader == null ? "" : AlbumSubheader;
                        newrow.DiskSubheader = DiskSubheader == null ? "" : DiskSubheader;
                        newrow.Lyrics = Lyrics == null ? "" : Lyrics;
                        newrow.mb_album = Musicbrainz_AlbumID == null ? "" : Musicbrainz_AlbumID;
                        newrow.mb_releasetrack = Musicbrainz_ReleaseTrackID == null ? "" : Musicbrainz_ReleaseTrackID;
                        newrow.mb_track = Musicbrainz_TrackID == null ? "" : Musicbrainz_TrackID;
                        newrow.external_trackid = ExternalTrackId;
                        // custom columns
                        newrow.Custom1 = CustomColumns.Length == 0 ? "" : CustomColumns[0] == null ? "" : CustomColumns[0];
                        newrow.Custom2 = CustomColumns.Length <= 1 ? "" : CustomColumns[1] == null ? "" : CustomColumns[1];
                        newrow.Custom3 = CustomColumns.Length <= 2 ? "" : CustomColumns[2] == null ? "" : CustomColumns[2];
                        newrow.Custom4 = CustomColumns.Length <= 3 ? "" : CustomColumns[3] == null ? "" : CustomColumns[3];
                        newrow.Custom5 = CustomColumns.Length <= 4 ? "" : CustomColumns[4] == null ? "" : CustomColumns[4];
                        newrow.Custom6 = CustomColumns.Length <= 5 ? "" : CustomColumns[5] == null ? "" : CustomColumns[5];
                        newrow.Custom7 = CustomColumns.Length <= 6 ? "" : CustomColumns[6] == null ? "" : CustomColumns[6];
                        newrow.Custom8 = CustomColumns.Length <= 7 ? "" : CustomColumns[7] == null ? "" : CustomColumns[7];
                        newrow.Custom9 = CustomColumns.Length <= 8 ? "" : CustomColumns[8] == null ? "" : CustomColumns[8];
                        newrow.Custom10 = CustomColumns.Length <= 9 ? "" : CustomColumns[9] == null ? "" : CustomColumns[9];

                        if (Comments != null)
                        {
                            // Mutate Agent does strange things with embeded nulls, so just to be safe
                            newrow.Comment = Comments.Replace("\0", "");
                        }
                        // Disk and track numbers are stored only when positive, and years only
                        // when above 999, so 0 or a two-digit year leaves the column null.
                        if (DiskNumber != null && (((int?)DiskNumber) ?? 0) > 0)
                        {
                            newrow.DiskNumber = DiskNumber.Value;
                        }
                        if (TotalDisks != null && (((int?)TotalDisks) ?? 0) > 0)
                        {
                            newrow.TotalDisks = TotalDisks.Value;
                        }
                        if (TrackNum != null && (((int?)TrackNum) ?? 0) > 0)
                        {
                            newrow.TrackNumber = TrackNum.Value;
                        }
                        if (TrackCount != null && (((int?)TrackCount) ?? 0) > 0)
                        {
                            newrow.TotalTracks = TrackCount.Value;
                        }
                        newrow.Genre = Genre == null ? "" : Genre;
                        if (Year != null && (((int?)Year) ?? 0) > 999)
                        {
                            newrow.Year = Year.Value;
                        }
                        if (Compilation != null)
                        {
                            newrow.Compilation = Compilation.Value;
                        }
                        else
                        {
                            newrow.Compilation = false;
                        }
                        if (Stars != null)
                        {
                            newrow.Rating = Stars.Value;
                        }
                        else
                        {
                            newrow.Rating = 0;
                        }
                        // A missing or MinValue date added means now. A missing play count becomes
                        // 0, missing Selected becomes true, and missing rating, compilation and
                        // bonus become 0 or false.
                        if (DateAdded != null && DateAdded != DateTime.MinValue)
                        {
                            newrow.DateAdded = DateAdded.Value;
                        }
                        else
                        {
                            newrow.DateAdded = DateTime.Now;
                        }
                        if (PlayCount != null)
                        {
                            newrow.PlayCount = (Int16)PlayCount.Value;
                        }
                        else
                        {
                            newrow.PlayCount = 0;
                        }
                        if (LastPlayed != null && LastPlayed != DateTime.MinValue)
                        {
                            newrow.LastPlayed = LastPlayed.Value;
                        }
                        if (Selected != null)
                        {
                            newrow.Selected = Selected.Value;
                        }
                        else
                        {
                            newrow.Selected = true;
                        }
                        if (Bonus != null)
                        {
                            newrow.Bonus = Bonus.Value;
                        }
                        else
                        {
                            newrow.Bonus = false;
                        }
                        // A sample rate of 44100, a sample size of 16 and a zero bitrate are not
                        // stored, leaving those columns null.
                        newrow.Size = filesize;
                        if (bitrate != 0) { newrow.Bitrate = bitrate; }
                        if (samplerate > 0 && samplerate != 44100) { newrow.Samplerate = samplerate; }
                        if (samplesize > 0 && samplesize != 16) { newrow.Samplesize = samplesize; }
                        // The collate type is decided before the row is added. For new rows this
                        // is the only place it is set, because DeduceCollateType never changes a
                        // type that is already set.
                        DeduceCollateType(newrow);
                        newrow.Updated = DateTime.Now;
                        // When no disk number came in, the upper-cased path with spaces removed is
                        // searched for CD1 or DISK1 up to CD5 or DISK5, and the first match wins;
                        // for example ...\Disk 2\01.mp3 gives 2.
                        if ((newrow.IsDiskNumberNull() || newrow.DiskNumber == 0) && (newrow.FullPath.ToUpper().Replace(" ", "").Contains("CD1") || newrow.FullPath.ToUpper().Replace(" ", "").Contains("DISK1")))
                        {
                            newrow.DiskNumber = 1;
                        }
                        else if ((newrow.IsDiskNumberNull() || newrow.DiskNumber == 0) && (newrow.FullPath.ToUpper().Replace(" ", "").Contains("CD2") || newrow.FullPath.ToUpper().Replace(" ", "").Contains("DISK2")))
                        {
                            newrow.DiskNumber = 2;
                        }
                        else if ((newrow.IsDiskNumberNull() || newrow.DiskNumber == 0) && (newrow.FullPath.ToUpper().Replace(" ", "").Contains("CD3") || newrow.FullPath.ToUpper().Replace(" ", "").Contains("DISK3")))
                        {
                            newrow.DiskNumber = 3;
                        }
                        else if ((newrow.IsDiskNumberNull() || newrow.DiskNumber == 0) && (newrow.FullPath.ToUpper().Replace(" ", "").Contains("CD4") || newrow.FullPath.ToUpper().Replace(" ", "").Contains("DISK4")))
                        {
                            newrow.DiskNumber = 4;
                        }
                        else if ((newrow.IsDiskNumberNull() || newrow.DiskNumber == 0) && (newrow.FullPath.ToUpper().Replace(" ", "").Contains("CD5") || newrow.FullPath.ToUpper().Replace(" ", "").Contains("DISK5")))
                        {
                            newrow.DiskNumber = 5;
                        }

                        // Adding the row to the table assigns its TrackID; album notes, if any,
                        // are then passed to AddUpdateAlbumRow.
                        musicDatabase.Track.AddTrackRow(newrow);
                        dbRow = newrow;
                        addLog(log, ". Added " + newrow.Artist + "/" + newrow.Album + "/" + newrow.Title);
                        LogDebug.WriteLine(". . Added " + newrow.Artist + "/" + newrow.Album + "/" + newrow.Title);
                        int id = newrow.TrackID;
                        SongsAdded++;
                        AddUpdateAlbumRow(newrow, AlbumNotes);
                    }
                    else
                    {
                        addLog(elog, ". file not found: " + HTMLGenerator.musoPath(FullPath));
                        LogDebug.WriteLine(". . file not found: {0}", HTMLGenerator.musoPath(FullPath));
                        ScanErrors++;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while adding counts the song in SongsNotAdded and is written
                    // to the error log.
                    LogDebug.WriteLine(". . EXC:" + ex.Message);
                    addLog(elog, ". Error Adding Song: " + ex.Message);
                    SongsNotAdded++;
                }
            }
            else
            {
                // existing track to update
                string s = newrow.Artist + "/" + newrow.Album + "/" + newrow.Title;
                LogDebug.WriteLine(". . in DB");
                try
                {
                    string sChanges = "";
                    // An empty incoming path skips path reconciliation entirely.
                    if (FullPath != "") // i.e. not a remote track
                    {
                        // check if existing track full path valid, if not then update track full path
                        if (newrow.IsFullPathNull() || (HTMLGenerator.musoPath(newrow.FullPath.ToLower()) != HTMLGenerator.musoPath(FullPath.ToLower())))
                        {
                            // Paths are compared lower-cased after musoPath. If the stored file is
                            // gone and the new one exists, the row moves to the new path and is
                            // reselected if it was deselected. If the incoming title is not empty
                            // and the paths differ while the stored file still exists, the
                            // incoming file is a duplicate: it is logged and the call returns 0
                            // without other updates.
                            if (!newrow.IsFullPathNull())
                            {
                                if (!exists.FileExists(HTMLGenerator.musoPath(newrow.FullPath))
                                    && exists.FileExists(HTMLGenerator.musoPath(FullPath)))
                                {
                                    sChanges = sChanges + " path=" + FullPath + " from " + newrow.FullPath;
                                    newrow.FullPath = FullPath;
                                    if (!newrow.Selected)
                                    {
                                        // special case for one user account
                                        if (CustomFunctions.GenericFunctions.WindowsUsername() == "Hilde") { newrow.DateAdded = DateTime.Now; }
                                        newrow.Selected = true;
                                    }
                                }
                                else if (SongTitle != "" && HTMLGenerator.musoPath(newrow.FullPath) != HTMLGenerator.musoPath(FullPath))
                                {
                                    Duplicates++;
                                    LogDebug.WriteLine(". . Duplicate file #{0} ", Duplicates.ToString());
                                    LogDebug.WriteLine(". . . In Db:     {0}", newrow.FullPath);
                                    LogDebug.WriteLine(". . . In Source: {0}", FullPath);
                                    addLog(elog, ". Skipped dup: " + HTMLGenerator.musoPath(FullPath));
                                    addLog(elog, "     in db as: " + HTMLGenerator.musoPath(newrow.FullPath));
                                    return 0;
                                }
                            }
                            else
                            {
                                sChanges = sChanges + " path=" + FullPath;
                                newrow.FullPath = FullPath;
                            }
                        }
                    }

                    // handle the rest of the fields
                    if (updateType > 0)
                    {
                        // Text fields share one rule: a different incoming value replaces the
                        // stored one when updateType is 2, when the stored value is null or empty,
                        // or, for most fields, when the incoming value is not empty and the import
                        // actions map that field. Example with updateType 1: stored genre "Rock"
                        // becomes incoming "Pop" only if ia maps "Genre". Album, lyrics and the
                        // MusicBrainz ids have no mapping test.
                        if ((newrow.IsAlbumNull() ? "" : newrow.Album) != Album)
                        {
                            if (updateType == 2 || newrow.IsAlbumNull() || newrow.Album == "")
                            {
                                sChanges = sChanges + " album=" + Album;
                                newrow.Album = Album;
                            }
                        }
                        // only process if something to process
                        if (Artist != "Downloads" && Artist != "Unknown Artist")
                        {
                            // The placeholder artists "Downloads" and "Unknown Artist" never
                            // overwrite the stored artist; a placeholder album artist is screened
                            // the same way below.
                            if ((newrow.IsArtistNull() ? "" : newrow.Artist) != Artist)
                            {
                                if (updateType == 2 || newrow.IsArtistNull() || newrow.Artist == "")
                                {
                                    sChanges = sChanges + " artist=" + Artist;
                                    newrow.Artist = Artist;
                                }
                            }
                        }
                        if (AlbumArtist != "Unknown TitledArtists")
                        {
                            if ((newrow.IsAlbumArtistNull() ? "" : newrow.AlbumArtist) != AlbumArtist)
                            {
                                if (updateType == 2 || newrow.IsAlbumArtistNull() || newrow.AlbumArtist == "" || (!string.IsNullOrEmpty(AlbumArtist) && ia != null && ia.FieldMapped("AlbumArtist")))
                                {
                                    sChanges = sChanges + " albumArtist=" + AlbumArtist;
                                    newrow.AlbumArtist = AlbumArtist;
                                }
                            }
                        }
                        if ((newrow.IsComposerNull() ? "" : newrow.Composer) != Composer)
                        {
                            if (updateType == 2 || newrow.IsComposerNull() || newrow.Composer == "" || (!string.IsNullOrEmpty(Composer) && ia != null && ia.FieldMapped("Composer")))
                            {
                                sChanges = sChanges + " composer=" + Composer;
                                newrow.Composer = Composer;
                            }
                        }
                        if ((newrow.IsConductorNull() ? "" : newrow.Conductor) != Conductor)
                        {
                            if (updateType == 2 || newrow.IsConductorNull() || newrow.Conductor == "" || (!string.IsNullOrEmpty(Conductor) && ia != null && ia.FieldMapped("Conductor")))
                            {
                                sChanges = sChanges + " conductor=" + Conductor;
                                newrow.Conductor = Conductor;
                            }
                        }
                        if ((newrow.IsBandNull() ? "" : newrow.Band) != Band)
                        {
                            if (updateType == 2 || newrow.IsBandNull() || newrow.Band == "" || (!string.IsNullOrEmpty(Band) && ia != null && ia.FieldMapped("Band")))
                            {
                                sChanges = sChanges + " band=" + Band;
                                newrow.Band = Band;
                            }
                        }
                        if ((newrow.IsSoloistNull() ? "" : newrow.Soloist) != Soloist)
                        {
                            if (updateType == 2 || newrow.IsSoloistNull() || newrow.Soloist == "" || (!string.IsNullOrEmpty(Soloist) && ia != null && ia.FieldMapped("Performer")))
                            {
                                sChanges = sChanges + " soloist=" + Soloist;
                                newrow.Soloist = Soloist;
                            }
                        }
                        if ((newrow.IsTitleNull() ? "" : newrow.Title) != SongTitle)
                        {
                            if (updateType == 2 || newrow.IsTitleNull() || newrow.Title == "" || (!string.IsNullOrEmpty(SongTitle) && ia != null && ia.FieldMapped("Title")))
                            {
                                sChanges = sChanges + " title=" + SongTitle;
                                newrow.Title = SongTitle;
                            }
                        }
                        // A null comment leaves the stored one, as a new track gets none.
                        if (Comments != null && (newrow.IsCommentNull() ? "" : newrow.Comment) != Comments.Replace("\0", "").Trim())
                        {
                            if (updateType == 2 || newrow.IsCommentNull() || newrow.Comment == "" || (!string.IsNullOrEmpty(Comments) && ia != null && ia.FieldMapped("Comment")))
                            {
                                sChanges = sChanges + " comments=...";
                                newrow.Comment = Comments.Replace("\0", "").Trim();
                            }
                        }
                        // Disk number: a positive incoming value fills a null or zero stored one,
                        // and under updateType 2 it can only lower the stored value. Under
                        // updateType 2 a missing incoming value clears the stored one. Track
                        // number and track count follow the same pattern but take any differing
                        // value under type 2.
                        if (DiskNumber != null && (((int?)DiskNumber) ?? 0) > 0)
                        {
                            if (newrow.IsDiskNumberNull() || newrow.DiskNumber == 0 || (DiskNumber < newrow.DiskNumber && updateType == 2))
                            {
                                sChanges = sChanges + " diskNum=" + DiskNumber.ToString();
                                newrow.DiskNumber = DiskNumber.Value;
                            }
                        }
                        else if (DiskNumber == null && !newrow.IsDiskNumberNull() && updateType == 2)
                        {
                            // ctype 2 = force
                            sChanges = sChanges + " diskNum=";
                            newrow.SetDiskNumberNull();
                        }
                        // Total disks is replaced whenever a positive incoming value differs,
                        // under any update type above 0.
                        if (TotalDisks != null && (((int?)TotalDisks) ?? 0) > 0)
                        {
                            if (newrow.IsTotalDisksNull() || newrow.TotalDisks == 0 || newrow.TotalDisks != TotalDisks)
                            {
                                sChanges = sChanges + " disks=" + TotalDisks.ToString();
                                newrow.TotalDisks = TotalDisks.Value;
                            }
                        }
                        else if (TotalDisks == null && !newrow.IsTotalDisksNull() && updateType == 2)
                        {
                            // ctype 2 = force
                            sChanges = sChanges + " disks=";
                            newrow.SetTotalDisksNull();
                        }
                        if (TrackNum != null && (((int?)TrackNum) ?? 0) > 0)
                        {
                            if (newrow.IsTrackNumberNull() || newrow.TrackNumber == 0 || ((newrow.TrackNumber != TrackNum) && updateType == 2))
                            {
                                sChanges = sChanges + " trackNum=" + TrackNum.ToString();
                                newrow.TrackNumber = TrackNum.Value;
                            }
                        }
                        else if (TrackNum == null && !newrow.IsTrackNumberNull() && updateType == 2)
                        {
                            // ctype 2 = force
                            sChanges = sChanges + " trackNum=";
                            newrow.SetTrackNumberNull();
                        }
                        if (TrackCount != null && (((int?)TrackCount) ?? 0) > 0)
                        {
                            if (newrow.IsTotalTracksNull() || newrow.TotalTracks == 0 || ((newrow.TotalTracks != TrackCount) && updateType == 2))
                            {
                                sChanges = sChanges + " tracks=" + TrackCount.ToString();
                                newrow.TotalTracks = TrackCount.Value;
                            }
                        }
                        else if (TrackCount == null && !newrow.IsTotalTracksNull() && updateType == 2)
                        {
                            // ctype 2 = force
                            sChanges = sChanges + " tracks=";
                            newrow.SetTotalTracksNull();
                        }
                        if ((newrow.IsGenreNull() ? "" : newrow.Genre) != Genre)
                        {
                            if (updateType == 2 || newrow.IsGenreNull() || newrow.Genre == "" || (!string.IsNullOrEmpty(Genre) && ia != null && ia.FieldMapped("Genre")))
                            {
                                sChanges = sChanges + " genre=" + Genre;
                                newrow.Genre = Genre;
                            }
                        }
                        // Incoming years of 999 or less are ignored, and a stored year below 999
                        // is treated as blank.
                        if (Year != null && (((int?)Year) ?? 0) > 999)
                        {
                            if (newrow.IsYearNull() || newrow.Year < 999 || (newrow.Year != Year && updateType == 2))
                            {
                                sChanges = sChanges + " year=" + Year.ToString();
                                newrow.Year = Year.Value;
                            }
                        }
                        else if (Year == null && !newrow.IsYearNull() && updateType == 2)
                        {
                            // ctype 2 = force
                            sChanges = sChanges + " year=";
                            newrow.SetYearNull();
                        }
                        if (Compilation != null)
                        {
                            if (newrow.IsCompilationNull() || (newrow.Compilation != Compilation.Value && updateType == 2))
                            {
                                sChanges = sChanges + " compilation=" + Compilation.ToString();
                                newrow.Compilation = Compilation.Value;
                            }
                        }
                        if ((newrow.IsLabelNull() ? "" : newrow.Label) != Label)
                        {
                            if (updateType == 2 || newrow.IsLabelNull() || newrow.Label == "" || (!string.IsNullOrEmpty(Label) && ia != null && ia.FieldMapped("label")))
                            {
                                sChanges = sChanges + " label=" + Label;
                                newrow.Label = Label;
                            }
                        }
                        if ((newrow.IsGroupHeaderNull() ? "" : newrow.GroupHeader) != GroupHeader)
                        {
                            if (updateType == 2 || newrow.IsGroupHeaderNull() || newrow.GroupHeader == "" || (!string.IsNullOrEmpty(GroupHeader) && ia != null && ia.FieldMapped("GroupHeading")))
                            {
                                sChanges = sChanges + " groupHeader=" + GroupHeader;
                                newrow.GroupHeader = GroupHeader;
                            }
                        }
                        if ((newrow.IsAlbumSubheaderNull() ? "" : newrow.AlbumSubheader) != AlbumSubheader)
                        {
                            if (updateType == 2 || newrow.IsAlbumSubheaderNull() || newrow.AlbumSubheader == "" || (!string.IsNullOrEmpty(AlbumSubheader) && ia != null && ia.FieldMapped("AlbumSubheader")))
                            {
                                sChanges = sChanges + " albumSubheader=" + AlbumSubheader;
                                newrow.AlbumSubheader = AlbumSubheader;
                            }
                        }
                        if ((newrow.IsDiskSubheaderNull() ? "" : newrow.DiskSubheader) != DiskSubheader)
                        {
                            if (updateType == 2 || newrow.IsDiskSubheaderNull() || newrow.DiskSubheader == "" || (!string.IsNullOrEmpty(DiskSubheader) && ia != null && ia.FieldMapped("DiscSubheader")))
                            {
                                sChanges = sChanges + " diskSubheader=" + DiskSubheader;
                                newrow.DiskSubheader = DiskSubheader;
                            }
                        }
                        if ((newrow.IsLyricsNull() ? "" : newrow.Lyrics) != Lyrics)
                        {
                            if (updateType == 2 || newrow.IsLyricsNull() || newrow.Lyrics == "")
                            {
                                sChanges = sChanges + " lyrics=...";
                                newrow.Lyrics = Lyrics;
                            }
                        }
                        if ((newrow.Ismb_albumNull() ? "" : newrow.mb_album) != Musicbrainz_AlbumID)
                        {
                            if (updateType == 2 || newrow.Ismb_albumNull() || newrow.mb_album == "")
                            {
                                sChanges = sChanges + " Musicbrainz_AlbumID=" + Musicbrainz_AlbumID;
                                newrow.mb_album = Musicbrainz_AlbumID;
                            }
                        }
                        if ((newrow.Ismb_releasetrackNull() ? "" : newrow.mb_releasetrack) != Musicbrainz_ReleaseTrackID)
                        {
                            if (updateType == 2 || newrow.Ismb_releasetrackNull() || newrow.mb_releasetrack == "")
                            {
                                sChanges = sChanges + " Musicbrainz_ReleaseTrackID=" + Musicbrainz_ReleaseTrackID;
                                newrow.mb_releasetrack = Musicbrainz_ReleaseTrackID;
                            }
                        }
                        if ((newrow.Ismb_trackNull() ? "" : newrow.mb_track) != Musicbrainz_TrackID)
                        {
                            if (updateType == 2 || newrow.Ismb_trackNull() || newrow.mb_track == "")
                            {
                                sChanges = sChanges + " Musicbrainz_TrackID=" + Musicbrainz_TrackID;
                                newrow.mb_track = Musicbrainz_TrackID;
                            }
                        }
                        // A positive external id always replaces a different stored one.
                        if (ExternalTrackId > 0)
                        {
                            if (newrow.Isexternal_trackidNull() || newrow.external_trackid <= 0 || newrow.external_trackid != ExternalTrackId)
                            {
                                sChanges = sChanges + " trackid=" + ExternalTrackId.ToString();
                                newrow.external_trackid = ExternalTrackId;
                            }
                        }
                        // Duration is filled when blank. Under updateType 2 a differing value
                        // replaces it, unless the seconds part of the difference is below one.
                        if (Duration != null)
                        {
                            if (newrow.IsDurationNull() || (updateType == 2 && newrow.Duration != (TimeSpan)Duration))
                            {
                                if (!newrow.IsDurationNull() && Math.Abs(((TimeSpan)Duration).Subtract(newrow.Duration).Seconds) < 1)
                                {
                                    // if duration difference is less than 1 secs, discard, must be an increment in some iTunes nonsense
                                }
                                else
                                {
                                    sChanges = sChanges + " duration=" + Duration.ToString();
                                    newrow.Duration = (TimeSpan)Duration;
                                }
                            }
                        }
                        // Custom columns map to Custom1, Custom2 and so on by array position,
                        // under the same replace rule as the other text fields.
                        for (int i = 0; i < CustomColumns.Length; i++)
                        {
                            string colName = "Custom" + (i + 1).ToString();
                            if ((newrow.IsNull(colName) ? "" : newrow[colName].ToString()) != CustomColumns[i])
                            {
                                if (updateType == 2 || newrow.IsNull(colName) || newrow[colName].ToString() == "" || (!string.IsNullOrEmpty(CustomColumns[i]) && ia != null && ia.FieldMapped(colName)))
                                {
                                    sChanges = sChanges + " " + colName + "=" + CustomColumns[i];
                                    newrow[colName] = CustomColumns[i];
                                }
                            }
                        }
                        if (filesize > 0)
                        {
                            // Size changes only when it differs by at least 1% of the new size, in
                            // integer arithmetic. Example: stored 5,000,000 and incoming 5,040,000
                            // give 40,000*100/5,040,000 = 0, so nothing changes; incoming
                            // 5,100,000 gives 1 and is stored.
                            if ((newrow.IsSizeNull() || newrow.Size != filesize) && (newrow.IsSizeNull() || Math.Abs(filesize - newrow.Size) * 100 / filesize >= 1))
                            {
                                sChanges = sChanges + " size=" + filesize.ToString();
                                newrow.Size = filesize;
                            }
                        }
                        if (bitrate > 0)
                        {
                            if ((newrow.IsBitrateNull() || newrow.Bitrate != bitrate))
                            {
                                sChanges = sChanges + " bitrate=" + bitrate.ToString();
                                newrow.Bitrate = bitrate;
                            }
                        }
                        if (samplerate > 0 && samplerate != 44100)
                        {
                            if ((newrow.IsSamplerateNull() || newrow.Samplerate != samplerate))
                            {
                                sChanges = sChanges + " samplerate=" + samplerate.ToString();
                                newrow.Samplerate = samplerate;
                            }
                        }
                        if (samplesize > 0 && samplesize != 16)
                        {
                            if ((newrow.IsSamplesizeNull() || newrow.Samplesize != samplesize))
                            {
                                sChanges = sChanges + " samplesize=" + samplesize.ToString();
                                newrow.Samplesize = samplesize;
                            }
                        }
                        if (Bonus != null)
                        {
                            if (newrow.IsBonusNull() || (newrow.Bonus != Bonus.Value && updateType == 2))
                            {
                                sChanges = sChanges + " bonus=" + Bonus.ToString();
                                newrow.Bonus = Bonus.Value;
                            }
                        }
                        // A non-zero incoming rating fills a missing or zero stored rating, and
                        // under updateType 2 replaces a different one.
                        if (Stars != null && (((int?)Stars) ?? 0) != 0)
                        {
                            if (newrow.IsRatingNull() || newrow.Rating == 0 || (newrow.Rating != Stars && updateType == 2))
                            {
                                sChanges = sChanges + " rating=" + Stars.ToString();
                                newrow.Rating = Stars.Value;
                            }
                        }
                        // Under updateType 1, a rating conflict is settled by time. If the
                        // imported last-played time is later than the row's Updated time, the
                        // import wins. If it is earlier, the local rating is kept and returned. If
                        // the times are equal the user is asked: Yes takes the import, No keeps
                        // and returns the local rating, and Cancel keeps it without returning it
                        // and stops prompts until ResetStats. With no last-played time and no
                        // Updated time, both are MinValue and the user is asked.
                        if (updateType == 1 && !ignoreRatingDifferences && Stars != null && (((int?)Stars) ?? 0) != 0 && !newrow.IsRatingNull() && newrow.Rating != Stars)
                        {
                            DateTime importedDate = LastPlayed == null ? DateTime.MinValue : (DateTime)LastPlayed;
                            DateTime museDate = newrow.IsUpdatedNull() ? DateTime.MinValue : newrow.Updated;
                            TimeSpan ageDiff = importedDate.Subtract(museDate);
                            if (ageDiff.TotalMinutes > 0)
                            {
                                // imported is recently played
                                sChanges = sChanges + " rating=" + Stars.ToString() + " (from " + newrow.Rating.ToString() + ")";
                                newrow.Rating = Stars.Value;
                            }
                            else
                            {
                                ageDiff = museDate.Subtract(importedDate);
                                if (ageDiff.TotalMinutes > 0)
                                {
                                    // local is recently played, do nothing
                                    result = newrow.Rating;
                                }
                                else
                                {
                                    DialogResult ok = System.Windows.Forms.MessageBox.Show("Rating in muso = " + newrow.Rating.ToString() + " (" + museDate.ToString("dd-MM-yyyy HH:mm:ss") + "), imported = " + Stars.ToString() + " (" + importedDate.ToString("dd-MM-yyyy HH:mm:ss") +
                                        "). " + "Should it be updated to " + Stars.ToString() + "?", newrow.Artist + " / " + newrow.Album + " / " + SongTitle, MessageBoxButtons.YesNoCancel);
                                    if (ok == DialogResult.Cancel)
                                    {
                                        ignoreRatingDifferences = true;
                                    }
                                    else if (ok == DialogResult.Yes)
                                    {
                                        sChanges = sChanges + " rating=" + Stars.ToString() + " (from " + newrow.Rating.ToString() + ")";
                                        newrow.Rating = Stars.Value;
                                    }
                                    else
                                    {
                                        result = newrow.Rating;

                                    }
                                }
                            }
                        }
                        if (DateAdded != null && DateAdded != DateTime.MinValue)
                        {
                            // The date added is set when the row has none, or always with
                            // forceDateAdded.
                            if (forceDateAdded || newrow.IsDateAddedNull())
                            {
                                sChanges = sChanges + " added=" + DateAdded.ToString();
                                newrow.DateAdded = DateAdded.Value;
                            }
                        }
                        // Selected always follows an incoming value when one is given, under any
                        // update type above 0.
                        if (Selected != null)
                        {
                            if (newrow.IsSelectedNull() || newrow.Selected != Selected.Value)
                            {
                                sChanges = sChanges + " selected=" + Selected.ToString();
                                newrow.Selected = Selected.Value;
                            }
                        }
                        // When the import carries no rating, a positive stored rating is returned.
                        if (Stars == null || Stars == 0)
                        {
                            if (!newrow.IsRatingNull() && newrow.Rating > 0)
                            {
                                result = newrow.Rating;
                            }
                        }
                        // Play count only grows, except that updateType 2 takes any differing
                        // value; the new count is stored as Int16. Last played below likewise only
                        // moves later except under type 2.
                        if (PlayCount != null && PlayCount != 0)
                        {
                            if (newrow.IsPlayCountNull() || (newrow.PlayCount < PlayCount.Value || (newrow.PlayCount != PlayCount.Value && updateType == 2)))
                            {
                                sChanges = sChanges + " plays=" + PlayCount.ToString();
                                newrow.PlayCount = (Int16)PlayCount.Value;
                            }
                        }
                        if (LastPlayed != null && LastPlayed != DateTime.MinValue)
                        {
                            if (newrow.IsLastPlayedNull() || newrow.LastPlayed < LastPlayed.Value || (newrow.LastPlayed != LastPlayed.Value && updateType == 2))
                            {
                                sChanges = sChanges + " lastPlayed=" + LastPlayed.ToString();
                                newrow.LastPlayed = LastPlayed.Value;
                            }
                        }

                        int id = newrow.TrackID;
                        // Only rows now in the Modified state are stamped and counted. A row still
                        // Added from this session stays Added, so its updates are not counted in
                        // SongsUpdated.
                        if (newrow.RowState == DataRowState.Modified)
                        {
                            newrow.Updated = DateTime.Now;
                            SongsUpdated++;
                            addLog(log, ". Updated " + s + " :" + sChanges);
                            LogDebug.WriteLine(". . Updated {0} :{1}", s, sChanges);
                        }
                        else
                        {
                            LogDebug.WriteLine(". . Nothing changed");
                        }
                        AddUpdateAlbumRow(newrow, AlbumNotes);
                    }
                }
                catch (Exception ex)
                {
                    // Errors during the merge count in SongsNotUpdated and go to the normal log,
                    // not the error log.
                    LogDebug.WriteLine(". . " + ex.Message);
                    addLog(log, ". Error Updating Song: " + ex.Message);
                    SongsNotUpdated++;
                }

            }
            return result;
        }

        /// <summary>
        /// Only non-empty notes are stored, keyed by the row's current AlbumKey.
        /// </summary>
        static void AddUpdateAlbumRow(MusicDB.TrackRow r, string notes)
        {
            if (!string.IsNullOrEmpty(notes))
            {
                AlbumDataManager.SetAlbumNote(r.AlbumKey, notes);
            }
        }

        // CollateType: 0=single folder, 1=top folder is collation, 2=parent folder is collation (disk folders), 3=per album artist
        public static bool IsDiskFolder(string folderName)
        {
            // Case-insensitive test: true for names that start with disk, disc, cd or vol and end
            // in a digit, such as "Disc 2" or "CD1". "Volume" and "CD" alone are false, and an
            // empty name is false because the prefix test fails before the last character is read.
            string s = folderName.ToLower().Trim();
            // check it starts with disk or CD and ends with number
            return ((s.StartsWith("disk") || s.StartsWith("disc") || s.StartsWith("cd") || s.StartsWith("vol")) && Char.IsDigit(s[s.Length - 1]));
        }

        /// <summary>
        /// Only a row without a type gets one: 2 when folder collation is on and the folder
        /// directly holding the file is a disk folder, otherwise 0. NewAlbumKey then keys type 2 by
        /// the parent folder, so all discs of an album share one key.
        /// </summary>
        public static void DeduceCollateType(MusicDB.TrackRow r)
        {
            // Set collation type only when it has not been set previouslsy, i.e. you cannot overrride a previously set value
            if (r.IsCollateTypeNull())
            {
                if (MyMusic.collateByFolder)
                {
                    // Forward slashes are turned into backslashes first, so x/Album/CD1/01.mp3
                    // also yields CD1 as the file's folder and gets type 2.
                    string s = r.FullPath.Replace("/", "\\");
                    int i = s.LastIndexOf("\\"); // remove filename
                    string s2 = s.Substring(0, i);
                    i = s2.LastIndexOf("\\"); // remove last folder
                    if (IsDiskFolder(s2.Substring(i + 1)))
                    {
                        r.CollateType = 2;
                    }
                    else { r.CollateType = 0; }
                }
                else { r.CollateType = 0; }
            }
        }
        #endregion

        #region Data Access functions
        /// <summary>
        /// Copies the current album dictionary's values into a new array, so later collates do not
        /// change the caller's array; the order is the dictionary's enumeration order.
        /// </summary>
        public static Album[] Albums
        {
            get
            {
                Album[] albs = new Album[_albums.Count];
                _albums.Values.CopyTo(albs, 0);
                return albs;
            }
        }

        public static ReferenceDB.AlbumRow GetAlbumRow(string albumKey)
        {
            return cacheDatabase.Album.FindByAlbumKey(albumKey);
        }

        public static ReferenceDB.ArtistRow GetArtistRow(string artistKey)
        {
            return cacheDatabase.Artist.FindByArtistKey(artistKey);
        }

        // use this to get the first item in delimited text
        public static string FirstItem(string items)
        {
            // Splits on each character of DelimiterString, drops empty pieces and returns the
            // first piece trimmed, so ";A; B" gives "A". An empty delimiter string returns the
            // input unchanged, and null or empty input gives "".
            if (string.IsNullOrEmpty(DelimiterString)) { return items; }
            if (string.IsNullOrEmpty(items)) { return ""; }
            char[] delimitersC = new char[DelimiterString.Length];
            DelimiterString.CopyTo(0, delimitersC, 0, DelimiterString.Length);
            string[] array = items.Split(delimitersC, StringSplitOptions.RemoveEmptyEntries);
            if (array.Length == 0) { return ""; }
            return array[0].Trim();
        }

        // use this to access a list of items
        public static string[] AllItems(string items, bool includeComma = false)
        {
            return Split(items, includeComma);
        }

        public static string[] Split(string items, bool includeComma = false)
        {
            // Blank input gives an empty array. includeComma adds "," to the delimiters, which the
            // genre tests use, so "Jazz,Blues" is two genres there but one item elsewhere.
            if (items.Trim() == "") { return new string[] { }; }
            if (includeComma)
            {
                var x = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(Delimiters, new string[] { "," }));
                return GenericFunctions.Split(items, x);
            }
            else
            {
                return GenericFunctions.Split(items, Delimiters);
            }
        }

        public static bool ItemInItems(string item, string items)
        {
            if (string.IsNullOrEmpty(item)) { return false; }
            string[] its = AllItems(items);
            bool result = false;
            foreach (string i in its)
            {
                // An item matches a piece when the trimmed, upper-cased item equals the
                // upper-cased piece, or when both have the same ArtistKey. A match against a list
                // of fewer than two pieces is written to the debug log.
                if (item.ToUpper().Trim() == i.ToUpper() || ArtistKey(item) == ArtistKey(i))
                {
                    result = true;
                }
            }
            if (its.Length < 2)
            {
                if (result)
                {
                    LogDebug.WriteLine("Investigate " + item + " in " + items);
                }
            }
            return (result);
        }

        // renames all references to albumkey from oldKey to newKey (used for changing album names/collation)
        // assumes the album has already been rekeyed in th emusicDatabase.
        // visually, this will appear to muso as if nothing has changed (the covers will still be found) except bookmarks remain valid
        public static void ChangedAlbumKey(string oldKey, string newKey)
        {
            // Files and reference rows are copied, never moved or deleted, so the old key's cover,
            // thumbnail and Album row remain. A file or row that already exists under the new key
            // is never overwritten.
            LogDebug.WriteLine("Rekey album [{0}]->[{1}]", oldKey, newKey);

            // copy (not rename) current thumbcache picture to new name (so that covers found still show)
            string pThumbOld;
            string pThumbNew;
            // Thumbnail names include the size except at 120: KEY.png at 120 and KEYx200.png at
            // 200.
            if (HTMLGenerator.thumbSize == 120)
            {
                pThumbOld = string.Format(@"{0}{1}.png", AlbumDataManager.thumbnailFolder, AlbumDataManager.tofilename(oldKey));
                pThumbNew = string.Format(@"{0}{1}.png", AlbumDataManager.thumbnailFolder, AlbumDataManager.tofilename(newKey));
            }
            else
            {
                pThumbOld = string.Format(@"{0}{1}x{2}.png", AlbumDataManager.thumbnailFolder, AlbumDataManager.tofilename(oldKey), HTMLGenerator.thumbSize);
                pThumbNew = string.Format(@"{0}{1}x{2}.png", AlbumDataManager.thumbnailFolder, AlbumDataManager.tofilename(newKey), HTMLGenerator.thumbSize);
            }
            string pLocalOld = string.Format(@"{0}{1}.jpg", AlbumDataManager.coverFolder, AlbumDataManager.tofilename(oldKey));
            string pLocalNew = string.Format(@"{0}{1}.jpg", AlbumDataManager.coverFolder, AlbumDataManager.tofilename(newKey));

            try
            {
            if (File.Exists(pLocalOld))
            {
                    if (!File.Exists(pLocalNew))
                    {
                        File.Copy(pLocalOld, pLocalNew);
                        LogDebug.WriteLine(". copied cover {0} to {1}", pThumbOld, pThumbNew);
                    }
                }

            if (File.Exists(pThumbOld))
            {
                    if (!File.Exists(pThumbNew))
                    {
                        File.Copy(pThumbOld, pThumbNew);
                        LogDebug.WriteLine(". copied thumbnail {0} to {1}", pThumbOld, pThumbNew);
                    }
            }
            }
            catch (Exception ex) 
            {
                LogDebug.WriteLine(". error copying thumbnail/cover: {0}", ex.Message);
            }

            // Copy the reference album if it existed
            var oldAlbum = FindAlbum(oldKey);
            var newAlbum = FindAlbum(newKey);
            // The reference row is copied only when the new key has none, and its local image
            // paths point at the new file names built above, not at the old ones.
            if (oldAlbum != null && newAlbum == null)
            {
                newAlbum = cacheDatabase.Album.NewAlbumRow();
                if (!oldAlbum.IsAlbumASINNull()) { newAlbum.AlbumASIN = oldAlbum.AlbumASIN; }
                if (!oldAlbum.IsAlbumInfoNull()) { newAlbum.AlbumInfo = oldAlbum.AlbumInfo; }
                newAlbum.AlbumKey = newKey;
                if (!oldAlbum.IsAlbumSummaryNull()) { newAlbum.AlbumSummary = oldAlbum.AlbumSummary; }
                if (!oldAlbum.IsAmazonLastCheckedNull()) { newAlbum.AmazonLastChecked = oldAlbum.AmazonLastChecked; }
                if (!oldAlbum.IsCoverSearchedNull()) { newAlbum.CoverSearched = oldAlbum.CoverSearched; }
                if (!oldAlbum.IslargeImageUrlNull()) { newAlbum.largeImageUrl = oldAlbum.largeImageUrl; }
                if (!oldAlbum.IsLastFMLastCheckedNull()) { newAlbum.LastFMLastChecked = oldAlbum.LastFMLastChecked; }
                if (!oldAlbum.IsLinksNull()) { newAlbum.Links = oldAlbum.Links; }
                if (!oldAlbum.IsLocalImagePathNull()) { newAlbum.LocalImagePath = pLocalNew; }
                if (!oldAlbum.IsLocalThumbnailPathNull()) { newAlbum.LocalThumbnailPath = pThumbNew; }
                if (!oldAlbum.IsReviewsNull()) { newAlbum.Reviews = oldAlbum.Reviews; }
                if (!oldAlbum.IssmallImageUrlNull()) { newAlbum.smallImageUrl = oldAlbum.smallImageUrl; }
                if (!oldAlbum.IsTrackListingNull()) { newAlbum.TrackListing = oldAlbum.TrackListing; }
                cacheDatabase.Album.AddAlbumRow(newAlbum);
                LogDebug.WriteLine(". copied ReferenceDatabase.Album entry");
            }
            // rename bookmark pointer
            var filter = string.Format("p2Id = '{0}'", oldKey.Replace("'", "''"));
            // The filter doubles single quotes so DataTable.Select parses keys that contain them;
            // a key O'X becomes 'O''X' in the filter.
            if (bookmarkDatabase != null)
            {
                foreach (BookmarkDB.BookmarkRow b in bookmarkDatabase.Bookmark.Select(filter))
                {
                    b.p2Id = newKey;
                    LogDebug.WriteLine(". rekeyed bookmark {0}", b.Description);
                    // The bookmark file is written once for each rekeyed bookmark.
                    SaveBookmarks();
                }
            }
        }

        // for website exclusions
        public static void ExcludeAlbum(Album p)
        {
            // Drops the album from both collections, deletes its reference row and deselects its
            // tracks. The track rows stay in the database, and the next CollateAlbums skips them
            // because they are not Selected; RemoveAlbum below deletes the rows instead.
            _allAlbums.Remove(p);
            _albums.Remove(p.Id);
            ReferenceDB.AlbumRow r = FindAlbum(p.Id);
            if (r != null)
            {
                r.Delete();
            }
            foreach (Track t in p.Tracks())
            {
                t.TrackRow.Selected = false;
            }
        }

        public static void RemoveAlbum(Album p)
        {
            _allAlbums.Remove(p);
            _albums.Remove(p.Id);
            ReferenceDB.AlbumRow r = FindAlbum(p.Id);
            if (r != null)
            {
                r.Delete();
            }
            // Track rows are marked deleted. CollateAlbums already skips them, and they leave the
            // file at the next save that writes it.
            foreach (Track t in p.Tracks())
            {
                t.TrackRow.Delete();
            }
        }

        public static bool IsClassicalGenre(string genre)
        {
            // Returns false when the category is off or the genre is blank. Otherwise the genre is
            // split on the delimiters and commas, and it is classical if any piece, upper-cased,
            // is in the classical table; for example "Rock;Baroque" is classical when Baroque is a
            // classical genre.
            if (!ClassicalSpecialized || string.IsNullOrEmpty(genre.Trim())) { return false; }
            string[] items = AllItems(genre, true);
            bool result = false;
            foreach (string g in items)
            {
                if (!result && checkClassicalGenre(g))
                {
                    result = true;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Same test against the jazz table when JazzCategory is on.
        /// </summary>
        public static bool IsJazzGenre(string genre)
        {
            if (!JazzCategory || string.IsNullOrEmpty(genre.Trim())) { return false; }
            string[] items = AllItems(genre, true);
            bool result = false;
            foreach (string g in items)
            {
                if (!result && checkJazzGenre(g))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Same test against the audiobook table when AudiobookCategory is on.
        /// </summary>
        public static bool IsAudiobookGenre(string genre)
        {
            if (!AudiobookCategory || string.IsNullOrEmpty(genre.Trim())) { return false; }
            string[] items = AllItems(genre, true);
            bool result = false;
            foreach (string g in items)
            {
                if (!result && checkAudiobookGenre(g))
                {
                    result = true;
                }
            }
            return result;
        }

        public static bool IsRockPopGenre(string genre)
        {
            // Rock/pop is the default: true for a blank genre or when no category is switched on;
            // otherwise true unless some piece of the genre is classical, jazz or audiobook in an
            // enabled category.
            if (string.IsNullOrEmpty(genre.Trim()) || (!ClassicalSpecialized && !JazzCategory && !AudiobookCategory)) { return true; }
            if (ClassicalSpecialized && IsClassicalGenre(genre)) { return false; }
            if (JazzCategory && IsJazzGenre(genre)) { return false; }
            if (AudiobookCategory && IsAudiobookGenre(genre)) { return false; }
            return true;
        }
        #endregion

        #region Load Classical Data for Genre / Dates

        /// <summary>
        /// Seeds the reference cache on first use. The composer list, the periods and each of the
        /// three genre lists are added only when their table is empty, so a table that already has
        /// rows keeps its contents. The cache is then saved if anything changed. Any exception is
        /// logged and rethrown, which ends initDb.
        /// </summary>
        private static void LoadClassicalData()
        {
            // Validate the database is populated with composer and period data
            try
            {
                if (ReferenceDatabase.Composer.Rows.Count == 0)
                {
                    // Each call gives a display name, a sort name, birth and death years (null
                    // where none is given) and a country code; addComposer also marks the row as
                    // core.
                    addComposer("Adolphe ADAM", "ADAM A", 1803, 1856, "FRA");
                    addComposer("John ADAMS", "ADAMS J", 1947, null, "USA");
                    addComposer("John Luther ADAMS", "ADAMS JL", 1953, null, "USA");
                    addComposer("Richard ADDINSELL", "ADDINSELL R", 1904, null, "ENG");
                    addComposer("Kalevi AHO", "AHO K", 1949, null, "FIN");
                    addComposer("Isaac ALBÉNIZ", "ALBENIZ I", 1860, 1909, "ESP");
                    addComposer("Tomaso ALBINONI", "ALBINONI T", 1671, 1751, "ITA");
                    addComposer("Hugo ALFVÉN", "ALFVÉN H", 1872, 1960, "SWE");
                    addComposer("William ALWYN", "ALWYN W", 1905, 1985, "ENG");
                    addComposer("Yasushi AKUTAGAWA", "AKUTAGAWA Y", 1925, 1989, "JAP");
                    addComposer("Anton ARENSKY", "ARENSKY A", 1861, 1906, "SWE");
                    addComposer("Thomas Augustine ARNE", "ARNE TA", 1710, 1778, "ENG");
                    addComposer("Gregorio ALLEGRI", "ALLEGRI G", 1582, 1652, "ITA");
                    addComposer("Malcolm ARNOLD", "ARNOLD M", 1921, 2006, "ENG");
                    addComposer("Daniel François AUBER", "AUBER DF", 1782, 1871, "FRA");
                    addComposer("Louis AUBERT", "AUBERT L", 1877, 1968, "");
                    addComposer("Georges AURIC", "AURIC G", 1899, 1983, "FRA");
                    deleteComposer("Johann Sebastien BACH");
                    addComposer("Johann Sebastian BACH", "BACH JS", 1685, 1750, "GER");
                    addComposer("Johann Christian BACH", "BACH JC", 1735, 1782, "GER");
                    addComposer("Carl Philipp Emanuel BACH", "BACH CPE", 1714, 1788, "GER");
                    addComposer("Grazyna BACEWICZ", "BACEWICZ G", 1909, 1969, "POL");
                    addComposer("Mily BALAKIREV", "BALAKIREV M", 1837, 1910, "RUS");
                    addComposer("Sir Granville BANTOCK", "BANTOCK G", 1868, 1946, "ENG");
                    addComposer("Samuel BARBER", "BARBER S", 1910, 1981, "USA");
                    addComposer("Béla BARTÓK", "BARTOK B", 1881, 1945, "HUN");
                    addComposer("Arnold BAX", "BAX A", 1883, 1953, "ENG");
                    addComposer("Ludwig van BEETHOVEN", "BEETHOVEN Lv", 1770, 1827, "GER");
                    addComposer("Vincenzo BELLINI", "BELLINI V", 1801, 1835, "ITA");
                    addComposer("George BENJAMIN", "BENJAMIN G", 1960, null, "ENG");
                    addComposer("Alban BERG", "BERG A", 1885, 1935, "AUT");
                    addComposer("Luciano BERIO", "BERIO L", 1925, 2003, "ITA");
                    addComposer("Hector BERLIOZ", "BERLIOZ H", 1803, 1869, "FRA");
                    addComposer("Leonard BERNSTEIN", "BERNSTEIN L", 1918, 1990, "USA");
                    addComposer("Heinrich BIBER", "BIBER H", 1644, 1704, "AUT");
                    addComposer("Harrison BIRTWISTLE", "BIRTWISTLE H", 1934, null, "ENG");
                    addComposer("Georges BIZET", "BIZET G", 1838, 1875, "FRA");
                    addComposer("Sir Arthur BLISS", "BLISS A", 1891, 1975, "ENG");
                    addComposer("Ernest BLOCH", "BLOCH E", 1883, 1959, "USA");
                    addComposer("Luigi BOCCHERINI", "BOCCHERINI L", 1743, 1805, "ITA");
                    addComposer("William BOLCOM", "BOLCOM W", 1938, null, "USA");
                    addComposer("Alexander BORODIN", "BORODIN A", 1833, 1887, "RUS");
                    addComposer("Lili BOULANGER", "BOULANGER L", 1893, 1918, "FRA");
                    addComposer("Pierre BOULEZ", "BOULEZ P", 1925, null, "FRA");
                    addComposer("William BOYCE", "BOYCE W", 1711, 1779, "ENG");
                    addComposer("Johannes BRAHMS", "BRAHMS J", 1833, 1897, "GER");
                    addComposer("Havergal BRIAN", "BRIAN H", 1876, 1972, "ENG");
                    addComposer("Benjamin BRITTEN", "BRITTEN B", 1913, 1976, "ENG");
                    addComposer("Max BRUCH", "BRUCH M", 1838, 1920, "GER");
                    addComposer("Anton BRUCKNER", "BRUCKNER A", 1824, 1896, "AUT");
                    addComposer("Gavin BRYARS", "BRYARS G", 1943, null, "ENG");
                    addComposer("Ole BULL", "BULL O", 1810, 1880, "NOR");
                    addComposer("John BULL", "BULL J", 1563, 1628, "");
                    addComposer("Ferruccio BUSONI", "BUSONI F", 1866, 1924, "ITA");
                    addComposer("George BUTTERWORTH", "BUTTERWORTH G", 1885, 1916, "");
                    addComposer("Dietrich BUXTEHUDE", "BUXTEHUDE D", 1637, 1707, "DEN");
                    addComposer("William BYRD", "BYRD W", 1537, 1623, "ENG");
                    addComposer("John CAGE", "CAGE J", 1912, 1992, "USA");
                    addComposer("Joseph CANTELOUBE", "CANTELOUBE J", 1879, 1957, "FRA");
                    addComposer("Elliott CARTER", "CARTER E", 1908, null, "USA");
                    addComposer("Emmanuel CHABRIER", "CHABRIER E", 1841, 1894, "ESP");
                    addComposer("Maria Luigi CHERUBINI", "CHERUBINI ML", 1760, 1842, "ITA");
                    addComposer("Frédéric CHOPIN", "CHOPIN F", 1810, 1849, "POL");
                    addComposer("Frederic CLIFFE", "CLIFFE F", 1857, 1931, "ENG");
                    addComposer("Eric COATES", "COATES E", 1886, 1957, "ENG");
                    addComposer("Aaron COPLAND", "COPLAND A", 1900, 1990, "USA");
                    addComposer("Arcangelo CORELLI", "CORELLI A", 1653, 1713, "ITA");
                    addComposer("François COUPERIN", "COUPERIN F", 1668, 1733, "FRA");
                    addComposer("Bernhard Henrik CRUSELL", "CRUSELL BH", 1775, 1838, "FIN");
                    addComposer("César CUI", "CUI C", 1835, 1918, "RUS");
                    addComposer("Claude DEBUSSY", "DEBUSSY C", 1862, 1918, "FRA");
                    addComposer("Léo DELIBES", "DELIBES L", 1836, 1891, "FRA");
                    addComposer("Frederick DELIUS", "DELIUS F", 1862, 1934, "ENG");
                    addComposer("David DIAMOND", "DIAMOND D", 1915, 2005, "USA");
                    addComposer("Carl Ditters von DITTERSDORF", "DITTERSDORF CDv", 1739, 1799, "AUT");
                    addComposer("Ernő DOHNÁNYI", "DOHNANYI E", 1877, 1960, "HUN");
                    addComposer("Gaetano DONIZETTI", "DONIZETTI G", 1797, 1849, "ITA");
                    addComposer("John DOWNLAND", "DOWLAND J", 1563, 1626, "ENG");
                    addComposer("Guillaume DUFAY", "DUFAY G", 1400, 1474, "FRA");
                    addComposer("Paul DUKAS", "DUKAS P", 1865, 1935, "FRA");
                    addComposer("John DUNSTABLE", "DUNSTABLE J", 1390, 1453, "ENG");
                    addComposer("Henri DUPARC", "DUPARC H", 1848, 1933, "FRA");
                    addComposer("Maurice DURUFLÉ", "DURUFLE M", 1902, 1986, "FRA");
                    addComposer("Henri DUTILLEUX", "DUTILLEUX", 1916, null, "FRA");
                    addComposer("Antonin DVOŘÁK", "DVORAK A", 1841, 1904, "CZ");
                    addComposer("George DYSON", "DYSON G", 1883, 1964, "ENG");
                    addComposer("Hans EISLER", "EISLER H", 1898, 1962, "GER");
                    addComposer("Sir Edward ELGAR", "ELGAR E", 1857, 1934, "ENG");
                    addComposer("George ENESCU", "ENESCU G", 1881, 1955, "ROM");
                    addComposer("Gabriel FAURÉ", "FAURE G", 1845, 1924, "FRA");
                    addComposer("Manuel de FALLA", "FALLA, M de", 1876, 1946, "ESP");
                    addComposer("Paul FETLER", "FETLER P", null, null, "");
                    addComposer("Zdeněk FIBICH", "FIBICH Z", 1850, 1900, "CZ");
                    addComposer("John FIELD", "FIELD J", 1782, 1837, "IRE");
                    addComposer("Josef Bohuslav FOERSTER", "FOERSTER JB", 1859, 1951, "CZ");
                    addComposer("John FOULDS", "FOULDS J", 1880, 1939, "ENG");
                    addComposer("Jean FRANÇAIX", "FRANCAIX J", 1912, 1997, "FRA");
                    addComposer("César FRANCK", "FRANCK C", 1822, 1890, "BEL");
                    addComposer("Julius FUČIK", "FUCIK J", 1872, 1916, "CZ");
                    addComposer("Giovanni GABRIELI", "GABRIELI G", 1553, 1612, "ITA");
                    addComposer("George GERSHWIN", "GERSHWIN G", 1898, 1937, "USA");
                    addComposer("Orlando GIBBONS", "GIBBONS O", 1583, 1625, "ENG");
                    addComposer("Umberto GIORDANO", "GIORDANO U", 1867, 1948, "ITA");
                    addComposer("Alberto GINASTERA", "GINASTERA A", 1916, 1983, "ARG");
                    addComposer("Philip GLASS", "GLASS", 1937, null, "USA");
                    addComposer("Alexander GLAZUNOV", "GLAZUNOV A", 1865, 1936, "RUS");
                    addComposer("Reinhold GLIÈRE", "GLIERE R", 1875, 1956, "RUS");
                    addComposer("Michael GLINKA", "GLINKA M", 1804, 1867, "RUS");
                    addComposer("Christoph Willibald GLUCK", "GLUCK CW", 1714, 1787, "GER");
                    addComposer("Ron GOODWIN", "GOODWIN R", 1925, 2003, "ENG");
                    addComposer("Eugene GOOSSENS", "GOOSSENS E", 1893, 1962, "ENG");
                    addComposer("Henryk GÓRECKI", "GORECKI H", 1933, null, "POL");
                    addComposer("Charles François GOUNOD", "GOUNOD CF", 1818, 1893, "FRA");
                    addComposer("Percy GRAINGER", "GRAINGER P", 1882, 1961, "AUS");
                    addComposer("Enrique GRANADOS", "GRANADOS E", 1867, 1916, "ESP");
                    addComposer("Edvard GRIEG", "GRIEG E", 1843, 1907, "NOR");
                    addComposer("Ferde GROFÉ", "GROFE F", 1892, 1972, "USA");
                    addComposer("Sofia GUBAIDULINA", "GUBAIDULINA S", 1931, null, "RUS");
                    addComposer("Johan HALVORSEN", "HALVORSEN J", 1864, 1935, "NOR");
                    addComposer("George Frederic HANDEL", "HANDEL GF", 1685, 1759, "GER");
                    addComposer("Howard HANSON", "HANSON H", 1896, 1981, "USA");
                    addComposer("Franz Joseph HAYDN", "HAYDN FJ", 1732, 1809, "AUT");
                    addComposer("Hans Werner HENZE", "HENZE HW", 1926, null, "GER");
                    addComposer("Ferdinand HÉROLD", "HEROLD F", 1791, 1833, "FRA");
                    addComposer("HILDEGARD of Bingen", "HILDEGARD", 1098, 1179, "GER");
                    addComposer("Paul HINDEMITH", "HINDEMITH", 1895, 1963, "GER");
                    addComposer("Gustav HOLST", "HOLST G", 1874, 1934, "ENG");
                    addComposer("Arthur HONEGGER", "HONEGGER A", 1892, 1955, "SWI");
                    addComposer("Alan HOVHANESS", "HOVHANESS A", 1911, 2000, "USA");
                    addComposer("Herbert HOWELLS", "HOWELLS H", 1892, 1983, "ENG");
                    addComposer("Johann Nepomuck HUMMEL", "HUMMEL JN", 1778, 1837, "AUT");
                    addComposer("Engelbert HUMPERDINCK", "HUMPERDINCK E", 1854, 1921, "GER");
                    addComposer("Jacques IBERT", "IBERT J", 1890, 1962, "FRA");
                    addComposer("Akira IFUKUBE", "IFUKUBE A", 1914, 2006, "JAP");
                    addComposer("Vincent d'INDY", "INDY V", 1851, 1931, "FRA");
                    addComposer("Mikhail IPPOLITOV-IVANOV", "IPPOLITOV", 1859, 1935, "RUS");
                    addComposer("John IRELAND", "IRELAND J", 1879, 1962, "ENG");
                    addComposer("Charles IVES", "IVES C", 1874, 1954, "USA");
                    addComposer("Leoš JANÁČEK", "JANACEK L", 1854, 1928, "CZ");
                    addComposer("Armas JÄRNEFELT", "JARNEFELT A", 1869, 1958, "SWE");
                    addComposer("Maurice JARRE", "JARRE M", 1924, 2009, "FRA");
                    addComposer("Joseph JONGEN", "JONGEN J", 1873, 1953, "BEL");
                    addComposer("Dmitri KABALEVSKY", "KABALEVSKY D", 1904, 1987, "RUS");
                    addComposer("Mieczysław KARLOWICZ", "KARLOWICZ M", 1876, 1909, "POL");
                    addComposer("Aram KHACHATURIAN", "KHACHATURIAN A", 1903, 1978, "RUS");
                    addComposer("Oliver KNUSSEN", "KNUSSEN O", 1952, null, "ENG");
                    addComposer("Wojciech KILAR", "KILAR W", 1932, null, "POL");
                    addComposer("Zoltán KODÁLY", "KODALY Z", 1882, 1967, "HUN");
                    addComposer("Erich Wolfgang KORNGOLD", "KORNGOLD EW", 1897, 1957, "AUT");
                    addComposer("Kiyoshige KOYAMA", "KOYAMA K", 1914, null, "JAP");
                    addComposer("Fritz KREISLER", "KREISLER F", 1875, 1962, "AUT");
                    addComposer("Édouard LALO", "LALO E", 1823, 1892, "FRA");
                    addComposer("Rued LANGGAARD", "LANGGAARD R", 1893, 1952, "DEN");
                    addComposer("Lars Erik LARSSON", "LARSSON LE", 1908, 1986, "SWE");
                    addComposer("Ernesto LECUONA", "LECUONA E", 1896, 1963, "CUB");
                    addComposer("Franz LEHÁR", "LEHAR F", 1870, 1948, "HUN");
                    addComposer("Jón LEIFS", "LEIFS J", 1899, 1968, "ICE");
                    addComposer("Jacques LEMMENS", "LEMMENS J", 1823, 1881, "BEL");
                    addComposer("Ruggero LEONCAVALLO", "LEONCAVALLO R", 1857, 1919, "ITA");
                    addComposer("Anatoly LYADOV", "LYADOV A", 1855, 1914, "RUS");
                    addComposer("György LIGETI", "LIGETI G", 1923, 2006, "ROM");
                    addComposer("Franz LISZT", "LISZT F", 1811, 1886, "HUN");
                    addComposer("Henri LITOLFF", "LITOLFF H", 1818, 1891, "");
                    addComposer("Alexandre LUIGINI", "LUIGINI A", 1850, 1906, "FRA");
                    addComposer("Jean-Baptiste LULLY", "LULLY JB", 1632, 1687, "FRA");
                    addComposer("Hans Christian LUMBYE", "LUMBYE HC", 1810, 1874, "DAN");
                    addComposer("Witold LUTOSTAWSKI", "LUTOSTAWSKI W", 1913, 1994, "POL");
                    addComposer("Hamish MacCUNN", "MacCUNN H", 1868, 1916, "SCO");
                    addComposer("James MacMILLAN", "MacMILLAN J", 1959, null, "SCO");
                    addComposer("Guillaume de MARCHAUT", "MARCHAUT Gd", 1300, 1377, "FRA");
                    addComposer("Gustav MAHLER", "MAHLER G", 1860, 1911, "AUT");
                    addComposer("Frank MARTIN", "MARTIN F", 1890, 1974, "");
                    addComposer("Bohuslav MARTINŮ", "MARTINU B", 1890, 1959, "CZ");
                    addComposer("Pietro MASCAGNI", "MASCAGNI P", 1863, 1945, "ITA");
                    addComposer("Jules MASSANET", "MASSANET J", 1842, 1912, "FRA");
                    addComposer("Peter MAXWELL DAVIES", "MAXWELL", 1934, null, "ENG");
                    addComposer("Nikolai MEDTNER", "MEDTNER N", 1880, 1951, "RUS");
                    addComposer("Felix MENDELSSOHN", "MENDELSSOHN F", 1809, 1847, "GER");
                    addComposer("Gian Carlo MENOTTI", "MENOTTI GC", 1911, 2007, "ITA");
                    addComposer("Erkki MELARTIN", "MELARTIN E", 1875, 1937, "FIN");
                    addComposer("Oliver MESSIAEN", "MESSIAEN O", 1908, 1992, "FRA");
                    addComposer("Giacomo MEYERBEER", "MEYERBEER G", 1791, 1864, "GER");
                    addComposer("Darius MILHAUD", "MILHAUD D", 1892, 1974, "FRA");
                    addComposer("Ludwig MINKUS", "MINKUS L", 1826, 1917, "AUT");
                    addComposer("Emil MLYNARSKI", "MLYNARSKI E", 1870, 1935, "POL");
                    addComposer("Ernest John MOERAN", "MOERAN EJ", 1894, 1950, "ENG");
                    addComposer("Claudio MONTEVERDI", "MONTEVERDI C", 1567, 1643, "ITA");
                    addComposer("Wolfgang Amadeus MOZART", "MOZART WA", 1756, 1791, "AUT");
                    addComposer("Leopold MOZART", "MOZART L", 1719, 1787, "AUT");
                    addComposer("Modest MUSSORGSKY", "MUSSORGSKY M", 1839, 1881, "RUS");
                    addComposer("Nikolai MYASKOVSKY", "MIASKOVSKY N", 1881, 1950, "RUS");
                    addComposer("Conlon NANCARROW", "NANCARROW C", 1912, 1997, "MEX");
                    addComposer("Otto NICOLAI", "NICOLAI O", 1810, 1849, "GER");
                    addComposer("Carl NIELSEN", "NIELSEN C", 1865, 1931, "DEN");
                    addComposer("Jan NOVÁK", "NOVAK J", 1921, 1984, "CZ");
                    addComposer("Vítězslav NOVÁK", "NOVAK V", 1870, 1949, "CZ");
                    addComposer("Jacques OFFENBACH", "OFFENBACH J", 1819, 1880, "FRA");
                    addComposer("Hiroshi OHGURI", "OHGURI H", 1918, 1982, "JAP");
                    addComposer("Carl ORFF", "ORFF C", 1895, 1982, "GER");
                    addComposer("Otakar OSTRČIL", "OSTRCIL O", 1879, 1935, "CZ");
                    addComposer("Johann PACHELBEL", "PACHELBEL J", 1653, 1706, "GER");
                    addComposer("Niccolò PAGANINI", "PAGANINI N", 1782, 1840, "ITA");
                    addComposer("Paul PARAY", "PARAY P", 1886, 1979, "FRA");
                    addComposer("Sir Hubert PARRY", "PARRY H", 1848, 1918, "ENG");
                    addComposer("Arvo PÄRT", "PART A", 1935, null, "EST");
                    addComposer("Krzysztof PENDERECKI", "PENDERECKI K", 1933, null, "POL");
                    addComposer("Giovanni Battista PERGOLESI", "PERGOLESI G", 1710, 1736, "ITA");
                    addComposer("Walter PISTON", "PISTON W", 1894, 1976, "USA");
                    addComposer("Amilcare PONCHIELLI", "PONCHIELLI A", 1834, 1886, "ITA");
                    addComposer("Manuel PONCE", "PONCE M", 1882, 1948, "MEX");
                    addComposer("David POPPER", "POPPER D", 1843, 1913, "CZ");
                    addComposer("Francis POULENC", "POULENC F", 1899, 1963, "FRA");
                    addComposer("Sergei PROKOFIEV", "PROKOFIEV S", 1891, 1953, "RUS");
                    addComposer("Giacomo PUCCINI", "PUCCINI G", 1858, 1924, "ITA");
                    addComposer("Henry PURCELL", "PURCELL H", 1659, 1695, "ENG");
                    addComposer("Roger QUILTER", "QUILTER R", 1877, 1953, "ENG");
                    addComposer("Sergei RACHMANINOV", "RACHMANINOV S", 1873, 1943, "RUS");
                    addComposer("Jean Phillipe RAMEAU", "RAMEAU JP", 1683, 1764, "FRA");
                    addComposer("Einojuhani RAUTAVAARA", "RAUTUVAARA E", 1928, null, "FIN");
                    addComposer("Maurice RAVEL", "RAVEL M", 1875, 1937, "FRA");
                    addComposer("Max REGER", "REGER M", 1873, 1916, "GER");
                    addComposer("Steve REICH", "REICH S", 1936, null, "USA");
                    addComposer("Josef REJCHA", "REJCHA J", 1752, 1795, "CZ");
                    addComposer("Ottorino RESPIGHI", "RESPIGHI O", 1879, 1936, "ITA");
                    addComposer("Silvestre REVUELTAS", "REVUELTAS S", 1899, 1940, "MEX");
                    addComposer("Emil von REZNICEK", "REZNICEK Ev", 1860, 1945, "AUT");
                    addComposer("František Xaver RICHTER", "RICHTER FX", 1709, 1789, "CZ");
                    addComposer("Nikolai RIMSKY-KORSAKOV", "RIMSKY-KORSAKOV N", 1844, 1908, "RUS");
                    addComposer("Joaquín RODRIGO", "RODRIGO J", 1902, 1999, "ESP");
                    addComposer("Gioacchino ROSSINI", "ROSSINI G", 1792, 1868, "ITA");
                    addComposer("Miklós RÓZSA", "ROZSA M", 1907, 1995, "HUN");
                    addComposer("Albert ROUSSEL", "ROUSSEL A", 1869, 1937, "FRA");
                    addComposer("Edmund RUBBRA", "RUBBRA E", 1901, 1986, "ENG");
                    addComposer("Anton RUBINSTEIN", "RUBINSTEIN A", 1829, 1894, "RUS");
                    addComposer("Jakub Jan RYBA", "RYBA JJ", 1765, 1815, "CZ");
                    addComposer("Camille SAINT-SAËNS", "SAINT SAENS C", 1835, 1921, "FRA");
                    addComposer("Antonio SALIERI", "SALIERI A", 1750, 1825, "ITA");
                    addComposer("Pablo SARASATE", "SARASATE P", 1844, 1908, "ESP");
                    addComposer("Erik SATIE", "SATIE E", 1866, 1925, "FRA");
                    addComposer("Robert SAXTON", "SAXTON R", 1953, null, "ENG");
                    addComposer("Alessandro SCARLATTI", "SCARLATTI A", 1660, 1725, "ITA");
                    addComposer("Domenico SCARLATTI", "SCARLATTI D", 1685, 1757, "ITA");
                    addComposer("Giacinto SCELSI", "SCELSI G", 1905, 1988, "ITA");
                    addComposer("Franz SCHMIDT", "SCHMIDT F", 1874, 1939, "AUT");
                    addComposer("Alfred SCHNITTKE", "SCHNITTKE A", 1934, 1998, "RUS");
                    addComposer("Arnold SCHOENBERG", "SCOENBERG A", 1874, 1951, "AUT");
                    addComposer("Franz SCHUBERT", "SCHUBERT F", 1797, 1828, "AUT");
                    addComposer("Robert SCHUMANN", "SCHUMANN R", 1810, 1856, "GER");
                    addComposer("Stephen SCOTT", "SCOTT S", 1944, null, "USA");
                    addComposer("Alexander SCRIABIN", "SCRIABIN A", 1872, 1915, "RUS");
                    addComposer("Peter SCULTHORPE", "SCULTHORPE P", 1929, null, "AUS");
                    addComposer("Dmitri SHOSTAKOVICH", "SHOSTAKOVICH D", 1906, 1975, "RUS");
                    addComposer("Jean SIBELIUS", "SIBELIUS J", 1865, 1957, "FIN");
                    addComposer("Robert SIMPSON", "SIMPSON R", 1921, 1997, "ENG");
                    addComposer("František ŠKROUP", "SKROUP F", 1801, 1862, "CZ");
                    addComposer("Bedřich SMETANA", "SMETANA B", 1824, 1884, "CZ");
                    addComposer("Louis SPOHR", "SPOHR L", 1784, 1859, "GER");
                    addComposer("Karl STAMITZ", "STAMITZ K", 1745, 1801, "CZ");
                    addComposer("Wilhelm STENHAMMAR", "STENHAMMAR W", 1871, 1927, "SWE");
                    addComposer("Karlheinz STOCKHAUSEN", "STOCKHAUSEN K", 1928, 2007, "GER");
                    addComposer("Johann STRAUSS (jr)", "STRAUSS J(jr)", 1825, 1899, "AUT");
                    addComposer("Johann STRAUSS (sr)", "STRAUSS J(sr)", 1804, 1849, "AUT");
                    addComposer("Josef STRAUSS", "STRAUSS J", 1827, 1870, "AUT");
                    addComposer("Richard STRAUSS", "STRAUSS R", 1864, 1949, "GER");
                    addComposer("Igor STRAVINSKY", "STRAVINSKY I", 1882, 1971, "RUS");
                    addComposer("Josef SUK", "SUK J", 1874, 1935, "CZ");
                    addComposer("Stjepan ŠULEK", "SULEK S", 1914, 1986, "CRO");
                    addComposer("Lepo SUMERA", "SUMERA S", 1950, 2000, "EST");
                    addComposer("Franz von SUPPÉ", "SUPPE Fv", 1819, 1895, "AUT");
                    addComposer("Karol SZYMANOWSKI", "SZYMANOWSKI K", 1883, 1937, "POL");
                    addComposer("Tōru TAKEMITSU", "TAKEMITSU T", 1930, 1996, "JAP");
                    addComposer("Guiseppe TARTINI", "TARTINI G", 1692, 1770, "ITA");
                    addComposer("Peter Ilyich TCHAIKOVSKY", "TCHAIKOVSKY PI", 1840, 1893, "RUS");
                    addComposer("Georg Philipp TELEMANN", "TELEMANN GP", 1681, 1767, "GER");
                    addComposer("Virgil THOMSON", "THOMSON V", 1896, 1989, "USA");
                    addComposer("Michael TIPPETT", "TIPPETT M", 1905, 1998, "ENG");
                    addComposer("Yuzo TOYAMA", "TOYAMA Y", 1931, null, "JAP");
                    addComposer("Václav TROJAN", "TROJAN V", 1907, 1983, "CZ");
                    addComposer("Joaquin TURINA", "TURINA J", 1882, 1949, "ESP");
                    addComposer("Ralph VAUGHAN-WILLIAMS", "VAUGHAN-WILLIAMS R", 1872, 1958, "ENG");
                    addComposer("Edgar VARÉSE", "VARESE E", 1883, 1965, "USA");
                    addComposer("Guiseppe VERDI", "VERDI G", 1813, 1901, "ITA");
                    addComposer("Louis VIERNE", "VIERNE L", 1870, 1937, "FRA");
                    addComposer("Henri VIEUXTEMPS", "VIEUXTEMPS H", 1820, 1881, "BEL");
                    addComposer("Hector VILLA-LOBOS", "VILLA-LOBOS H", 1887, 1959, "BRZ");
                    addComposer("Carl VINE", "VINE C", 1954, null, "AUS");
                    addComposer("Antonio VIVALDI", "VIVALDI A", 1675, 1741, "ITA");
                    addComposer("Pavel VRANICKÝ", "VRANICKY P", 1756, 1808, "CZ");
                    addComposer("Richard WAGNER", "WAGNER R", 1813, 1883, "GER");
                    addComposer("William WALTON", "WALTON W", 1902, 1983, "ENG");
                    addComposer("Carl Maria von WEBER", "WEBER CMv", 1786, 1826, "GER");
                    addComposer("Anton WEBERN", "WEBERN A", 1883, 1945, "AUT");
                    addComposer("Kurt WEILL", "WEILL K", 1900, 1950, "GER");
                    addComposer("Jaromir WEINBERGER", "WEINBERGER J", 1896, 1967, "CZ");
                    addComposer("Karel WEISS", "WEISS K", 1862, 1944, "CZ");
                    addComposer("Charles-Marie WIDOR", "WIDOR CM", 1844, 1937, "FRA");
                    addComposer("Alberto WILLIAMS", "WILLIAMS A", 1862, 1952, "ARG");
                    addComposer("John WILLIAMS", "WILLIAMS J", 1932, null, "USA");
                    addComposer("Dag WIRÉN", "WIREN D", 1905, 1986, "SWE");
                    addComposer("Hugo WOLF", "WOLF H", 1860, 1903, "AUT");
                    addComposer("Ermanno WOLF-FERRARI", "WOLF-FERRARI", 1876, 1948, "ITA");
                    addComposer("Iannis XENAKIS", "XENAKIS I", 1922, 2001, "GRE");
                    addComposer("Takashi YOSHIMATSU", "YOSHIMATSU T", 1953, null, "JAP");
                    addComposer("Alexander ZEMLINSKY", "ZEMLINSKY A", 1871, 1942, "AUT");
                    addComposer("Efrem ZIMBALIST", "ZIMBALIST E", 1889, 1985, "RUS");
                }
                if (ReferenceDatabase.ClassicalPeriod.Rows.Count == 0)
                {
                    // Periods join end to start, with null marking the open ends of the first and
                    // last period.
                    addPeriod("Early", null, 800);
                    addPeriod("Medieval", 800, 1400);
                    addPeriod("Renaissance", 1400, 1600);
                    addPeriod("Baroque", 1600, 1750);
                    addPeriod("Classical", 1750, 1820);
                    addPeriod("Early Romantic", 1820, 1850);
                    addPeriod("Late Romantic", 1850, 1910);
                    addPeriod("20th Century", 1910, 1975);
                    addPeriod("Contemporary", 1975, null);
                }
                if (ReferenceDatabase.ClassicalGenre.Rows.Count == 0)
                {
                    // CollateAlbums matches classical genre names after upper-casing them, so the
                    // case used here does not affect matching.
                    addGenre("Medieval");
                    addGenre("Renaissance");
                    addGenre("Baroque");
                    addGenre("Classical");
                    addGenre("Neo-Classical");
                    addGenre("Romantic");
                    addGenre("Impressionist");
                    addGenre("Modern");
                    addGenre("Post-Modern");
                    addGenre("20th Century");
                    addGenre("Ballet");
                    addGenre("Opera");
                    addGenre("Symphony");
                    addGenre("Chamber");
                    addGenre("Orchestral");
                    addGenre("Concerto");
                    addGenre("Sonata");
                    addGenre("Choral");
                    addGenre("Oratorio");
                    addGenre("Avant-garde");
                }
                if (ReferenceDatabase.JazzGenre.Rows.Count == 0)
                {
                    // The jazz list is used only when JazzCategory is on.
                    addJGenre("Jazz");
                    addJGenre("Modern Jazz");
                    addJGenre("Classic Jazz");
                    addJGenre("Acid Jazz");
                    addJGenre("Trad Jazz");
                    addJGenre("Traditional Jazz");
                }
                if (ReferenceDatabase.AudiobookGenre.Rows.Count == 0)
                {
                    // The audiobook list is used only when AudiobookCategory is on; genres such as
                    // Comedy and Podcast then count as audiobooks.
                    addAGenre("Audiobook");
                    addAGenre("Audiobooks");
                    addAGenre("Audio Book");
                    addAGenre("Ebook");
                    addAGenre("E-book");
                    addAGenre("Spoken Word");
                    addAGenre("Comedy");
                    addAGenre("Poetry");
                    addAGenre("Blog");
                    addAGenre("Podcast");
                }

                // Saved only if the seeding above changed the cache.
                SaveReferenceDB();

                ConvertComposers();
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine("EXCEPTION in InitDb: {0}", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Marks the named composer deleted if present; errors are logged and ignored.
        /// </summary>
        private static void deleteComposer(string name)
        {
            try
            {
                ReferenceDB.ComposerRow row = FindComposer(name);
                if (row != null)
                {
                    row.Delete();
                }
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine("Exception deleting composer " + name + " : " + ex.Message);
            }
        }

        // used to apopulate reference db on classical composers
        private static void addComposer(string name, string sort, short? birth, short? death, string ctry)
        {
            // A missing composer is added with values in the table's column order: name, sort,
            // birth, death, country and core set to true. For an existing composer only missing
            // birth and death years are filled and Core is set, leaving sort name and country as
            // stored. Failures are logged and the composer is skipped.
            try
            {
                ReferenceDB.ComposerRow row = FindComposer(name);
                if (row == null)
                {
                    ReferenceDatabase.Composer.Rows.Add(new object[] { name, sort, birth, death, ctry, true });
                }
                else
                {
                    if (row.IsBirthNull() && birth != null) { row.Birth = birth.Value; }
                    if (row.IsDeathNull() && death != null) { row.Death = death.Value; }
                    if (row.IsCoreNull() || !row.Core) { row.Core = true; }
                }
            }
            catch (Exception ex) { LogDebug.WriteLine("Exception loading composer " + name + " : " + ex.Message); }
        }

        /// <summary>
        /// Adds a period only if its name is new; the ranges of existing periods are never changed.
        /// </summary>
        private static void addPeriod(string name, short? startYear, short? endYear)
        {
            try
            {
                if (FindClassicalPeriod(name) == null)
                {
                    ReferenceDatabase.ClassicalPeriod.Rows.Add(new object[] { name, startYear, endYear });
                }
            }
            catch (Exception ex) { LogDebug.WriteLine("Exception loading period " + name + " : " + ex.Message); }
        }

        /// <summary>
        /// Adds the genre name once. CollateAlbums upper-cases names when it builds its lookup, so
        /// the case used here does not affect matching; the jazz and audiobook versions below work
        /// the same way.
        /// </summary>
        private static void addGenre(string name)
        {
            try
            {
                if (ReferenceDatabase.ClassicalGenre.FindByName(name) == null)
                {
                    ReferenceDatabase.ClassicalGenre.Rows.Add(new object[] { name });
                }
            }
            catch (Exception ex) { LogDebug.WriteLine("Exception loading classical genre " + name + " : " + ex.Message); }
        }

        private static void addJGenre(string name)
        {
            try
            {
                if (ReferenceDatabase.JazzGenre.FindByName(name) == null)
                {
                    ReferenceDatabase.JazzGenre.Rows.Add(new object[] { name });
                }
            }
            catch (Exception ex) { LogDebug.WriteLine("Exception loading jazz genre " + name + " : " + ex.Message); }
        }

        private static void addAGenre(string name)
        {
            try
            {
                if (ReferenceDatabase.AudiobookGenre.FindByName(name) == null)
                {
                    ReferenceDatabase.AudiobookGenre.Rows.Add(new object[] { name });
                }
            }
            catch (Exception ex) { LogDebug.WriteLine("Exception loading audiobook genre " + name + " : " + ex.Message); }
        }

        /// <summary>
        /// Upper-case genre names used as sets, with null values; each is replaced at the start of
        /// every CollateAlbums.
        /// </summary>
        private static Hashtable classicalGenres = new Hashtable();
        private static Hashtable jazzGenres = new Hashtable();
        private static Hashtable audiobookGenres = new Hashtable();
        /// <summary>
        /// Memo of ArtistKey results by exact input string; it is never cleared.
        /// </summary>
        private static Hashtable _artistKeys = new Hashtable();

        private static void ConvertComposers()
        {
        }

        public static void GarbageCollection()
		{ 
			// iterates thru all the reference albums wrt to see if they exist in the current allAlbums data structure
			// garbage collects redundant album entries - must be run less frequently as a background thread.
			// could be extended to garbage collect other murky referenced items in the underlying database - e.g. Artists remain even if the Album is deleted.
			try
			{
                // Rows are collected first and deleted afterwards, because deleting a row added
                // since the last accept removes it from Rows and would break the enumeration. The
                // deletions reach Reference.xml at the next SaveReferenceDB. _albums must hold a
                // full collate, or live album entries are treated as redundant.
                LogDebug.WriteLine("GarbageCollection::");
				int count = 0;
                List<Object> toRemove = new List<object>();
				foreach (ReferenceDB.AlbumRow album in ReferenceDatabase.Album.Rows)
				{
					if (!_albums.ContainsKey(album.AlbumKey))
					{
                        LogDebug.WriteLine(". delete album entry " + album.AlbumKey);
                        toRemove.Add(album);
					}
				}
                foreach (var album in toRemove)
                {
                    ((ReferenceDB.AlbumRow)album).Delete();
                    count += 1;
                }
                LogDebug.WriteLine(count.ToString() + " redundant album entries deleted from reference data");
			
			}
			catch (Exception ex) { LogDebug.WriteLine("Exception in GarbageCollection: " + ex.Message); }
		}

        /// <summary>
        /// Returns the name unchanged unless classical handling is on and the name is a known
        /// composer. A known name is title-cased with InitCap, the particles van, von, de and of
        /// and the (sr) and (jr) suffixes are lowered, and the text after the first "Mac" or " Mc"
        /// goes through InitCap again. If InitCap capitalises first letters, "JAMES MACMILLAN"
        /// becomes "James MacMillan".
        /// </summary>
        public static string ComposerName(string cname)
        {
            if (String.IsNullOrEmpty(cname)) { return ""; }
            if (!ClassicalSpecialized) { return cname; }
            if (ClassicalSpecialized && FindComposer(cname) != null)
            {
                // tidy up bits like "Van den" to get around ToTitleCase conversion issues.
                cname = cname.InitCap().Replace(" Van ", " van ").Replace(" Von ", " von ").Replace(" De ", " de ").Replace(" Of ", " of ").Replace("(Sr)", "(sr)").Replace("(Jr)", "(jr)");

                int p = cname.IndexOf("Mac");
                if (p == -1) { p = cname.IndexOf(" Mc"); }
                if (p > -1 && p < cname.Length - 3) { cname = cname.Substring(0, p + 3) + cname.Substring(p + 3).InitCap(); }
            }
            return cname;
        }

        /// <summary>
        /// Builds candidate playlists from track tags and genres. Each entry is an array of display
        /// name, tag bit index (0 for genres) and a list of Tracks, keyed "t_" plus the tag name or
        /// "g_" plus the upper-case genre, with &amp;, + and # removed. A track below the minimum
        /// rating is left out unless it is unrated and unrated tracks are allowed. Mode 'M' or
        /// preFilterMode takes every track, 'C' only classical tracks and 'N' only non-classical
        /// ones.
        /// </summary>
        public static SortedList GetTagAndGenrePlaylists(bool tags, bool genres, int minRatingTags, bool unratedTags, int minRatingGenres, bool unratedGenres, int minTracks, char mode)
        {
            // returns sorted arrays keyed by, initially, number of tracks (i.e. sorts by length)
            SortedList result = new SortedList();
            try
            {
                int trackCounter = 0;
                foreach (MusicDB.TrackRow MUSOTracks in MusicDatabase.Track.Rows)
                { // for each track
                    trackCounter++;
                    // Mode 'M' counts every track as classical so the test below passes without
                    // looking at the genre.
                    bool classical = mode == 'M' || IsClassicalGenre(MUSOTracks.Genre);
                    if ((mode == 'M') || (preFilterMode) || (mode == 'C' && classical) || (mode == 'N' && !classical))
                    { // if required regardless of mode or in classic mode and this is a classical track or not in classical mode and track is not classical
                        try
                        {
                            // for tags, add id of playlist to suit any tag set in tags matching the tag in the track
                            if (tags)
                            {
                                if (MUSOTracks.Rating >= minRatingTags || (MUSOTracks.Rating == 0 && unratedTags))
                                {
                                    // if there are any tags
                                    if (!MUSOTracks.IsTags1Null() && MUSOTracks.Tags1 + MUSOTracks.Tags2 != 0)
                                    {
                                        // Tags1 and Tags2 form a 64-bit set: bits 0 to 31 come
                                        // from Tags1 and bits 32 to 63 from Tags2. Bit T selects
                                        // the tag row at position T in the Tags table.
                                        BitArray ba = new BitArray(new int[] { MUSOTracks.Tags1, MUSOTracks.Tags2 });
                                        // go thru each tag in use
                                        for (int T = 0; T < ba.Length; T++)
                                        {
                                            // A track that was not collated, because it was
                                            // filtered out or added since the last collate, is
                                            // stored as null in the playlist.
                                            if (ba[T])
                                            {
                                                TagDB.TagsRow thistag = TagDatabase.Tags[T];
                                                // Tag names that differ only in &, + or # share one
                                                // playlist key.
                                                string TagSq = "t_" + thistag.TagName.Trim().Replace("&", "").Replace("+", "").Replace("#", "");
                                                // check sql playlist exists in array
                                                if (!result.ContainsKey(TagSq))
                                                {
                                                    // create sql statement and init array
                                                    result.Add(TagSq, new object[] { thistag.TagName, T, new ArrayList() });
                                                }
                                                // else it exists, just drop through to add each track to the track list
                                                Track track = _tracks.ContainsKey(MUSOTracks.TrackID) ? _tracks[MUSOTracks.TrackID] : null;
                                                ((ArrayList)((Object[])result[TagSq])[2]).Add(track);
                                            }
                                            // next T
                                        }
                                    }
                                }
                            }

                            // for genres, add playlist ids to suit any genre and the track in point
                            if (genres)
                            {
                                if (MUSOTracks.Rating >= minRatingGenres || (MUSOTracks.Rating == 0 && unratedGenres))
                                {
                                    // if there is at least one genre specified
                                    if (!MUSOTracks.IsGenreNull() && MUSOTracks.Genre.Trim() != "")
                                    {
                                        foreach (string thisgenre in AllItems(MUSOTracks.Genre, true))
                                        {
                                            // Genre keys are upper-cased, so "Rock" and "rock"
                                            // share one playlist named after the spelling seen
                                            // first.
                                            string GenreSq = "g_" + thisgenre.Trim().Replace("&", "").Replace("+", "").Replace("#", "").ToUpper();
                                            // check sql playlist exists in array
                                            if (!result.ContainsKey(GenreSq))
                                            {
                                                result.Add(GenreSq, new object[] { thisgenre, 0, new ArrayList() });
                                            }
                                            // else it exists, just drop through to add each track to the track list
                                            Track track = _tracks.ContainsKey(MUSOTracks.TrackID) ? _tracks[MUSOTracks.TrackID] : null;
                                            ((ArrayList)((Object[])result[GenreSq])[2]).Add(track);
                                        }
                                    }
                                    else
                                    {   // no genre specified
                                        // Tracks with a blank genre share one "No Genre" playlist.
                                        string GenreSq = "g_NO GENRE";
                                        if (!result.ContainsKey(GenreSq))
                                        {
                                            result.Add(GenreSq, new object[] { "No Genre", 0, new ArrayList() });
                                        }
                                        // else it exists, just drop through to add each track to the track list
                                        Track track = _tracks.ContainsKey(MUSOTracks.TrackID) ? _tracks[MUSOTracks.TrackID] : null;
                                        ((ArrayList)((Object[])result[GenreSq])[2]).Add(track);
                                    }
                                }
                            }
                        }
                        catch (Exception ex) { LogDebug.WriteLine(ex.Message); } // just continue on if any mutation errors
                        // next MUSOTracks
                    }
                }

                // re-save into a new sortedlist in reverse array.length order
                SortedList tosort = new SortedList();
                foreach (DictionaryEntry deCategory in result)
                {
                    object[] categoryDetails = (object[])deCategory.Value;
                    ArrayList tracks = (ArrayList)categoryDetails[2];
                    // Re-keys each entry by 9999999 minus its track count, zero-padded to 8 digits
                    // and followed by the original key, so bigger playlists sort first and equal
                    // sizes fall back to the original key. Example: 120 tracks give
                    // "09999879t_Party".
                    tosort.Add((9999999 - tracks.Count).ToString("00000000") + deCategory.Key, categoryDetails);
                }

                return tosort;

            }
            catch (Exception ex) { throw ex; }
        }

        public static void ClearArtistCache(string artistKey)
        {
            // Deletes the reference cache's row for this artist key, if any; the deletion reaches
            // Reference.xml at the next SaveReferenceDB, and errors are only logged.
            LogDebug.WriteLine("ClearArtistCache " + artistKey);
            try
            {
                ReferenceDB.ArtistRow a = FindArtist(artistKey);
                if (a != null)
                {
                    a.Delete();
                    LogDebug.WriteLine(". removed Artist row ");
                }
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine(". exception " + ex.Message);
            }
        }
        #endregion
    }
}
