/*
 * Builds a music browse tree one level at a time, fills it only when a node is expanded, and keeps
 * an HTML copy of the tree in a browser control in step with it. winTreeView1_BeforeExpand spots
 * the "..." placeholder child, removes it and calls hier_fillLevel. hier_fillLevel sorts the
 * expanded node's albums into child groups, adds tree nodes and matching HTML, and sends the HTML
 * to the page's FillNode script. CheckTreeTrack walks back up the ancestors so a track only counts
 * where it matches each chosen value. Selecting nodes builds hierGroup and hierValues for
 * showAlbums, and the remaining members manage the recent-hierarchy menu, sorting, page colours,
 * logging and playback requests.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using MP3db;
using AxWMPLib;
using CustomFunctions;
using CustomControlLibrary;
using System.Security.Permissions;
using System.Linq;
using Microsoft.Web.WebView2.Core;

namespace Muso
{
    public partial class BrowserForm : Form
    {
        #region browsehierarchyonfly
        /// <summary>
        /// Fills expandedNode with one child level of groups for the hierarchy id `id`, read from
        /// column colName. It only acts when the node's Tag is an MP3db.Group, whose albums are the
        /// input. Each group has an uppercase or otherwise normalised key, used to find and merge
        /// groups, and a display title taken from the first value seen. After grouping and sorting,
        /// it adds tree nodes and collects their HTML in sb.
        /// </summary>
        private void hier_fillLevel(TreeNode expandedNode, string id, string colName)
        {
            // Ids with no column name produce no children at all, even ids such as CLASH whose
            // values come from track properties rather than colName.
            if (string.IsNullOrEmpty(colName)) return;

            LogDebug.WriteLine("hier_fillLevel {0}/{1} {2}/{3}", expandedNode.Text, expandedNode.Name, id, colName);

            // Collects the HTML for every node added in this call so the page gets it in a single
            // FillNode call at the end.
            StringBuilder sb = new StringBuilder();
            if (expandedNode.Tag is MP3db.Group)
            {
                MP3db.Group parentGroup = (MP3db.Group)expandedNode.Tag;
                // Groups are found by key, so "Rock" and "ROCK" land in one group whose title is
                // whichever spelling came first.
                GroupCollection childGroups = new GroupCollection(GroupCollection.GroupField.Key);

                // process albums on this level
                foreach (Album a in fullAlbums.Checked ? parentGroup.Albums : parentGroup.Albums.Merge(parentGroup.OtherAlbums))
                {
                    // The loop above uses only parentGroup.Albums when fullAlbums is checked, and
                    // otherwise also merges in OtherAlbums. The text, tag and rating filters are
                    // consulted only when at least one of them is set, and a false result from
                    // AlbumFiltered excludes the album.
                    bool filteredOut = false;
                    if (!string.IsNullOrEmpty(FilterText) || (tagsApplied != null) || ratingApplied > 0 || ratingZero)
                    {
                        if (!HTMLGenerator.AlbumFiltered(a, FilterText, tagsApplied, ratingApplied, ratingZero))
                            filteredOut = true;
                    }
                    if (!filteredOut)
                    {
                        // Albums that pass the filters must also pass ModeFiltered before they are
                        // grouped.
                        if (HTMLGenerator.ModeFiltered(a))
                        {
                            // With ratings in use, SCORE groups albums by the whole-number part of
                            // the rating, so 7.0 and 7.9 both go to group "7". The floored string
                            // serves as both key and title.
                            if (MyMusic.UseRatings && id == "SCORE")
                            {
                                string rating = Math.Floor(a.Rating).ToString();
                                MP3db.Group g = childGroups.FindGroup(rating);
                                if (g == null)
                                {
                                    g = new MP3db.Group(GroupCollection.GroupField.Key, rating, rating);
                                    childGroups.Add(g);
                                }
                                if (!g.Albums.HasAlbum(a)) g.Albums.Add(a);
                            }
                            else if (id == "ALBAR")
                            {
                                // ALBAR groups by album artists. When the text holds a delimiter
                                // character, it is rebuilt from AllItems joined with ", ", so the
                                // album goes in a single group for the combination rather than one
                                // group per artist.
                                string artists = a.OnlyAlbumArtists.Trim();
                                if (artists.IndexOfAny(MyMusic.DelimiterString.ToCharArray()) > -1)
                                {
                                   artists = string.Join(", ",MyMusic.AllItems(artists, false));
                                }
                                string key = artists.ToUpper();
                                MP3db.Group g = childGroups.FindGroup(key);
                                if (g == null)
                                {
                                    g = new MP3db.Group(GroupCollection.GroupField.Key, artists, key);
                                    childGroups.Add(g);
                                }
                                if (!g.Albums.HasAlbum(a)) g.Albums.Add(a);

                            }
                            else if (id == "FTBIT" && a.Tracks().Length>0 && a.Tracks()[0].TrackRow != null)
                            {
                                // FTBIT groups by the first track's FileTypeSummary and needs at
                                // least one track with a TrackRow. The title is the key from its
                                // tenth character on, because Substring(9) drops the first nine.
                                string key = a.Tracks()[0].FileTypeSummary;
                                MP3db.Group g = childGroups.FindGroup(key);
                                if (g == null)
                                {
                                    g = new MP3db.Group(GroupCollection.GroupField.Key, key.Substring(9), key);
                                    childGroups.Add(g);
                                }
                                if (!g.Albums.HasAlbum(a)) g.Albums.Add(a);
                            }
                            else foreach (Track t in a.Tracks())
                                {
                                    // For every other id the grouping is per track. An album can
                                    // therefore join several groups, one for each distinct value
                                    // among its tracks, and HasAlbum stops it being added twice to
                                    // the same group.
                                    string stringValue;

                                    // MONTH reads a date column and formats it as "MMMM yyyy", so
                                    // a stored 2021-03-05 becomes "March 2021" under the current
                                    // culture. A null column gives "".
                                    if (id == "CLASH") stringValue = t.ClassicalCountries;
                                    else if (id == "CLASP") stringValue = t.ClassicalPeriods;
                                    else if (id == "MONTH") { stringValue = t.TrackRow.IsNull(colName) ? "" : t.TrackRow[colName].ToString(); if (!string.IsNullOrEmpty(stringValue)) stringValue = DateTime.Parse(stringValue).ToString("MMMM yyyy"); }
                                    else stringValue = t.TrackRow.IsNull(colName) ? "" : t.TrackRow[colName].ToString();

                                    // special case - custom fields with blanks
                                    if (string.IsNullOrEmpty(stringValue) && id.StartsWith("CUS")) stringValue = "[blank]";

                                    // An empty value adds the track to no group. Only CUS ids turn
                                    // empty into "[blank]" above, so blank custom fields still
                                    // form a group.
                                    if (!string.IsNullOrEmpty(stringValue))
                                    {
                                        // A single column value can hold several items, and each
                                        // item becomes its own group.
                                        foreach (string sv in MyMusic.Split(stringValue, false))
                                        {
                                            string groupStringValue = sv.Trim();
                                            // The "[blank]" entry gets the fixed key "zzz" rather
                                            // than its uppercased text. Every other value is keyed
                                            // by its uppercased form unless a case below replaces
                                            // the key.
                                            string key = groupStringValue == "[blank]" ? "zzz" : groupStringValue.ToUpper();

                                            if (id == "ARTST")
                                            {
                                                // Artist keys come from MyMusic.ArtistKey, which
                                                // also sets the SortIndex ordering applied below.
                                                key = MyMusic.ArtistKey(groupStringValue, false);
                                            }
                                            else if (id == "COMPO" || id == "PERFO" || id == "CONDU")
                                            {
                                                // Person fields have their title init-capped and
                                                // their key built by AlbumCollection.PersonName, so
                                                // differently cased spellings of one name share a
                                                // group.
                                                groupStringValue = GenericFunctions.InitCap(groupStringValue);
                                                key = AlbumCollection.PersonName(GenericFunctions.InitCap(groupStringValue));
                                            }
                                            else if (id == "MONTH")
                                            {
                                                // The value here is already "March 2021". Parsing it
                                                // again and formatting it as yyyyMM gives the key
                                                // "202103", which keeps the title readable and the
                                                // key in date order.
                                                key = DateTime.Parse(groupStringValue).ToString("yyyyMM");
                                            }
                                            // Only tracks that match the values chosen at every
                                            // ancestor level can put the album in a group.
                                            if (CheckTreeTrack(t, expandedNode))
                                            {
                                                // Under a composer node whose text starts with
                                                // "[none]", names that FindComposer recognises are
                                                // skipped. Only composers it does not know are
                                                // grouped there.
                                                if (id != "COMPO" || !(expandedNode.Text.StartsWith("[none]") && MyMusic.FindComposer(groupStringValue) != null))
                                                {
                                                    MP3db.Group g = childGroups.FindGroup(key);
                                                    if (g == null)
                                                    {
                                                        g = new MP3db.Group(GroupCollection.GroupField.Key, groupStringValue, key);
                                                        childGroups.Add(g);
                                                    }
                                                    if (!g.Albums.HasAlbum(a)) g.Albums.Add(a);
                                                }
                                            }
                                        }
                                    }
                                }
                        }
                    }
                }

                // Sorting by album count applies only when hierSortBy is above 1, this is not the
                // "by X" extra level, and the id is not SCORE. Otherwise each id gets its own
                // field sort, and ids not listed fall back to SortByKey.
                if (hierSortBy > 1 && hierLevels.Count != (expandedNode.Level + 1) && id != "SCORE")
                    childGroups.SortByAlbumCount(!fullAlbums.Checked,false);
                else if (id == "MONTH") childGroups.Sort(GroupCollection.GroupField.GroupDate);
                else if (id == "ARTST" || id == "ALBAR") childGroups.Sort(GroupCollection.GroupField.SortIndex);
                else if (id == "GENRE") childGroups.SortByName();
                else if (id == "YEAR_") childGroups.Sort(GroupCollection.GroupField.IntKey);
                else if (id == "COMPO") childGroups.Sort(GroupCollection.GroupField.Composer);
                else if (id == "BAND_") childGroups.Sort(GroupCollection.GroupField.Band);
                else if (id == "PERFO") childGroups.Sort(GroupCollection.GroupField.Soloist);
                else if (id == "CONDU") childGroups.Sort(GroupCollection.GroupField.Conductor);
                else childGroups.SortByKey();

                // to draw a line we need to have written some text beforehand. We might not have done that...
                bool writetext = false;

                // With no groups, no header or group nodes are added, but the "(All)" block below
                // can still run.
                if (childGroups.Count > 0)
                {
                    TreeNode tn;
                    bool lastnode = false;
                    // When expandedNode sits at the last hierarchy level, these groups are an
                    // extra breakdown. They go under a "by <name>" header node, which BeforeExpand
                    // creates once for each column not already in the hierarchy.
                    if (hierLevels.Count == (expandedNode.Level + 1))
                    {
                        lastnode = true;
                        String t1 = "by " + lookupNameById[id].ToString();
                        tn = new TreeNode(t1);
                        expandedNode.Nodes.Add(tn);
                        sb.AppendLine(_addHTMLChildNode(tn, "L",false,true));
                    }
                    else
                    {
                        // On inner levels the underlined "TITLE" header is a sibling of the groups
                        // rather than their parent. Resetting tn to expandedNode makes the group
                        // nodes below become its children.
                        String t1 = lookupNameById[id].ToString();
                        tn = new TreeNode(t1);
                        tn.NodeFont = new Font(winTreeView1.Font, FontStyle.Underline);
                        tn.Tag = "TITLE";
                        expandedNode.Nodes.Add(tn);
                        sb.AppendLine(_addHTMLChildNode(tn, "T",false,false));
                        writetext = true;
                        tn = expandedNode;
                    }

                    foreach (MP3db.Group g in childGroups)
                    {
                        // display the group title W n (empty_albulms), followed by subtree
                        String displayTitle = g.GroupTitle;
                        // Groups with a count of zero are skipped. For example, a group holding
                        // only OtherAlbums disappears while fullAlbums is checked.
                        int count = fullAlbums.Checked ? g.Albums.Count : g.Albums.Count + g.OtherAlbums.Count;
                        if (count > 0)
                        {
                            TreeNode tn2 = new TreeNode(displayTitle + " (" + count.ToString() + ")");
                            tn2.Tag = g;
                            tn2.ImageIndex = count;
                            // Node Names are what CheckTreeTrack matches and what AfterSelect puts
                            // in hierValues. SCORE names carry an "Album Score: " prefix, which
                            // AfterSelect strips when joining several selections, and
                            // CheckTreeTrack never checks SCORE levels.
                            if (id == "SCORE")
                            {
                                tn2.Name = "Album Score: " + g.GroupTitle;
                                tn2.ToolTipText = HTMLGenerator.formatScoreHierarchical(g.GroupTitle); // "7 star albums"; 
                            }
                            else
                            {
                                tn2.Name = g.GroupTitle; // hack for anon search to flag back which it was
                                tn2.ToolTipText = tn2.Name;
                            }
                            tn.Nodes.Add(tn2);
                            // The third argument is true only for groups below the last hierarchy
                            // level, meaning those inside a "by X" header.
                            String output = _addHTMLChildNode(tn2,"S",tn2.Level > hierLevels.Count,false);
                            if (lastnode)
                            {
                                // In the "by X" case, each group's HTML goes in just before the
                                // <!--SUBTREE--> marker in the header's HTML, so groups keep their
                                // sorted order inside it.
                                sb.Replace("<!--SUBTREE-->", output + "<!--SUBTREE-->");
                            }
                            else
                                sb.AppendLine(output);
                            // The "..." child gives the node an expander and makes BeforeExpand
                            // fill it later. Under a "by X" header, tn.Level equals
                            // hierLevels.Count, so those groups get no placeholder and are leaves.
                            if ((tn.Level < hierLevels.Count))
                            {
                                TreeNode tn3 = new TreeNode("...");
                                tn2.Nodes.Add(tn3);
                            }
                        }
                    }
                }
                
                // On inner levels an "(All)" node is added. It carries the parent's group, and its
                // Name "ALL" makes CheckTreeTrack accept any value at this level. If no groups
                // were written, the header is written first, because the comment above notes that
                // a line needs text before it.
                if (hierLevels.Count > (expandedNode.Level + 1))
                {
                    if (!writetext)
                    {
                        String t1 = lookupNameById[id].ToString();
                        TreeNode tn = new TreeNode(t1);
                        tn.NodeFont = new Font(winTreeView1.Font, FontStyle.Underline);
                        tn.Tag = "TITLE";
                        expandedNode.Nodes.Add(tn);
                        sb.AppendLine(_addHTMLChildNode(tn, "T",false,false));
                    }
                    TreeNode alld = new TreeNode("(All)");
                    alld.Tag = expandedNode.Tag;
                    alld.Name = "ALL";
                    alld.ToolTipText = "Skip this level";
                    expandedNode.Nodes.Add(alld);
                    sb.AppendLine(_addHTMLChildNode(alld,"A",false,false));

                    // The placeholder lets "(All)" be expanded, so it goes on to the next level
                    // through the same lazy fill.
                    TreeNode alld_empty = new TreeNode("...");
                    alld.Nodes.Add(alld_empty);
                }

                // fill divs for the nodes just added
                if (treeBrowser.Document != null) treeBrowser.Document.InvokeScript("FillNode", new object[] { _treeNodeIndexes[expandedNode], sb.ToString() });

            }
        }

        /// <summary>
        /// Returns true when the track matches the Name of node and of each ancestor, pairing the
        /// node at level L with hierLevels[L]. Levels at or beyond hierLevels.Count are not
        /// checked. MONTH, ALBAR, SCORE and FTBIT levels always pass, and so does a node named
        /// "ALL" in any case. The loop does not stop at the first mismatch but runs up to the root.
        /// </summary>
        public bool CheckTreeTrack(MP3db.Track t, TreeNode node)
        {
            int level = node.Level;
            bool trackfilter = false;
            TreeNode check = node;
            while (level >= 0)
            {
                // An exception at one level is logged and that level counts as a match, so the
                // track is not excluded because of it.
                try // just in case...
                { 
                if (hierLevels.Count > level)
                {
                    string myFilter = hierLevels[level];

                    if (myFilter == "CLASH")
                    {
                        if (check.Name.ToUpper() != "ALL" && !MyMusic.ItemInItems(check.Name, t.ClassicalCountries)) trackfilter = true;
                    }
                    else if (myFilter == "CLASP")
                    {
                        if (check.Name.ToUpper() != "ALL" && !MyMusic.ItemInItems(check.Name, t.ClassicalPeriods)) trackfilter = true;
                    }
                    else if (myFilter == "MONTH" || myFilter == "ALBAR" || myFilter == "SCORE" || myFilter == "FTBIT") {}
                    else
                    {
                        string colName = (string)lookupColumnById[myFilter];
                        string stringValue = t.TrackRow.IsNull(colName) ? "" : t.TrackRow[colName].ToString();
                        // For the Artist column, AlbumArtist is appended after a ";" so a track
                        // matches when either field contains the chosen artist.
                        if (colName == "Artist") stringValue = stringValue + ";" + (t.TrackRow.IsNull("AlbumArtist") ? "" : t.TrackRow["AlbumArtist"].ToString());
                        string childTitle = check.Name;
                        // This repeats the "[blank]" substitution from hier_fillLevel, so tracks
                        // with an empty custom field match the "[blank]" group.
                        if (string.IsNullOrEmpty(stringValue) && myFilter.StartsWith("CUS")) stringValue = "[blank]";
                        // Both sides are uppercased before ArtistMatch, so the match ignores case.
                        if (childTitle.ToUpper() != "ALL" && !MyMusic.ArtistMatch(stringValue.ToUpper(), childTitle.ToUpper(), true, false)) trackfilter = true;
                    }
                }
                }
                catch (Exception ex)
                {
                    LogDebug.WriteLine(". exception in CheckTreeTrack {0} - skip level " + level.ToString(), ex.Message);
                }
                level--;
                check = check.Parent;
            }
            return !trackfilter;
        }
        
        /// <summary>
        /// Finds or creates the group keyed groupKey in _hGroups and adds the album once. Review
        /// and Original albums go to Albums and all other categories to OtherAlbums, which is the
        /// split that fullAlbums switches between in hier_fillLevel.
        /// </summary>
        private void logHierGroup(Album a, string groupKey, string groupTitle)
        {
            MP3db.Group g;
            if (_hGroups.HasGroup(groupKey))
            {
                g = _hGroups.FindGroup(groupKey);
            }
            else
            {
                g = new MP3db.Group(GroupCollection.GroupField.Key, groupTitle, groupKey);
                _hGroups.Add(g);
            }
            bool published = a._albumCategory == Album.AlbumCategory.Review || a._albumCategory == Album.AlbumCategory.Original;
            if (published)
            {
                if (!g.Albums.HasAlbum(a)) g.Albums.Add(a);
            }
            else
            {
                if (!g.OtherAlbums.HasAlbum(a)) g.OtherAlbums.Add(a);
            }
        }

        /// <summary>
        /// Acts only when the node's single child is the "..." placeholder, so each node is filled
        /// once. The placeholder is cleared before the fill. Inner levels are filled from the next
        /// id in hierLevels. Nodes at the last level get one "by X" breakdown for each column id in
        /// lookupColumnById that the hierarchy does not already use.
        /// </summary>
        private void winTreeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.Nodes.Count == 1)
            {
                if (e.Node.Nodes[0].Text == "...")
                { 
                    e.Node.Nodes.Clear();

                    // this is a node we have NOT seen before, so find the children:
                    if (hierLevels.Count > (e.Node.Level + 1)) // we have not reached the lowest level
                    {
                        string newId = hierLevels[e.Node.Level + 1];
                        string colName = (string)lookupColumnById[newId];
                        hier_fillLevel(e.Node, newId, colName);
                    }
                    else if (hierLevels.Count == (e.Node.Level + 1))
                    {
                        // this is the lowest level. You need to add a list of nodes for albums
                        foreach (DictionaryEntry de in lookupColumnById)
                        {
                            string newId = de.Key.ToString();
                            if (!hierLevels.Contains(newId))
                            {
                                string colName = de.Value.ToString();
                                hier_fillLevel(e.Node, newId, colName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles multi-selection. Each selected node contributes its own group, or else its
        /// parent's group, as when a "by X" header is selected. With one node, hierGroup is that
        /// node's group object. With several, the first group's Copy() result is the accumulator
        /// into which the others' Albums, OtherAlbums and AlsoContributedTo are merged.
        /// </summary>
        private void winTreeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (winTreeView1.SelectedNodes.Count > 0)
            {
                hierGroup = null;
                for (int i = 0; i < winTreeView1.SelectedNodes.Count; i++)
                {
                    MP3db.Group hier = null;
                    if (winTreeView1.SelectedNodes[i].Tag is MP3db.Group)
                    {
                        hier = (MP3db.Group)winTreeView1.SelectedNodes[i].Tag;
                    }
                    else if (winTreeView1.SelectedNodes[i].Parent != null && winTreeView1.SelectedNodes[i].Parent.Tag is MP3db.Group)
                    {
                        hier = (MP3db.Group)winTreeView1.SelectedNodes[i].Parent.Tag;
                    }
                    if (hier != null)
                    {
                        if (hierGroup == null)
                        {
                            if (winTreeView1.SelectedNodes.Count == 1) hierGroup = hier;
                            else hierGroup = hier.Copy();
                        }
                        else
                        {
                            hierGroup.Albums.MergeInto(hier.Albums);
                            hierGroup.OtherAlbums.MergeInto(hier.OtherAlbums);
                            hierGroup.AlsoContributedTo.MergeInto(hier.AlsoContributedTo);
                        }
                    }
                }

                // hierValues is the path of group-tagged node Names from the root down to the
                // first selected node. It is gathered bottom-up and then reversed. An "(All)" node
                // contributes "ALL", because it carries a group.
                hierValues = new List<string>();
                TreeNode tn = winTreeView1.SelectedNodes[0];
                do
                {
                    string nodeValue = tn.Name;
                    // The first selected node's value describes the whole selection. Score nodes
                    // are pipe-joined, for example "Album Score: 7|8". Other nodes give "A, B" for
                    // two, "A, B, C" for exactly three, and "A, B (and 2 more)" for four.
                    if (tn == winTreeView1.SelectedNodes[0] && winTreeView1.SelectedNodes.Count>1)
                    {
                        if (nodeValue.StartsWith("Album Score:"))
                        {
                            for (int k=1;k<winTreeView1.SelectedNodes.Count; k++)
                            {
                                nodeValue+="|"+ winTreeView1.SelectedNodes[k].Name.Replace("Album Score: ", "");
                            }
                        }
                        else
                        {
                            nodeValue += ", " + winTreeView1.SelectedNodes[1].Name;
                            if (winTreeView1.SelectedNodes.Count==3)
                            {
                                nodeValue += ", " + winTreeView1.SelectedNodes[2].Name;
                            }
                            else if (winTreeView1.SelectedNodes.Count > 2)
                            {
                                nodeValue += string.Format(" (and {0} more)", winTreeView1.SelectedNodes.Count - 2);
                            }
                        }
                    }
                    if (tn.Tag is MP3db.Group) hierValues.Add(nodeValue);
                    tn = tn.Parent;
                } while (tn != null);
                hierValues.Reverse();
                // The albums are shown before focus returns to the tree, so keyboard navigation
                // continues in the tree.
                showAlbums();
                this.winTreeView1.Focus();
            }
        }
        #endregion browsehierarchyonfly

        /// <summary>
        /// Sets the sort mode and rebuilds the whole hierarchy with the current levels. In
        /// hier_fillLevel, any value above 1 switches inner levels to album-count order.
        /// </summary>
        public void dohiersort(int sb)
        {
            hierSortBy = sb;
            linkBrowseHierarchical(hierLevels, new List<string>(), false);
        }

        /// <summary>
        /// The clicked label is highlighted and the other sort labels are reset. The sort mode
        /// comes from the label's Tag before the hierarchy is rebuilt.
        /// </summary>
        private void hierSort_Click(object sender, EventArgs e)
        {
            Label l = (Label)sender;

            hierSort.BackColor = Color.LightCyan;
            hierSort2.BackColor = Color.LightCyan;
            hierSort3.BackColor = Color.LightCyan;
            l.BackColor = Color.Khaki;
            hierSortBy = l.Tag.ToInt32();
            linkBrowseHierarchical(hierLevels, new List<string>(), false);
        }

        /// <summary>
        /// Adds the current bookmark to the recent list unless a row with the same Description but
        /// a different dateCreated exists. In that case only the existing row's date is updated, so
        /// the same hierarchy is not listed twice.
        /// </summary>
        private void saveMRU()
        {
            BookmarkDB.BookmarkRow r = CurrentBookMark(mru, false);
            bool addit = true;
            foreach (BookmarkDB.BookmarkRow b in mru.Bookmark.Rows)
            {
                if (r.Description == b.Description && r.dateCreated != b.dateCreated)
                {
                    b.dateCreated = r.dateCreated;
                    addit = false;
                }
            } 
            if (addit) mru.Bookmark.AddBookmarkRow(r);
            // AcceptChanges commits the added or updated rows in the mru dataset.
            mru.AcceptChanges();
        }

        /// <summary>
        /// Rebuilds the Hierarchy menu from rows ordered pinned first and then newest. The number
        /// shown counts every row with levels, including hidden "by CUS" rows, so shown numbers can
        /// skip. Rows missing hierLevels are logged and the dataset is dumped for diagnosis.
        /// </summary>
        private void buildMRU(object sender,EventArgs e)
        {
            hierarchyToolStripMenuItem.DropDownItems.Clear();

            int count = 0;
            int pins = 0;
            foreach (BookmarkDB.BookmarkRow r in mru.Bookmark.Select("","p1Rating desc, dateCreated desc"))
            {
                if (!r.IshierLevelsNull()) {
                    count++;
                    // Pinned rows are never cut off. The eleventh unpinned row ends the loop, so
                    // at most ten unpinned rows are numbered or shown.
                    if(r.p1Rating==0)if (++pins>10) break;
                    if (!r.Description.StartsWith("by CUS"))
                    {
                        ToolStripMenuItem m = new ToolStripMenuItem(count.ToString() + ". " + r.Description);
                        m.Image = (r.p1Rating == 1 ? global::Muso.Properties.Resources.p5_pin : global::Muso.Properties.Resources.p5);
                        m.Tag = r;
                        m.Click += new System.EventHandler(pick_mru);
                        m.ToolTipText = "Select this hierarchy. Right-Click for options.";
                        m.MouseDown += new MouseEventHandler(mru_mousedown);
                        hierarchyToolStripMenuItem.DropDownItems.Add(m);
                    }
                }
                else
                {
                    LogDebug.WriteLine("how?");
                    CustomFunctions.Datasets.DumpDataSet(mru, "MRU", true);
                }
            }
            // The "..." child makes "New Hierarchy" show a submenu arrow. Its real contents are
            // expected from the DropDownOpening handler.
            ToolStripMenuItem newh = new ToolStripMenuItem("New Hierarchy");
            newh.Image = global::Muso.Properties.Resources.bluplus;
            newh.DropDownItems.Add("...");
            newh.DropDownOpening += new EventHandler(hierarchyToolStripMenuItem_DropDownOpening);
            hierarchyToolStripMenuItem.DropDownItems.Add(newh);
        }

        /// <summary>
        /// Right-click replaces the item's submenu with remove, pin/unpin and clear actions and
        /// opens it at once. Each action finds the bookmark row through its OwnerItem's Tag.
        /// </summary>
        private void mru_mousedown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ToolStripMenuItem m = (ToolStripMenuItem) sender;
                BookmarkDB.BookmarkRow r = (BookmarkDB.BookmarkRow)m.Tag;
                m.DropDownItems.Clear();

                ToolStripMenuItem i1 = new ToolStripMenuItem("Remove from Most Recently Used list");
                i1.Image = global::Muso.Properties.Resources.del_16;
                i1.Click += new System.EventHandler(del_Click);
                m.DropDownItems.Add(i1);
                ToolStripMenuItem i2 = new ToolStripMenuItem(r.p1Rating==1 ? "Unpin from Most Recently Used list" : "Pin to Most Recently Used list");
                i2.Image = global::Muso.Properties.Resources.pin_new;
                i2.Click += new System.EventHandler(pin_Click);
                m.DropDownItems.Add(i2);
                ToolStripMenuItem i3 = new ToolStripMenuItem("Clear Most Recently Used list");
                i3.Image = global::Muso.Properties.Resources.DeleteHS;
                i3.Click += new System.EventHandler(delall_Click);
                m.DropDownItems.Add(i3);
                m.ShowDropDown();
            }
        }

        /// <summary>
        /// Toggles the row's p1Rating between 0 and 1, which is the pinned flag that buildMRU sorts
        /// and limits on, and reopens the menu.
        /// </summary>
        private void pin_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = (ToolStripMenuItem)sender;
            ToolStripMenuItem m2 = (ToolStripMenuItem)m.OwnerItem;
            BookmarkDB.BookmarkRow r = (BookmarkDB.BookmarkRow)m2.Tag;
            r.p1Rating = r.p1Rating==1 ? 0 : 1;
            mru.AcceptChanges();
            hierarchyToolStripMenuItem.ShowDropDown();
        }

        /// <summary>
        /// Removes only this row from the recent list and reopens the menu.
        /// </summary>
        private void del_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem m = (ToolStripMenuItem)sender;
            ToolStripMenuItem m2 = (ToolStripMenuItem)m.OwnerItem;
            BookmarkDB.BookmarkRow r = (BookmarkDB.BookmarkRow)m2.Tag;
            mru.Bookmark.RemoveBookmarkRow(r);
            mru.AcceptChanges();
            hierarchyToolStripMenuItem.ShowDropDown();
        }

        /// <summary>
        /// Empties the whole bookmark table of the recent list, pinned rows included.
        /// </summary>
        private void delall_Click(object sender, EventArgs e)
        {
            mru.Bookmark.Clear();
            mru.AcceptChanges();
            hierarchyToolStripMenuItem.ShowDropDown();
        }

        /// <summary>
        /// After going to the bookmark, saveMRU refreshes that entry's date so the newest-first
        /// ordering in buildMRU moves it up, and the visit is recorded in the trail.
        /// </summary>
        private void pick_mru(object sender, EventArgs e)
        {
            ToolStripMenuItem m = (ToolStripMenuItem)sender;
            BookmarkDB.BookmarkRow r = (BookmarkDB.BookmarkRow)m.Tag;
            GoBookmark(r, true, true);
            saveMRU();
            RecordTrail();
        }

        /// <summary>
        /// Runs only while checkBackground is set and clears it first, so a failing script call is
        /// not retried until the flag is set again. The page background from getBG colours the
        /// panel and tree, and the header text colour is chosen to contrast with it. A
        /// non-transparent getBG2 sets Level1Color, and any exception is ignored.
        /// </summary>
        private void setBackground()
        {
            if (checkBackground)
            {
                checkBackground = false;
                try
                {
                    object res = mainBrowser.Document.InvokeScript("getBG");
                    if (res != null)
                    {
                        Color new_bg = DrawHelp.TranslateColorFromHTML(res.ToString());
                        Color new_bg2 = new_bg;
                        Color new_fg = ColourFunctions.IdealTextColor(new_bg);
                        mainBrowserPanel.BackColor = new_bg;
                        winTreeView1.BackColor = new_bg;
                        treeHeader.ForeColor = new_fg;

                        res = mainBrowser.Document.InvokeScript("getBG2");
                        if (res != null && res.ToString() != "transparent")
                        {
                            new_bg2 = DrawHelp.TranslateColorFromHTML(res.ToString());
                            winTreeView1.Level1Color = new_bg2;
                        }
                    }
                }
                catch { };
            }
        }

       #region HelperFunctions
        /// <summary>
        /// Clears the playlist state first, then clears the player's playlist only when a player is
        /// connected.
        /// </summary>
        private void qClear(object sender, EventArgs e)
        {
            PlaylistCleared();
            if (Player != null)
            Player.ClearPlaylist();
        }
        #endregion HelperFunctions

        /// <summary>
        /// Every message goes to the debug log, but the file is written only while Diag.Active is
        /// set. The first write creates or truncates browser.log under the shared logs folder and
        /// later writes append. firstlog is cleared only after a write succeeds.
        /// </summary>
        public void dolog(string msg)
        {
            LogDebug.WriteLine("BROWSER LOG: " + msg);

            if (!Diag.Active) return;
            string logfile = System.IO.Path.Combine(System.IO.Path.Combine(MyMusic.SharedMusoFolder, @"logs\"), "browser.log");

            using (StreamWriter sr = firstlog ? File.CreateText(logfile) : File.AppendText(logfile))
            {
                sr.WriteLine(String.Format("{0}  {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), msg));
            }
            firstlog = false;
        }

        /// <summary>
        /// Script errors from the page are only logged, with their source url and line.
        /// </summary>
        public void scriptErrorHandler(string message, string url, string lineNumber)
        {
            LogDebug.WriteLine("BROWSER ERROR: " + message);
            LogDebug.WriteLine(". from " + url + " at line " + lineNumber);
        }

        /// <summary>
        /// Plays or queues a track without forcing it to play next.
        /// </summary>
        public void PlayTrack(int trackID, bool enqueue)
        {
            PlayTrack(trackID, enqueue, false);
        }

        /// <summary>
        /// The track is played next when forceNext is set or when enqueuing with Shift held. Any
        /// NullReferenceException inside is reported as "no player connected", and the cursor is
        /// reset afterwards whatever the outcome.
        /// </summary>
        public void PlayTrack(int trackID, bool enqueue, bool forceNext)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (MyMusic._tracks.ContainsKey(trackID))
                {
                    Track t = MyMusic._tracks[trackID];
                    bool pn = forceNext || (enqueue && (ModifierKeys & Keys.Shift) != 0);
                    Player.PlayTrack(t, enqueue, pn);
                }
                else ShowWarning("Could not find track id " + trackID.ToString());
            }
            catch (NullReferenceException)
            {
                ShowWarning("Cannot queue track : no player connected");
            }
            catch (Exception e)
            {
                ShowWarning("ERROR Playing Track: " + e.Message);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// context has the form "Field:value", where Field is a GroupCollection.GroupField name,
        /// for example "Composer:Bach". An empty context, or a date, title or rating field, or a
        /// SortIndex value ending in "~VA~", plays the whole album. Otherwise only the album's
        /// tracks whose field matches the value are queued, in track order.
        /// </summary>
        public void PlayAlbumContextual(string albumID, int enqueue, string context)
        {
            checkStart();
            LogDebug.WriteLine(">>> PlayAlbumContextual {0},{1},{2}",albumID,enqueue,context);

            if (string.IsNullOrEmpty(context))
            {
                PlayAlbum(albumID, enqueue);
            }
            else
            {

                // clear starts true and becomes false with Ctrl held or enqueue 0. enq needs clear
                // and Shift. Only the first matching track uses the computed clear, because every
                // later match is passed true.
                bool clear = true;
                if ((ModifierKeys & Keys.Control) != 0 || enqueue == 0) clear = false;
                bool enq = clear && ((ModifierKeys & Keys.Shift) != 0);

                char[] dels = { ':' };
                // Splitting on ':' means the value is only the text between the first and second
                // colon.
                string[] bits = context.Split(dels);
                if (bits[0] == GroupCollection.GroupField.GroupDate.ToString() || bits[0] == GroupCollection.GroupField.GroupTitle.ToString() || bits[0] == GroupCollection.GroupField.Rating.ToString() || (bits[0] == GroupCollection.GroupField.SortIndex.ToString() && context.EndsWith("~VA~")))
                {
                    LogDebug.WriteLine(">>> pass thru to PlayAlbum({0},{1})", albumID, enqueue);
                    PlayAlbum(albumID, enqueue);
                }
                else
                {
                    LogDebug.WriteLine(">>> match to value {0}::",bits[1]);
                    foreach (Track t in MyMusic._albums[albumID].Tracks())
                    {
                        // Artist contexts match either the track's AlbumArtist or its
                        // PrimaryAttribute.
                        if (bits[0] == GroupCollection.GroupField.SortIndex.ToString())
                        {
                            LogDebug.WriteLine(">>> match artist {0} or {1}?",t.AlbumArtist,t.PrimaryAttribute);
                            if (MyMusic.ArtistMatch(t.AlbumArtist,bits[1],true,false) || MyMusic.ArtistMatch(t.PrimaryAttribute, bits[1],true,false))
                            {
                                LogDebug.WriteLine(">>> >>> yes, queue {0}",t.FullPath);
                                Player.PlayTrack(t, clear, enq);
                                clear = true;
                            }
                        }
                        else if (bits[0] == GroupCollection.GroupField.Genre.ToString())
                        {
                            LogDebug.WriteLine(">>> match genre {0}?", t.Genre);
                            if (MyMusic.ArtistMatch(t.Genre.ToUpper(), bits[1].ToUpper(), true, false))
                            {
                                LogDebug.WriteLine(">>> >>> yes, queue {0}", t.FullPath);
                                Player.PlayTrack(t, clear, enq);
                                clear = true;
                            }
                        }
                        else if (bits[0] == GroupCollection.GroupField.Composer.ToString())
                        {
                            LogDebug.WriteLine(">>> match composer {0}/{1}?", t.TrackRow.Composer, t.PrimaryAttribute);
                            if (MyMusic.ArtistMatch(t.PrimaryAttribute, bits[1],true,false) || MyMusic.ArtistMatch(t.TrackRow.Composer,bits[1],true,false))
                            {
                                LogDebug.WriteLine(">>> >>> yes, queue {0}", t.FullPath);
                                Player.PlayTrack(t, clear, enq);
                                clear = true;
                            }
                        }
                        else if (bits[0] == GroupCollection.GroupField.Conductor.ToString() || bits[0] == GroupCollection.GroupField.Soloist.ToString() || bits[0] == GroupCollection.GroupField.Band.ToString())
                        {
                            LogDebug.WriteLine(">>> match conductor/soloist/band {0}/{1}/{2}?", t.TrackRow.Conductor, t.TrackRow.Soloist, t.TrackRow.Band);
                            if (MyMusic.ArtistMatch(t.TrackRow.Conductor, bits[1], true, false) || MyMusic.ArtistMatch(t.TrackRow.Band, bits[1], true, false) || MyMusic.ArtistMatch(t.TrackRow.Soloist, bits[1], true, false))
                            {
                                LogDebug.WriteLine(">>> >>> yes, queue {0}", t.FullPath);
                                Player.PlayTrack(t, clear, enq);
                                clear = true;
                            }
                        }
                        else if (bits[0] == GroupCollection.GroupField.IntKey.ToString())
                        {
                            LogDebug.WriteLine(">>> match year {0}?", t.Year);
                            if (t.Year.ToString() == bits[1])
                            {
                                LogDebug.WriteLine(">>> >>> yes, queue {0}", t.FullPath);
                                Player.PlayTrack(t, clear, enq);
                                clear = true;
                            }
                        }
                    }
                }
            }
            // Each path, pass-through or per track, ends with checkEnd to pair with the checkStart
            // above.
            checkEnd();
        }

        /// <summary>
        /// trackList and albumID go to the player unchanged. Only enqueue == 1 counts as enqueuing,
        /// so any other value plays.
        /// </summary>
        public void PlayAlbumTracks(string trackList, string albumID, int enqueue)
        {
            checkStart();
            LogDebug.WriteLine("PlayAlbumTracks {0},{1},{2}", trackList, albumID, enqueue);
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Player.PlayAlbumTracks(trackList,albumID,enqueue == 1);
            }
            catch (NullReferenceException)
            {
                ShowWarning("Cannot queue album : no player connected");
            }
            catch (Exception e)
            {
                ShowWarning("ERROR Playing Album: " + e.Message);
            }
            checkEnd();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Plays or queues the whole album, passing false as the third argument.
        /// </summary>
        public void PlayAlbum(string albumID, int enqueue)
        {
            PlayAlbum(albumID, enqueue, false);
        }
    }
}
