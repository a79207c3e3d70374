/*
 * Runs four parts of the main browser form: a timed background-artist photo and daily sync, the
 * bookmark menu entries, the tag and minimum-rating filter panel, and the connection to the chosen
 * playback backend. The filter state lives in tagsApplied, ratingApplied, ratingZero, pinTag and
 * hiliteTag. showTags builds one picture box per tag in tagsPanel and tagPics, and the click and
 * rating handlers change that state and then refresh the database query, the all-tracks page or
 * the album list. Each tag icon's Image.Tag string ("ON", "OFF", "OVER", "PIN") is its display
 * state, which p_Paint reads when it draws. connectPlayer reads the player settings, builds and
 * connects one Player, wires its events and enables the transport buttons to match what it
 * supports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using MP3db;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using CustomControlLibrary;
using CustomFunctions;
using Microsoft.Win32;
using AxWMPLib;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;

namespace Muso
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust"),ComVisible(true)]
    public partial class BrowserForm : System.Windows.Forms.Form
    {
        HTMLGenerator hgen;
        /// <summary>
        /// Grouping of the album list; when it is Label, the filter handlers rebuild the hierarchy
        /// tree before showAlbums.
        /// </summary>
        GroupCollection.GroupField GroupBy;
        /// <summary>
        /// Backend that is connected now; null when no player is set or the embedded player could
        /// not attach.
        /// </summary>
        Player Player = null;

        /// <summary>
        /// Text filter; any non-empty value counts as an active filter in checkFiltered.
        /// </summary>
        String FilterText;
        /// <summary>
        /// Album key used to look up MyMusic._albums; the handlers treat "*" on browser 2 as the
        /// all-tracks page.
        /// </summary>
        String _currentAlbumID;
        /// <summary>
        /// Page kind on screen: 2 means an album or artist page chosen by _curPage.p2Type, and 4
        /// means a track page that uses _currentTrack.
        /// </summary>
        int _curBrowser;
        BookmarkDB.BookmarkRow _curPage = null;
        /// <summary>
        /// Its Interval also sets the width of the daily sync window in bgTimer_Tick.
        /// </summary>
        System.Windows.Forms.Timer bgTimer;
        
        /// <summary>
        /// One bit per tag at index TagNo - 1; null means no tag is selected, and it is made with
        /// 64 bits on the first left click.
        /// </summary>
        System.Collections.BitArray tagsApplied;
        /// <summary>
        /// Minimum rating from the rating control; any value above zero counts as an active filter.
        /// </summary>
        int ratingApplied;
        /// <summary>
        /// State of the Unrated check box, which also counts as an active filter.
        /// </summary>
        bool ratingZero;
        /// <summary>
        /// A new rating control and Unrated check box are built each time showTags runs, so these
        /// always point at the current ones.
        /// </summary>
        RatingPanel rp;
        CheckBox rz;
        /// <summary>
        /// Tag icon now drawn with the pin marker; set by a right click and cleared by any click.
        /// </summary>
        PictureBox pinTag;
        private AxWindowsMediaPlayer axWindowsMediaPlayer1;
        Track _currentTrack = null;
        /// <summary>
        /// Whether the tag panel is expanded; showTags sizes filterlpanel from it.
        /// </summary>
        bool tagsOpen = false;
        const Int32 APPCOMMAND_MEDIA_PREVIOUSTRACK = 12;

        /// <summary>
        /// Filled by SlimServerPlayer.Connect through its out parameter.
        /// </summary>
        string[][] sp;

        private Label playerDesc;
        private Label npTrack;
        private ToolStripButton pPlay;
        private ToolStripButton pBack;
        private ToolStripButton pPause;
        private ToolStripButton pFwd;
        private MyLabel npLink;
        private ComboBox filter;
        private ListViewSortable queue;
        private RoundedPanel2 leftPanel;
        private PanelBorder options2Panel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel dbPanel;
        private System.Windows.Forms.ToolStripButton skipFwd;
        private System.Windows.Forms.ToolStripButton skipBack;
        private PictureBox playerIcon;
        private FlowLayoutPanel tagsPanel;
        private AutoHidePanel navPanel;
        private MyLabel tagsToggle;
        private ToolStripMenuItem bookmarksToolStripMenuItem;
        private ToolStripButton volDown;
        private ToolStripButton volUp;
        private Panel ldbPanel;
        private ToolStripMenuItem tagAlbumToolStripMenuItem;
        private Panel filterlpanel;
        private FlowLayoutPanel flowPanelLeft;
        private ToolStripButton pStop;
        private SplitContainer mainSplitter;
        private ToolStripButton shuffle;
        /// <summary>
        /// Shown only while some filter is active; the filter handlers also read it to choose what
        /// to refresh.
        /// </summary>
        MyLabel browseTracks;

        private void bgTimer_Tick(object sender, System.EventArgs e)
        {

            // Daily sync: fires on the tick that falls inside a window starting at today's
            // configured hour and minute.
            if (Properties.Settings.Default.DailyLMS)
            {
                DateTime now = System.DateTime.Now;
                // Seconds are set to zero, so a setting of 03:00 starts the window at 03:00:00
                // today.
                DateTime snapshotstart = new DateTime(now.Year, now.Month, now.Day,Properties.Settings.Default.DailyLMSTime.Hour,Properties.Settings.Default.DailyLMSTime.Minute,0);
                // The window is one timer interval wide, so only one tick lands in it; for
                // example, with Interval 60000 the window runs 03:00:00 to 03:01:00.
                DateTime snapshotend = snapshotstart.AddMilliseconds(bgTimer.Interval);
                if (now.IsBetween(snapshotstart, snapshotend))
                {
                    CustomFunctions.LogDebug.WriteLine("SYNCH NOW!!");
                    // Pending changes are applied and the music database is saved before the
                    // import runs.
                    applyAccept();
                    MyMusic.SaveMusicDB(true, true, false, false,true);
                    ImportSS(true, false,false);
                    // A sync tick does not also refresh the background picture.
                    return;
                }
            }

            String pageArtists = "";

            // The background photo is refreshed only while the screensaver is not active and
            // artwork backgrounds are turned on.
            if (!ScreenSaver.ScreenSaverUI.IsActive && (MyMusic.ArtworkBackground))
            {
                try
                {
                    DivContentEventArgs e1 = new DivContentEventArgs();
                    e1.htmlTag = "bgpic";
                    // On an album page the artists come from the album, and e1 carries the album
                    // id with trackId -1 so it refers to the album, not a track.
                    if (_curBrowser == 2 && _curPage.p2Type == (int)b2pageType.albumPage)
                    {
                        pageArtists = MyMusic._albums[_currentAlbumID].TitledArtists;
                        e1.trackId = -1;
                        e1.albumId = _currentAlbumID;
                    }
                    else if (_curBrowser == 2 && _curPage.p2Type == (int)b2pageType.artistPage)
                    {
                        // On an artist page the page id itself is the artist text; e1 gets no ids
                        // because this case goes through the artist handler.
                        pageArtists = _curPage.p2Id;
                    }
                    else if (_curBrowser == 4)
                    {
                        // On a track page the primary attribute is used, or the secondary one when
                        // the primary is empty.
                        pageArtists = _currentTrack.PrimaryAttribute;
                        if (String.IsNullOrEmpty(pageArtists)) pageArtists = _currentTrack.SecondaryAttribute;
                        e1.trackId = _currentTrack.TrackDatabaseID;
                        e1.albumId = _currentAlbumID;
                    }
                    // Other pages leave pageArtists empty, so nothing is fetched for them.
                    if (!String.IsNullOrEmpty(pageArtists))
                    {
                        string albumArtist = "";
                        // When the text yields more than one artist, one is picked at random; with
                        // three artists rnd.Next(3) returns 0, 1 or 2.
                        var artists = MyMusic.AllItems(pageArtists, false);
                        if (artists.Length > 1)
                        {
                            Random rnd = new Random();
                            albumArtist = artists[(rnd.Next(artists.Length))];
                        }
                        else
                        {
                            albumArtist = pageArtists;
                        }
                        // An empty URL means no photo was found, and the page is left unchanged.
                        String pUrl = MP3db.AlbumDataManager.GetRandomLastFMArtistPhotoUrl(albumArtist);
                        
                        // create image and update html if new
                        if (pUrl != "" && hgen.GenerateOverlay(pUrl,"bw2.png"))
                        {
                            // Records the artist whose photo is now the background.
                            MP3db.AlbumDataManager.lastBgArtist = albumArtist;
                            // Artist pages get the new background through the artist handler and
                            // other pages through the general one; both target the "bgpic"
                            // element.
                            if (_curBrowser == 2 && _curPage.p2Type == (int)b2pageType.artistPage)
                            {
                                ArtistDivContentEventArgs e2 = new ArtistDivContentEventArgs();
                                e2.htmlTag = "bgpic";
                                e2.htmContent = "bw2.png";
                                hgen_ArtistDivContentFetched(null, e2);
                            }
                            else
                            {
                                e1.htmContent = "bw2.png";
                                hgen_DivContentFetched(sender, e1);
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Removes only the menu entries whose Tag is a bookmark row and leaves the fixed entries.
        /// It collects them first because removing items while looping over DropDownItems would
        /// break the loop.
        /// </summary>
        private void deleteBookmarks()
        {
            System.Collections.ArrayList toRemove = new System.Collections.ArrayList();
            foreach (ToolStripItem it in bookmarksToolStripMenuItem.DropDownItems)
            {
                if (it.Tag is BookmarkDB.BookmarkRow)
                    toRemove.Add(it);
            }
            foreach (ToolStripMenuItem it in toRemove)
            {
                bookmarksToolStripMenuItem.DropDownItems.Remove(it);
            }
        }

        /// <summary>
        /// The bookmark row is kept in the item's Tag, which is how deleteBookmarks finds the item
        /// again.
        /// </summary>
        private void addBookmark(BookmarkDB.BookmarkRow r)
        {
            ToolStripMenuItem t = new ToolStripMenuItem(r.Description);
            t.Tag = r;
            t.ImageIndex = r.PageType;

            t.Image = GetBookmarkImage(r);
            
            t.Click += new EventHandler(bookmark_Click);
            bookmarksToolStripMenuItem.DropDownItems.Add(t);
        }

        /// <summary>
        /// Picks a menu icon from the page type and its sub-fields, and the order of the tests
        /// matters. A type 1 page maps to p1 when group-by is 0, to p5 when it is Hierarchical, and
        /// otherwise to p12. On type 2 pages "*" is checked before the album and artist types. Any
        /// other type, or a type 2 page with another p2Type, returns null.
        /// </summary>
        static public Bitmap GetBookmarkImage(BookmarkDB.BookmarkRow r)
        {
            if (r.PageType == 1 && r.p1GroupBy == 0)
                return Properties.Resources.p1;
            if (r.PageType == 1 && r.p1GroupBy == (int)GroupCollection.GroupField.Hierarchical)
            {
                return Properties.Resources.p5;
            }
            else if (r.PageType == 1)
                return Properties.Resources.p12;

            if (r.PageType == 2 && r.p2Id == "*")
                return Properties.Resources.music_16;
            else if (r.PageType == 2 && r.p2Type == (int)b2pageType.albumPage)
                return Properties.Resources.p21;
            else if (r.PageType == 2 && r.p2Type == (int)b2pageType.artistPage)
                return Properties.Resources.p22;

            if (r.PageType == 3)
                return Properties.Resources.p3;
            if (r.PageType == 4)
                return Properties.Resources.p4;

            return null;
        }

        /// <summary>
        /// Default redraw, which also clears all filter state.
        /// </summary>
        void showTags()
        {
            showTags(true);
        }

        // redraw tag panel - the number of columns follows the panel width
        void showTags(Boolean clearTags)
        {
            try
            {
                if (MyMusic.UseTags || MyMusic.UseRatings)
                {
                    CustomFunctions.LogDebug.WriteLine("showTags ");
                    tagsToggle.Visible = true;
                    tagsPanel.Controls.Clear();
                    if (clearTags)
                    {
                        // Resets every filter value, then pushes the reset into the existing
                        // rating controls without firing their handlers.
                        pinTag = null;
                        hiliteTag = -1;
                        tagsApplied = null;
                        ratingApplied = 0;
                        ratingZero = false;
                        showRatingApplied();
                    }
                    checkFiltered();
                    Control lastControl = null;
                    if (MyMusic.UseTags)
                    {
                        int maxc = 8;
                        // Icons per line: the panel width minus 94 logical units for the label,
                        // divided by 16 pixels per icon; a 400-pixel panel at 96 dpi gives (400 -
                        // 94) / 16 = 19. The 8 above is always overwritten.
                        maxc = (tagsPanel.Width - LogicalToDeviceUnits(94)) / 16;

                        // The three category names come from columns 0 to 2 of the first
                        // TagCategory row.
                        String category1Name = MyMusic.TagDatabase.TagCategory.Rows[0][0].ToString();
                        String category2Name = MyMusic.TagDatabase.TagCategory.Rows[0][1].ToString();
                        String category3Name = MyMusic.TagDatabase.TagCategory.Rows[0][2].ToString();

                        int currC = 0;
                        int colcount = 0;
                        foreach (TagDB.TagsRow r in MyMusic.TagDatabase.Tags.Rows)
                        {
                            if (r.TagInUse)
                            {
                                try
                                {
                                    Image tag_gif;
                                    // A user image in the html folder takes the place of the
                                    // built-in resource for that tag number.
                                    if (File.Exists(HTMLGenerator.htmlFolder + "usertags/tag" + r.TagNo.ToString() + ".gif"))
                                        tag_gif = CustomControlLibrary.Imaging.FromFile(HTMLGenerator.htmlFolder + "usertags/tag" + r.TagNo.ToString() + ".gif");
                                    else
                                        tag_gif = (Image)Muso.Properties.Resources.ResourceManager.GetObject("tag" + r.TagNo.ToString());
                                    if (tag_gif != null)
                                    {
                                        // Sixteen tags per category: TagNo 1-16 gives row 1, 17-32
                                        // gives row 2, 33-48 gives row 3; for TagNo 20, (19 / 16)
                                        // + 1 = 2.
                                        int trowno = ((r.TagNo - 1) / 16) + 1;

                                        // A new line starts when the category changes or the line
                                        // is full. The previous icon gets a flow break and a
                                        // 68-unit label leads the line, blank when the line
                                        // continues the same category, so icons stay lined up.
                                        if (trowno != currC || colcount == maxc)
                                        {
                                            if (lastControl != null)
                                                tagsPanel.SetFlowBreak(lastControl, true);

                                            Label tlabel = new Label();
                                            if (trowno == currC)
                                                tlabel.Text = "";
                                            else if (trowno == 1)
                                                tlabel.Text = category1Name;
                                            else if (trowno == 2)
                                                tlabel.Text = category2Name;
                                            else
                                                tlabel.Text = category3Name;

                                            tlabel.Width = LogicalToDeviceUnits(68);
                                            tlabel.Height = LogicalToDeviceUnits(20);
                                            tlabel.Padding = new Padding(0, 3, 3, 3);
                                            tlabel.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                                            tlabel.ForeColor = System.Drawing.Color.SteelBlue;
                                            tagsPanel.Controls.Add(tlabel);
                                            colcount = 0;
                                        }


                                        // Remembers the category of this line so the next tag can
                                        // tell whether it starts a new category.
                                        currC = trowno;

                                        PictureBox p = new PictureBox();
                                        p.Name = "tag" + r.TagNo.ToString();
                                        p.Size = new Size(16, 16);
                                        p.Padding = new Padding(0, 0, 0, 0);
                                        p.Margin = new Padding(0, 0, 1, 1);
                                        toolTip1.SetToolTip(p, r.TagName);

                                        // Image.Tag holds the icon's display state, which p_Paint
                                        // reads; each icon starts as OFF.
                                        tag_gif.Tag = "OFF";
                                        p.Image = tag_gif;
                                        // The tag number is kept on the control; p_MouseClick
                                        // unboxes it as a short.
                                        p.Tag = r.TagNo;
                                        p.Cursor = Cursors.Hand;
                                        // When the state is kept, a selected tag shows ON ahead of
                                        // PIN, so a pinned tag that is also applied is not marked
                                        // as the pin.
                                        if (!clearTags)
                                        {
                                            if (tagsApplied != null && tagsApplied[r.TagNo - 1] == true)
                                            {
                                                tag_gif.Tag = "ON";
                                            }
                                            else if (hiliteTag == r.TagNo)
                                            {
                                                tag_gif.Tag = "PIN";
                                                pinTag = p;
                                            }
                                        }
                                        p.MouseClick += new MouseEventHandler(p_MouseClick);
                                        p.MouseEnter += new EventHandler(p_MouseEnter);
                                        p.MouseLeave += new EventHandler(p_MouseLeave);
                                        p.Paint += new PaintEventHandler(p_Paint);
                                        tagsPanel.Controls.Add(p);
                                        lastControl = p;
                                        // Stored at index TagNo - 1 so showTagsApplied and the
                                        // right-click menu update can find each icon by number.
                                        tagPics[r.TagNo - 1] = p;
                                        colcount++;
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    // The rating controls always start on their own line below the tags.
                    if (MyMusic.UseRatings)
                    {
                        if (lastControl != null)
                            tagsPanel.SetFlowBreak(lastControl, true);

                        Label rlabel = new Label();
                        rlabel.Text = "Min Rating:";
                        rlabel.Width = LogicalToDeviceUnits(68);
                        rlabel.Height = LogicalToDeviceUnits(20);
                        rlabel.Padding = new Padding(0, 3, 3, 3);
                        rlabel.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                        rlabel.ForeColor = System.Drawing.Color.SteelBlue;
                        tagsPanel.Controls.Add(rlabel);

                        rp = new RatingPanel();
                        rp.BackColor = tagsPanel.BackColor;
                        rp.BorderColor = tagsPanel.BackColor;
                        rp.Margin = new Padding(0);

                        // The handler is detached while Rating is restored, so restoring does not
                        // start a new query; it is attached again right after.
                        rp.RatingChanged -= new RatingChangedHandler(rp_RatingChanged);
                        if (!clearTags)
                            rp.Rating = (short)ratingApplied;
                        rp.RatingChanged += new RatingChangedHandler(rp_RatingChanged);
                        tagsPanel.Controls.Add(rp);

                        rz = new CheckBox();
                        rz.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                        rz.Padding = new Padding(2, 1, 0, 2);
                        rz.Text = "Unrated";
                        rz.AutoSize = true;
                        // Same detach and reattach, so restoring the Unrated box does not run
                        // rz_CheckedChanged.
                        rz.CheckedChanged -= new EventHandler(rz_CheckedChanged);
                        if (!clearTags)
                            rz.Checked = ratingZero;
                        rz.CheckedChanged += new EventHandler(rz_CheckedChanged);
                        rz.ForeColor = System.Drawing.Color.SteelBlue;
                        rz.BackColor = tagsPanel.BackColor;
                        tagsPanel.Controls.Add(rz);
                    }
                    if (tagsOpen)
                    {
                        // When open, the panel height fits the bottom of its last control plus 4
                        // units, and the outer filter panel grows to hold it.
                        tagsPanel.Height = tagsPanel.Controls[tagsPanel.Controls.Count - 1].Bottom + LogicalToDeviceUnits(4); ;
                        tagsPanel.Visible = true;
                        filterlpanel.Height = tagsPanel.Height + tagsPanel.Top;
                    }
                    else
                    {
                        tagsPanel.Visible = false;
                        // When closed, the outer panel is cut off at the top of the tag panel,
                        // which hides the panel.
                        filterlpanel.Height = tagsPanel.Top;
                    }

                }
                else
                {
                    tagsPanel.Visible = false;
                    tagsToggle.Visible = false;
                    // With neither tags nor ratings in use, the outer panel shrinks to just below
                    // the filter box.
                    filterlpanel.Height = filter.Bottom + LogicalToDeviceUnits(8);
                }
                // The playlist is resized after the filter area changes height.
                sizePlaylist();
            }
            catch (Exception e)
            {
                CustomFunctions.LogDebug.WriteLine("Exception in showTags: " + e.Message);
            }
        }

        void checkFiltered()
        {
            // Any text filter, selected tag, minimum rating above zero or Unrated setting shows
            // the browse-tracks link.
            browseTracks.Visible = ((!String.IsNullOrEmpty(FilterText) || !HTMLGenerator.TagsAreAllOff(tagsApplied)) || ratingApplied > 0 || ratingZero);
        }

        /// <summary>
        /// Every filter change refreshes the view in this order. If the database panel is open, it
        /// is queried again. On the all-tracks page with a filter still active, that page is
        /// redrawn. Otherwise the album list is rebuilt, with the hierarchy tree first when
        /// grouping by Label. checkFiltered runs first, so clearing the last filter on the
        /// all-tracks page falls through to the album list.
        /// </summary>
        private void rz_CheckedChanged(object sender, EventArgs e)
        {
            ratingZero = ((CheckBox)sender).Checked;
            checkFiltered();
            if (dbPanel.Visible)
            {
                queryDB();
            }
            else if (_currentAlbumID == "*" && _curBrowser == 2 && browseTracks.Visible)
            {
                showAlbum("*");
                RecordTrail();
            }
            else
            {
                if (GroupBy == GroupCollection.GroupField.Label)
                {
                    hier_BuildTree();
                }
                showAlbums(null, true, false);
                RecordTrail();
            }
        }

        /// <summary>
        /// Same refresh steps as the Unrated box, driven by the new minimum rating.
        /// </summary>
        private void rp_RatingChanged(object sender, RatingEventArgs e)
        {
            ratingApplied = e.Rating;
            checkFiltered();
            if (dbPanel.Visible)
            {
                queryDB();
            }
            else if (_currentAlbumID == "*" && _curBrowser == 2 && browseTracks.Visible)
            {
                showAlbum("*");
                RecordTrail();
            }
            else
            {
                if (GroupBy == GroupCollection.GroupField.Label)
                {
                    hier_BuildTree();
                }
                showAlbums(null, true, false);
                RecordTrail();
            }
        }
        /// <summary>
        /// Brings icon states in line with tagsApplied without rebuilding the panel. 48 covers
        /// three categories of 16 tags. A null tagsApplied sets every icon to OFF, and any OVER or
        /// PIN state is overwritten.
        /// </summary>
        void showTagsApplied()
        {
            if (MyMusic.UseTags)
            {
                for (int c = 0; c < 48; c++)
                {
                    try
                    {
                        if (tagPics[c] != null)
                        {
                            PictureBox p = tagPics[c];
                            if (tagsApplied != null && tagsApplied[c] == true)
                            {
                                p.Image.Tag = "ON";
                            }
                            else
                            {
                                p.Image.Tag = "OFF";
                            }
                            p.Invalidate();
                        }
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Pushes the stored rating values into the controls. Handlers are detached during the
        /// update so it does not refresh the views again.
        /// </summary>
        void showRatingApplied()
        {
            if (MyMusic.UseRatings && rp != null)
            {
                rp.RatingChanged -= new RatingChangedHandler(rp_RatingChanged);
                rp.Rating = (short)ratingApplied;
                rp.RatingChanged += new RatingChangedHandler(rp_RatingChanged);
            }
            if (MyMusic.UseRatings && rz != null)
            {
                rz.CheckedChanged -= new EventHandler(rz_CheckedChanged);
                rz.Checked = ratingZero;
                rz.CheckedChanged += new EventHandler(rz_CheckedChanged);
            }
        }

        /// <summary>
        /// Hover changes only OFF to OVER, so ON and PIN icons look the same under the mouse.
        /// </summary>
        void p_MouseEnter(object sender, EventArgs e)
        {
            PictureBox p = (PictureBox)sender;
            if (p.Image.Tag.ToString() == "OFF")
            {
                p.Image.Tag = "OVER";
                p.Invalidate();
            }
        }
        /// <summary>
        /// Only an OVER icon goes back to OFF; this pairs with p_MouseEnter.
        /// </summary>
        void p_MouseLeave(object sender, EventArgs e)
        {
            PictureBox p = (PictureBox)sender;
            if (p.Image.Tag.ToString() == "OVER")
            {
                p.Image.Tag = "OFF";
                p.Invalidate();
            }
        }
        /// <summary>
        /// Runs after the picture is drawn and covers it with the panel colour. OFF gets a heavy
        /// 200-alpha wash, OVER a lighter 100-alpha one, and ON no wash, so its icon shows at full
        /// strength.
        /// </summary>
        void p_Paint(object sender, PaintEventArgs e)
        {
            PictureBox p = (PictureBox)sender;
            if (p.Image.Tag.ToString() == "OFF")
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(200, tagsPanel.BackColor)), e.ClipRectangle);
                return;
            }
            if (p.Image.Tag.ToString() == "OVER")
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(100, tagsPanel.BackColor)), e.ClipRectangle);
                return;
            }
            if (p.Image.Tag.ToString() == "PIN")
            {
                // A pinned tag keeps its icon and gets a 12-pixel pin drawn 4 pixels from the
                // left.
                CustomControlLibrary.Imaging.DrawScaledImage(e.Graphics, Properties.Resources.pin_new, new Rectangle(e.ClipRectangle.X + 4, e.ClipRectangle.Y, 12, 12));
            }
        }

        /// <summary>
        /// Any click first removes the current pin, so at most one tag is pinned at a time.
        /// </summary>
        void p_MouseClick(object sender, MouseEventArgs e)
        {
            if (pinTag != null)
            {
                pinTag.Image.Tag = "OFF";
                pinTag.Invalidate();
                pinTag = null;
            }
            hiliteTag = -1;
            if (e.Button == MouseButtons.Left)
            {
                if (tagsApplied == null)
                {
                    // 64 bits leave room for every tag number up to 64.
                    tagsApplied = new System.Collections.BitArray(64);
                }

                PictureBox p = (PictureBox)sender;
                short Tag_no = (short)p.Tag;

                // A left click toggles the icon between ON and OFF and sets the matching bit at
                // TagNo - 1, then refreshes the view as the rating handlers do.
                if (p.Image.Tag.ToString() == "ON")
                {
                    p.Image.Tag = "OFF";
                    tagsApplied[Tag_no - 1] = false;
                }
                else
                {
                    p.Image.Tag = "ON";
                    tagsApplied[Tag_no - 1] = true;
                }
                p.Invalidate();

                checkFiltered();
                if (dbPanel.Visible)
                {
                    queryDB();
                }
                else if (_currentAlbumID == "*" && _curBrowser == 2 && browseTracks.Visible )
                {
                    showAlbum("*");
                    RecordTrail();
                }
                else
                {
                    if (GroupBy == GroupCollection.GroupField.Label)
                    {
                        hier_BuildTree();
                    }
                    showAlbums(null, true, false);
                    RecordTrail();
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                PictureBox p = ((PictureBox)sender);
                // pinTag was cleared above, so a right click always pins the clicked tag, even if
                // it was already pinned.
                if (p != pinTag)
                {
                    pinTag = p;
                    hiliteTag = (short)p.Tag;

                    // The tag-album menu entry takes the pinned tag's icon and name, taken from
                    // its tooltip.
                    tagAlbumToolStripMenuItem.Image = tagPics[hiliteTag - 1].Image;
                    tagAlbumToolStripMenuItem.Text = "Tag/untag album: " + toolTip1.GetToolTip(p);
                    pinTag.Image.Tag = "PIN";
                    pinTag.Invalidate();
                }
                if (GroupBy == GroupCollection.GroupField.Label)
                {
                    hier_BuildTree();
                }
                // The album list is redrawn with its last argument true, and no trail entry is
                // recorded for a pin.
                showAlbums(null, true, true);
            }
        }

        /// <summary>
        /// The layout widths are written to the debug log before connecting.
        /// </summary>
        void connectPlayer()
        {
            CustomFunctions.LogDebug.WriteLine("=====================================");
            CustomFunctions.LogDebug.WriteLine("ldbPanel " + ldbPanel.Width.ToString());
            CustomFunctions.LogDebug.WriteLine("flowPanelLeft " + flowPanelLeft.Width.ToString());
            CustomFunctions.LogDebug.WriteLine("leftPanel " + leftPanel.Width.ToString());
            CustomFunctions.LogDebug.WriteLine("navPanel " + navPanel.Width.ToString());
            CustomFunctions.LogDebug.WriteLine("mainSplitter.Panel1 " + mainSplitter.Panel1.Width.ToString());
            CustomFunctions.LogDebug.WriteLine("mainSplitter " + mainSplitter.SplitterDistance.ToString());
            CustomFunctions.LogDebug.WriteLine("=====================================");

            // The player type picks the backend, and the name is used as the Squeezebox player
            // name.
            String pt = Muso.Properties.Settings.Default.currentPlayer;
            String pn = Muso.Properties.Settings.Default.currentPlayerName;

            try
            {
                CustomFunctions.LogDebug.WriteLine("Connect Player " + pt + " " + pn);
                // Any existing player is disconnected before a new one is made.
                if (Player != null)
                    disconnectPlayer();

                // The icon cursor and tooltip are reset here; only the Squeezebox branch sets them
                // again, for power toggling.
                playerIcon.Cursor = Cursors.Default;
                toolTip1.SetToolTip(playerIcon, "");

                if (pt == "SQUEEZEBOX")
                {
                    Player = new SlimServerPlayer();
                    playerDesc.Text = pn;
                    playerIcon.Image = Muso.Properties.Resources.logitech;
                    CustomFunctions.LogDebug.WriteLine("===================================");
                    CustomFunctions.LogDebug.WriteLine("** Connect player {0}", pn);
                    ((SlimServerPlayer)Player).Connect(Muso.Properties.Settings.Default.ssHost, Muso.Properties.Settings.Default.ssPort, Muso.Properties.Settings.Default.secUser, Muso.Properties.Settings.Default.secPass, pn, out sp);
                    // The power state is refreshed unless the form is in server mode and also
                    // minimized server mode.
                    if (!Muso.Properties.Settings.Default.ServerMode || !Muso.Properties.Settings.Default.MinimizedServerMode)
                        refreshLMSpower();
                    playerIcon.Cursor = Cursors.Hand;
                    toolTip1.SetToolTip(playerIcon, "Click to toggle player power");
                }
                else if (pt == "ITUNES")
                {
                    Player = new iTunesPlayer();
                    playerDesc.Text = "iTunes";
                    playerIcon.Image = Muso.Properties.Resources.itunes;
                    ((iTunesPlayer)Player).Connect();
                }
                else if (pt == "FOOBAR")
                {
                    Player = new FoobarPlayer();
                    playerDesc.Text = "Foobar";
                    playerIcon.Image = Muso.Properties.Resources.Foobar;
                    ((FoobarPlayer)Player).Connect();
                    npTrack.Text = "(Not available for Foobar player)";
                }
                else if (pt == "HQPLAYER" && Muso.Properties.Settings.Default.HQFolder != "")
                {
                    Player = new HQPlayer();
                    playerDesc.Text = "HQPlayer";
                    playerIcon.Image = Muso.Properties.Resources.hqplayer;
                    ((HQPlayer)Player).Connect("localhost", false);
                }
                else if (pt == "HQPLAYER2" && Muso.Properties.Settings.Default.HQServer != "")
                {
                    Player = new HQPlayer();
                    playerDesc.Text = "HQPlayer (" + Muso.Properties.Settings.Default.HQServer + ")";
                    playerIcon.Image = Muso.Properties.Resources.hqplayer;
                    ((HQPlayer)Player).Connect(Muso.Properties.Settings.Default.HQServer, false);
                }
                else if (pt == "DEFAULTPLAYER")
                {
                    Player = new DefaultPlayer();
                    playerDesc.Text = "Default Player";
                    playerIcon.Image = Muso.Properties.Resources.Windows_logo;
                    ((DefaultPlayer)Player).Connect();
                    npTrack.Text = "(Not available for Default player)";
                }
                else if (pt == "EMBEDDEDPLAYER")
                {
                    try
                    {
                        // The Windows Media Player control is created once and docked at the
                        // bottom of the options panel. It stays hidden until Connect succeeds, so
                        // a failed attach never shows a broken control.
                        if (axWindowsMediaPlayer1 == null)
                        {
                            this.axWindowsMediaPlayer1 = new AxWindowsMediaPlayer();
                            options2Panel.Controls.Add(axWindowsMediaPlayer1);

                            this.axWindowsMediaPlayer1.Dock = DockStyle.Bottom;
                            this.axWindowsMediaPlayer1.Enabled = true;
                            this.axWindowsMediaPlayer1.Location = new System.Drawing.Point(5, 16);
                            this.axWindowsMediaPlayer1.Margin = new System.Windows.Forms.Padding(0);
                            this.axWindowsMediaPlayer1.Name = "axWindowsMediaPlayer1";
                            this.axWindowsMediaPlayer1.Size = new System.Drawing.Size(234, 30);
                            this.axWindowsMediaPlayer1.TabIndex = 24;
                            this.axWindowsMediaPlayer1.Visible = false;
                            this.axWindowsMediaPlayer1.BringToFront();
                        }

                        Player = new EmbeddedPlayer();
                        playerDesc.Text = "Embedded Player";
                        playerIcon.Image = Muso.Properties.Resources.wmp;
                        ((EmbeddedPlayer)Player).Connect(axWindowsMediaPlayer1);
                        axWindowsMediaPlayer1.Visible = true;
                    }

                    catch (Exception ex)
                    {
                        // If attaching fails, the control is disposed and Player is set to null,
                        // so the next attempt builds a new control.
                        CustomFunctions.LogDebug.WriteLine("Exception attaching embedded player: " + ex.Message);
                        playerDesc.Text = "No WMP found";
                        playerIcon.Image = Muso.Properties.Resources.remov_32;
                        if (axWindowsMediaPlayer1 != null)
                        {
                            axWindowsMediaPlayer1.Dispose();
                            axWindowsMediaPlayer1 = null;
                        }
                        Player = null;
                    }
                }
                else
                {
                    playerDesc.Text = "No Player";
                    playerIcon.Image = Muso.Properties.Resources.remov_32;

                }
                CustomFunctions.LogDebug.WriteLine("Player: " + playerDesc.Text);

                // Event wiring happens only for a connected player. Each handler is removed before
                // it is added, so connecting the same player again does not subscribe twice.
                if (Player != null && Player.IsConnected())
                {
                    ServerControl.MusoServer.ChangeMainPlayer(Player);
                    Player.TrackPlayed -= new TrackPlayedHandler(Player_TrackPlayed);
                    Player.TrackPlaying -= new TrackPlayingHandler(Player_TrackPlaying);
                    Player.TrackStat -= new TrackStatHandler(Player_TrackStat);
                    Player.PlaylistCleared -= new PlaylistClearedHandler(Player_PlaylistCleared);
                    Player.PlaylistTrackAdded -= new PlaylistTrackAddedHandler(Player_PlaylistTrackAdded);
                    Player.PlaylistUpdated -= new PlaylistUpdatedHandler(Player_PlaylistUpdated);

                    // Track and error events are wired only when player feedback is on; the change
                    // listener starts in the same case.
                    if (receivePlayerFeedback)
                    {
                        CustomFunctions.LogDebug.WriteLine("Register player events");
                        Player.TrackPlayed += new TrackPlayedHandler(Player_TrackPlayed);
                        Player.TrackPlaying += new TrackPlayingHandler(Player_TrackPlaying);
                        Player.TrackStat += new TrackStatHandler(Player_TrackStat);
                        Player.TrackError += new TrackErrorHandler(Player_TrackError);
                        Player.PlayerError += new PlayerErrorHandler(Player_PlayerError);
                        Player.StartTrackChangeListener();
                    }
                    else
                    {
                        CustomFunctions.LogDebug.WriteLine("NO FEEDBACK");
                    }
                    // Playlist clear and add events are always wired; the full playlist-updated
                    // event only for players that can return their playlist.
                    Player.PlaylistCleared += new PlaylistClearedHandler(Player_PlaylistCleared);
                    Player.PlaylistTrackAdded += new PlaylistTrackAddedHandler(Player_PlaylistTrackAdded);
                    if (Player.SupportsGetPlaylist)
                    {
                        Player.PlaylistUpdated += new PlaylistUpdatedHandler(Player_PlaylistUpdated);
                    }
                }
                else
                {
                    CustomFunctions.LogDebug.WriteLine("NOT CONNECTED");
                }
                CustomFunctions.LogDebug.WriteLine("85 at " + this.DeviceDpi.ToString() + " dpi = " + this.LogicalToDeviceUnits(85).ToString());
                // The options panel is 85 logical units tall when the embedded player needs room,
                // and 51 otherwise.
                options2Panel.Height = LogicalToDeviceUnits((pt == "EMBEDDEDPLAYER") ? 85 : 51);

                // Layout is suspended while the timeline visibility changes, then resumed and
                // repainted.
                flowPanelLeft.SuspendLayout();

                ShowHideTimeline();

                if (Player != null && !Player.SupportsNowPlaying())
                {
                    npLink.Enabled = false;
                }

                flowPanelLeft.ResumeLayout();
                flowPanelLeft.Invalidate();
                sizePlaylist();
                queueArm(null, null);
                // Drag reordering of the queue is allowed only when the player can move playlist
                // entries.
                queue.AllowDragSort = (Player != null && Player.SupportsMovePlaylistEntry);
                bool enableControls;
                // All transport and volume buttons share one flag: no player, or one without
                // controls, disables them all.
                enableControls = Player != null && Player.SupportsPlayerControls();
                pBack.Enabled = enableControls;
                skipBack.Enabled = enableControls;
                pPause.Enabled = enableControls;
                pPlay.Enabled = enableControls;
                skipFwd.Enabled = enableControls;
                pFwd.Enabled = enableControls;
                volDown.Enabled = enableControls;
                volUp.Enabled = enableControls;
                pStop.Enabled = enableControls;

                shuffle.Visible = Player != null && Player.SupportsShuffleMode;
                // GetShuffle is called only when the button is visible, which already requires a
                // non-null player.
                shuffle.Checked = shuffle.Visible && Player.GetShuffle();

                // The queue is loaded from the player unless in minimized server mode, using the
                // same test as the power refresh.
                if (Player != null && Player.SupportsGetPlaylist && Player.IsConnected())
                {
                    if (!Muso.Properties.Settings.Default.ServerMode || !Muso.Properties.Settings.Default.MinimizedServerMode)
                        refreshQPlaylist();
                }
            }
            catch (Exception e)
            {
                CustomFunctions.LogDebug.WriteLine("Error connecting player: " + e.Message);
                if (Player != null)
                {
                    CustomFunctions.LogDebug.WriteLine("Switch off erroneous Player ");
                    disconnectPlayer();
                }
            }
            // Final status: red "(Disconnected)" when there is no connected player; otherwise the
            // player name keeps its text in a softer red.
            if (Player == null || !Player.IsConnected())
            {
                CustomFunctions.LogDebug.WriteLine("Connect Failed");
                playerDesc.Text = "(Disconnected)";
                playerDesc.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                CustomFunctions.LogDebug.WriteLine("Connect OK");
                playerDesc.ForeColor = System.Drawing.Color.IndianRed;
            }
            // The queue is prepared again after the final status is known.
            queueArm(null, null);
        }
    }
}
