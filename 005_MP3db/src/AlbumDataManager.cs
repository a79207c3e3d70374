/*
 * Fetches and caches album and artist reference data for the music library. Sources are cover art,
 * similar artists, reviews, track listings and biographies from Last.fm and the Amazon product
 * SOAP service. Results go into the ReferenceDB tables held by MyMusic and into cover and
 * thumbnail image files on disk. InitAlbumDataManager must run first, because it sets the regional
 * Amazon endpoint and the Last.fm switch and creates the cache folders. The public getters check a
 * row's timestamp against a day limit, fall back to private methods that query the service and
 * parse its XML, then update or insert a row. GetCover tries a chain of image sources and hands
 * any image to CacheImage, which writes the cover, the thumbnail and optionally a copy in the
 * album folder, and the Clear methods undo that state.
 */
using System;
using System.IO;
using System.Drawing;
using TagLibWrapper;
using System.Xml;
using CustomFunctions;
using System.Windows.Forms;
using System.Text;
using HtmlAgilityPack;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;
using System.Collections;
using CustomControlLibrary;
using System.ServiceModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net;
using MP3db.AmazonWebService;
using Async;

namespace MP3db
{
    /// <summary>
    /// Signature for RegenPercentCompleted handlers; when raised in RegenerateAllThumbnails the
    /// sender is always null and the args carry a whole percentage and a caption.
    /// </summary>
    public delegate void RegenPercentCompletedHandler(object sender, ProgressEventArgs e);

    public class AlbumDataManager
    {
        #region fields

        /// <summary>
        /// Static event, so a handler stays attached for every caller until it is removed; it is
        /// raised only when the whole percentage changes during RegenerateAllThumbnails.
        /// </summary>
        public static event RegenPercentCompletedHandler RegenPercentCompleted;

        /// <summary>
        /// Full-size covers are cached here under the shared folder; ClearArtwork deletes the whole
        /// folder and recreates it empty.
        /// </summary>
        public static string coverFolder = Path.Combine(MyMusic.SharedMusoFolder, @"covers\"); //  The folder where we store a copy of the album cover
        /// <summary>
        /// Created by InitAlbumDataManager; the thumbnail deletions in this class work on
        /// HTMLGenerator.htmlFolder rather than on this field.
        /// </summary>
        public static string thumbnailFolder = Path.Combine(MyMusic.SharedMusoFolder, @"html\");
        public static string lastBgArtist = "";

        /// <summary>
        /// The access key is sent inside every Amazon request and, with the secret key, handed to
        /// the signing behaviour attached to each client.
        /// </summary>
        private const string accessKeyId = "YOUR_AWS_ACCESS_KEY_ID";
        private const string secretKey = "YOUR_AWS_SECRET_KEY";

        private const string WebServiceUrl = "https://webservices.amazon.com/onca/soap?Service=AWSECommerceService";
        /// <summary>
        /// Endpoint the Amazon clients actually connect to; it keeps the .com host until
        /// InitAlbumDataManager runs.
        /// </summary>
        private static string webServiceUrl = @"https://webservices.amazon.com/onca/soap?Service=AWSECommerceService";
        /// <summary>
        /// Regional suffix; an empty string switches off both the Amazon cover search in GetCover
        /// and GetAmazonAlbumData.
        /// </summary>
        public static string AmazonServer = ".co.uk";
        /// <summary>
        /// When false, every public Last.fm getter returns empty results at once without reading or
        /// writing the cache.
        /// </summary>
        private static bool LastFmLookups = true;
        /// <summary>
        /// Associate tag sent with every Amazon ItemSearch and SimilarityLookup request.
        /// </summary>
        private const string associateTag = "YOUR_ASSOCIATE_TAG";

        /// <summary>
        /// Created by InitAlbumDataManager alongside the cover and thumbnail folders.
        /// </summary>
        public static string xmlFolder = Path.Combine(MyMusic.SharedMusoFolder, @"xml\");

        /// <summary>
        /// Gray at alpha 33 of 255, so roughly 13 percent opaque.
        /// </summary>
        public static Color ThumbnailFiller = Color.FromArgb(33, Color.Gray);
        /// <summary>
        /// Appended to every Last.fm web service query URL built in this class.
        /// </summary>
        private const string api_key = "YOUR_LASTFM_API_KEY";
        /// <summary>
        /// Maps a role-stripped artist name to the gallery link nodes parsed from that artist's
        /// Last.fm images page; it is cleared entirely once it holds 100 entries, so it never grows
        /// past 100.
        /// </summary>
        private static Hashtable lastFMimagesCache = new Hashtable();

        private static DateTime lastLookup = DateTime.Now.Subtract(new TimeSpan(0, 0, 2));
        #endregion

        #region AlbumDataManager
        /// <summary>
        /// Call this before any lookup: it sets the Amazon endpoint from the regional suffix,
        /// records whether Last.fm may be queried, and creates the three cache folders that the
        /// later file writes rely on.
        /// </summary>
        public static void InitAlbumDataManager(string amazonServer, bool lastFmLookup)
        {
            LogDebug.WriteLine("InitAlbumDataManager " + amazonServer);
            AmazonServer = amazonServer;
            // String.Replace changes every ".com" in the template, and the template contains
            // exactly one, in the host name.
            webServiceUrl = WebServiceUrl.Replace(".com", AmazonServer);

            // Both settings are stored before the folder checks, so if a folder cannot be created
            // the exception leaves this method with the endpoint and switch already set.
            LastFmLookups = lastFmLookup;
            // if the folder doesn't exist, create it
            if (Directory.Exists(coverFolder) == false)
            {
                Directory.CreateDirectory(coverFolder);
            }
            if (Directory.Exists(thumbnailFolder) == false)
            {
                Directory.CreateDirectory(thumbnailFolder);
            }
            if (Directory.Exists(xmlFolder) == false)
            {
                Directory.CreateDirectory(xmlFolder);
            }

        }
        #endregion


        #region clearcache

        /// <summary>
        /// Deletes every .jpg and every .png not named star* from the HTML folder, logging and
        /// skipping any file that cannot be deleted so one locked file does not stop the sweep.
        /// With cleardata it also nulls smallImageUrl and LocalThumbnailPath on every album row;
        /// the rows are changed in memory only and saving is left to the caller.
        /// </summary>
        public static void ClearThumbnails(bool cleardata)
        {
            LogDebug.WriteLine("ClearThumbnails");

            int cleared = 0;
            DirectoryInfo di = new DirectoryInfo(HTMLGenerator.htmlFolder);
            foreach (FileInfo fi in di.GetFiles("*.jpg"))
            {
                try
                {
                    fi.Delete();
                    cleared++;
                }
                catch (Exception exception)
                {
                    LogDebug.WriteLine(". cannot delete {0} : {1}", fi.Name, exception.Message);
                }
            }
            foreach (FileInfo fi in di.GetFiles("*.png"))
            {
                // PNG files whose names begin with "star" are left in place; every other PNG in
                // the folder is deleted as a thumbnail.
                if (fi.Name.StartsWith("star"))
                    continue;
                try
                {
                    fi.Delete();
                    cleared++;
                }
                catch (Exception exception)
                {
                    LogDebug.WriteLine(". cannot delete {0} : {1}", fi.Name, exception.Message);
                }
            }

            LogDebug.WriteLine("Cleared {0} thumbnails", cleared);

            if (cleardata)
            {
                // Any exception on a row is swallowed so that one bad row does not stop the loop
                // over the rest.
                foreach (ReferenceDB.AlbumRow arow in MyMusic.ReferenceDatabase.Album.Rows)
                {
                    try
                    {
                        arow.SetsmallImageUrlNull();
                        if (!arow.IsLocalThumbnailPathNull())
                            arow.SetLocalThumbnailPathNull();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Resets all artwork at once. It wipes and recreates the cover folder and deletes
        /// thumbnails without touching row data, then on every album row nulls the image URLs,
        /// local paths and both last-checked stamps and sets CoverSearched false. As a result the
        /// next GetCover or Last.fm lookup treats each album as never searched. Unlike the
        /// single-album overload, it saves the reference database at the end.
        /// </summary>
        public static void ClearArtwork()
        {
            // Nothing in this method catches an exception from the recursive delete, so a failure
            // here ends the method before any row is changed.
            Directory.Delete(coverFolder, true);
            Directory.CreateDirectory(coverFolder);
            // Passing false leaves the row fields alone here; the loop below clears the thumbnail
            // path together with the other artwork fields.
            ClearThumbnails(false);

            foreach (ReferenceDB.AlbumRow arow in MyMusic.ReferenceDatabase.Album.Rows)
            {
                try
                {
                    arow.CoverSearched = false;
                    arow.SetlargeImageUrlNull();
                    arow.SetsmallImageUrlNull();
                    if (!arow.IsLocalImagePathNull())
                        arow.SetLocalImagePathNull();
                    if (!arow.IsLocalThumbnailPathNull())
                        arow.SetLocalThumbnailPathNull();
                    // A null LastFMLastChecked makes GetLastFMAlbumData treat the album as
                    // uncached and query again even when a day limit is given.
                    arow.SetLastFMLastCheckedNull();
                    arow.SetAmazonLastCheckedNull();
                }
                catch { }
            }

            MyMusic.SaveReferenceDB();
        }

        /// <summary>
        /// Clears the artwork of one album. The reference row is reset the same way as in the full
        /// clear, and the Album drops its in-memory art. Then the cached cover, every HTML-folder
        /// image whose name starts with the key, and musoCover.jpg in the album's root folder are
        /// deleted. Any exception is logged and ends the method, so later deletions in the sequence
        /// are skipped. The database is not saved here.
        /// </summary>
        public static void ClearArtwork(string albumKey)
        {
            LogDebug.WriteLine("ClearArtwork " + albumKey);
            try
            {
                ExistsClass ec = new ExistsClass(15);
                Album a = MyMusic._albums[albumKey];

                ReferenceDB.AlbumRow arow = MyMusic.FindAlbum(albumKey);
                if (arow != null)
                {
                    arow.CoverSearched = false;
                    if (!arow.IslargeImageUrlNull())
                    {
                        LogDebug.WriteLine(". clear reference " + arow.largeImageUrl);
                        arow.SetlargeImageUrlNull();
                    }
                    if (!arow.IssmallImageUrlNull())
                    {
                        LogDebug.WriteLine(". clear reference " + arow.smallImageUrl);
                        arow.SetsmallImageUrlNull();
                    }
                    if (!arow.IsLocalImagePathNull())
                    {
                        LogDebug.WriteLine(". clear reference " + arow.LocalImagePath);
                        arow.SetLocalImagePathNull();
                    }
                    if (!arow.IsLocalThumbnailPathNull())
                    {
                        LogDebug.WriteLine(". clear reference " + arow.LocalThumbnailPath);
                        arow.SetLocalThumbnailPathNull();
                    }
                    arow.SetLastFMLastCheckedNull();
                    arow.SetAmazonLastCheckedNull();
                }
                if (a != null)
                {
                    a.ClearArt();

                    // NewCoverFileName is the same path CoverCached tests for status 1 and
                    // CacheImage writes, so removing it together with the row reset above drops
                    // the album back to not cached.
                    String archivedCover = a.NewCoverFileName();
                    if (ec.FileExists(archivedCover))
                    {
                        File.Delete(archivedCover);
                        LogDebug.WriteLine(". delete " + archivedCover);
                    }

                    DirectoryInfo di = new DirectoryInfo(HTMLGenerator.htmlFolder);
                    // The pattern matches every .png whose name begins with the album key, so
                    // thumbnails of any size for that key are removed.
                    foreach (FileInfo fi in di.GetFiles(albumKey + "*.png"))
                    {
                        LogDebug.WriteLine(". delete thumbnail " + fi.FullName);
                        fi.Delete();
                    }
                    foreach (FileInfo fi in di.GetFiles(albumKey + "*.jpg"))
                    {
                        LogDebug.WriteLine(". delete thumbnail " + fi.FullName);
                        fi.Delete();
                    }

                    // musoCover.jpg is the copy that CheckCacheCopied places in the album folder.
                    if (ec.FileExists(Path.Combine(a.RootFolder(), "musoCover.jpg")))
                    {
                        File.Delete(Path.Combine(a.RootFolder(), "musoCover.jpg"));
                        LogDebug.WriteLine(". delete " + Path.Combine(a.RootFolder(), "musoCover.jpg"));
                    }
                }
            }
            catch (Exception e)
            {
                LogDebug.WriteLine(". exception " + e.Message);
            }
        }

        /// <summary>
        /// Resets the Amazon cache entry through MyMusic and deletes the album's reference row
        /// outright, so notes, Last.fm text, image URLs and local paths for that album all go.
        /// DataRow.Delete marks an existing row as deleted until changes are accepted, while a row
        /// added since the last accept is removed at once. Errors are logged only.
        /// </summary>
        public static void ClearAlbumCache(string albumKey)
        {
            LogDebug.WriteLine("ClearCache " + albumKey);
            try
            {
                MyMusic.ResetAmazonCache(albumKey);
                ReferenceDB.AlbumRow arow = MyMusic.FindAlbum(albumKey);
                if (arow != null)
                {
                    arow.Delete();
                    LogDebug.WriteLine(". removed Album row ");
                }
            }
            catch (Exception e)
            {
                LogDebug.WriteLine(". exception " + e.Message);
            }
        }
        #endregion

        #region notes
        /// <summary>
        /// Stores the notes on the artist row found by its key, or creates a minimal row holding
        /// only key, name and notes when none exists. Errors are logged only, and nothing is saved
        /// here.
        /// </summary>
        public static void SetArtistNote(string artistName, string notes)
        {
            try
            {
                LogDebug.WriteLine("SetArtistNote " + artistName);


                // ArtistKey with false is the same key form the Last.fm artist getters use, so the
                // notes land on the row that caches their data.
                string artistKey = MyMusic.ArtistKey(artistName, false);
                ReferenceDB.ArtistRow arow = MyMusic.FindArtist(artistKey);
                if (arow != null)
                {
                    arow.Notes = notes;
                }
                else
                {
                    ReferenceDB.ArtistRow row = MyMusic.ReferenceDatabase.Artist.NewArtistRow();
                    row.ArtistKey = artistKey;
                    row.ArtistName = artistName;
                    row.Notes = notes;

                    MyMusic.ReferenceDatabase.Artist.AddArtistRow(row);
                }
            }
            catch (Exception exception)
            {
                LogDebug.WriteLine("Error trying to write Artist row with notes: " + exception.Message);
            }
        }

        /// <summary>
        /// Stores the notes on the album row, or adds a new row that carries only the key and the
        /// notes; such a row has no Last.fm stamp and no CoverSearched value, so later lookups
        /// still treat the album as unsearched.
        /// </summary>
        public static void SetAlbumNote(string albumKey, string notes)
        {
            try
            {
                LogDebug.WriteLine("SetAlbumNote " + albumKey);
                ReferenceDB.AlbumRow arow = MyMusic.FindAlbum(albumKey);

                if (arow != null)
                {
                    arow.Notes = notes;
                }
                else
                {
                    ReferenceDB.AlbumRow row = MyMusic.ReferenceDatabase.Album.NewAlbumRow();
                    row.AlbumKey = albumKey;
                    row.Notes = notes;

                    MyMusic.ReferenceDatabase.Album.AddAlbumRow(row);
                }
            }
            catch (Exception exception)
            {
                LogDebug.WriteLine("Error trying to write Album row with notes: " + exception.Message);
            }
        }
        #endregion

        #region Similar Artists getters

        /// <summary>
        /// Returns similar artists as a SortedList whose keys are "NNN sortname", where NNN is 100
        /// minus the match percentage, so the strongest matches sort first; the values are the
        /// display names. The day argument follows the rule shared by the Last.fm getters. A value
        /// above 0 uses cached rows whose stamp is newer than that many days, and 999 or more means
        /// cache only, never querying. A value of 0 always queries. A successful query replaces the
        /// cached similar-artist rows.
        /// </summary>
        public static SortedList GetLastFMSimilarArtists(string artistName, int pcMatch, int getFromCacheIfLessThanNDaysOld)
        {
            SortedList list = new SortedList();
            if (!LastFmLookups) return list;
            string artistKey = MyMusic.ArtistKey(artistName, false);

            LogDebug.WriteLine("Get last.FM Similar Artist Data for " + artistName + " days=" + getFromCacheIfLessThanNDaysOld.ToString());

            //  Look to see if we already have a cached version of this
            ReferenceDB.ArtistRow arow = MyMusic.FindArtist(artistKey);
            if (getFromCacheIfLessThanNDaysOld > 0 && arow != null && !arow.IsSimilarArtistsLastCheckedNull())
            {
                // With days = 7, a stamp from three days ago is later than now minus seven days
                // and is used; a stamp from ten days ago falls through to the remote query.
                if (getFromCacheIfLessThanNDaysOld >= 999 || arow.SimilarArtistsLastChecked > DateTime.Now.AddDays(-getFromCacheIfLessThanNDaysOld))
                {
                    // Key example: a cached 85 percent match gives 100 - 85 = 15, formatted "015 "
                    // followed by the getNameSort form of the name, which keeps the order the same
                    // as for freshly queried results.
                    foreach (DataRow drow in arow.GetChildRows("Artist_SimilarArtist"))
                        list.Add(String.Format("{0:000} {1}", 100 - int.Parse(drow["pcMatch"].ToString()), AlbumCollection.getNameSort(drow["SimilarArtistName"].ToString())), drow["SimilarArtistName"].ToString());
                    LogDebug.WriteLine(". used cached data, {0} rows", list.Count);
                    return list;
                }
            }

            //  Do a remote query if we haven't got info in cache
            if (getFromCacheIfLessThanNDaysOld < 999)
            {
                LogDebug.WriteLine(". last.fm lookup");
                try
                {
                    list = GetLastFMSimilarArtists(artistName, pcMatch);
                    LogDebug.WriteLine(". got {0} rows", list.Count);
                }
                catch (System.Threading.ThreadAbortException e)
                {
                    // ThreadAbortException is rethrown so that aborting a background lookup thread
                    // is not swallowed by the general catch below.
                    throw e;
                }
                catch (Exception e)
                {
                    LogDebug.WriteLine("GetLastFMSimilarArtists EXCEPTION: " + e.Message);
                    // On a network or parse failure the empty list is returned and the stamp is
                    // left as it was, so the next call tries the service again.
                    return list;
                }

                if (arow != null)
                {
                    LogDebug.WriteLine(". update the cached row");
                    // The stamp moves to now, the old similar-artist rows are deleted, and each
                    // result is written back with the match recovered from its key.
                    arow.SimilarArtistsLastChecked = DateTime.Now;
                    foreach (ReferenceDB.SimilarArtistRow srow in arow.GetSimilarArtistRows())
                        srow.Delete();
                    foreach (DictionaryEntry de in list)
                    {
                        int pc = 0;
                        string name = de.Value.ToString();
                        // The first three characters of the key are parsed back: "015 ..." gives
                        // pc 15 and a stored pcMatch of 100 - 15 = 85. A failed parse leaves pc at
                        // 0.
                        int.TryParse(de.Key.ToString().Substring(0, 3), out pc);
                        ReferenceDB.SimilarArtistRow srow = MyMusic.FindSimilarArtist(artistKey, name);
                        if (srow == null)
                        {
                            ReferenceDB.SimilarArtistRow newrow = MyMusic.ReferenceDatabase.SimilarArtist.NewSimilarArtistRow();
                            newrow.ArtistKey = artistKey;
                            newrow.SimilarArtistName = name;
                            newrow.pcMatch = 100 - pc;
                            MyMusic.ReferenceDatabase.SimilarArtist.AddSimilarArtistRow(newrow);
                        }
                        else if (pc > 0 && srow.pcMatch != (100 - pc))
                        {
                            srow.pcMatch = 100 - pc;
                        }
                    }
                }
                else
                {
                    try
                    {
                        LogDebug.WriteLine(". insert new cache row");
                        // A new artist row gets only key, name and stamp; the similar-artist rows
                        // added after it carry names but no pcMatch, unlike those written on the
                        // update path.
                        ReferenceDB.ArtistRow newrow = MyMusic.ReferenceDatabase.Artist.NewArtistRow();

                        newrow.ArtistKey = artistKey;
                        newrow.ArtistName = artistName;
                        newrow.SimilarArtistsLastChecked = DateTime.Now;

                        MyMusic.ReferenceDatabase.Artist.AddArtistRow(newrow);

                        foreach (string name in list.Values)
                        {
                            if (MyMusic.FindSimilarArtist(artistKey, name) == null)
                            {
                                ReferenceDB.SimilarArtistRow sarow = MyMusic.ReferenceDatabase.SimilarArtist.NewSimilarArtistRow();
                                sarow.ArtistKey = artistKey;
                                sarow.SimilarArtistName = name;
                                MyMusic.ReferenceDatabase.SimilarArtist.AddSimilarArtistRow(sarow);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogDebug.WriteLine("Error trying to write row: " + e.Message);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Queries Last.fm artist.getsimilar and builds the sorted list straight from the reply. "
        /// &amp; " in the name becomes " and " before URL escaping. A non-empty error string from
        /// the fetch becomes an exception for the caller to log. Each artist element gives a name
        /// and a match fraction, and only entries with a name whose match reaches pcMatch are
        /// added.
        /// </summary>
        private static SortedList GetLastFMSimilarArtists(string artistName, int pcMatch) //throws Exception
        {
            string queryUrl = String.Format("http://ws.audioscrobbler.com/2.0/?method=artist.getsimilar&artist={0}&api_key={1}",
                Uri.EscapeDataString(artistName.Replace(" & ", " and ")), api_key);
            string error = "";
            string xmlString = WebStuff.GetWebContent(queryUrl, out error);
            if (error != "")
                throw new Exception(error);

            SortedList list = new SortedList();

            XmlDataDocument xmldoc = new XmlDataDocument();
            xmldoc.LoadXml(xmlString);
            // GetElementsByTagName returns artist elements at any depth, in document order.
            XmlNodeList items = xmldoc.GetElementsByTagName("artist");

            for (int i = 0; i < items.Count; i++)
            {
                XmlNode node = items[i];
                string sim = "";
                int match = 0;
                try
                {
                    sim = node["name"].InnerText.Trim();
                    // The cast truncates: a match of 0.857 gives 85, so a pcMatch of 86 drops it.
                    // If either child is missing, the catch leaves name empty or match 0 and the
                    // element is skipped by the test below.
                    match = (int)(float.Parse(node["match"].InnerText.Trim()) * 100);
                }
                catch { }
                if (match >= pcMatch && sim != "")
                    list.Add(String.Format("{0:000} {1}", 100 - match, AlbumCollection.getNameSort(sim)), sim);
            }

            return list;
        }
        #endregion

        #region Album Artwork Cache Check
        /// <summary>
        /// Makes a string usable as a file name. The characters Windows forbids in names, plus
        /// apostrophe and '#', become '_', NUL characters are dropped and the ends are trimmed. For
        /// example, "AC/DC: Live?" becomes "AC_DC_ Live_".
        /// </summary>
        public static string tofilename(string fromFile)
        {
            return fromFile
                .Replace('\\', '_')
                .Replace('/', '_')
                .Replace(':', '_')
                .Replace('*', '_')
                .Replace('?', '_')
                .Replace('"', '_')
                .Replace('<', '_')
                .Replace('>', '_')
                .Replace('|', '_')
                .Replace('\'', '_')
                .Replace('#', '_')
                .Replace("\0", "").Trim();
        }
        // copy any we've cached first
        public static void CopyCachedArtwork()
        {
            // Copies every album cover already in the cover cache into that album's own folder
            // through CheckCacheCopied without force, so an existing musoCover.jpg is kept;
            // nothing is copied unless MyMusic.CopyArt is set.
            foreach (Album a in MyMusic.Albums)
            {
                // if we have cache try cached...
                string cvname = a.NewCoverFileName();
                if (File.Exists(cvname))
                {
                    CheckCacheCopied(cvname, a, false);
                }
            }
        }

        ///<summary>
        ///  -1 -> search exists but has not found an image
        ///  0  -> Not Cached
        ///  1  -> cached as jpg or bitmap
        ///  2  -> search successful url reference found
        ///</summary>
        public static int CoverCached(Album a)
        {
            // The checks run in priority order. A cover file on disk wins even if the row says
            // otherwise, then a stored non-empty large URL, then the searched flag. An album with
            // no row falls through to the not-cached result.
            if (File.Exists(a.NewCoverFileName()))
                return 1;
            ReferenceDB.AlbumRow arow = MyMusic.GetAlbumRow(a.Id);
            if (arow != null && !arow.IslargeImageUrlNull() && arow.largeImageUrl != "")
                return 2;
            if (arow != null && !arow.IsCoverSearchedNull() && arow.CoverSearched == true)
                return -1;
            return CoverCachingStatus.NotCached;
        }
        #endregion

        #region Cover Image (get)
        // lookupArt - if true will do a amazon search if image not cached (default=false)
        // retryIfPreviouslyNotFound - if true will do a web search again if there is a a cached search row but no image was found
        // LookInSongFolder - if true will look for a 'scans' folder in song folder
        // fileSpec - if file not found try searching the song folder for a file that matches this file spec
        // webSearch - allow searches of the web
        public static Image GetCover(Album a)
        {
            // Cache-only read: lookupArt is false, so the search block and all row updates are
            // skipped, and the result is the cached cover file if one exists, otherwise null.
            return GetCover(a, false, false, false, "", false);
        }

        /// <summary>
        /// Resolves a cover by trying sources in order. The cover cache file comes first. Then, if
        /// lookupArt is set and a search is due, it tries an image file in the album's folder tree,
        /// embedded art in the first three tracks' tags, Last.fm, and finally Amazon. A found image
        /// is cached through CacheImage, and the reference row records URLs and local paths and is
        /// marked searched. Any exception except a thread abort makes the method return null.
        /// </summary>
        public static Image GetCover(Album a, bool lookupArt, bool retryIfPreviouslyNotFound, bool LookInSongFolder, string fileSpec, bool webSearch)
        {
            string imageURL = "";
            string imageThumbURL = "";
            string CoverFilePath = "";
            string ThumbFilePath = "";
            string imgLocation = "";

            if (a == null)
                return null;

            LogDebug.WriteLine("GetCover " + a.TitledArtists + " - " + a.Name);

            Image ii = null;

            try
            {
                bool search = true;
                // The cache status decides whether a search is due. A status of 1 loads the file
                // and stops, and -1 searches again only when a retry was asked for. A status of 2
                // (a URL is known) never searches here, and 0 leaves the search on.
                int ret = CoverCached(a);
                if (ret == 1)
                {
                    ii = Imaging.FromFile(a.NewCoverFileName());
                    search = false;
                    LogDebug.WriteLine(". local jpg exists");
                }
                else if (ret == -1)
                {
                    search = retryIfPreviouslyNotFound;
                }
                else if (ret == 2)
                {
                    search = false;
                }

                if (lookupArt && search)
                {
                    LogDebug.WriteLine(". DO SEARCH");
                    // The folder search needs a non-empty album name and a non-empty file spec;
                    // scanForCover splits the spec on spaces into separate patterns.
                    if ((LookInSongFolder && ii == null) && a.Name != "" && fileSpec != "")
                    {
                        try
                        {
                            //  see if there's a scan folder containing front.jpg & look there first
                            string f = a.RootFolder();
                            LogDebug.WriteLine(". LOOK IN SONG FOLDER {0}", f);

                            // With allSubFolders true, scanForCover checks each folder itself and
                            // then recurses depth first into every subfolder, returning the first
                            // matching image.
                            FileInfo fi = scanForCover(new DirectoryInfo(f), fileSpec, true);
                            if (fi != null)
                            {
                                try
                                {
                                    ii = Imaging.FromFile(fi.FullName);
                                    // Remembering the source path lets CacheImage copy a .jpg file
                                    // unchanged instead of re-encoding it.
                                    imgLocation = fi.FullName;
                                    LogDebug.WriteLine("* got from file in song folder " + fi.FullName);
                                }
                                catch { ii = null; }
                            }
                        }
                        catch (Exception e)
                        {
                            LogDebug.WriteLine(". GetCover file search error: " + e.Message);
                        }
                    }
                    if (ii == null && search)
                    {
                        //  Failing all of that, extract it from the soundfile itself if possible
                        try
                        {
                            LogDebug.WriteLine(". LOOK IN TAGS:");
                            // At most three tracks are read, fewer if the album has fewer, and the
                            // loop stops at the first track whose tag holds a front cover.
                            for (int t = 0; t < 3 && t < a.TrackCount && ii == null; t++)
                            {
                                Track trk = a.Tracks()[t];
                                LogDebug.WriteLine(". . track#{0}: {1}", t, trk.FullPath);
                                TagWrapper w = new TagWrapper(HTMLGenerator.musoPath(trk.FullPath));
                                ii = w.FrontCover;
                                if (ii != null)
                                {
                                    LogDebug.WriteLine(". * got pic from tag");
                                    break;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            LogDebug.WriteLine(". . exception getting pic from tags : {0}", e.Message);
                        }
                    }

                    // imageURL and imageThumbURL are still empty at this point, so this runs
                    // whenever web search is allowed and no local image was found.
                    if (webSearch && ii == null && (imageURL == "" || imageThumbURL == "") && search)
                    {
                        LogDebug.WriteLine(". LAST.FM WEB SEARCH");
                        string dummy1, dummy2, thumb, medium; string dummy3;
                        // These are the private overloads, which query Last.fm directly without
                        // the cache or the LastFmLookups switch. For an album with an empty name
                        // the artist data is used, and thumb and medium receive its small and
                        // medium URLs. For a named album they receive the album's small and large
                        // URLs.
                        if (a.Name == "")
                            GetLastFMArtistData(a.TitledArtists, out dummy1, out dummy2, out thumb, out medium, out dummy3);
                        else
                            GetLastFMAlbumData(a.TitledArtists, a.Name, out dummy1, out dummy2, out thumb, out medium);

                        // Both URLs must be present; the "medium" URL is downloaded as the cover
                        // image, and both are kept for the row.
                        if (!String.IsNullOrEmpty(thumb) && !String.IsNullOrEmpty(medium))
                        {
                            ii = Imaging.GetImageFromURL(medium);
                            LogDebug.WriteLine("* cached images & urls from last.FM: " + thumb + " & " + medium);
                            imageURL = medium;
                            imageThumbURL = thumb;
                        }
                    }

                    // Amazon is asked only when a regional server is set and neither an image nor
                    // Last.fm URLs were found. This block records URLs but never sets ii, so a hit
                    // stores Amazon URLs in the row without writing a local file.
                    if (webSearch && search && ii == null && AmazonServer != "" && imageURL == "" && imageThumbURL == "")
                    {
                        LogDebug.WriteLine(". AMAZON WEB SEARCH");
                        try
                        {
                            // Transport security means the call goes over HTTPS; the message size
                            // cap is raised to int.MaxValue so a large reply is not rejected by
                            // the binding's default limit.
                            BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.Transport);
                            binding.MaxReceivedMessageSize = int.MaxValue;

                            using (AWSECommerceServicePortTypeClient client = new AWSECommerceServicePortTypeClient(binding, new EndpointAddress(webServiceUrl)))
                            {
                                // The signing behaviour is added before the first call so every
                                // outgoing request is signed with the secret key.
                                client.ChannelFactory.Endpoint.Behaviors.Add(new AmazonSigningEndpointBehavior(accessKeyId, secretKey));

                                ItemSearch itemSearch = new ItemSearch();
                                ItemSearchRequest request = new ItemSearchRequest();

                                itemSearch.AWSAccessKeyId = accessKeyId;
                                itemSearch.AssociateTag = associateTag;

                                request.ResponseGroup = new string[] { "Images" };
                                request.SearchIndex = "Music";
                                // Artist and title go through normalise, which leaves only ASCII
                                // characters in the search terms.
                                request.Artist = normalise(a.TitledArtists);
                                request.Title = normalise(ExtensionMethods.StripTrailingBrackets(a.Name));
                                wait1Second();
                                itemSearch.Request = new ItemSearchRequest[] { request };

                                // Send the request, using synchronous call
                                ItemSearchResponse wsResponse = client.ItemSearch(itemSearch);

                                if (wsResponse == null)
                                {
                                    throw new Exception("Server Error - no response recieved!");
                                }

                                Items[] itemsArray = wsResponse.Items;
                                if (itemsArray == null)
                                {
                                    throw new Exception("Server Error - empty response!");
                                }

                                // Only the first result block's request errors are checked; the
                                // first error message becomes an exception, which the catch below
                                // logs before the method moves on with no Amazon URLs.
                                if (itemsArray[0].Request.Errors != null)
                                {
                                    throw new Exception(itemsArray[0].Request.Errors[0].Message);
                                }

                                if (itemsArray != null)
                                {
                                    // Only the first result block is used, because the outer loop
                                    // always breaks. Within it the first item whose ASIN MyMusic
                                    // does not exclude for this album is taken.
                                    foreach (Items items in itemsArray)
                                    {
                                        if (items == null) break;
                                        Item[] itemArray = items.Item;
                                        if (itemArray == null) break;

                                        foreach (Item item in itemArray)
                                        {
                                            // find first one not in the cache that lookesl like a cover
                                            if (!MyMusic.IsASINExcluded(a.Id, item.ASIN))
                                            {
                                                // The large image URL becomes the cover URL and the
                                                // medium image URL the thumbnail URL.
                                                imageURL = item.LargeImage.URL;
                                                imageThumbURL = item.MediumImage.URL;
                                                LogDebug.WriteLine("* cached URLs from Amazon: " + imageThumbURL + " & " + imageURL);
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            LogDebug.WriteLine(". exception in GetCover amazon search: {0}", e.Message);
                            LogDebug.WriteLine(e.StackTrace);
                        }
                    }

                    // Only an image actually in hand is cached; otherwise both local paths stay
                    // empty and the row below stores empty paths.
                    if (ii != null)
                    {
                        LogDebug.WriteLine("cache found image");
                        ThumbFilePath = a.NewThumbnailFileName(HTMLGenerator.thumbSize);
                        CoverFilePath = a.NewCoverFileName();
                        // imgLocation is set only by the song-folder source; images from tags or
                        // Last.fm are re-encoded by CacheImage.
                        CacheImage(a, ii, imgLocation, false); // cache it and do all necessary copies
                    }

                    // This bookkeeping runs even when nothing was found, so CoverSearched becomes
                    // true and later calls see status -1 unless a URL was stored.
                    ReferenceDB.AlbumRow arow = MyMusic.GetAlbumRow(a.Id);
                    if (arow == null)
                    {
                        try
                        {
                            LogDebug.WriteLine(". insert new cache row");
                            ReferenceDB.AlbumRow row = MyMusic.ReferenceDatabase.Album.NewAlbumRow();

                            row.AlbumKey = a.Id;
                            row.smallImageUrl = imageThumbURL;
                            row.largeImageUrl = imageURL;
                            row.LocalThumbnailPath = ThumbFilePath;
                            row.LocalImagePath = CoverFilePath;
                            row.CoverSearched = true;

                            MyMusic.ReferenceDatabase.Album.AddAlbumRow(row);
                        }
                        catch (Exception e)
                        {
                            LogDebug.WriteLine("Error trying to write row: " + e.Message);
                        }
                    }
                    else
                    {
                        LogDebug.WriteLine(". update the cached row");
                        // Existing URLs and paths are overwritten only when either of the pair is
                        // null or empty, so values from earlier lookups survive. When they are
                        // overwritten, both values may be replaced with empty strings.
                        if (arow.IssmallImageUrlNull()
                            || arow.IslargeImageUrlNull()
                            || arow.smallImageUrl == ""
                            || arow.largeImageUrl == "")
                        {
                            arow.smallImageUrl = imageThumbURL;
                            arow.largeImageUrl = imageURL;
                        }

                        if (arow.IsLocalImagePathNull()
                            || arow.IsLocalThumbnailPathNull()
                            || arow.LocalImagePath == ""
                            || arow.LocalThumbnailPath == "")
                        {
                            arow.LocalThumbnailPath = ThumbFilePath;
                            arow.LocalImagePath = CoverFilePath;
                        }

                        arow.CoverSearched = true;
                    }
                }
            }
            catch (System.Threading.ThreadAbortException e)
            {
                LogDebug.WriteLine("GetCover ThreadAbortException");
                // A thread abort is logged and rethrown rather than turned into a null result.
                throw e;
            }
            catch (Exception e)
            {
                LogDebug.WriteLine("GetCover EXCEPTION: " + e.Message);
                          LogDebug.WriteLine(e.StackTrace);
                return null;
            }

            LogDebug.WriteLine("GetCover end");
            return ii;
        }

        /// <summary>
        /// Writes the full cover, unless thumbOnly is set, and a thumbnail for the album, after
        /// clearing its in-memory art. A .jpg source path is copied unchanged, and any other image
        /// is saved as JPEG. If that fails, PNG data is written through a FileStream to the same
        /// .jpg path. The thumbnail is always PNG. When the full cover was written, it is
        /// force-copied to the album folder. A null image does nothing, and errors from the
        /// fallback writes reach the outer catch and are logged.
        /// </summary>
        public static void CacheImage(Album a, Image ii, string imgLocation, bool thumbOnly)
        {
            try
            {
                String finalCoverFilePath = a.NewCoverFileName();
                if (ii != null)
                {
                    a.ClearArt();

                    if (!thumbOnly)
                    {
                        LogDebug.WriteLine(". cache to " + finalCoverFilePath);

                        //  make sure it's not there first
                        try
                        {
                            if (File.Exists(finalCoverFilePath))
                            {
                                LogDebug.WriteLine(". delete cache first");
                                File.Delete(finalCoverFilePath);
                                LogDebug.WriteLine(". deleted");
                            }
                            // The copy is chosen only for a source path ending exactly in ".jpg",
                            // in lower case; ".JPG" or ".jpeg" sources are re-encoded through
                            // SaveCopy instead.
                            if (!String.IsNullOrEmpty(imgLocation) && imgLocation.EndsWith(".jpg"))
                            {
                                LogDebug.WriteLine("COPY image " + imgLocation + " to " + finalCoverFilePath);
                                File.Copy(imgLocation, finalCoverFilePath, true);
                            }
                            else
                            {
                                LogDebug.WriteLine("Save image to " + finalCoverFilePath);
                                ii.SaveCopy(finalCoverFilePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                            }
                        }
                        catch (Exception e)
                        {
                            LogDebug.WriteLine(". exception caching, " + e.Message);
                            LogDebug.WriteLine(". try again using filestream and Png");
                            using (FileStream stream = new FileStream(finalCoverFilePath, FileMode.OpenOrCreate))
                            {
                                ii.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                                stream.Close();
                            }
                            LogDebug.WriteLine(". ok!");
                        }
                    }

                    // The thumbnail path is taken for the current HTMLGenerator.thumbSize, the
                    // same width GenerateMusoThumbnail scales to.
                    String path = a.NewThumbnailFileName(HTMLGenerator.thumbSize);


                    LogDebug.WriteLine(". cache thumbnail to {0}", path);
                    Image newII = GenerateMusoThumbnail(ii);

                    try
                    {
                        if (File.Exists(path))
                        {
                            LogDebug.WriteLine(". delete thumbnail first");
                            File.Delete(path);
                            LogDebug.WriteLine(". deleted");
                        }
                        newII.SaveCopy(path, System.Drawing.Imaging.ImageFormat.Png);
                        newII.Dispose();
                    }
                    catch (Exception e)
                    {
                        LogDebug.WriteLine(". exception caching thumb, " + e.Message);
                        LogDebug.WriteLine(e.StackTrace);
                        LogDebug.WriteLine(". try again using filestream");
                        using (FileStream stream = new FileStream(path, FileMode.OpenOrCreate))
                        {
                            newII.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                            newII.Dispose();
                            stream.Close();
                        }
                        LogDebug.WriteLine(". ok!");
                    }

                    // Force is passed so the album folder picks up the new cover even when an
                    // older musoCover.jpg is already there.
                    if (!thumbOnly)
                        CheckCacheCopied(finalCoverFilePath, a, true);
                }
            }
            catch (Exception e)
            {
                LogDebug.WriteLine(". exception caching, " + e.Message);
                LogDebug.WriteLine(e.StackTrace);
            }
        }
        #endregion

        #region Regenerate Thumbnails
        /// <summary>
        /// Deletes all thumbnails and their row references, then rebuilds a PNG thumbnail for every
        /// album in the Album or Compilation category that has a cover file or stored URL. Progress
        /// is reported in whole percents through RegenPercentCompleted. Errors on single albums are
        /// logged and counted; the tenth error is rethrown and the outer catch ends the run,
        /// leaving the remaining albums without thumbnails. Rows are updated but not saved.
        /// </summary>
        public static void RegenerateAllThumbnails()
        {
            int errs = 0;
            int upd = 0;
            try
            {
                ClearThumbnails(true);

                LogDebug.WriteLine("Re-Generate Thumbnails");

                AlbumCollection ac = new AlbumCollection();
                //Step 1 - Find all Albums
                foreach (Album alb in MyMusic._allAlbums)
                {
                    if (alb._albumCategory == Album.AlbumCategory.Album || alb._albumCategory == Album.AlbumCategory.Compilation)
                        ac.Add(alb);
                }

                int album1Count = ac.Count;

                int lastpc = -1;
                int pc = 0;
                int numAlbs = 0;

                //  Loop through all eligible albums
                foreach (Album a in ac)
                {
                    try
                    {
                        // numAlbs++ yields the count before incrementing, so with 200 albums the
                        // first reports 0 and the last (19900 / 200) reports 99. An empty
                        // collection never enters the loop, so there is no division by zero.
                        pc = (numAlbs++ * 100) / album1Count;
                        if (pc != lastpc && RegenPercentCompleted != null)
                        {
                            RegenPercentCompleted(null, new ProgressEventArgs(pc, "Regenerating Thumbnails"));
                        }
                        lastpc = pc;
                        //  Only do it if we have cached artwork
                        if (CoverCached(a) > 0)
                        {
                            //  Generate if necessary & get the artwork
                            Image ii = Imaging.GetImageFromURL(a.CoverFile);
                            // Status 1 or 2 qualifies; the source image is fetched from
                            // a.CoverFile through Imaging.GetImageFromURL, and the existing
                            // thumbnail at this path is deleted before the new one is saved.
                            string thumbPath = a.NewThumbnailFileName(HTMLGenerator.thumbSize);
                            //  generate a thumbnail from the original
                            Image tii = GenerateMusoThumbnail(ii);
                            if (System.IO.File.Exists(thumbPath))
                                System.IO.File.Delete(thumbPath);
                            tii.SaveCopy(thumbPath, System.Drawing.Imaging.ImageFormat.Png);
                            tii.Dispose();
                            upd++;
                            //  Update the cache with this info
                            ReferenceDB.AlbumRow arow = MyMusic.FindAlbum(a.Id);
                            if (arow == null)
                            {
                                ReferenceDB.AlbumRow row = MyMusic.ReferenceDatabase.Album.NewAlbumRow();

                                row.AlbumKey = a.Id;
                                row.LocalThumbnailPath = thumbPath;
                                // A new row records the cover path and the searched flag only when
                                // a cover file is on disk; a URL-only album gets just the
                                // thumbnail path.
                                if (AlbumDataManager.CoverCached(a) == 1)
                                {
                                    row.LocalImagePath = a.CoverFile;
                                    row.CoverSearched = true;
                                }

                                MyMusic.ReferenceDatabase.Album.AddAlbumRow(row);
                            }
                            else
                            {
                                arow.LocalThumbnailPath = thumbPath;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogDebug.WriteLine(". error generating thumbnail for " + a.Name + " : " + ex.Message);
                        // The tenth failure is rethrown to the outer catch, which logs how many
                        // thumbnails were done before the run stopped.
                        if (++errs > 9) throw ex;
                    }
                }

                LogDebug.WriteLine("Finished re-generating {0} thumbnails, {1} errors", upd, errs);
            }
            catch (Exception exception)
            {
                LogDebug.WriteLine("Abort after {0} errors re-generating {1} thumbnails: {2}", errs, upd, exception.Message);
            }
        }
        #endregion

        #region Covert Image Scanning Helpers
        /// <summary>
        /// Scales the image to thumbSize wide, keeping the aspect ratio with integer division: a
        /// 500x400 original at size 150 gives 150 x (150*400/500) = 150x120.
        /// </summary>
        public static Image GenerateMusoThumbnail(Image original)
        {
            int size = HTMLGenerator.thumbSize;
            return original.GenerateThumbnail(new Size(size, (size * original.Height) / original.Width));
        }

        /// <summary>
        /// Returns the first image matching any space-separated pattern in fileSpec. Without
        /// allSubFolders it checks, in order, the folder itself, its scans and covers subfolders,
        /// then scans and covers beside it under the parent. With allSubFolders only the folder
        /// itself is checked at each level, followed by each subfolder recursively, depth first.
        /// </summary>
        private static FileInfo scanForCover(DirectoryInfo di, string fileSpec, bool allSubFolders)
        {
            int maxI = allSubFolders ? 1 : 5;

            for (int i = 0; i < maxI; i++)
            {
                DirectoryInfo di2;

                if (i == 0)
                    di2 = di;
                else if (i == 1)
                    di2 = new DirectoryInfo(Path.Combine(di.FullName, "scans"));
                else if (i == 2)
                    di2 = new DirectoryInfo(Path.Combine(di.FullName, "covers"));
                else if (i == 3)
                    di2 = new DirectoryInfo(Path.Combine(di.Parent.FullName, "scans"));
                else
                    di2 = new DirectoryInfo(Path.Combine(di.Parent.FullName, "covers"));

                // Folders that DirectoryExistsTimeout does not confirm within its 2000 limit are
                // skipped, so a slow path does not stall the scan.
                if (CustomFunctions.GenericFunctions.DirectoryExistsTimeout(di2.FullName, 2000))
                {
                    // All patterns are tried in one folder before the next folder, so a match for
                    // a later pattern in an earlier folder beats a match for the first pattern
                    // further on.
                    string[] fss = fileSpec.Split(' ');
                    FileInfo fi = null;
                    foreach (string fst in fss)
                    {
                        if (!String.IsNullOrEmpty(fst.Trim()))
                        {
                            fi = firstImageFile(di2, fst.Trim());
                            if (fi != null) return fi;
                        }
                    }
                }
            }

            if (allSubFolders)
            {
                FileInfo fi = null;
                // GetDirectories is not guarded here, so an access error travels up to the
                // folder-search catch in GetCover, which logs it and moves on to the tag search.
                foreach (DirectoryInfo d2 in di.GetDirectories())
                {
                    fi = scanForCover(d2, fileSpec, true);
                    if (fi != null) return fi;
                }
            }
            return null;
        }

        /// <summary>
        /// A pattern ending ".*" is tried as .png, .jpg, .jpeg and then .gif, so front.png wins
        /// over front.jpg. Any other pattern is passed to GetFiles unchanged. The first entry
        /// GetFiles returns is taken, and GetFiles guarantees no order. A folder that does not
        /// exist gives null.
        /// </summary>
        private static FileInfo firstImageFile(DirectoryInfo di, string searchPattern)
        {
            if (!di.Exists) return null;

            if (searchPattern.EndsWith(".*"))
            {
                FileInfo[] fis;

                fis = di.GetFiles(searchPattern.Replace(".*", ".png"), SearchOption.TopDirectoryOnly);
                if (fis.Length > 0) return fis[0];
                fis = di.GetFiles(searchPattern.Replace(".*", ".jpg"), SearchOption.TopDirectoryOnly);
                if (fis.Length > 0) return fis[0];
                fis = di.GetFiles(searchPattern.Replace(".*", ".jpeg"), SearchOption.TopDirectoryOnly);
                if (fis.Length > 0) return fis[0];
                fis = di.GetFiles(searchPattern.Replace(".*", ".gif"), SearchOption.TopDirectoryOnly);
                if (fis.Length > 0) return fis[0];
                return null;
            }
            else
            {
                FileInfo[] fis = di.GetFiles(searchPattern, SearchOption.TopDirectoryOnly);
                if (fis.Length > 0) return fis[0];
                return null;
            }
        }
        #endregion

        #region Amazon Album Data

        /// <summary>
        /// Asks Amazon SimilarityLookup for products similar to the given ASIN and returns them as
        /// HTML list items, each an optional "Artist: " prefix and a link to the detail page.
        /// Unlike the cover search, every result block and every item is used. Items without
        /// attributes are skipped. Any error is logged and whatever was built so far is returned,
        /// possibly an empty string.
        /// </summary>
        private static string makeListLinks(string asin)
        {
            StringBuilder links = new StringBuilder();

            try
            {
                BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.Transport);
                binding.MaxReceivedMessageSize = int.MaxValue;

                using (AWSECommerceServicePortTypeClient client = new AWSECommerceServicePortTypeClient(binding, new EndpointAddress(webServiceUrl)))
                {

                    client.ChannelFactory.Endpoint.Behaviors.Add(new AmazonSigningEndpointBehavior(accessKeyId, secretKey));

                    SimilarityLookup similarityLookup = new SimilarityLookup();
                    SimilarityLookupRequest request = new SimilarityLookupRequest();
                    similarityLookup.AWSAccessKeyId = accessKeyId;
                    similarityLookup.AssociateTag = associateTag;
                    // Compose the parameters

                    request.ResponseGroup = new string[] { "Small" };
                    request.ItemId = new string[] { asin };

                    similarityLookup.Request = new SimilarityLookupRequest[] { request };

                    // Send the request, using synchronous call
                    SimilarityLookupResponse wsResponse = client.SimilarityLookup(similarityLookup);

                    if (wsResponse == null)
                    {
                        throw new Exception("Server Error - no response recieved!");
                    }

                    Items[] itemsArray = wsResponse.Items;
                    if (itemsArray == null)
                    {
                        throw new Exception("Server Error - empty response!");
                    }

                    if (itemsArray[0].Request.Errors != null)
                    {
                        throw new Exception(itemsArray[0].Request.Errors[0].Message);
                    }

                    if (itemsArray != null)
                    {
                        foreach (Items items in itemsArray)
                        {
                            if (items != null)
                            {
                                Item[] itemArray = items.Item;
                                if (itemArray != null)
                                {
                                    foreach (Item item in itemArray)
                                    {
                                        if (item == null) continue;
                                        if (item.ItemAttributes == null) continue;
                                        // Only the first listed artist is shown; an item with no
                                        // artist array gets no prefix.
                                        string a = item.ItemAttributes.Artist == null ? "" : WebUtility.HtmlEncode(item.ItemAttributes.Artist[0]) + ": ";
                                        links.AppendFormat("<li>{0}" + "<a class='externalLink' href=\"{1}\" onClick=\"ClickLinkExternal(this)\">{2}</a></li>", a, WebUtility.HtmlEncode(item.DetailPageURL),
                                            WebUtility.HtmlEncode(item.ItemAttributes.Title));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogDebug.WriteLine("Error in Amazon makeLinkLists: {0}", e.Message);
                LogDebug.WriteLine(e.StackTrace);
            }
            return links.ToString();
        }

        /// <summary>
        /// Searches Amazon music for the artist and title and builds three fragments from the first
        /// non-excluded item of the first result block. The reviews fragment holds the editorial
        /// reviews other than the product description, plus a customer-review link. The links
        /// fragment holds similar products, a buy link with prices, and cache-reset and wrong-album
        /// controls. The track listing reads like "[1] Intro [2] Song ". The day parameter is only
        /// logged: this method always queries and never caches. An empty AmazonServer returns empty
        /// strings, and a failure returns whatever was built.
        /// </summary>
        public static void GetAmazonAlbumData(string Artist, string Album, string AlbumKey, out string reviewtext, out string links, out string trackListing, int getFromCacheIfLessThanNDaysOld)
        {
            StringBuilder reviews = new StringBuilder();
            StringBuilder linklist = new StringBuilder();
            StringBuilder tracklist = new StringBuilder();
            reviewtext = "";
            links = "";
            trackListing = "";

            if (AmazonServer == "") return;

            LogDebug.WriteLine("GetAmazonAlbumData " + Artist + "/" + Album + " days=" + getFromCacheIfLessThanNDaysOld.ToString());

            // Do a remote query
            LogDebug.WriteLine(". amazon lookup");
            try
            {
                try
                {
                    BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.Transport);
                    binding.MaxReceivedMessageSize = int.MaxValue;

                    using (AWSECommerceServicePortTypeClient client = new AWSECommerceServicePortTypeClient(binding, new EndpointAddress(webServiceUrl)))
                    {
                        client.ChannelFactory.Endpoint.Behaviors.Add(new AmazonSigningEndpointBehavior(accessKeyId, secretKey));

                        ItemSearch itemSearch = new ItemSearch();
                        ItemSearchRequest request = new ItemSearchRequest();

                        itemSearch.AWSAccessKeyId = accessKeyId;
                        itemSearch.AssociateTag = associateTag;

                        // The response groups request the sections read below: editorial and
                        // customer reviews, tracks and similar products.
                        request.ResponseGroup = new string[] { "Medium", "EditorialReview", "Reviews", "Tracks", "Similarities" };
                        request.SearchIndex = "Music";
                        request.Artist = normalise(Artist);
                        request.Title = normalise(ExtensionMethods.StripTrailingBrackets(Album));

                        LogDebug.WriteLine(". Searching for " + Artist + " / " + Album + " extra info ...");
                        wait1Second();
                        itemSearch.Request = new ItemSearchRequest[] { request };

                        // Send the request, using synchronous call
                        ItemSearchResponse wsResponse = client.ItemSearch(itemSearch);

                        if (wsResponse == null)
                        {
                            throw new Exception("Server Error - no response recieved!");
                        }

                        Items[] itemsArray = wsResponse.Items;
                        if (itemsArray == null)
                        {
                            throw new Exception("Server Error - empty response!");
                        }

                        // Same handling as in the cover search: the first error of the first
                        // request becomes an exception that the inner catch logs.
                        if (itemsArray[0].Request.Errors != null)
                        {
                            throw new Exception(itemsArray[0].Request.Errors[0].Message);
                        }

                        if (itemsArray != null)
                        {
                            foreach (Items items in itemsArray)
                            {
                                if (items == null) break;
                                Item[] itemArray = items.Item;
                                if (itemArray == null) break;

                                foreach (Item item in itemArray)
                                {
                                    // find first one not in the cache
                                    if (!MyMusic.IsASINExcluded(AlbumKey, item.ASIN))
                                    {
                                        //  Similar products for Amazon link
                                        if (item.SimilarProducts != null)
                                        {
                                            // An item with similar products costs a second
                                            // request, a SimilarityLookup for its ASIN made
                                            // through makeListLinks.
                                            linklist.AppendLine("<div class=grp><b>Peers:</b>\n<ul>");
                                            linklist.AppendLine(makeListLinks(item.ASIN));
                                            linklist.AppendLine("</ul>\n</div>");
                                        }
                                        //  Tracks
                                        if (item.Tracks != null)
                                        {
                                            TracksDisc[] discs = item.Tracks;
                                            if (discs != null)
                                            {
                                                foreach (TracksDisc disc in discs)
                                                {
                                                    if(disc == null) continue;
                                                    TracksDiscTrack[] tracks = disc.Track;
                                                    if (tracks != null)
                                                    {
                                                        foreach (TracksDiscTrack tr in tracks)
                                                        {
                                                            if (tr == null) continue;
                                                            // Tracks from every disc are appended to one string,
                                                            // each as "[number] title " with a trailing space.
                                                            tracklist.AppendFormat("[{0}] {1} ", tr.Number, tr.Value);
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        //  Now for the Editorial Reviews
                                        EditorialReview[] eds = item.EditorialReviews;
                                        if (eds != null)
                                        {
                                            foreach (EditorialReview ed in eds)
                                            {
                                                if (ed == null) continue;
                                                if (ed.Source != "Product Description")
                                                {
                                                    // The empty catch drops only the one review whose
                                                    // formatting fails and keeps the rest.
                                                    try
                                                    {
                                                        reviews.AppendFormat("<div class='review'><b>{0} Editorial Review</b><br>{1}</div>",
                                                            WebUtility.HtmlEncode(ed.Source), ed.Content);
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }

                                        //  Check for customer reviews & append to above
                                        CustomerReviews cr = item.CustomerReviews;
                                        // Only a link to the customer review page is added, not
                                        // the review text.
                                        if (cr != null && cr.HasReviews)
                                        {
                                            reviews.AppendFormat("<div><a href='{0}' onClick=\"ClickLink(this)\">Customer Reviews</a></div>", WebUtility.HtmlEncode(cr.IFrameURL));
                                        }
                                        //  Now do the link on the links tab, plus the extra data
                                        if (item.DetailPageURL != "")
                                        {
                                            if ((item.SmallImage != null) && (item.SmallImage.URL != null) && (item.SmallImage.URL != ""))
                                                linklist.AppendFormat("<img style=\"float:left; height:30px; width:30px;margin-right:2px;margin-bottom:3px;\" src='{0}'/>", WebUtility.HtmlEncode(item.SmallImage.URL));
                                            linklist.AppendFormat("<div>Buy on <a href=\"{0}\" onClick=\"ClickLinkExternal(this)\" class='externalLink'>Amazon</a>", WebUtility.HtmlEncode(item.DetailPageURL));
                                            // List price and lowest new price are added only when
                                            // present and non-empty, e.g. "Buy on Amazon for 9.99
                                            // (7.50)".
                                            if (item.ItemAttributes != null && item.ItemAttributes.ListPrice != null && item.ItemAttributes.ListPrice.FormattedPrice != "")
                                                linklist.AppendFormat(" for {0}", WebUtility.HtmlEncode(item.ItemAttributes.ListPrice.FormattedPrice));
                                            if (item.OfferSummary != null && item.OfferSummary.LowestNewPrice != null && item.OfferSummary.LowestNewPrice.FormattedPrice != "")
                                                linklist.AppendFormat(" ({0})", WebUtility.HtmlEncode(item.OfferSummary.LowestNewPrice.FormattedPrice));
                                            linklist.AppendLine("</div>");
                                            // These spans call back into the hosting page's
                                            // window.external object, passing the album key, and
                                            // for WrongAlbum the item's ASIN as well.
                                            linklist.AppendFormat("<span id='clearAmazonCache' title='Clear/Refresh Amazon Data for this Album' onClick=\"return window.external.ResetAmazonCache('{0}')\"> </span>", AlbumKey);
                                            linklist.AppendFormat("<span id='wrongAlbum' title='This is not the correct album, suggest another' onClick=\"return window.external.WrongAlbum('{0}','{1}')\"> </span>", AlbumKey, WebUtility.HtmlEncode(item.ASIN));
                                        }
                                        // Only the first acceptable item is used, and the outer
                                        // break then ends the scan after the first result block.
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    LogDebug.WriteLine("Exception in GetAmazonAlbumData: " + e.Message);
                    LogDebug.WriteLine(e.StackTrace);
                }

                // The outputs are assigned even after an inner failure, so any text gathered
                // before the error is returned.
                reviewtext = reviews.ToString();
                links = linklist.ToString();
                trackListing = tracklist.ToString();

                LogDebug.WriteLine(". got amazon data lengths {0} {1} {2}", reviewtext.Length, links.Length, trackListing.Length);

            }
            catch (System.Threading.ThreadAbortException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                LogDebug.WriteLine("GetAlbumData EXCEPTION: " + e.Message);
                return;
            }
        }
        #endregion

        #region Last.FM Album Data

        /// <summary>
        /// Returns the album's Last.fm summary, full text and small and large image URLs, using the
        /// same day rule as the other getters and honouring a per-album LastFMDisable flag. After a
        /// query only non-empty values overwrite cached fields, but the stamp is always refreshed.
        /// The text is trimmed of the user-contributed footer and, when non-empty, prefixed with a
        /// hide icon whose click calls rejectLastFMAlbum with the album key.
        /// </summary>
        public static void GetLastFMAlbumData(string Artist, string Album, string AlbumKey, out string summary, out string info, out string smallImageUrl, out string largeImageUrl, int getFromCacheIfLessThanNDaysOld)
        {
            summary = "";
            info = "";
            smallImageUrl = "";
            largeImageUrl = "";
            if (!LastFmLookups) return;

            LogDebug.WriteLine("GetLastFMAlbumData for " + Artist + "/" + Album + " days=" + getFromCacheIfLessThanNDaysOld.ToString());

            //  Look to see if we already have a cached version of this
            ReferenceDB.AlbumRow arow = MyMusic.GetAlbumRow(AlbumKey);
            // An album flagged LastFMDisable gets empty outputs without any lookup.
            if (arow != null && !arow.IsLastFMDisableNull() && arow.LastFMDisable == true) return;

            bool usedCache = false;
            // A row without a LastFMLastChecked stamp, such as one created by GetCover or
            // SetAlbumNote, always counts as a cache miss.
            if (getFromCacheIfLessThanNDaysOld > 0 && arow != null && !arow.IsLastFMLastCheckedNull())
            {
                if (getFromCacheIfLessThanNDaysOld >= 999 || arow.LastFMLastChecked > DateTime.Now.AddDays(-getFromCacheIfLessThanNDaysOld))
                {
                    summary = arow.IsAlbumSummaryNull() ? "" : arow.AlbumSummary;
                    info = arow.IsAlbumInfoNull() ? "" : arow.AlbumInfo;
                    smallImageUrl = arow.IssmallImageUrlNull() ? "" : arow.smallImageUrl;
                    largeImageUrl = arow.IslargeImageUrlNull() ? "" : arow.largeImageUrl;
                    LogDebug.WriteLine(". used cached data lengths {0},{1},{2},{3}", summary.Length, info.Length, smallImageUrl.Length, largeImageUrl.Length);
                    usedCache = true;
                }
            }

            // Do a remote query
            if (!usedCache && getFromCacheIfLessThanNDaysOld < 999)
            {
                LogDebug.WriteLine(". last.fm lookup");
                try
                {
                    GetLastFMAlbumData(Artist, Album, out summary, out info, out smallImageUrl, out largeImageUrl);
                    LogDebug.WriteLine(". got last.fm data lengths {0},{1},{2},{3}", summary.Length, info.Length, smallImageUrl.Length, largeImageUrl.Length);
                }
                catch (System.Threading.ThreadAbortException e)
                {
                    throw e;
                }
                catch (Exception e)
                {
                    LogDebug.WriteLine("GetAlbumData EXCEPTION: " + e.Message);
                    // On failure every output stays empty, with no hide icon, and the stamp is
                    // unchanged, so the next call queries again.
                    return;
                }

                if (arow != null)
                {
                    LogDebug.WriteLine(". update the cached row");
                    // Only non-empty results overwrite cached text or URLs, so a thin reply does
                    // not erase earlier data; the stamp always moves to now.
                    if (summary != "") arow.AlbumSummary = summary;
                    if (info != "") arow.AlbumInfo = info;
                    if (smallImageUrl != "") arow.smallImageUrl = smallImageUrl;
                    if (largeImageUrl != "") arow.largeImageUrl = largeImageUrl;
                    arow.LastFMLastChecked = DateTime.Now;
                }
                else
                {
                    try
                    {
                        LogDebug.WriteLine(". insert new cache row");
                        ReferenceDB.AlbumRow row = MyMusic.ReferenceDatabase.Album.NewAlbumRow();

                        row.AlbumKey = AlbumKey;
                        // A new row stores the results even when they are empty, together with the
                        // stamp, so an album that Last.fm knows nothing about is not queried again
                        // until the stamp ages past the day limit.
                        row.AlbumSummary = summary;
                        row.AlbumInfo = info;
                        row.smallImageUrl = smallImageUrl;
                        row.largeImageUrl = largeImageUrl;
                        row.LastFMLastChecked = DateTime.Now;

                        MyMusic.ReferenceDatabase.Album.AddAlbumRow(row);
                    }
                    catch (Exception e)
                    {
                        LogDebug.WriteLine("Error trying to write row: " + e.Message);
                    }
                }
            }

            // Runs on cached and fresh text alike; the hide icon is added only after trimming, so
            // trimEnd never sees the icon markup.
            summary = trimEnd(summary);
            info = trimEnd(info);
            if (summary != "")
                summary = string.Format("<img style='width:12px;cursor:pointer;float:right;' src='cross.png' onclick='$(this).parents(\".albumInfo\").hide(\"slow\"); window.external.rejectLastFMAlbum(\"{0}\")' title='Hide'/>", AlbumKey) + summary;
            if (info != "")
                info = string.Format("<img style='width:12px;cursor:pointer;float:right;' src='cross.png' onclick='$(this).parents(\".albumInfo\").hide(\"slow\"); window.external.rejectLastFMAlbum(\"{0}\")' title='Hide'/>", AlbumKey) + info;

        }

        /// <summary>
        /// Calls Last.fm album.getinfo with " &amp; " turned into " and " in both names and the
        /// album name passed through StripTrailingBrackets, then reads the first summary and
        /// content elements. A fetch error becomes an exception. An empty reply leaves all four
        /// outputs empty.
        /// </summary>
        private static void GetLastFMAlbumData(string artistName, string albumName, out string albumSummary, out string albumInfo, out string smallImageUrl, out string largeImageUrl) //throws Exception
        {
            string queryUrl = String.Format("http://ws.audioscrobbler.com/2.0/?method=album.getinfo&artist={0}&album={1}&api_key={2}",
                Uri.EscapeDataString(artistName.Replace(" & ", " and ")),
                Uri.EscapeDataString(ExtensionMethods.StripTrailingBrackets(albumName).Replace(" & ", " and ")), api_key);
            string error = "";
            string xmlString = WebStuff.GetWebContent(queryUrl, out error);
            if (error != "") throw new Exception(error);

            albumInfo = "";
            albumSummary = "";
            smallImageUrl = "";
            largeImageUrl = "";

            if (xmlString != "")
            {
                XmlDataDocument xmldoc = new XmlDataDocument();
                xmldoc.LoadXml(xmlString);
                XmlNodeList items = xmldoc.GetElementsByTagName("summary");
                if (items.Count > 0)
                    albumSummary = items[0].InnerText;

                items = xmldoc.GetElementsByTagName("content");
                if (items.Count > 0)
                    albumInfo = items[0].InnerText;

                items = xmldoc.GetElementsByTagName("image");
                // At least four image elements are needed; the third in document order becomes the
                // small URL and the fourth the large URL, and with fewer both stay empty.
                if (items.Count > 3)
                {
                    smallImageUrl = items[2].InnerText;
                    largeImageUrl = items[3].InnerText;
                }
            }

            albumInfo = trimEnd(albumInfo);
            albumSummary = trimEnd(albumSummary);
        }
        #endregion

        #region Last.FM Artist Data
        /// <summary>
        /// Artist counterpart of the album getter. The name is passed through RoleAttributes.Strip
        /// before the key is built, and that stripped name is what a new row stores. A medium image
        /// URL is returned as well. Cached URLs containing the fixed token below are blanked, the
        /// same filter the remote parser applies. The hide icon calls rejectLastFMArtist with the
        /// artist key.
        /// </summary>
        public static void GetLastFMArtistData(string artistName, out string summary, out string info, out string smallImageUrl, out string mediumImageUrl, out string largeImageUrl, int getFromCacheIfLessThanNDaysOld)
        {
            artistName = RoleAttributes.Strip(artistName);
            string artistKey = MyMusic.ArtistKey(artistName, false);
            summary = "";
            info = "";
            smallImageUrl = "";
            mediumImageUrl = "";
            largeImageUrl = "";
            if (!LastFmLookups) return;

            LogDebug.WriteLine("GetLastFMArtistData for " + artistName + " days=" + getFromCacheIfLessThanNDaysOld.ToString());

            //  Look to see if we already have a cached version of this
            ReferenceDB.ArtistRow arow = MyMusic.FindArtist(artistKey);
            // An artist flagged LastFMDisable gets empty outputs without any lookup.
            if (arow != null && !arow.IsLastFMDisableNull() && arow.LastFMDisable == true) return;

            bool usedCache = false;
            if (getFromCacheIfLessThanNDaysOld > 0 && arow != null && !arow.IsLastFMLastCheckedNull())
            {
                if (getFromCacheIfLessThanNDaysOld >= 999 || arow.LastFMLastChecked > DateTime.Now.AddDays(-getFromCacheIfLessThanNDaysOld))
                {
                    summary = arow.IsArtistSummaryNull() ? "" : arow.ArtistSummary;
                    info = arow.IsArtistInfoNull() ? "" : arow.ArtistInfo;
                    smallImageUrl = arow.IssmallImageUrlNull() ? "" : arow.smallImageUrl;
                    mediumImageUrl = arow.IsmediumImageUrlNull() ? "" : arow.mediumImageUrl;
                    largeImageUrl = arow.IslargeImageUrlNull() ? "" : arow.largeImageUrl;
                    // Any cached URL containing this fixed token is returned as empty, so the same
                    // test applies whether the value comes from the cache or from a fresh query.
                    if (smallImageUrl.Contains("2a96cbd8b46e442fc41c2b86b821562f")) smallImageUrl = "";
                    if (mediumImageUrl.Contains("2a96cbd8b46e442fc41c2b86b821562f")) mediumImageUrl = "";
                    if (largeImageUrl.Contains("2a96cbd8b46e442fc41c2b86b821562f")) largeImageUrl = "";
                    LogDebug.WriteLine(". used cached data lengths {0},{1},{2},{3}", summary.Length, info.Length, smallImageUrl.Length, largeImageUrl.Length);
                    usedCache = true;
                }
            }

            //  Do a remote query if we haven't got info in cache
            if (!usedCache && getFromCacheIfLessThanNDaysOld < 999)
            {
                LogDebug.WriteLine(". last.fm lookup");
                try
                {
                    GetLastFMArtistData(artistName, out summary, out info, out smallImageUrl, out mediumImageUrl, out largeImageUrl);
                    LogDebug.WriteLine(". got last.fm data lengths {0},{1},{2},{3},{4}", summary.Length, info.Length, smallImageUrl.Length, mediumImageUrl.Length, largeImageUrl.Length);
                }
                catch (System.Threading.ThreadAbortException e)
                {
                    throw e;
                }
                catch (Exception e)
                {
                    LogDebug.WriteLine("GetArtistData EXCEPTION: " + e.Message);
                    return;
                }

                // As for albums, only non-empty values overwrite the cached row, and the stamp
                // always moves to now.
                if (arow != null)
                {
                    LogDebug.WriteLine(". update the cached row");
                    if (summary != "") arow.ArtistSummary = summary;
                    if (info != "") arow.ArtistInfo = info;
                    if (smallImageUrl != "") arow.smallImageUrl = smallImageUrl;
                    if (mediumImageUrl != "") arow.mediumImageUrl = mediumImageUrl;
                    if (largeImageUrl != "") arow.largeImageUrl = largeImageUrl;
                    arow.LastFMLastChecked = DateTime.Now;
                }
                else
                {
                    try
                    {
                        LogDebug.WriteLine(". insert new cache row");
                        ReferenceDB.ArtistRow row = MyMusic.ReferenceDatabase.Artist.NewArtistRow();

                        row.ArtistKey = artistKey;
                        row.ArtistName = artistName;
                        row.ArtistSummary = summary;
                        row.ArtistInfo = info;
                        row.smallImageUrl = smallImageUrl;
                        row.mediumImageUrl = mediumImageUrl;
                        row.largeImageUrl = largeImageUrl;
                        row.LastFMLastChecked = DateTime.Now;

                        MyMusic.ReferenceDatabase.Artist.AddArtistRow(row);
                    }
                    catch (Exception e)
                    {
                        LogDebug.WriteLine("Error trying to write row: " + e.Message);
                    }
                }
            }

            summary = trimEnd(summary);
            info = trimEnd(info);
            if (summary != "")
                summary = string.Format("<img style='width:12px;cursor:pointer;float:right;' src='cross.png' onclick='$(this).parents(\".albumInfo\").hide(\"slow\"); window.external.rejectLastFMArtist(\"{0}\");' title='Hide'/>", artistKey) + summary;
            if (info != "")
                info = string.Format("<img style='width:12px;cursor:pointer;float:right;' src='cross.png' onclick='$(this).parents(\".albumInfo\").hide(\"slow\"); window.external.rejectLastFMArtist(\"{0}\");' title='Hide'/>", artistKey) + info;
        }

        /// <summary>
        /// Cuts everything from the last occurrence of "User-contributed text " and trims trailing
        /// spaces and line breaks. For example, "Bio here.\n User-contributed text is available"
        /// becomes "Bio here.". Callers in this class always pass non-null strings.
        /// </summary>
        private static string trimEnd(string info)
        {
            string ii = info;
            int l = ii.LastIndexOf("User-contributed text ");
            if (l > -1) ii = ii.Substring(0, l);
            ii = ii.TrimEnd(' ', '\n', '\r');
            return ii;
        }

        /// <summary>
        /// Scrapes the artist's Last.fm images page with HtmlAgilityPack, picks a random gallery
        /// link, and turns its last path segment into a direct image URL. The URL is returned only
        /// if Imaging can actually fetch the image. Parsed link lists are cached per stripped name,
        /// including a null result, so an artist without gallery links is not fetched again until
        /// the cache is cleared. Any error returns an empty string.
        /// </summary>
        public static string GetRandomLastFMArtistPhotoUrl(string artistName)
        {
            string imageURL = "";
            artistName = RoleAttributes.Strip(artistName);
            try
            {
                HtmlNodeCollection images = null;
                if (lastFMimagesCache.ContainsKey(artistName))
                {
                    images = (HtmlNodeCollection)lastFMimagesCache[artistName];
                }
                else
                {
                    String imageResult = String.Format("http://www.last.fm/music/{0}/+images", artistName);
                    var w1 = new HtmlWeb();
                    var doc = new HtmlDocument();
                    doc = w1.Load(imageResult);

                    // SelectNodes returns null rather than an empty collection when nothing
                    // matches, so a non-null result always has at least one link.
                    images = doc.DocumentNode.SelectNodes("//li[@class='image-list-item-wrapper']/a");
                    // The whole cache is dropped when it reaches 100 entries rather than evicting
                    // a single entry, which keeps its size bounded.
                    if (lastFMimagesCache.Count >= 100) lastFMimagesCache.Clear();
                    lastFMimagesCache[artistName] = images;
                }
                if (images != null)
                {
                    // A new Random per call is seeded from the clock; Next(count) gives 0 to count
                    // - 1, e.g. 0 to 19 for twenty links.
                    Random r = new Random();
                    int i = r.Next(images.Count);
                    HtmlNode img = images[i];
                    var href = img.GetAttributeValue("href", null);
                    // The last path segment of the href becomes the image name: an href ending
                    // "/+images/abc123" gives ".../770x0/abc123.jpg".
                    var imagePart = href.Split('/').Last();
                    imageURL = "http://img2-ak.lst.fm/i/u/770x0/" + imagePart + ".jpg";
                    // The image is downloaded only to test that the URL works; the fetched image
                    // itself is not kept.
                    if (Imaging.GetImageFromURL(imageURL) == null)
                    {
                        LogDebug.WriteLine("GetRandomLastFMArtistPhotoUrl failed to get image {0} of {1}: {2} -> {3}", i, images.Count, img.ToString(), imageURL);
                        imageURL = "";
                    }
                    else
                    {
                        LogDebug.WriteLine("GetRandomLastFMArtistPhotoUrl got image {0} of {1}: {2} -> {3}", i, images.Count, href, imageURL);
                    }
                }
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine(". exception {0}", ex.Message);
            }
            return imageURL;
        }

        /// <summary>
        /// Calls Last.fm artist.getinfo and reads the first summary and content elements. With at
        /// least three image elements, the second becomes the small URL and the third the medium
        /// URL. The fifth becomes the large URL only when it exists and its first attribute's value
        /// is "mega". URLs containing the fixed token are blanked. Unlike the other queries, "
        /// &amp; " is not rewritten in the name here.
        /// </summary>
        private static void GetLastFMArtistData(string artistName, out string artistSummary, out string artistInfo, out string smallImageUrl, out string mediumImageUrl, out string largeImageUrl) //throws Exception
        {
            artistName = RoleAttributes.Strip(artistName);
            string queryUrl = String.Format("http://ws.audioscrobbler.com/2.0/?method=artist.getinfo&artist={0}&api_key={1}", Uri.EscapeDataString(artistName), api_key);
            string error = "";
            string xmlString = WebStuff.GetWebContent(queryUrl, out error);
            if (error != "") throw new Exception(error);

            artistInfo = "";
            artistSummary = "";
            smallImageUrl = "";
            mediumImageUrl = "";
            largeImageUrl = "";

            if (xmlString != "")
            {
                XmlDataDocument xmldoc = new XmlDataDocument();
                xmldoc.LoadXml(xmlString);
                XmlNodeList items = xmldoc.GetElementsByTagName("summary");
                if (items.Count > 0)
                    artistSummary = items[0].InnerText;

                items = xmldoc.GetElementsByTagName("content");
                if (items.Count > 0)
                    artistInfo = items[0].InnerText;

                items = xmldoc.GetElementsByTagName("image");
                if (items.Count > 2)
                {
                    smallImageUrl = items[1].InnerText;
                    mediumImageUrl = items[2].InnerText;
                    if (items.Count > 4 && items[4].Attributes[0].Value == "mega")
                        largeImageUrl = items[4].InnerText;
                }
                if (smallImageUrl.Contains("2a96cbd8b46e442fc41c2b86b821562f")) smallImageUrl = "";
                if (mediumImageUrl.Contains("2a96cbd8b46e442fc41c2b86b821562f")) mediumImageUrl = "";
                if (largeImageUrl.Contains("2a96cbd8b46e442fc41c2b86b821562f")) largeImageUrl = "";
            }
            artistSummary = trimEnd(artistSummary);
            artistInfo = trimEnd(artistInfo);
        }
        #endregion

        #region Web Helper Functions
        /// <summary>
        /// Encodes with code page 1251 and decodes the bytes as ASCII. ASCII characters pass
        /// through unchanged, characters the code page cannot hold are replaced by its encoding
        /// fallback, and any byte above 127 is read back as '?'. Null or empty input gives an empty
        /// string, and if the encoding is unavailable the input is returned as it was.
        /// </summary>
        private static string normalise(string x)
        {
            try
            {
                if (String.IsNullOrEmpty(x)) return "";
                byte[] b = System.Text.Encoding.GetEncoding(1251).GetBytes(x);
                return System.Text.Encoding.ASCII.GetString(b);
            }
            catch { return x; }
        }

        #endregion

        #region helper functions for helper functions ??
        /// <summary>
        /// When MyMusic.CopyArt is set, copies the cached cover to musoCover.jpg in the album's
        /// root folder. An existing copy is overwritten only when force is true. Albums with
        /// neither artist nor name are skipped, and every error, including a missing source file,
        /// is silently ignored.
        /// </summary>
        public static void CheckCacheCopied(string cvname, Album a, bool force)
        {
            // copy cached version to local folder if can
            try
            {
                if (MyMusic.CopyArt)
                {
                    string cvpath = Path.Combine(a.RootFolder(), "musoCover.jpg");
                    if (String.IsNullOrEmpty(a.TitledArtists) && String.IsNullOrEmpty(a.Name))
                        cvpath = "";
                    if (cvpath != "")
                    {
                        if (force || !File.Exists(cvpath))
                        {
                            File.Copy(cvname, cvpath, true);
                        }
                    }
                }
            }
            catch { }
        }
        #endregion

        private static void wait1Second()
        {
        }

    }
}
