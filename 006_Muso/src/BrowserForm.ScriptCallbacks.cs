/*
 * Part of the main form that builds the HTML album list, switches between its browser pages and
 * answers calls coming from those pages. showAlbums regenerates the list through hgen and keeps
 * the scroll offset and the expanded groups across regeneration. doReload redraws whichever page
 * _curBrowser names. Go turns the page's group and sort codes into settings and decides between a
 * full regeneration and an in-place update. Ratings use a 0–10 half-star scale, are updated in
 * place in the pages, and are pushed to a SlimServerPlayer on a background worker. Back and
 * forward walk bTrail, a trail of bookmark rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Threading;
using MP3db;

namespace Muso
{
    public partial class BrowserForm : System.Windows.Forms.Form
    {
        public void focusMain()
        {
            this.mainBrowser.Focus();
        }
        /// <summary>
        /// Generates the album list when regen is set or the main browser still shows its blank
        /// page; otherwise it only shows and focuses the existing page. keepPage keeps the current
        /// set number and scroll offset, and resetIndexes clears both index filters.
        /// </summary>
        private void showAlbums(GroupCollection.GroupField? forceGroup, bool regen, bool keepPage, bool resetIndexes, bool forceRefreshOnHier)
        {
            CustomFunctions.LogDebug.WriteLine("showAlbums start");
            showHideHier(forceGroup);

            // Reset first, so mainBrowser_DocumentCompleted scrolls only when the old page's
            // scroll_area offset was captured just below.
            scrollPos = 0;
            if (keepPage && mainBrowser != null && mainBrowser.Visible)
            {
                if (mainBrowser.Document != null && mainBrowser.Document.GetElementById("scroll_area")!=null)
                {
                    scrollPos = mainBrowser.Document.GetElementById("scroll_area").ScrollTop;
                    CustomFunctions.LogDebug.WriteLine("scrollPos=" + scrollPos.ToString());
                }
            }

            this.showBrowser(1);
            if (resetIndexes)
            {
                indexes = new ArrayList();
                indexes2 = new ArrayList();
            }

            if (regen || mainBrowser.Url.ToString().EndsWith("blank"))
            {
                if (forceGroup != null)
                {
                    GroupBy = (GroupCollection.GroupField)forceGroup;
                }
                ShowStatus("Loading ...", null);
                // Lets the status text and cursor repaint before the generation, which can be
                // slow.
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                if (!keepPage)
                {
                    _currentSetNumber = 1;
                }
                // Group ids are only valid within one generation, because hgen.groupKeys is
                // rebuilt each time. The expanded ids are therefore turned into keys through the
                // old map here and back into ids after generation. A change of GroupBy drops all
                // expansions, and only groupings between 0 and Hierarchy carry them over.
                ArrayList expandedGroupKeys = new ArrayList();
                Hashtable tempExpandedKeys = hgen.groupKeys;
                if (GroupBy != oldGroupBy)
                {
                    expandedGroups = new ArrayList();
                }
                else if (GroupBy > 0 && GroupBy < GroupCollection.GroupField.Hierarchy)
                {
                    foreach (int expandedId in expandedGroups)
                    {
                        string key = tempExpandedKeys[expandedId].ToString();
                        expandedGroupKeys.Add(key);
                    }
                }
                oldGroupBy = GroupBy;


                string filename = hgen.GenerateHTML(this.albumCoverSize, this.FilterText, this.GroupBy, this.GroupSortBy, this.SortBy, expandedGroupKeys, _currentSetNumber, maxAlbums, this.tagsApplied, this.ratingApplied, this.ratingZero, indexes, indexes2, hiliteTag, fullAlbums.Checked, TranslateToNames(hierLevels), hierValues, hierGroup, fullAlbums.Checked);
                CustomFunctions.LogDebug.WriteLine("Generated content in " + filename);
                expandedGroups = new ArrayList();
                Hashtable rgroupKeys = hgen.groupKeys;
                // For example, if group 3 was keyed "Beatles" before and that key is group 5 now,
                // expandedGroups becomes [5]. A key with no match in the new map is dropped.
                foreach (string key in expandedGroupKeys)
                {
                    foreach (DictionaryEntry k in rgroupKeys)
                    {
                        if (k.Value.ToString() == key)
                        {
                            expandedGroups.Add((int)k.Key);
                            break;
                        }
                    }
                }

                CustomFunctions.LogDebug.WriteLine("--------------------------------------------");
                CustomFunctions.LogDebug.WriteLine("browser navigate " + filename);
                // If Navigate throws, it waits 500 ms, pumps messages and tries again through
                // doReload(true), which for the album page runs showAlbums again. If that also
                // fails, it asks the user to press Refresh.
                try
                {
                    this.mainBrowser.Navigate(filename);
                    CustomFunctions.LogDebug.WriteLine("browser navigated");
                    ShowStatus("Done.", null);

                }
                catch (System.Exception e)
                {
                    CustomFunctions.LogDebug.WriteLine("browser navigate exception: " + e.Message);
                    try
                    {
                        System.Threading.Thread.Sleep(500);
                        System.Windows.Forms.Application.DoEvents();
                        doReload(true);
                        CustomFunctions.LogDebug.WriteLine("browser navigated 2");
                        ShowStatus("Done.", null);

                    }
                    catch (System.Exception e2)
                    {
                        CustomFunctions.LogDebug.WriteLine("browser navigate exception 2: " + e2.Message);
                        ShowStatus("Please press Refresh.", null);
                        mainBrowser.Refresh();
                    }
                }
                System.Windows.Forms.Application.DoEvents();
                CustomFunctions.LogDebug.WriteLine("done events");
            }
            this.mainBrowser.Focus();
            CustomFunctions.LogDebug.WriteLine("Done. ShowAlbums end");
        }
        /// <summary>
        /// The hierarchy tree panel is shown only for Hierarchy grouping. The filter panel is
        /// enabled for Hierarchy and for groupings ordered below it.
        /// </summary>
        private void showHideHier(GroupCollection.GroupField? forceGroup = null)
        {
            if ((forceGroup ?? GroupBy) == GroupCollection.GroupField.Hierarchy)
            {
                if (mainBrowserPanel.Panel1Collapsed)
                {
                    mainBrowserPanel.Panel1Collapsed = false;
                }
                filterlpanel.Enabled = true;
            }
            else
            {
                if (!mainBrowserPanel.Panel1Collapsed)
                {
                    mainBrowserPanel.Panel1Collapsed = true;
                }
                filterlpanel.Enabled = GroupBy < GroupCollection.GroupField.Hierarchy;
            }
        }
        private void homeButton_Click(object sender, System.EventArgs e)
        {
            goHome();
        }
        private void reloadButton_Click(object sender, System.EventArgs e)
        {
            doReload();
        }
        private void doReload()
        {
            doReload(true);
        }
        /// <summary>
        /// Updates the library counters and then redraws the page named by _curBrowser: 0 welcome,
        /// 1 album list, 2 album or artist page, 3 web page, 4 now playing. With doFull false, the
        /// loaded document is only refreshed. Nothing is redrawn while dbPanel is visible. keepTree
        /// stops the hierarchy tree from being rebuilt.
        /// </summary>
        private void doReload(bool doFull, bool keepTree = false)
        {
            CustomFunctions.LogDebug.WriteLine("doReload " + doFull.ToString());

            // Bytes are shown as gigabytes with one decimal: 53687091200 bytes shows as "50.0 Gb",
            // and a size of 0 shows nothing.
            dbsize.Text = (MyMusic._size==0) ? "" : Math.Round(MyMusic._size / (1024 * 1024 * 1024.0), 1).ToString("###,###,##0.0") + " Gb";
            tracks.Text = MyMusic._tracks.Count.ToString("###,###,##0");
            albums.Text = MyMusic._allAlbums.FullAlbumCount().ToString("###,###,##0");
            artists.Text = MyMusic._artistGroups.Count.ToString("###,###,##0");
            long libKeys = MyMusic._artistAlbumKeys.Count;
            
            if (!dbPanel.Visible)
            {

            
                if (_curBrowser == 0)
                {
                    showBrowser((int)BrowserPage.Welcome);
                }
                else if (_curBrowser == 1)
                {
                    if (doFull)
                    {
                        if (this.GroupBy == GroupCollection.GroupField.Hierarchy && !keepTree)
                        {
                            hier_BuildTree();
                        }
                        // Regenerates while keeping the set and scroll position, and without
                        // clearing the index filters.
                        showAlbums(null, true, true, false);
                    }
                    else
                    {
                        mainBrowser.Refresh();
                    }
                    showBrowser(1);
                }
                else if (_curBrowser == 2)
                {
                    expandedPictures = false;

                    if (doFull)
                    {
                        // Shows the album again only if its id still exists, or if it is the "*"
                        // album; an artist page is shown again by name. Anything else goes home
                        // and returns early, which skips getNewAlbums.
                        if (_curPage != null && _curPage.p2Type == (int)b2pageType.albumPage && MyMusic._albums.ContainsKey(_curPage.p2Id))
                        {
                            showAlbum(_curPage.p2Id);
						}
                        else if (_curPage != null && _curPage.p2Type == (int)b2pageType.albumPage && _curPage.p2Id == "*")
                        {
                            showAlbum("*");
                        }
                        else if (_curPage != null && _curPage.p2Type == (int)b2pageType.artistPage)
                        {
                            showArtist(_curPage.p2Id);
                        }
                        else
                        {
                            goHome();
                            return;
                        }


                    }
                    else
                    {
                        secondBrowser.Refresh();
                    }
                    showBrowser((int)BrowserPage.Secondary);
                }
                else if (_curBrowser == 3)
                {
                    thirdBrowser.Refresh();
                    showBrowser(3);
                }
                else if (_curBrowser == 4)
                {
                    // Cleared so that the page redraws without the expanded pictures.
                    expandedPictures = false;
                    if (playingTrack != null)
                    {
                        showTrack(_currentTrack, _currentTrack != null && playingTrack != null && _currentTrack.TrackDatabaseID == playingTrack.TrackDatabaseID, "");
                    }
                    showBrowser((int)BrowserPage.NowPlaying);
                }
            }

            getNewAlbums();
        }
        /// <summary>
        /// Runs after the album list document has loaded, when its elements and script functions
        /// exist. It hides ratings if they are turned off, restores the scroll offset captured by
        /// showAlbums, sets the background and resets the wait cursor.
        /// </summary>
        private void mainBrowser_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            CustomFunctions.LogDebug.WriteLine("Browser Fully loaded");
            if (mainBrowser.Document == null)
            {
                return;
            }
            if (!MyMusic.UseRatings)
            {
                mainBrowser.Document.InvokeScript("NoRatings");
            }
            if (scrollPos > 0)
            {
                if (mainBrowser.Document.GetElementById("scroll_area") != null)
                {
                    CustomFunctions.LogDebug.WriteLine("scroll to " + scrollPos.ToString());
                    mainBrowser.Document.InvokeScript("ScrollTo", new object[] { scrollPos });
                    CustomFunctions.LogDebug.WriteLine("scrolled to " + mainBrowser.Document.GetElementById("scroll_area").ScrollTop.ToString());

                }
            }

            this.setBackground();

            CustomFunctions.LogDebug.WriteLine("===========================================");
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            // Removing before adding keeps a single Body_Drag subscription if this event fires
            // more than once for the same document.
            mainBrowser.Document.Body.Drag -= Body_Drag;
            mainBrowser.Document.Body.Drag += Body_Drag;

        }
        /// <summary>
        /// Builds the album popup: each titled artist and each other contributor goes in its own
        /// div, the title gets its subheader, and hgen.MakeInfo supplies the info. It is sent to
        /// showAlbumPopup in the browser selected by browserNum (1 main, 2 second, 4 now playing),
        /// but only if that browser is visible and has a document. An unknown album id does
        /// nothing.
        /// </summary>
        public void HoverAlbum2(int browserNum, String albumID)
        {
            if (MyMusic._albums.ContainsKey(albumID))
            {
                Album al = MyMusic._albums[albumID];
                String tartist = "";
                String[] artists=MyMusic.Split(al.TitledArtists,false);
                foreach (String s in artists)
                {
                    tartist += String.Format("<div>{0}</div>", s);
                }
                List<String> contribs = al.OtherContributors;
                String tpeople = "";
                foreach (String s in contribs)
                {
                    tpeople += String.Format("<div>{0}</div>", s);
                }
                String info = hgen.MakeInfo(al);
                string title = al.Name;
                if (al.SubHeader != "")
                {
                    title += " <span class='albumSubHeader'>" + al.SubHeader + "</span>";
                }
                title = "<div>" + title + "</div>";

                if (secondBrowser.Visible && browserNum == 2)
                {
                    if (secondBrowser.Document!=null)
                    {
                        secondBrowser.Document.InvokeScript("showAlbumPopup", new object[] { tartist, title, tpeople, info });
                    }
                }
                else if (mainBrowser.Visible && browserNum == 1)
                {
                    if (mainBrowser.Document != null)
                    {
                        mainBrowser.Document.InvokeScript("showAlbumPopup", new object[] { tartist, title, tpeople, info });
                    }
                }
                else if (npBrowser.Visible && browserNum == 4)
                {
                    if (npBrowser.Document != null)
                    {
                        npBrowser.Document.InvokeScript("showAlbumPopup", new object[] { tartist, title, tpeople, info });
                    }
                }
            }
        }
        /// <summary>
        /// Records the id so that showAlbums can expand the same group again after regeneration. It
        /// returns the group's HTML for the page to insert.
        /// </summary>
        public string ExpandGroup(int grpId)
        {
            lastExpandWidth = mainBrowser.Width;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            expandedGroups.Add(grpId);
            return hgen.ExpandGroup(GroupBy, grpId, FilterText);
        }
        public void CollapseGroup(int grpId)
        {
            expandedGroups.Remove(grpId);
        }
        /// <summary>
        /// Generates set setId with no expanded groups and stores it in _currentSetNumber, so a
        /// later keepPage regeneration stays on this set.
        /// </summary>
        public void GetSet(int setId)
        {
            ShowStatus("Loading ...", null);
            System.Windows.Forms.Application.DoEvents();
            string filename = hgen.GenerateHTML(this.albumCoverSize, this.FilterText, this.GroupBy, this.GroupSortBy, this.SortBy, new ArrayList(), setId, maxAlbums, this.tagsApplied, this.ratingApplied, this.ratingZero, indexes, indexes2, hiliteTag, fullAlbums.Checked, TranslateToNames(hierLevels), hierValues, hierGroup, fullAlbums.Checked);
            _currentSetNumber = setId;

            this.mainBrowser.Url = new System.Uri(filename);
            ShowStatus("Done.", null);

        }
        public string GetNextSet()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            string nextSet = hgen.GetNextSet();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return nextSet;
        }
        /// <summary>
        /// Maps the page's grouping code to GroupField; an unlisted code such as "3" leaves GroupBy
        /// unchanged. The two methods below follow the same rule for sort codes.
        /// </summary>
        public void SetGroupByFromHTML(string gbValue)
        {
            if (gbValue == "0")
            {
                this.GroupBy = GroupCollection.GroupField.Artist;
            }
            else if (gbValue == "1")
            {
                this.GroupBy = GroupCollection.GroupField.Genre;
            }
            else if (gbValue == "2")
            {
                this.GroupBy = GroupCollection.GroupField.Composer;
            }
            else if (gbValue == "4")
            {
                this.GroupBy = GroupCollection.GroupField.RecordLabel;
            }
            else if (gbValue == "5")
            {
                this.GroupBy = GroupCollection.GroupField.DatePurchased;
            }
            else if (gbValue == "6")
            {
                this.GroupBy = GroupCollection.GroupField.Year;
            }
            else if (gbValue == "7")
            {
                this.GroupBy = GroupCollection.GroupField.LastPlayed;
            }
            else if (gbValue == "8")
            {
                this.GroupBy = GroupCollection.GroupField.NoGroupingSortedByPopular;
            }
            else if (gbValue == "9")
            {
                this.GroupBy = GroupCollection.GroupField.NoGroupingSortedByNewestAdded;
            }
            else if (gbValue == "10")
            {
                this.GroupBy = GroupCollection.GroupField.Hierarchy;
            }
        }
        public void SetGroupSortByFromHTML(string gsbValue)
        {
            if (gsbValue == "0")
            {
                this.GroupSortBy = AlbumCollection.SortField.Artist;
            }
            else if (gsbValue == "1")
            {
                this.GroupSortBy = AlbumCollection.SortField.Album;
            }
            else if (gsbValue == "2")
            {
                this.GroupSortBy = AlbumCollection.SortField.Year;
            }
            else if (gsbValue == "7")
            {
                this.GroupSortBy = AlbumCollection.SortField.Popular;
            }
            else if (gsbValue == "8")
            {
                this.GroupSortBy = AlbumCollection.SortField.NewestAdded;
            }
            else if (gsbValue == "9")
            {
                this.GroupSortBy = AlbumCollection.SortField.Played;
            }
        }
        public void SetSortByFromHTML(string sbValue)
        {
            if (sbValue == "0")
            {
                this.SortBy = AlbumCollection.SortField.Artist;
            }
            else if (sbValue == "1")
            {
                this.SortBy = AlbumCollection.SortField.Album;
            }
            else if (sbValue == "2")
            {
                this.SortBy = AlbumCollection.SortField.Year;
            }
            else if (sbValue == "4")
            {
                this.SortBy = AlbumCollection.SortField.Length;
            }
            else if (sbValue == "5")
            {
                this.SortBy = AlbumCollection.SortField.Size;
            }
            else if (sbValue == "8")
            {
                this.SortBy = AlbumCollection.SortField.NewestAdded;
            }
            else if (sbValue == "9")
            {
                this.SortBy = AlbumCollection.SortField.Played;
            }
        }
        /// <summary>
        /// When the same group, group sort and sort are chosen again, ReverseOrder is flipped for
        /// the level clicked; any change resets it to false. Go passes gsbValue ?? "0", so a
        /// missing group sort becomes Artist. For example, choosing Year twice at level ALBUMS
        /// first regenerates in normal order and then reverses the order through the re-sort path.
        /// </summary>
        public void Go(string level, string gbValue, string gsbValue, string sbValue)
        {
            CustomFunctions.LogDebug.WriteLine("Go " + level + " " + gbValue + " " + gsbValue + " " + sbValue);

            AlbumCollection.SortField oldSortBy = this.SortBy;
            GroupCollection.GroupField oldGroupBy = this.GroupBy;
            AlbumCollection.SortField oldGroupSortBy = this.GroupSortBy;
            SetGroupByFromHTML(gbValue);
            SetGroupSortByFromHTML(gsbValue??"0");
            SetSortByFromHTML(sbValue);
            bool reversing = false;
            if (level == "ALBUMS")
            {
                if (oldSortBy == SortBy && oldGroupBy == GroupBy && oldGroupSortBy == GroupSortBy)
                {
                    reversing = true;
                    AlbumCollection.ReverseOrder = !AlbumCollection.ReverseOrder;
                }
                else
                {
                    AlbumCollection.ReverseOrder = false;
                }
            }
            else if (level == "GROUPS")
            {
                if (oldSortBy == SortBy && oldGroupBy == GroupBy && oldGroupSortBy == GroupSortBy)
                {
                    GroupCollection.ReverseOrder = !GroupCollection.ReverseOrder;
                }
                else
                {
                    GroupCollection.ReverseOrder = false;
                }
            }

            // The re-sort path is taken only when the album sort changed or is being reversed
            // while the grouping stays the same. A reversal at level GROUPS leaves reversing false
            // and falls through to the full regeneration below.
            if ((SortBy != oldSortBy || reversing) && GroupBy == oldGroupBy && GroupSortBy==oldGroupSortBy)
            {
                hgen.ChangeSortBy(SortBy);
                // Artist, Hierarchy and the NoGrouping fields are regenerated in full, with the
                // indexes reset. Other groupings keep the page and replace, through script, the
                // content of each expanded group and the subtitle.
                if (GroupBy == GroupCollection.GroupField.Artist || GroupBy == GroupCollection.GroupField.Hierarchy|| GroupBy.ToString().StartsWith("NoGrouping"))
                {
                    // this is a simple regen
                    showAlbums(null, true, false, true, true);
                    RecordTrail();
                }
                else
                {
                    // do a sort and scroll merge
                    foreach (int grpId in expandedGroups)
                    {
                        string content = hgen.ExpandGroup(GroupBy, grpId, FilterText);
                        mainBrowser.Document.InvokeScript("ChangeGroupContent", new object[] { grpId, content });
                    }
                    string subtitle = hgen.GetSubTitle(GroupBy, GroupSortBy, SortBy, FilterText, tagsApplied, ratingApplied, ratingZero, indexes, indexes2, fullAlbums.Checked);
                    mainBrowser.Document.InvokeScript("injectHTML", new object[] { "subtitle",subtitle });
                }
            }
            else
            {
                // simple regen
                showAlbums(null, true, false);
            }

        }

        public void GoAlbum(String albumID)
        {
            if (!MyMusic._albums.ContainsKey(albumID))
            {
                ShowStatus("Could not find album with ID " + albumID, null);
                return;
            }
            // Coming from an artist page, that artist is highlighted on the album page.
            if (secondBrowser.Visible && _curPage.p2Type == (int)b2pageType.artistPage)
            {
                hiliteArtist = _curPage.p2Id;
            }
            else
            {
                hiliteArtist = "";
            }
            showAlbum(albumID);
            RecordTrail();
        }
        public void GoArtist(string artist)
        {
            // Artist names arrive escaped from the page; only "&amp;" is turned back into "&"
            // before the lookup.
            string artist2 = artist.Replace("&amp;", "&");
            showArtist(artist2);
            RecordTrail();
        }
        public void WikiPage(string pageTitle)
        {
            // An empty URL means no page was found, and nothing happens.
            string url = WikiLookup.PageUrl(pageTitle);
            if (url != "")
            {
                ClickLink(url);
            }
        }
        public bool ClickLink(string url)
        {
            // Ctrl or Shift on its own sends the link to the external handler; any other modifier
            // state opens it in thirdBrowser.
            if (System.Windows.Forms.Control.ModifierKeys == Keys.Control || System.Windows.Forms.Control.ModifierKeys == Keys.Shift)
            {
                return ClickLinkExternal(url);
            }
            else
            {
                ShowStatus("Loading ...", null);
                showBrowser(3);
                System.Windows.Forms.Application.DoEvents();
                thirdBrowser.Source = new System.Uri(url, System.UriKind.Absolute);
            }
            return false;
        }

        public bool UseImage(string loc)
        {
            CustomFunctions.LogDebug.WriteLine("UseImage " + loc);
            // Drops any query string before the path is built.
            if (loc.IndexOf("?") > -1)
            {
                loc = loc.Split(new char[] { '?' })[0];
            }
            Image img = CustomControlLibrary.Imaging.FromFile(CustomFunctions.myFormatting.SQDecode(loc).Replace("file:///", "").Replace("file:", "").Replace("/", "\\").Replace("%20", " "));
            if (img != null)
            {
                AlbumDataManager.CacheImage(MyMusic._albums[_currentAlbumID], img, "", false);
                CustomFunctions.LogDebug.WriteLine(". ok");
                doReload(false);
            }
            else
            {
                CustomFunctions.LogDebug.WriteLine(". could not load this");
            }
            return false;
        }

        /// <summary>
        /// Opens the image with the shell's default program, then watches the file's LastWrite so
        /// that a save reloads the picture in the open page.
        /// </summary>
        public void OpenImage(string loc)
        {
            CustomFunctions.LogDebug.WriteLine("OpenImage " + loc);
            string loc2 = CustomFunctions.myFormatting.SQDecode(loc).Replace("file:///", "").Replace("file:", "").Replace("/", "\\").Replace("%20", " ");
            Process.Start(loc2);

            // set up a file watcher to catch changes
            try
            {
                FileInfo f = new FileInfo(loc2);
                FileSystemWatcher m_Watcher = new FileSystemWatcher();

                m_Watcher.Path = f.Directory.FullName;
                m_Watcher.NotifyFilter = NotifyFilters.LastWrite;
                m_Watcher.Filter = f.Name;

                // Add event handlers.
                m_Watcher.Changed += new FileSystemEventHandler(watcher_Changed);

                // Begin watching.
                m_Watcher.EnableRaisingEvents = true;
            }
            catch (System.Exception)
            {
            }
        }
        void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            wc();
        }
        /// <summary>
        /// FileSystemWatcher raises Changed off the UI thread, so the method re-invokes itself on
        /// the UI thread before it touches a browser. It acts only while pictures are expanded on
        /// page 2 or 4.
        /// </summary>
        private void wc()
        {
            if (this.secondBrowser.InvokeRequired)
            {
                this.secondBrowser.Invoke(new UI_UpdateEventHandler3(wc), new object[] { });
                return;
            }
            if (_curBrowser == 2 && expandedPictures)
            {
                if (secondBrowser.Document != null)
                {
                    secondBrowser.Document.InvokeScript("reloadImage");
                }
            }
            else if (_curBrowser == 4 && expandedPictures)
            {
                if (npBrowser.Document != null)
                {
                    npBrowser.Document.InvokeScript("reloadImage");
                }
            }
        }


        /// <summary>
        /// Only absolute http and https URLs are started through the shell; anything else is logged
        /// and ignored. The method returns false in both cases.
        /// </summary>
        public bool ClickLinkExternal(string url)
        {
            Uri target;
            if (!Uri.TryCreate(url, UriKind.Absolute, out target) ||
                (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps))
            {
                CustomFunctions.LogDebug.WriteLine("ClickLinkExternal ignored " + url);
                return false;
            }
            Process.Start(target.AbsoluteUri);
            return false;
        }

        /// <summary>
        /// Hover state for the context menu. setAlbum sets both the right-click and the current
        /// album, setAlbum3 sets only the right-click album, and setAlbum2 reuses the current
        /// album. Null or empty ids are ignored.
        /// </summary>
        public void setAlbum(String albumID)
        {
            if (!String.IsNullOrEmpty(albumID))
            {
                _rClickAlbumID = albumID;
                _currentAlbumID = albumID;
                overAlbum = true;
            }
        }
        public void setAlbum2()
        {
            _rClickAlbumID = _currentAlbumID;
            overAlbum = true;
        }
        public void setAlbum3(String albumID)
        {
            if (!String.IsNullOrEmpty(albumID))
            {
                _rClickAlbumID = albumID;

                overAlbum = true;
            }
        }
        public void unsetAlbum()
        {
            overAlbum = false;
            currentAlbumPlaying = false;
        }
        public void setTrack(int trackID)
        {
            _rClickTrackID = trackID;
            overTrack = true;
        }
        public void unsetTrack()
        {
            overTrack = false;
        }
        public void setTrackNum(int trackID)
        {
            setTrack(trackID);
        }
        public void unsetTrackNum()
        {
            unsetTrack();
        }
        /// <summary>
        /// Plays the album of the last track set by setTrack or setTrackNum, starting from that
        /// track.
        /// </summary>
        public void clickTrackNum()
        {
            PlayAlbumFromTrack(_rClickTrackID, false);
        }

        /// <summary>
        /// base5stars is the star clicked, and it is doubled onto the 0–10 scale. Clicking the star
        /// equal to the current rating lowers it by a half star, so a track at 8 with star 4
        /// clicked goes to 7, and clicking again returns it to 8. Results outside 0–10 are ignored,
        /// e.g. star 0 on a rating of 0 gives -1. Level 0 rates the album in _currentAlbumID, level
        /// 1 does nothing, and level 2 rates track id.
        /// </summary>
        public void SetRating(int id, short base5stars, int browserNum, int level)
        {
            switch (level)
            {
                case 0:
                    // album clicked
                    Album al = MyMusic._albums[_currentAlbumID];
                    short rs;
                    short alrs = al.TracksRating;
                    if (alrs == base5stars * 2)
                    {
                        rs = (short)(alrs - 1);
                    }
                    else
                    {
                        rs = (short)(base5stars * 2);
                    }
                    if (rs < 0 || rs > 10)
                    {
                        return;
                    }
                    al.TracksRating = rs;
                    updateRatingLMS(al.UnsortedTracks);
                    doReload();
                    break;
                case 1:
                    // track clicked
                    break;
                case 2:
                    // stars on a track clicked
                    if (MyMusic._tracks.ContainsKey(id))
                    {
                        Track st = MyMusic._tracks[id];
                        short rss;
                        short ts = st.Rating;
                        if (ts == base5stars * 2)
                        {
                            rss = (short)(ts - 1);
                        }
                        else
                        {
                            rss = (short)(base5stars * 2);
                        }
                        if (rss < 0 || rss > 10)
                        {
                            return;
                        }
                        st.Rating = rss;
                        // Only the star markup is replaced, in the page that was clicked. The
                        // element ids "track<id>stars" and "npstars<id>" have to match the
                        // generated HTML.
                        string scontent = hgen.MakeStars2(st);
                        if (browserNum == 2)
                        {
                            if (secondBrowser.Document != null)
                            {
                                secondBrowser.Document.InvokeScript("injectHTML", new object[] { "track" + st.TrackDatabaseID.ToString() + "stars", scontent, "inline" });
                            }
                        }
                        else if (browserNum == 4)
                        {
                            if (npBrowser.Document != null)
                            {
                                npBrowser.Document.InvokeScript("injectHTML", new object[] { "npstars" + st.TrackDatabaseID.ToString(), scontent, "inline" });
                            }
                        }
                        // On an album page the info block is regenerated too, so the album's
                        // figures follow the new track rating.
                        if (_curBrowser == 2 && _curPage.p2Type == (int)b2pageType.albumPage)
                        {
                            string albumKey = st.AlbumKey;
                            if (MyMusic._albums.ContainsKey(albumKey))
                            {
                                Album sal = MyMusic._albums[albumKey];
                                string icontent = hgen.MakeInfo(sal);
                                if (secondBrowser.Document != null)
                                {
                                    secondBrowser.Document.InvokeScript("injectHTML", new object[] { "info", icontent, "inline" });
                                }
                            }
                        }

                        // npRating.Tag holds the id of the track in the now-playing control. The
                        // control and the screensaver are updated only when the rating shown there
                        // differs.
                        if (npRating.Tag != null)
                        {
                            if (id.ToString() == npRating.Tag.ToString())
                            {
                                if (npRating.Rating != rss)
                                {
                                    npRating.Rating = rss;
                                    if (ScreenSaver.ScreenSaverUI.IsActive)
                                    {
                                        ScreenSaver.ScreenSaverUI.RatingTransition(st);
                                    }
                                }
                            }
                        }

                        CheckSave();
                        updateRatingLMS(new Track[]{st});
                    }
                    break;
            }
        }

        /// <summary>
        /// Only when MyMusic.Trackstat is set and the player is a SlimServerPlayer. The push runs
        /// on a new BackgroundWorker, and its result text is shown in the status bar when it
        /// completes.
        /// </summary>
        private void updateRatingLMS(Track[] t)
        {
            if (MyMusic.Trackstat && Player is SlimServerPlayer)
            {
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(ur_DoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bw.RunWorkerAsync(t);
            }
        }


        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ShowStatus(e.Result.ToString(), null);
        }
        private void ur_DoWork(object sender, DoWorkEventArgs e)
        {
            int success = 0;
            Track[] ops = e.Argument as Track[];
            foreach (Track p in ops)
            {
                // Tracks without an external id are sent with -1 together with their full path.
                bool done = ((SlimServerPlayer)Player).UpdateRating(p.TrackRow.Isexternal_trackidNull() ? -1 : p.TrackRow.external_trackid, p.FullPath, p.Rating);
                if (ops.Length == 1)
                {
                    if (done)
                    {
                        e.Result = String.Format("Rating {0} pushed to LMS for {1}", p.Rating, p.Name);
                    }
                    else
                    {
                        e.Result = String.Format("Rating {0} pushed to LMS for {1}, success undetermined", p.Rating, p.Name);
                    }
                }
                else
                {
                    if (done)
                    {
                        success++;
                    }
                }
            }
            // For several tracks the message uses the first track's rating; an album rating gives
            // every track the same value.
            if (ops.Length > 1)
            {
                e.Result = String.Format("Rating {0} pushed to LMS for {1} tracks", ops[0].Rating, ops.Length);
            }
        }

        private void thirdBrowser_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            ShowStatus("", null);
        }
        private void browser_StatusTextChanged(object sender, System.EventArgs e)
        {
            System.Windows.Forms.WebBrowser b = (System.Windows.Forms.WebBrowser)sender;
            // Logs only non-empty status texts other than "Done" that differ from the last one
            // logged, so repeats are not written twice.
            if (b.StatusText != "Done" && b.StatusText != "" && b.StatusText != this.lastBrowserStatus)
            {
                CustomFunctions.LogDebug.WriteLine("Browser Status: " + b.StatusText);
                this.lastBrowserStatus = b.StatusText;
            }
        }
        /// <summary>
        /// Chooses what Back does from the visible panel. A row from bTrail.Back with PageType 3 is
        /// a web page and is reopened through GoBookmark. Other page types are shown again with
        /// showBrowser, since those pages stay loaded.
        /// </summary>
        private void backButton_Click(object sender, System.EventArgs e)
        {
            CustomFunctions.LogDebug.WriteLine("backButton_Click");
            if (welcomePanel.Visible)
            {
                showBrowser((int)BrowserPage.Welcome);
            }
            else if (dbPanel.Visible)
            {
                goHome();
            }
            else if (thirdBrowser.Visible)
            {
                MP3db.BookmarkDB.BookmarkRow doBack;
                doBack = (MP3db.BookmarkDB.BookmarkRow)bTrail.Back();
                if (doBack.PageType == 3)
                {
                    GoBookmark(doBack, false, false);
                }
                else
                {
                    showBrowser(doBack.PageType);
                }
            }
            else if (secondBrowser.Visible)
            {
                // With pictures expanded, Back only redraws the page, and doReload clears
                // expandedPictures.
                if (expandedPictures)
                {
                    doReload();
                }
                else
                {
                    MP3db.BookmarkDB.BookmarkRow doBack = (MP3db.BookmarkDB.BookmarkRow)bTrail.Back();
                    // Returning to the album list reuses the loaded page unless the bookmark's
                    // grouping or hierarchy levels differ from the current ones. In that case
                    // GoBookmark rebuilds it.
                    if (doBack.PageType == 1 || doBack.PageType == 4)
                    {
                        if (doBack.PageType == 4)
                        {
                            showTrack(_currentTrack, _currentTrack != null && playingTrack != null && _currentTrack.TrackDatabaseID == playingTrack.TrackDatabaseID, "");
                            showBrowser((int)BrowserPage.NowPlaying);
                        }
                        else if (doBack.p1GroupBy == (int)GroupCollection.GroupField.Hierarchical && doBack.hierLevels != String.Join("|", hierLevels.ToArray()))
                        {
                            GoBookmark(doBack, false, false);
                        }
                        else if (doBack.p1GroupBy != (int)GroupCollection.GroupField.Hierarchical && doBack.p1GroupBy != (int)GroupCollection.GroupField.NoGrouping && !((GroupCollection.GroupField)doBack.p1GroupBy).ToString().StartsWith("NoGrouping") && doBack.p1GroupBy != (int)GroupBy)
                        {
                            GoBookmark(doBack, false, false);
                        }
                        else if (doBack.p1GroupBy != (int)GroupBy)
                        {
                            GoBookmark(doBack, false, false);
                        }
                        else
                        {
                            showBrowser(1);
                        }
                    }
                    else
                    {
                        GoBookmark(doBack, false, false);
                    }
                }
            }
            else if (npBrowser.Visible)
            {
                if (expandedPictures)
                {
                    doReload();
                }
                else
                {
                    MP3db.BookmarkDB.BookmarkRow doBack = (MP3db.BookmarkDB.BookmarkRow)bTrail.Back();
                    if (doBack.PageType == 1)
                    {
                        showBrowser(1);
                    }
                    else
                    {
                        GoBookmark(doBack, false, false);
                    }
                }
            }
            else if (mainBrowser.Visible)
            {
                showBrowser((int)BrowserPage.Welcome);
                MP3db.BookmarkDB.BookmarkRow doBack3 = (MP3db.BookmarkDB.BookmarkRow)bTrail.Back();
                GoBookmark(doBack3, false, false);
                
            }
            else
            {
                mainBrowser.GoBack();
            }
        }
        /// <summary>
        /// Back stays enabled on the secondary, web and now-playing pages, which can always return
        /// to the list. On the album list, Back follows the trail.
        /// </summary>
        private void RefreshUrlFwdBack()
        {
            if (welcomePanel.Visible)
            {
                fwdButton.Enabled = false;
                backButton.Enabled = false;
            }
            else if (dbPanel.Visible)
            {
                fwdButton.Enabled = false;
                backButton.Enabled = true;
            }
            else if (secondBrowser.Visible)
            {
                fwdButton.Enabled = bTrail.CanGoForward();
                backButton.Enabled = true;
            }
            else if (thirdBrowser.Visible)
            {
                fwdButton.Enabled = bTrail.CanGoForward();
                backButton.Enabled = true;
            }
            else if (mainBrowser.Visible)
            {
                fwdButton.Enabled = bTrail.CanGoForward();
                backButton.Enabled = bTrail.CanGoBack();
            }
            else if (npBrowser.Visible)
            {
                fwdButton.Enabled = bTrail.CanGoForward();
                backButton.Enabled = true;
            }
            else
            {
                fwdButton.Enabled = false;
                backButton.Enabled = false;
            }

        }
        private void fwdButton_Click(object sender, System.EventArgs e)
        {
            if (bTrail.CanGoForward())
            {
                MP3db.BookmarkDB.BookmarkRow doFwd = (MP3db.BookmarkDB.BookmarkRow)bTrail.Forward();
                GoBookmark(doFwd, false, false);
            }
        }
        private void artworkToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
    }
}
