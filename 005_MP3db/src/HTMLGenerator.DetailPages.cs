/*
 * Builds the static detail pages the embedded browser shows. Each page method loads an HTML
 * template from the resources, escapes its special characters, and swaps its bracketed placeholder
 * tokens for generated markup. The result goes through embedTheme and is written into htmlFolder,
 * and the method returns the file path. TrackHTML writes np.html, while AlbumHTML and
 * FilteredTracksHTML both write album.html, so that file holds whichever was generated last. The
 * network-backed sections of album and artist pages are built afterwards by the background workers
 * that GetAlbumDetail and GetArtistDetail start, which deliver them section by section through
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Web;
using MP3db.Properties;

using CustomFunctions;
using CustomControlLibrary;

namespace MP3db {
    public partial class HTMLGenerator {

        public String TrackHTML(Track t, bool nowPlaying) {
            LogDebug.WriteLine("TrackHTML {0}|{1} {2}", t.AlbumKey, t.TrackDatabaseID, nowPlaying);
            LogDebug.WriteLine("OnLoad(\"" + t.AlbumKey + "\"," + t.TrackDatabaseID + ",0)");
            // The page script receives the album key, the track id and two 0/1 flags: animation
            // effects, and whether this is the now-playing track.
            String front = string.Format("OnLoad(\"{0}\",{1},{2},{3})", t.AlbumKey, t.TrackDatabaseID, MyMusic.AnimationEffects ? 1 : 0,  nowPlaying ? 1 : 0);
            LogDebug.WriteLine(front);

            String s = HTMLEncodeSpecialChars(Resources.track_html);
            s = s.Replace("OnLoad()", front);

            // Only the <!--PAGE-ENTER--> marker is replaced; without the setting, the marker stays
            // in the page as a harmless HTML comment.
            if (PageEnterEffects)
                s = s.Replace("<!--PAGE-ENTER-->", "<meta http-equiv=\"Page-Enter\" content=\"blendtrans(duration=1.0)\">");

            string artist = t.PrimaryAttribute;
            // Falls back to the album artist only when the track's own primary attribute is empty.
            if (string.IsNullOrEmpty(artist) && !string.IsNullOrEmpty(t.AlbumArtist))
                artist = t.AlbumArtist;

            // Classical tracks wrap the artist markup in the composer font; otherwise the spans
            // from MakeArtist go in bare.
            if (t.IsClassicalTrack)
                s = s.Replace("[ARTIST]", "<span class='composerFont'>" + MakeArtist("artistInner", artist, ", ") + "</span>");
            else
                s = s.Replace("[ARTIST]", MakeArtist("artistInner", artist, ", "));

            // A group header prefixes the name only when GroupHeaderNP is on and the header does
            // not start with "=". For example, header "Symphony No. 5" and name "Allegro" give
            // "Symphony No. 5: Allegro". The whole text is HTML-encoded.
            s = s.Replace("[TRACK]", HttpUtility.HtmlEncode((MyMusic.GroupHeaderNP && !string.IsNullOrEmpty(t.GroupHeader) && !t.GroupHeader.StartsWith("=") ? t.GroupHeader + ": " : "") + t.Name));

            // A year of 0 counts as unknown and leaves the slot empty.
            s = s.Replace("[YEAR]", (t.Year != 0 ? "(" + t.Year + ")" : ""));

            if (MyMusic.UseRatings)
                s = s.Replace("[RATING]", "<span id='npstars" + t.TrackDatabaseID + "'>" + MakeStars2(t) + "</span>");
            else
                s = s.Replace("[RATING]", "");

            if (t.Album != "") {
                String s2;
                // The disc suffix is hidden for disc 0 or below, and for disc 1 of a one-disc set.
                // Track 3 of disc 2 gives "Track 3 of disc 2", and disc 1 of a two-disc set still
                // shows "of disc 1"; a track number of 0 gives no text at all.
                if (t.TrackNumber > 0)
                    s2 = "Track " + t.TrackNumber + (t.DiscNumber <= 1 && (t.DiscNumber <= 0 || t.DiscCount <= 1) ? "" : " of disc " + t.DiscNumber);
                else
                    s2 = "";
                s2 = string.Format("<div id='albumHeader'>{1} from the album<div id='albumTitle'>{0}</div>", MakeAlbumLink(t.Album, t.AlbumKey), s2);
                try {
                    // Album artists are added as a by-line only when they do not match the artist
                    // already shown; any exception during the lookup just leaves the header
                    // without it.
                    string delimitedArtists = MyMusic._albums[t.AlbumKey].TitledArtists;
                    if (!string.IsNullOrEmpty(delimitedArtists)) {
                        if (!MyMusic.ArtistMatch(delimitedArtists, artist, false, false))
                            s2 += "by &nbsp;" + MakeArtist("albumAttribute", delimitedArtists, ", ");
                    }
                } catch {
                }
                s2 += "</div>";
                s = s.Replace("[ALBUM]", s2);
            } else
                s = s.Replace("[ALBUM]", "");

            StringBuilder sb = new StringBuilder();
            int i = 0;

            var list = MyMusic.AllItems(t.SecondaryAttribute, false);
            // A plural label is used when the secondary attribute holds more than one item;
            // classical albums label these Artists, other albums Composers.
            var introtext = list.Length > 1 ? (t.IsClassicalAlbum ? "Artists:" : "Composers:") : (t.IsClassicalAlbum ? "Artist:" : "Composer:");

            // Arguments are evaluated left to right, so i++ == 0 picks the intro text for the
            // first item, and the following i == 1 gives it the class intro; later items get ", "
            // and the class separator.
            foreach (var n in list)
                sb.AppendFormat("<span class='filler {2}'>{0}</span>{1}", i++ == 0 ? introtext : ", ", MakeArtist("albumAttribute", n, ", "), i == 1 ? "intro" : "separator");

            i = 0;
            list = MyMusic.AllItems(t.Band, false);
            introtext = t.IsClassicalAlbum ? "Ensemble:" : "Band:";
            // Names matching the primary attribute are skipped, and i only advances when a name is
            // appended, so the first name actually shown still gets the Ensemble:/Band: label.
            foreach (var n in list)
                if (!MyMusic.ArtistMatch(t.PrimaryAttribute, n, true, false))
                    sb.AppendFormat("<span class='filler {2}'>{0}</span>{1}", i++ == 0 ? introtext : ", ", MakeArtist("albumAttribute", n, ", "), i == 1 ? "intro" : "separator");


            i = 0;
            // The same pattern as the band list, with a fixed "Conductor:" label whatever the
            // count.
            foreach (var n in MyMusic.AllItems(t.Conductor, false))
                if (!MyMusic.ArtistMatch(t.PrimaryAttribute, n, true, false))
                    sb.AppendFormat("<span class='filler {2}'>{0}</span>{1}", i++ == 0 ? "Conductor:" : ", ", MakeArtist("albumAttribute", n, ", "), i == 1 ? "intro" : "separator");

            i = 0;
            list = MyMusic.AllItems(t.Soloist, false);
            // Only the soloist label depends on the count: Performer for one item, Performers for
            // more.
            introtext = list.Length > 1 ? "Performers:" : "Performer:";
            foreach (var n in list)
                if (!MyMusic.ArtistMatch(t.PrimaryAttribute, n, true, false))
                    sb.AppendFormat("<span class='filler {2}'>{0}</span>{1}", i++ == 0 ? introtext : ", ", MakeArtist("albumAttribute", n, ", "), i == 1 ? "intro" : "separator");

            s = s.Replace("[ATTRIBS]", sb.ToString());
            s = s.Replace("[INFO]", MakeInfo(t));
            s = s.Replace("[TAGS]", setTagsOn(tagsHTML, t.GetTags()));

            // The lyrics are trimmed and encoded, then "\r\n" is replaced before "\n". This makes
            // a Windows line break one <br/> instead of a stray carriage return followed by <br/>.
            String lyrics = HttpUtility.HtmlEncode(t.Lyrics.Trim('\n', '\t', '\r', ' ')).Replace("\r\n", "<br/>").Replace("\n", "<br/>");
            s = s.Replace("[LYRICS]", lyrics);

            // Overwrites np.html in place on every call.
            CopyUtility.CopyStringToFolder(htmlFolder, embedTheme(s), "np.html", true);

            return System.IO.Path.Combine(htmlFolder, "np.html");
        }

        public string AlbumHTML(string albumID) {
            LogDebug.WriteLine("AlbumHTML {0}", albumID);

            String s = HTMLEncodeSpecialChars(Resources.album_html);

            // The second OnLoad argument is the animation flag, 1 or 0.
            if (MyMusic.AnimationEffects)
                s = s.Replace("OnLoad()", "OnLoad(\"" + albumID + "\",1)");
            else
                s = s.Replace("OnLoad()", "OnLoad(\"" + albumID + "\",0)");

            if (PageEnterEffects)
                s = s.Replace("<!--PAGE-ENTER-->", "<meta http-equiv=\"Page-Enter\" content=\"blendtrans(duration=1.0)\">");

            Album a = MyMusic._albums[albumID];

            // When the album is not found, the page is still written, with its placeholders left
            // as they are.
            if (a != null) {

                // Without titled artists, the template's <div id='artist'>[ARTIST]</div> is
                // removed whole, which works only while the template contains exactly that markup.
                if (!String.IsNullOrEmpty(a.TitledArtists)) {
                    if (a.IsClassical)
                        s = s.Replace("[ARTIST]", "<span class='composerFont'>" + MakeArtist("artistInner", a.TitledArtists, ", ") + "</span>");
                    else
                        s = s.Replace("[ARTIST]", MakeArtist("artistInner", a.TitledArtists, ", "));
                }
                else
                    s = s.Replace("<div id='artist'>[ARTIST]</div>", "");

                string albumTitle = MakeAlbumTitle(a);
                LogDebug.WriteLine(". 1");

                s = s.Replace("[ALBUM]", albumTitle);
                s = s.Replace("[YEAR]", a.YearDisplay);
                s = s.Replace("[ATTRIBS]", MakeAttribs(a));
                s = s.Replace("[INFO]", MakeInfo(a));

                LogDebug.WriteLine(". 2");

                string notes = a.Notes.Trim('\n', '\t', '\r', ' ');
                s = s.Replace("[NOTES]", notes);
                s = s.Replace("[TAGS]", setTagsOn(tagsHTML, a.GetTags()));

                LogDebug.WriteLine(". 3");

                if (!string.IsNullOrEmpty(a.MainGenre)) {
                    List<string> gl = a.GenresList;
                    // The main genre always comes first, and the other genres follow, skipping a
                    // case-insensitive repeat of it. For example, main Jazz with the list [jazz,
                    // Blues] gives "Genres:Jazz, Blues".
                    string genrelist = "<span class='gtitle'>" + (gl.Count == 1 ? "Genre:" : "Genres:") + "</span>";
                    genrelist += HttpUtility.HtmlEncode(a.MainGenre);
                    if (gl.Count > 1) {
                        foreach (string g in gl)
                            if (string.Compare(g, a.MainGenre, true) != 0)
                                genrelist += ", " + HttpUtility.HtmlEncode(g);
                    }
                    s = s.Replace("[GENRE]", genrelist);
                }
                else
                    s = s.Replace("[GENRE]", "");

                int tr = a.TracksRating;
                // A rating of -1 hides the control; otherwise star{n}.png shows it (3 gives
                // star3.png), and a click calls setAlbumRating in the page.
                if (tr > -1) {
                    string onclick = "onClick='setAlbumRating(this)'";
                    string stars = string.Format("<img src='star{0}.png' {1}/>", tr, onclick);
                    s = s.Replace("[ALBUMRATING]", "<div><span class='gtitle'>Set Album Rating:</span> <span class='stars' id='albumstars' >" + stars + "</span></div>");
                }
                else
                    s = s.Replace("[ALBUMRATING]", "");

                LogDebug.WriteLine(". 4");
            }

            LogDebug.WriteLine(". 6");
            CopyUtility.CopyStringToFolder(htmlFolder, embedTheme(s), "album.html", true);
            String url = System.IO.Path.Combine(htmlFolder, "album.html");

            LogDebug.WriteLine(". 8");
            return url;
        }

        public string FilteredTracksHTML(string filter, BitArray tags, int minRating, bool unrated) {
            LogDebug.WriteLine("FilteredTracksHTML");

            String s = HTMLEncodeSpecialChars(Resources.filteredTracks_html);

            if (MyMusic.AnimationEffects)
                s = s.Replace("OnLoad()", "OnLoad(1)");
            else
                s = s.Replace("OnLoad()", "OnLoad(0)");

            // Every ", f" in the subtitle from filterSubTitle is turned into "Tracks f" before it
            // goes into the page.
            s = s.Replace("[FILTERDETAILS]", filterSubTitle(filter, tags, minRating, unrated).Replace(", f", "Tracks f"));

            if (PageEnterEffects)
                s = s.Replace("<!--PAGE-ENTER-->", "<meta http-equiv=\"Page-Enter\" content=\"blendtrans(duration=1.0)\">");

            s = s.Replace("[TRACKS]", MakeFilteredTracks(filter, tags, minRating, unrated));

            // Writes the same album.html file that AlbumHTML uses.
            CopyUtility.CopyStringToFolder(htmlFolder, embedTheme(s), "album.html", true);
            return System.IO.Path.Combine(htmlFolder, "album.html");
        }

        public bool GenerateOverlay(string cover, string imgName = "bw.png") {
            // Any failure while loading or drawing is reported only as false.
            try {
                Image coverImg = null;

                // A URL is downloaded, and a local path is loaded unless it is the blank-CD
                // placeholder; in that case coverImg stays null and the method returns false.
                if (cover.StartsWith("http"))
                    coverImg = Imaging.GetImageFromURL(cover);

                else if (!cover.Contains("blankcd"))
                    coverImg = Imaging.FromFile(cover);

                if (coverImg != null) {
                    ImageAttributes ia = new ImageAttributes();
                    // The GreyTone colour matrix is applied while drawing, so the saved copy is a
                    // grey version of the cover at its original size.
                    ia.SetColorMatrix(Imaging.GreyTone());

                    Bitmap bitmap = new Bitmap(coverImg.Width, coverImg.Height);
                    Graphics graphics = Graphics.FromImage(bitmap);
                    graphics.DrawImage(coverImg, new Rectangle(0, 0,
                                        coverImg.Width, coverImg.Height), 0, 0, coverImg.Width, coverImg.Height,
                                        GraphicsUnit.Pixel, ia);
                    graphics.Dispose();

                    CustomControlLibrary.CopyUtility.CopyImageToFolder(htmlFolder, bitmap, imgName, true);
                    return true;
                }
            } catch (Exception) {
            }

            return false;
        }

        private string trackImagesDiv(Track t) {
            var images = t.Images;
            // One image gives "1 image" and three give "3 images"; an empty array gives no link.
            if (images.Length > 0)
                return String.Format("<br><a href=\"#\" title='{0} Image{1} stored for this track - click to see.' onclick=\"window.external.ShowImages();\" >{0} image{1}</a>", images.Length, images.Length > 1 ? "s" : "");
            return "";
        }

        private string albumImagesDiv(Album a) {
            string s = "";

            string pdfs = ""; foreach (var pdf in a.Pdfs) {
                FileInfo fi = new FileInfo(pdf);
                // Backslashes are doubled and single quotes escaped so the path survives inside
                // the single-quoted script argument, e.g. C:\Docs\It's.pdf becomes
                // C:\\Docs\\It\'s.pdf. The visible name turns ".pdf" into " (PDF)".
                pdfs += String.Format("<br><a href=\"#\" class='externalLink' onClick=\"return window.external.ClickLinkExternal('{0}')\">{1}</a>", pdf.Replace("\\", "\\\\").Replace("'", "\\'"), fi.Name.Replace(".pdf", " (PDF)"));
            }
            LogDebug.WriteLine(". 5");

            var images = a.Images;
            var info = a.InfoFiles;
            if (images.Length + info.Length > 0) {
                StringBuilder sbInfos = new StringBuilder();

                // The link text depends on the counts: 2 images with info give "2 images+info", 1
                // image with no info gives "1 image", and no images but some info gives "info".
                // The PDF links follow the image link.
                s = String.Format("{3}<br><a href=\"#\" title='{1} stored for this album - click to see.' onclick=\"window.external.ShowImages();\" >{1}</a>{2}",
                    images.Length, images.Length > 1 && info.Length > 0 ? images.Length + " images+info" : images.Length == 1 && info.Length > 0 ? "1 image+info" : images.Length > 1 && info.Length == 0 ? images.Length + " images" : images.Length == 1 && info.Length == 0 ? "1 image" : "info", pdfs, sbInfos.ToString());
            } else
                s = pdfs;
            return s;
        }

        public void OpenHTML(string doc, string name) {
            CustomControlLibrary.CopyUtility.CopyStringToFolder(htmlFolder, embedTheme(doc), name, true);
            String url = System.IO.Path.Combine(htmlFolder, name);
            try {
                // Edge is tried first; if starting it throws, Internet Explorer is asked to open
                // the same file.
                var psiE = new ProcessStartInfo("msedge.exe", url);
                psiE.WindowStyle = ProcessWindowStyle.Maximized;
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(psiE);
            } catch (Exception) {
                var psiE = new ProcessStartInfo("iexplore.exe", url);
                psiE.WindowStyle = ProcessWindowStyle.Maximized;
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(psiE);
            }
        }

        private String setTagsOn(String tagHtml, BitArray ba) {
            if (!MyMusic.UseTags)
                return "";

            // The tag markup is returned unchanged whenever tags are enabled; the BitArray does
            // not alter it.
            return tagHtml;
        }

        public void GetAlbumDetail(string albumID, int trackId, int category) {
            LogDebug.WriteLine("*** GET ALBUM DETAIL {0}|{1}|{2}",albumID,trackId,category);

            // CancelAsync only sets a flag, which DoWork checks once at its start, so a worker
            // already past that check keeps running while the new one starts.
            if (albumWorker != null && albumWorker.IsBusy) {
                LogDebug.WriteLine("*** WORKER ALREADY RUNNING SO CANCEL");
                albumWorker.CancelAsync();
            }

            // Each call creates a fresh worker, so the -= lines find nothing to remove and each
            // handler ends up attached once.
            albumWorker = new BackgroundWorker();
            albumWorker.WorkerSupportsCancellation = true;
            albumWorker.WorkerReportsProgress = true;

            albumWorker.DoWork -= new DoWorkEventHandler(albumWorker_DoWork);
            albumWorker.DoWork += new DoWorkEventHandler(albumWorker_DoWork);

            albumWorker.ProgressChanged -= new ProgressChangedEventHandler(albumWorker_ProgressChanged);
            albumWorker.ProgressChanged += new ProgressChangedEventHandler(albumWorker_ProgressChanged);

            albumWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(albumWorker_RunWorkerCompleted);
            albumWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(albumWorker_RunWorkerCompleted);

            LogDebug.WriteLine(". RUN WORKER " + albumID);
            // DoWork reads these back as album id, track id (-1 for an album page) and the fetch
            // stepping: 1 for full last.fm content, 2 for the summary.
            albumWorker.RunWorkerAsync(new object[] { albumID, trackId, category });
            // Records which album the latest request was for; every progress report also carries
            // its album and track id.
            albumLoading = albumID;
        }

        public void GetArtistDetail(string artistName) {
            LogDebug.WriteLine("*** GET ARTIST DETAIL " + artistName);

            if (artistWorker != null && artistWorker.IsBusy) {
                LogDebug.WriteLine("*** WORKER ALREADY RUNNING SO CANCEL");
                artistWorker.CancelAsync();
            }

            artistWorker = new BackgroundWorker();
            artistWorker.WorkerSupportsCancellation = true;
            artistWorker.WorkerReportsProgress = true;

            artistWorker.DoWork -= new DoWorkEventHandler(artistWorker_DoWork);
            artistWorker.DoWork += new DoWorkEventHandler(artistWorker_DoWork);

            artistWorker.ProgressChanged -= new ProgressChangedEventHandler(artistWorker_ProgressChanged);
            artistWorker.ProgressChanged += new ProgressChangedEventHandler(artistWorker_ProgressChanged);

            artistWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(artistWorker_RunWorkerCompleted);
            artistWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(artistWorker_RunWorkerCompleted);

            LogDebug.WriteLine(". RUN WORKER " + artistName);
            // Only the name is passed; the results come back as ArtistDivContentFetched events.
            artistWorker.RunWorkerAsync(new object[] { artistName });
            artistLoading = artistName;
        }
    }
}
