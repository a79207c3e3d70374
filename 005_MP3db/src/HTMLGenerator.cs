/*
 * Prepares a folder of HTML, CSS, script and image files for a browsable music catalog, and makes
 * the album thumbnails those pages show. The constructor creates the output folders and copies the
 * embedded theme folders when the stored version differs from the running one. SetAppearance fills
 * font, size, case and cover-size placeholders in each CSS resource and writes the results. It
 * calls SetTheme first when the theme changes, and SetTheme loads the blank CD images that both
 * thumbnail builders draw on. The static path methods translate file paths between local and
 * server forms by matching prefixes from equivalence tables. Static fields carry the theme, fonts
 * and thumbnail size from the instance setup methods to the static thumbnail methods.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Text;
using MP3db;
using AlbumCollection = MP3db.AlbumCollection;
using CustomFunctions;
using CustomControlLibrary;
using CatGen;
using System.Web;

namespace MP3db
{
    public delegate void DivContentHandler(object sender, DivContentEventArgs e);
    public delegate void ArtistDivContentHandler(object sender, ArtistDivContentEventArgs e);
    /// <summary>
    /// Reports catalog progress as a single int, and is the signature of the
    /// CatalogPercentCompleted event.
    /// </summary>
    public delegate void CatalogPercentCompletedHandler(int value);
    public partial class HTMLGenerator
    {
        public bool CatalogGenerationCancel = false;
        private GroupCollection.GroupField GroupBy;
        private AlbumCollection.SortField GroupSortBy;
        private AlbumCollection.SortField AlbumSortBy;
        private ArrayList ExpandedGroupKeys;
        private bool FullOnly;
		public  int AlbumsInSet = 100;
        public Hashtable groupKeys = new Hashtable();
        bool PageEnterEffects = true;
        const string noalbumText = "(Non-Album Tracks)";

        /// <summary>
        /// Static and null at first, so the first SetAppearance call with any named theme finds it
        /// different and runs SetTheme; GenericThumbnail also uses it in its cache file name.
        /// </summary>
        static string theme;

		string tagsHTML;
		const int maxTagsPerTrackLine = 8;

        /// <summary>
        /// Loaded by SetTheme from the current theme's images folder; until then it is null, and a
        /// thumbnail built before any theme is set fails inside its try and comes back as an empty
        /// string.
        /// </summary>
        public static Image largeBlankCD = null; 
        public static Image smallBlankCD = null;

        /// <summary>
        /// Shared by all instances and the static thumbnail methods; it sets both the bitmap size
        /// and the cached file name, so a new size makes new files rather than reusing the old
        /// ones.
        /// </summary>
        public static int thumbSize = 100;
        /// <summary>
        /// These font names are written by both SetAppearance and applyAppearance; the text
        /// thumbnail reads the album, artist and composer names and uses Arial when one is null or
        /// empty.
        /// </summary>
        public static string _albumFont = null;
        public static string _artistFont = null;
        public static string _composerFont = null;
        public static string _webFont = null;
        public static string _headingFont = null;

        string title;
        string subtitle;

        public SortedList indexKeys;
        StringBuilder body;
        public event DivContentHandler DivContentFetched;

        ArrayList _queuedRandomTracks;
        ArrayList _filteredTracks;
        Random rng = new Random(DateTime.Now.Millisecond);
        ArrayList _groupTracks;
        ArrayList _queuedGroupTracks;

        string lastArtists = "";

        ArrayList _queuedRandomArtistTracks;
        
        ArrayList _artistTracks;

        string lastSimilarArtists = "";
        ArrayList _queuedRandomSimilarArtistTracks;

        ArrayList _similarArtistTracks;
        Random rng2 = new Random(DateTime.Now.Millisecond);

        int lastRating = 0;
        short HiliteTag = -1;

        public int numClouds;

        int PseudoSetNo = 1;

        private AlbumCollection bufferedAlbums = new AlbumCollection(); // Buffer for the album generation
        private int albumNo = 0;

        private int artistTrackNo = 0;
        public SortedList artistTracks;

        public event ArtistDivContentHandler ArtistDivContentFetched;

        BackgroundWorker albumWorker = null;
        string albumLoading = "";
        BackgroundWorker artistWorker = null;
        string artistLoading = "";

        public event CatalogPercentCompletedHandler CatalogPercentCompleted;

        int TagCount;
        bool otherArtwork;
        bool _html;

        /// <summary>
        /// Constructor for this class.
        /// </summary>
        public HTMLGenerator(string currentTheme)
        {
            LogDebug.WriteLine("HTMLGenerator " + currentTheme);
            // The folder paths are joined directly with names such as "usertags", so they end in a
            // backslash, which is trimmed before the existence check and the create call.
            if (!Directory.Exists(musoFolder.TrimEnd('\\')))
            {
                LogDebug.WriteLine(". create folder " + musoFolder);
                Directory.CreateDirectory(musoFolder.TrimEnd('\\'));
            }
            if (!Directory.Exists(htmlFolder.TrimEnd('\\')))
            {
                LogDebug.WriteLine(". create folder " + htmlFolder);
                Directory.CreateDirectory(htmlFolder.TrimEnd('\\'));
            }
            // The usertags subfolder is only made when tags are switched on.
            if (MyMusic.UseTags && !Directory.Exists(htmlFolder + "usertags"))
            {
                LogDebug.WriteLine(". create subfolder usertags");
                Directory.CreateDirectory(htmlFolder + "usertags");
            }
            if (!Directory.Exists(themesFolder))
            {
                LogDebug.WriteLine(". create folder " + themesFolder);
                Directory.CreateDirectory(themesFolder);
            }
            DirectoryInfo di = new DirectoryInfo(themesFolder);
            LogDebug.WriteLine(". version " + Properties.Settings.Default.lastVersion + " > " + MyMusic.Version);
            // Copies the embedded themes when the version stored in settings differs from the
            // running version, or when the themes folder has no subfolders yet.
            if (Properties.Settings.Default.lastVersion != MyMusic.Version || di.GetDirectories().Length == 0)
            {
                LogDebug.WriteLine(". copy latest standard theme folders to application area ");
                CopyUtility.CopyAllEmbeddedFiles("themes", themesFolder, 3, true);
            }

            // The same test runs again, and GetDirectories reads the disk again, so after a copy
            // that made folders only a version change passes here; saving the version makes the
            // next start skip both blocks.
            if (Properties.Settings.Default.lastVersion != MyMusic.Version || di.GetDirectories().Length == 0)
            {
                Properties.Settings.Default.lastVersion = MyMusic.Version;
                Properties.Settings.Default.Save();
                SetEffects();
            }
            LogDebug.WriteLine("HTMLGenerator end");
        }

        /// <summary>
        /// Assigns the shared static size, so it changes thumbnails for every instance, not just
        /// this one.
        /// </summary>
        public void RegisterThumbSize(int sz)
        {
            thumbSize = sz;
        }

        public static string musoPath(string fullPath)
        {
            return _musoPath(fullPath);
        }

        /// <summary>
        /// Turns forward slashes into backslashes and then checks each equivalence row in table
        /// order, and the first row whose server prefix starts the path wins. The match ignores
        /// case, and rows lacking either prefix are skipped. For example, with scPrefix "/music/"
        /// and musoPrefix "M:\", the input "/music/pop/a.mp3" becomes "\music\pop\a.mp3", matches
        /// "\music\" and returns "M:\pop\a.mp3". A path that no row matches is returned with its
        /// slashes converted.
        /// </summary>
        private static string _musoPath(string fullPath)
        {
            string fp = fullPath.Replace("/", "\\");
            foreach (Equivalences.EquivalenceRow row in MyMusic.Equivalences.Equivalence.Rows)
            {
                // "<host>" in the stored prefix is replaced with ssHost before the prefix is
                // compared or returned.
                string mp = row.IsmusoPrefixNull() ? "" : row.musoPrefix.Replace("<host>", ssHost);
                string sp = row.IsscPrefixNull() ? "" : row.scPrefix;
                if (mp.Length == 0 ) { continue; }
                if (sp.Length == 0) { continue; }
                if (fp.ToLower().StartsWith(sp.ToLower().Replace("/", "\\")))
                {
                    return mp + fp.Substring(sp.Length);
                }
            }
            return fp;
        }

        /// <summary>
        /// Works the other way from _musoPath: the path gets forward slashes and is matched against
        /// the local prefix, then the server prefix is joined to the rest. With the same row,
        /// "M:\pop\a.mp3" becomes "M:/pop/a.mp3", matches "M:/" and returns "/music/pop/a.mp3".
        /// </summary>
        public static string scPath(string fullPath)
        {
            // converts from muso files stores to SqueezeCenter 
            string fp = fullPath.Replace("\\", "/");
            foreach (Equivalences.EquivalenceRow row in MyMusic.Equivalences.Equivalence.Rows)
            {
                string mp = row.IsmusoPrefixNull() ? "" : row.musoPrefix.Replace("<host>", ssHost);
                string sp = row.IsscPrefixNull() ? "" : row.scPrefix;
                if (mp.Length == 0) { continue; }
                if (sp.Length == 0) { continue; }
                if (fp.ToLower().StartsWith(mp.ToLower().Replace("\\", "/")))
                {
                    return sp + fp.Substring(mp.Length);
                }
            }
            return fp;
        }

        /// <summary>
        /// Uses the same prefix swap as scPath, but reads its rows from the HQEquivalences table.
        /// </summary>
        public static string hqPath(string fullPath)
        {
            // converts from musoHQ files stores to SqueezeCenter 
            string fp = fullPath.Replace("\\", "/");
            foreach (Equivalences.EquivalenceRow row in MyMusic.HQEquivalences.Equivalence.Rows)
            {
                string mp = row.IsmusoPrefixNull() ? "" : row.musoPrefix.Replace("<host>", ssHost);
                string sp = row.IsscPrefixNull() ? "" : row.scPrefix;
                if (mp.Length == 0) { continue; }
                if (sp.Length == 0) { continue; }
                if (fp.ToLower().StartsWith(mp.ToLower().Replace("\\", "/")))
                {
                    return sp + fp.Substring(mp.Length);
                }
            }
            return fp;
        }

        /// <summary>
        /// Builds one shared blank-CD thumbnail for each size and theme and reuses the file if it
        /// is already there. The format places the folder, then the theme, then the size, so theme
        /// "Dark" at size 100 gives "&lt;thumbnailFolder&gt;blankCDDark100.png". Any exception,
        /// including a null largeBlankCD, returns an empty string.
        /// </summary>
        public static string GenericThumbnail()
        {
            try
            {
                int thumb_size = thumbSize;
                string thumbName = String.Format("{0}blankCD{2}{1}.png", AlbumDataManager.thumbnailFolder, thumb_size, HTMLGenerator.theme);
                if (File.Exists(thumbName))
                {
                    return thumbName;
                } 
                else
                {
                    // generate a thumbnail
                    LogDebug.WriteLine("GenericThumbnail " + thumbName);
                    Bitmap bm = new Bitmap(thumb_size, thumb_size, PixelFormat.Format32bppRgb);

                    Rectangle destRect = new Rectangle(0, 0, thumb_size, thumb_size);

                    // Draw the image onto the bitmap.
                    Graphics gr = Graphics.FromImage(bm);
                    Image bkg = largeBlankCD;
                        // Stretches the whole theme image to fill the square bitmap.
                        gr.DrawImage(bkg, destRect, 0, 0, bkg.Width, bkg.Height, GraphicsUnit.Pixel);

                    // The square bitmap goes through GenerateMusoThumbnail, and that result, not
                    // the raw bitmap, is saved as a PNG under the cached name.
                    Image thbm = AlbumDataManager.GenerateMusoThumbnail(bm);
                    thbm.SaveCopy(thumbName, ImageFormat.Png);
                    return thumbName;
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Makes a thumbnail for an album with no cover by painting a background coloured from the
        /// artist name, drawing the blank CD over it and fitting the artist and album name as text.
        /// The file name comes from the album and the current size, and an existing file is
        /// returned unchanged. Any failure returns an empty string.
        /// </summary>
        public static string GenerateTextThumbnail(Album a)
        {
            try
            {
                int thumb_size = thumbSize;
                string thumbName = a.NewThumbnailFileName(thumbSize);
                LogDebug.WriteLine("GenerateTextThumbnail {0}", thumbName);

                if (File.Exists(thumbName))
                {
                    LogDebug.WriteLine(". already exists");
                    return thumbName;
                }
                else
                {
                    LogDebug.WriteLine(". generate new");
                    // generate a thumbnail
                    Color artist_col, title_col, other_col;
                    Bitmap bm = new Bitmap(thumb_size, thumb_size, PixelFormat.Format32bppRgb);
                    Rectangle destRect = new Rectangle(0, 0, thumb_size, thumb_size);

                    // Draw the image onto the bitmap.
                    Graphics g = Graphics.FromImage(bm);

                    // The background must be painted before the CD image, because the CD is drawn
                    // on top of it; this call also returns the text colours that match the chosen
                    // background.
                    DrawBackGround(g, destRect, a.TitledArtists, out artist_col, out title_col, out other_col);
                    ImageAttributes transparantImageAttributes = Imaging.TransparentImageAttributes(60);

                    Image bkg = largeBlankCD;
                    g.DrawImage(bkg, destRect, 0, 0, bkg.Width, bkg.Height, GraphicsUnit.Pixel, transparantImageAttributes);

                    string album_font = HTMLGenerator._albumFont;
                    // Classical albums show the composer font in place of the artist font; either
                    // falls back to Arial when it is null or empty.
                    string artist_font = a.IsClassical ? HTMLGenerator._composerFont : HTMLGenerator._artistFont;
                    if (String.IsNullOrEmpty(album_font))
                    {
                        album_font = "Arial";
                    }
                    if (String.IsNullOrEmpty(artist_font))
                    {
                        artist_font = "Arial";
                    }
                    // The fonts and brushes are released as soon as the fit call finishes.
                    using (Font artistFont = new Font(artist_font, 16), albumFont = new Font(album_font, 16))
                    using (SolidBrush artistBrush = new SolidBrush(artist_col), titleBrush = new SolidBrush(title_col))
                        Imaging.Fit2TextMultiLineIntelligent(
                            a.TitledArtists, artistFont, artistBrush,
                            a.Name, albumFont, titleBrush,
                            g, destRect);

                    // The final image is saved, then it and the drawing objects are disposed in
                    // turn.
                    Image thbm = AlbumDataManager.GenerateMusoThumbnail(bm);
                    thbm.SaveCopy(thumbName, ImageFormat.Png);
                    thbm.Dispose();
                    transparantImageAttributes.Dispose();
                    g.Dispose();
                    bm.Dispose();
                    return thumbName;
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Chooses background and text colours from the sum of the artist name's character codes.
        /// An empty name gives gray text on solid white. An even sum gives light text on one solid
        /// dark colour, or on black when sum % 5 is 0 or 1. An odd sum gives dark text on a
        /// gradient between two light colours. For example, "AB" sums to 65 + 66 = 131, which is
        /// odd, so the colours are taken at indexes 131 and 393 modulo each table's length.
        /// </summary>
        private static void DrawBackGround(Graphics g, Rectangle rect,
                                            string p_artist,
                                            out Color artist_col, out Color title_col, out Color other_col)
        {
            Color col1, col2;
            int col_index = 0;
            if (p_artist == "")
            {
                artist_col = Color.DimGray;
                title_col = Color.DimGray;
                col1 = Color.White;
                col2 = Color.White;
                other_col = Color.Black;
            }
            else
            {
                artist_col = Color.White;
                title_col = Color.DarkRed;
                col1 = Color.Black;
                col2 = Color.White;
                other_col = Color.Black;

                foreach (char c in p_artist)
                {
                    col_index += c;
                }
                if (col_index % 2 == 0)
                {
                    artist_col = LightColours[col_index % (LightColours.GetLength(0))];
                    title_col = LightColours[(col_index * 3) % (LightColours.GetLength(0))];
                    // For example, a sum of 130 gives 130 % 5 = 0, so the background is black.
                    if (col_index % 5 > 1)
                    {
                        col1 = DarkColours[col_index % (DarkColours.GetLength(0))];
                    }
                    else
                    {
                        col1 = Color.Black;
                    }
                    // col2 is made equal to col1, so an even sum always takes the solid-brush path
                    // below.
                    col2 = col1;
                    other_col = Color.White;
                }
                else
                {
                    artist_col = DarkColours[col_index % (DarkColours.GetLength(0))];
                    title_col = DarkColours[(col_index * 3) % (DarkColours.GetLength(0))];
                    col1 = LightColours[col_index % (LightColours.GetLength(0))];
                    col2 = LightColours[(col_index * 3) % (LightColours.GetLength(0))];
                    other_col = Color.Black;
                }
            }

            Brush fill_brush = null;
            Brush fill_brush2 = null;
            // The gradient style depends on sum % 4. For "AB", 131 % 4 is 3, so a single gradient
            // is drawn at 131 % 90 = 41 degrees.
            if (col1 != col2)
            {
                if (col_index % 4 == 0)
                {
                    fill_brush = new LinearGradientBrush(rect, col1, col2, LinearGradientMode.Horizontal);
                }
                else if (col_index % 4 == 1)
                {
                    // The split style fades col1 to col2 on the left half and back again on the
                    // right half. The brush rectangles are widened by 2 pixels across the middle
                    // so the two gradients meet without a seam. With width 100, the brushes cover
                    // x 0 to 52 and x 48 to 100.
                    fill_brush = new LinearGradientBrush(new Rectangle(rect.X, rect.Y, rect.Width / 2 + 2, rect.Height), col1, col2, LinearGradientMode.Horizontal);
                    fill_brush2 = new LinearGradientBrush(new Rectangle(rect.X + rect.Width / 2 - 2, rect.Y, rect.Width / 2 + 2, rect.Height), col2, col1, LinearGradientMode.Horizontal);
                }
                else if (col_index % 4 == 2)
                {
                    fill_brush = new LinearGradientBrush(rect, col1, col2, 90);
                }
                else
                {
                    fill_brush = new LinearGradientBrush(rect, col1, col2, (col_index % 90));
                }
            }
            else
            {
                fill_brush = new SolidBrush(col1);
            }

            if (fill_brush2 == null)
            {
                g.FillRectangle(fill_brush, rect);
            }
            else
            {
                // The left fill spans 52 pixels and the right fill starts at 50, so the halves
                // overlap by two pixels in the middle.
                g.FillRectangle(fill_brush, new Rectangle(rect.X, rect.Y, rect.Width / 2 + 2, rect.Height));
                g.FillRectangle(fill_brush2, new Rectangle(rect.X + rect.Width / 2, rect.Y, rect.Width / 2, rect.Height));
            }
            if (fill_brush != null)
            {
                fill_brush.Dispose();
            }
            if (fill_brush2 != null)
            {
                fill_brush2.Dispose();
            }
        }

        /// <summary>
        /// Stores the font names, switches theme when it has changed, then fills the placeholders
        /// in each CSS resource and writes it to the HTML folder. Only albums.css receives
        /// coverSize; the other files get the default of 0, so their cover-size placeholders stay
        /// as CSS comments. It also builds the tag table HTML and writes the welcome and wait pages
        /// and the shared icons.
        /// </summary>
        public void SetAppearance(string newTheme, string webFont, decimal webSize,
            string headingFont, decimal headingSize, string headingCase,
            string artistFont, decimal artistSize, string artistCase,
            string composerFont, decimal composerSize, string composerCase,
            string albumFont, decimal albumSize, string albumCase,
            int coverSize
            )
        {
            LogDebug.WriteLine("SetAppearance " + newTheme);

            _artistFont = artistFont;
            _composerFont = composerFont;
            _albumFont = albumFont;
            _webFont = webFont;
            _headingFont = headingFont;

            // SetTheme has to run before any embedTheme call below, because embedTheme reads the
            // static theme field.
            if (newTheme != theme)
            {
                SetTheme(newTheme);
            }

            string acss;
            acss = Properties.Resources.albums_css;
            applyAppearance(ref acss, webFont, webSize, headingFont, headingSize, headingCase,
                artistFont, artistSize, artistCase,
                composerFont, composerSize, composerCase,
                albumFont, albumSize, albumCase, coverSize
                );
            CopyUtility.CopyStringToFolder(htmlFolder, acss, "albums.css", true);

            acss = Properties.Resources.album_css;
            applyAppearance(ref acss, webFont, webSize, headingFont, headingSize, headingCase,
                artistFont, artistSize, artistCase,
                composerFont, composerSize, composerCase,
                albumFont, albumSize, albumCase);
            CopyUtility.CopyStringToFolder(htmlFolder, acss, "album.css", true);

            acss = Properties.Resources.artist_css;
            applyAppearance(ref acss, webFont, webSize, headingFont, headingSize, headingCase,
                artistFont, artistSize, artistCase,
                composerFont, composerSize, composerCase,
                albumFont, albumSize, albumCase);
            CopyUtility.CopyStringToFolder(htmlFolder, acss, "artist.css", true);

            acss = Properties.Resources.track_css;
            applyAppearance(ref acss, webFont, webSize, headingFont, headingSize, headingCase,
                artistFont, artistSize, artistCase,
                composerFont, composerSize, composerCase,
                albumFont, albumSize, albumCase);
            CopyUtility.CopyStringToFolder(htmlFolder, acss, "track.css", true);

            acss = Properties.Resources.filteredTracks_css;
            applyAppearance(ref acss, webFont, webSize, headingFont, headingSize, headingCase,
                artistFont, artistSize, artistCase,
                composerFont, composerSize, composerCase,
                albumFont, albumSize, albumCase);
            CopyUtility.CopyStringToFolder(htmlFolder, acss, "filteredTracks.css", true);

            CopyUtility.CopyFileToFolder(htmlFolder, Properties.Resources.zoom_cur, "zoom.cur", false);

            acss = Properties.Resources.tree_css;
            applyAppearance(ref acss, webFont, webSize, headingFont, headingSize, headingCase,
                artistFont, artistSize, artistCase,
                composerFont, composerSize, composerCase,
                albumFont, albumSize, albumCase);
            CopyUtility.CopyStringToFolder(htmlFolder, acss, "tree.css", true);

            acss = Properties.Resources.base_css;
            applyAppearance(ref acss, webFont, webSize, headingFont, headingSize, headingCase,
                artistFont, artistSize, artistCase,
                composerFont, composerSize, composerCase,
                albumFont, albumSize, albumCase);

            // A background image named after the theme turns on the background-image rule. An
            // optional text file beside it gives an opacity percentage on its first line: "40"
            // becomes "filter:alpha(opacity=40); opacity:0.4;". Text that does not parse is
            // ignored and leaves the placeholder as a comment.
            if (File.Exists(htmlFolder + "bg_" + newTheme + ".png"))
            {
                acss = acss.Replace("/*BACKIMAGE*/", String.Format("background-image: url('bg_{0}.png');", newTheme));
                if (File.Exists(htmlFolder + "bg_" + newTheme + ".txt"))
                {
                    System.IO.TextReader tr = new StreamReader(htmlFolder + "bg_" + newTheme + ".txt");
                    string opacityText = tr.ReadLine();
                    try
                    {
                        int opacity = Int32.Parse(opacityText);
                        acss = acss.Replace("/*OPACITY*/", String.Format("filter:alpha(opacity={0}); opacity:{1};", opacity, opacity / 100f));
                    }
                    catch { }
                    tr.Close();
                }
                // A theme background image turns page-enter effects off; without one they stay on.
                PageEnterEffects = false;
            }
            else
            {
                PageEnterEffects = true;
            }
            CopyUtility.CopyStringToFolder(htmlFolder, acss, "base.css", true);

            StringBuilder sb = new StringBuilder();
            // With tags turned off, tagsHTML ends up as an empty string.
            if (MyMusic.UseTags)
            {
                sb.AppendFormat("<span class='subtitle'>Tags:</span><table style='margin-left: -3px;'>");
                int prev_cat_no = 0;
                bool btags_found = false;
                LogDebug.WriteLine("Tags in html:");
                // Row 0 of TagCategory holds the three category names in columns 0, 1 and 2.
                string cat1 = MyMusic.TagDatabase.TagCategory.Rows[0][0].ToString();
                string cat2 = MyMusic.TagDatabase.TagCategory.Rows[0][1].ToString();
                string cat3 = MyMusic.TagDatabase.TagCategory.Rows[0][2].ToString();
                foreach (TagDB.TagsRow tag in MyMusic.TagDatabase.Tags.Rows)
                {
                    if (tag.TagInUse)
                    {
                        // Each category holds 16 tag numbers: TagNo 1 to 16 gives category 1, 17
                        // to 32 gives category 2, and every higher number falls under the third
                        // heading.
                        int cat_no = (tag.TagNo - 1) / 16 + 1;
                        // Only a change from the previous tag's category opens a new table row, so
                        // each category gets a single row only when the tag rows arrive in TagNo
                        // order.
                        if (cat_no != prev_cat_no)
                        {
                            // The open row is closed only if a tag was written into it, which
                            // keeps the row tags balanced.
                            if (btags_found)
                            {
                                sb.AppendFormat("</td></tr>");
                            }
                            if (cat_no == 1)
                            {
                                sb.AppendFormat("<tr class='tagCategory'><td class='catTitle'>{0}</td><td class='catTags'>", cat1);
                            }
                            else if (cat_no == 2)
                            {
                                sb.AppendFormat("<tr class='tagCategory'><td class='catTitle'>{0}</td><td class='catTags'>", cat2);
                            }
                            else
                            {
                                sb.AppendFormat("<tr class='tagCategory'><td class='catTitle'>{0}</td><td class='catTags'>", cat3);
                            }
                            btags_found = false;
                        }
                        prev_cat_no = cat_no;
                        // The tag name goes inside a single-quoted title attribute, so apostrophes
                        // are written as &#39; to stop them ending the attribute.
                        sb.AppendFormat("<img id='tag{0}' class='tagOff' src='tag{0}.gif' onClick='toggleTag(this,1)' onMouseOver='hiliteTag(this)' onMouseOut='dehiliteTag(this)' title='{1}' />",
                            tag.TagNo,
                            tag.TagName.Replace("'", "&#39;"));
                        btags_found = true;
                    }
                }
                if (btags_found)
                {
                    sb.AppendFormat("</td></tr>");
                }
                sb.AppendLine("</table>");
            }
            tagsHTML = sb.ToString();

            acss = Properties.Resources.welcome_css;
            applyAppearance(ref acss, webFont, webSize, headingFont, headingSize, headingCase,
                artistFont, artistSize, artistCase,
                composerFont, composerSize, composerCase,
                albumFont, albumSize, albumCase);
            CopyUtility.CopyStringToFolder(htmlFolder, acss, "welcome.css", true);

            // Both pages pass through embedTheme so their theme paths point at the current theme.
            CopyUtility.CopyStringToFolder(htmlFolder, embedTheme(Properties.Resources.wait_html), "wait.html", true);
            CopyUtility.CopyStringToFolder(htmlFolder, embedTheme(Properties.Resources.welcome_html), "welcome.html", true);
            CopyUtility.CopyImageToFolder(htmlFolder, Properties.Resources.muso, "muso.png", false);
            CopyUtility.CopyImageToFolder(htmlFolder, Properties.Resources.external, "external.png", false);
            CopyUtility.CopyImageToFolder(htmlFolder, Properties.Resources.edit_16, "edit_16.png", true);
            CopyUtility.CopyImageToFolder(htmlFolder, Properties.Resources.srch_16, "srch_16.png", true);
            CopyUtility.CopyImageToFolder(htmlFolder, Properties.Resources.c1, "c1.png", false);
            CopyUtility.CopyImageToFolder(htmlFolder, Properties.Resources.c2, "c2.png", false);
            CopyUtility.CopyImageToFolder(htmlFolder, Properties.Resources.c3, "c3.png", false);
            CopyUtility.CopyImageToFolder(htmlFolder, Properties.Resources.cross, "cross.png", false);
        }

        /// <summary>
        /// Rewrites the scripts and pages that hold theme paths, copies the shared content, font
        /// and script folders, and loads the blank CD images for the new theme. different_theme is
        /// taken before the field is updated, so the star images are rebuilt when the theme changes
        /// or when star0.png is missing.
        /// </summary>
        private void SetTheme(string newTheme)
        {
            LogDebug.WriteLine("SetTheme " + newTheme);
            bool different_theme = (newTheme != theme);
            theme = newTheme;

            CopyUtility.CopyStringToFolder(htmlFolder, embedTheme(Properties.Resources.album_js), "album.js", true);
            CopyUtility.CopyStringToFolder(htmlFolder, embedTheme(Properties.Resources.track_js), "track.js", true);
            CopyUtility.CopyStringToFolder(htmlFolder, Properties.Resources.cookies_js, "cookies.js", true);
            CopyUtility.CopyStringToFolder(htmlFolder, Properties.Resources.zoom_js, "zoom.js", true);
            CopyUtility.CopyStringToFolder(htmlFolder, embedTheme(Properties.Resources.tree_html), "tree.html", true);
            CopyUtility.CopyStringToFolder(htmlFolder, embedTheme(Properties.Resources.filteredTracks_js), "filteredTracks.js", true);
            CopyUtility.CopyStringToFolder(htmlFolder, Properties.Resources.generic_js, "generic.js", true, Encoding.Default);
            CopyUtility.CopyAllEmbeddedFiles("content", Path.Combine(htmlFolder, "Content"), 1, false);
            CopyUtility.CopyAllEmbeddedFiles("fonts", Path.Combine(htmlFolder, "fonts"), 1, false);
            CopyUtility.CopyAllEmbeddedFiles("Scripts", Path.Combine(htmlFolder, "Scripts"), 1, false);
            CopyUtility.CopyStringToFolder(htmlFolder, Properties.Resources.mark_js, "mark.js", true);
            CopyUtility.CopyStringToFolder(htmlFolder, Properties.Resources.tree_js, "tree.js", true);

            LogDebug.WriteLine(". read CD images");
            // These static images are what GenericThumbnail and GenerateTextThumbnail draw on, so
            // they must be loaded before any thumbnail is made.
            largeBlankCD = Imaging.FromFile(Path.Combine(themesFolder, String.Format("{0}/images/blankcd_large.gif", theme)));
            smallBlankCD = Imaging.FromFile(Path.Combine(themesFolder, String.Format("{0}/images/blankcd_small.gif", theme)));

            if (different_theme || !File.Exists(Path.Combine(htmlFolder, "star0.png")))
            {
                LogDebug.WriteLine(". create htmlfolder star images from theme " + themesFolder);
                using (Image starOn = Imaging.FromFile(Path.Combine(themesFolder, String.Format("{0}/images/fullstar.png", theme))))
                using (Image starHalf = Imaging.FromFile(Path.Combine(themesFolder, String.Format("{0}/images/halfstar.png", theme))))
                using (Image starOff = Imaging.FromFile(Path.Combine(themesFolder, String.Format("{0}/images/emptystar.png", theme))))
                using (Image stargif = new Bitmap(5 * 16, 16))
                using (Graphics g = Graphics.FromImage(stargif))
                {
                    LogDebug.WriteLine(". start");
                    // i counts half stars from 0 to 10. Star j's half threshold is n = 2j + 1: it
                    // is full when i > n, half when i == n, and empty otherwise. For example, i =
                    // 5 gives full, full, half, empty, empty (2.5 stars), and i = 10 gives five
                    // full stars.
                    for (int i = 0; i <= 10; i++)
                    {
                        // The shared bitmap is cleared each time so the stars from the previous
                        // rating don't show through the transparent areas.
                        g.Clear(Color.Transparent);
                        for (int j = 0; j < 5; j++)
                        {
                            int n = j * 2 + 1;
                            if (i > n)
                            {
                                Imaging.DrawImage(g, starOn, j * 16, 0);
                            }
                            else if (i == n)
                            {
                                Imaging.DrawImage(g, starHalf, j * 16, 0);
                            }
                            else
                            {
                                Imaging.DrawImage(g, starOff, j * 16, 0);
                            }
                        }
                        // A save error is logged and the loop goes on to the next rating file.
                        try {
                            stargif.SaveCopy(Path.Combine(htmlFolder, "star" + i.ToString() + ".png"), ImageFormat.Png);
                        }
                        catch (Exception Err)
                        {
                            LogDebug.WriteLine("Error in saving {0}: {1}", Path.Combine(htmlFolder, "star" + i.ToString() + ".png"), Err.Message);
                        }
                    }
                    LogDebug.WriteLine(". finish");
                }

                LogDebug.WriteLine("SetTheme done");
            }
        }

        /// <summary>
        /// Page and script resources refer to "themes/Light/", and this swaps in the current
        /// theme's folder; with theme "Dark" that becomes "themes/Dark/". Light itself is returned
        /// as it is.
        /// </summary>
        public string embedTheme(string orig)
        {
            if (theme != "Light")
            {
                return orig.Replace("themes/Light/", "themes/" + theme + "/");
            }
            else
            {
                return orig;
            }
        }

        /// <summary>
        /// Each placeholder is a CSS comment, so any one left unreplaced does nothing. A font rule
        /// is written only when its name is not empty, and a case rule only for the values "lower"
        /// or "UPPER". The font names are stored in the static fields again, as SetAppearance does.
        /// </summary>
        private void applyAppearance(ref string acss,
            string webFont, decimal webSize,
            string headingFont, decimal headingSize, string headingCase,
            string artistFont, decimal artistSize, string artistCase,
            string composerFont, decimal composerSize, string composerCase,
            string albumFont, decimal albumSize, string albumCase,
            int coversize = 0
            )
        {
            _artistFont = artistFont;
            _composerFont = composerFont;
            _albumFont = albumFont;
            _webFont = webFont;
            _headingFont = headingFont;

            if (artistFont != "")
                acss = acss.Replace("/*ARTISTFONT*/", "font-family:" + artistFont + ";");
            applySizeChange(ref acss, "ARTISTSIZE", artistSize);
            if (artistCase == "lower")
                acss = acss.Replace("/*ARTISTCASE*/", "text-transform:lowercase;");
            else if (artistCase == "UPPER")
                acss = acss.Replace("/*ARTISTCASE*/", "text-transform:uppercase;");

            if (composerFont != "")
                acss = acss.Replace("/*COMPOSERFONT*/", "font-family:" + composerFont + ";");
            applySizeChange(ref acss, "COMPOSERSIZE", composerSize);
            if (composerCase == "lower")
                acss = acss.Replace("/*COMPOSERCASE*/", "text-transform:lowercase;");
            else if (composerCase == "UPPER")
                acss = acss.Replace("/*COMPOSERCASE*/", "text-transform:uppercase;");

            if (coversize > 0)
            {
                acss = acss.Replace("/*COVERSIZE*/", coversize.ToString());
                acss = acss.Replace("/*COVERSIZE+2*/", (coversize + 2).ToString());
            }
            if (albumFont != "")
                acss = acss.Replace("/*ALBUMFONT*/", "font-family:" + albumFont + ";");
            applySizeChange(ref acss, "ALBUMSIZE", albumSize);
            if (albumCase == "lower")
                acss = acss.Replace("/*ALBUMCASE*/", "text-transform:lowercase;");
            else if (albumCase == "UPPER")
                acss = acss.Replace("/*ALBUMCASE*/", "text-transform:uppercase;");

            if (headingFont != "")
                acss = acss.Replace("/*HEADINGFONT*/", "font-family:" + headingFont + ";");
            applySizeChange(ref acss, "HEADINGSIZE", headingSize);
            if (headingCase == "lower")
                acss = acss.Replace("/*HEADINGCASE*/", "text-transform:lowercase;");
            else if (headingCase == "UPPER")
                acss = acss.Replace("/*HEADINGCASE*/", "text-transform:uppercase;");

            if (webFont != "")
                acss = acss.Replace("/*WEBFONT*/", "font-family:" + webFont + ";");
            applySizeChange(ref acss, "WEBSIZE", webSize);

        }

        /// <summary>
        /// Change a font to some percentage of its current value.
        /// </summary>
        private void applySizeChange(ref string acss, string placeHolder, decimal offset)
        {
            try
            {
                for (int offset_index = acss.IndexOf("/*" + placeHolder); offset_index != -1; offset_index = acss.IndexOf("/*" + placeHolder))
                {
                    string s = acss.Substring(offset_index + placeHolder.Length + 3, 3);
                    if (s.EndsWith("]"))
                        s = s.TrimEnd(']');
                    int i = (int)(decimal.Parse(s) * offset / 100);
                    acss = acss.Replace("/*" + placeHolder + "[" + s + "]*/", "font-size: " + i.ToString() + "%;");
                }
            }
            catch
            {
            }
        }

        public void SetEffects()
        {
        }
    }
}
