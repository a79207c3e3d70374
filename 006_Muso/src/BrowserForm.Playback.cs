/*
 * Turns menu clicks, hover state and modifier keys from the browser panes and the track grid into
 * calls on the connected Player. It also hosts the player picker, remote server control and
 * drag-and-drop of track files. The album, disk and group methods read Ctrl, Shift and Alt at call
 * time: Ctrl forces immediate play, Shift puts items next in the queue and Alt asks for reverse
 * order. In the artist methods Alt shuffles instead. Hover methods record the disk or group under
 * the mouse and swap the browsers' context menus, and the matching menu handlers pass that
 * recorded value back into PlayDisk or PlayTrackGroup. Most playback methods catch queueing errors
 * and report them with ShowWarning, and a missing player surfaces as a NullReferenceException.
 */
#region Namespaces

using System;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Web.WebView2.Core;
using System.Linq;
using Microsoft.Web.WebView2.WinForms;
using CustomFunctions;

using MP3db;
using Muso.Properties;
using CustomControlLibrary;

using System.Text.RegularExpressions;
using GroupCollection = MP3db.GroupCollection;

#endregion

namespace Muso
{
    #region partial class BrowserForm

    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public partial class BrowserForm : Form
    {
        #region Player Functions

        /// <summary>
        /// PlayAlbum - Play or Enqueue Album
        /// </summary>
        public void PlayAlbum(string albumID, int enqueue, bool forceNext)
        {
            // checkStart and checkEnd bracket the work; checkEnd sits after the try/catch so it
            // still runs when a queueing error has been caught and reported.
            this.checkStart();
            LogDebug.WriteLine("PlayAlbum {0},{1}", albumID, enqueue);

            try
            {
                // The wait cursor is set inside the try but reset after it, so it is restored even
                // when an error was caught.
                Cursor.Current = Cursors.WaitCursor;

                // Example: enqueue=1, forceNext=false, Shift held and no Ctrl gives playNow=false
                // and playNext=true, so the album is enqueued to play next. Ctrl or enqueue=0
                // gives playNow=true unless forceNext is set; forceNext always wins and yields
                // playNow=false, playNext=true.
                bool playNow = (!forceNext && ((Control.ModifierKeys & Keys.Control) != 0 || enqueue == 0));
                bool playNext = (forceNext || (!playNow && (Control.ModifierKeys & Keys.Shift) != 0));
                bool reversePlay = ((Control.ModifierKeys & Keys.Alt) != 0);

                // The second argument is the enqueue flag, passed as the inverse of playNow,
                // followed by the reverse and play-next flags.
                Player.PlayAlbum(albumID, !playNow, reversePlay, playNext);
            }
            catch (NullReferenceException)
            {
                // A null Player makes the call above throw NullReferenceException, so that case is
                // reported as no connected player; any other error falls to the general handler
                // below.
                ShowWarning("Cannot queue album : no player connected");
            }
            catch (Exception e)
            {
                ShowWarning("ERROR Playing Album: " + e.Message);
            }

            this.checkEnd();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// PlayAlbumFromTrack - Play Album containing specified track
        /// </summary>
        public void PlayAlbumFromTrack(int trackID, bool enqueue)
        {
            this.checkStart();

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Unlike PlayAlbum, this passes enqueue straight through and ignores modifier
                // keys.
                Player.PlayAlbumFromTrack(trackID, enqueue);
            }
            catch (NullReferenceException)
            {
                ShowWarning("Cannot queue album : no player connected");
            }
            catch (Exception e)
            {
                ShowWarning("ERROR Playing Album: " + e.Message);
            }

            this.checkEnd();
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// setDisk - Mouse Over Disk
        /// </summary>
        public void setDisk(int diskNo)
        {
            // overDisk and _rClickDisk stay set until unsetDisk runs; the playDisc*_Click handlers
            // read _rClickDisk, so the disk menu acts on the disk last hovered.
            overDisk = true;
            _rClickDisk = diskNo;

            // All three browsers get the disk menu so a right-click in whichever pane is showing
            // offers disk actions.
            secondBrowser.ContextMenuStrip = diskMenu;
            ((Control)thirdBrowser).ContextMenuStrip = diskMenu;
            npBrowser.ContextMenuStrip = diskMenu;
        }

        /// <summary>
        /// unsetDisk - Mouse Leave Disk
        /// </summary>
        public void unsetDisk()
        {
            overDisk = false;

            // Restores the album menu as the default context menu for all three browsers.
            secondBrowser.ContextMenuStrip = albumMenu;
            ((Control)thirdBrowser).ContextMenuStrip = albumMenu;
            npBrowser.ContextMenuStrip = albumMenu;
        }

        /// <summary>
        /// PlayDisk - Play or Enqueue Disk (Multi-Disk album)
        /// </summary>
        public void PlayDisk(string albumID, int diskNo, int enqueue, int forceNext)
        {
            this.checkStart();

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Same decision as PlayAlbum, but forceNext is an int and only the value 1 forces
                // play-next; for example forceNext=1 with enqueue=0 still gives playNow=false and
                // playNext=true.
                bool playNow = (forceNext != 1 && ((Control.ModifierKeys & Keys.Control) != 0 || enqueue == 0));
                bool playNext = (forceNext == 1 || (!playNow && (Control.ModifierKeys & Keys.Shift) != 0));
                bool reversePlay = ((Control.ModifierKeys & Keys.Alt) != 0);

                Player.PlayDisk(albumID, diskNo, !playNow, reversePlay, playNext);
            }
            catch (NullReferenceException)
            {
                ShowWarning("Cannot queue disc : no player connected");
            }
            catch (Exception e)
            {
                ShowWarning("ERROR Playing disc: " + e.Message);
            }

            this.checkEnd();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// setGroup - Mouse Over Status Group
        /// </summary>
        public void setGroup(string groupId)
        {
            // Mirrors setDisk: _rClickGroup is the value the group menu handlers later pass to
            // PlayTrackGroup.
            overGroup = true;
            _rClickGroup = groupId;

            secondBrowser.ContextMenuStrip = groupMenu;
            ((Control)thirdBrowser).ContextMenuStrip = groupMenu;
            npBrowser.ContextMenuStrip = groupMenu;
        }

        /// <summary>
        /// unsetGroup - Mouse Leave Status Group
        /// </summary>
        public void unsetGroup()
        {
            overGroup = false;
            // Leaving either a disk or a group target resets all three browsers to the album menu.
            secondBrowser.ContextMenuStrip = albumMenu;
            ((Control)thirdBrowser).ContextMenuStrip = albumMenu;
            npBrowser.ContextMenuStrip = albumMenu;
        }

        /// <summary>
        /// PlayTrackGroup - Play or Enqueue Track Group
        /// </summary>
        public void PlayTrackGroup(string albumID, string groupId, int enqueue, int forceNext)
        {
            this.checkStart();

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Same rule as PlayDisk: forceNext==1 overrides both Ctrl and enqueue and makes
                // the group play next.
                bool playNow = (forceNext != 1 && ((Control.ModifierKeys & Keys.Control) != 0 || enqueue == 0));
                bool playNext = (forceNext == 1 || (!playNow && (Control.ModifierKeys & Keys.Shift) != 0));
                bool reversePlay = ((Control.ModifierKeys & Keys.Alt) != 0);

                Player.PlayTrackGroup(albumID, groupId, !playNow, reversePlay, playNext);
            }
            catch (NullReferenceException)
            {
                ShowWarning("Cannot queue track group : no player connected");
            }
            catch (Exception e)
            {
                ShowWarning("ERROR Playing track group: " + e.Message);
            }

            this.checkEnd();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// EnqTrack - Enqueue track
        /// </summary>
        public void EnqTrack(int trackID)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Only tracks already loaded in MyMusic._tracks can be queued; an unknown id
                // produces a warning rather than an exception.
                if (MyMusic._tracks.ContainsKey(trackID))
                {
                    var track = MyMusic._tracks[trackID];
                    // Ctrl plays the track now by passing false as the enqueue flag; otherwise it
                    // is enqueued, and Shift places it next.
                    if ((Control.ModifierKeys & Keys.Control) != 0)
                    {
                        Player.PlayTrack(track, false);
                    }
                    else
                    {
                        Player.PlayTrack(track, true, (Control.ModifierKeys & Keys.Shift) != 0);
                    }
                }
                else
                {
                    ShowWarning("Could not find track id " + trackID.ToString());
                }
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
        /// ClickTrack - Show Track Page
        /// </summary>
        public void ClickTrack(int trackID)
        {
            try
            {
                if (MyMusic._tracks.ContainsKey(trackID))
                {
                    Track track = MyMusic._tracks[trackID];
                    // The second GoTrack argument is true only when both tracks exist and their
                    // TrackDatabaseID values match, telling the track page whether this is the
                    // track now playing.
                    GoTrack(track, track != null && playingTrack != null && track.TrackDatabaseID == playingTrack.TrackDatabaseID, "");
                }
                else
                {
                    ShowWarning("Could not find track id " + trackID.ToString());
                }
            }
            catch (Exception e)
            {
                ShowWarning("ERROR Showing Track: " + e.Message);
            }
        }
        #endregion

        #region Menu Handling
        //-------------------------------------------------------------------------
        // Queueing and Playing
        //-------------------------------------------------------------------------

        /// <summary>
        /// playCurrentTrack - play current track
        /// </summary>
        public void playCurrentTrack(bool enqueue)
        {
            // With no current track the method does nothing and the cursor is left unchanged.
            if (_currentTrack != null)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // Ctrl overrides a true enqueue argument; for example enqueue=true with Ctrl
                    // held plays at once, while enqueue=true with only Shift held enqueues the
                    // track as next.
                    if (!enqueue || ((Control.ModifierKeys & Keys.Control) != 0))
                    {
                        Player.PlayTrack(_currentTrack, false);
                    }
                    else
                    {
                        Player.PlayTrack(_currentTrack, true, (Control.ModifierKeys & Keys.Shift) != 0);
                    }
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
        }

        /// <summary>
        /// PlayArtist - Play Artists currently selected tracks
        /// </summary>
        public void PlayArtist()
        {
            this.checkStart();
            // clear is false only for the first track, so the first track is played immediately
            // (enqueue flag false) and every later track is enqueued behind it.
            bool clear = false;
            bool shuff = ((Control.ModifierKeys & Keys.Alt) != 0);

            // The tracks are copied into an array because RandomiseTracks reorders it by ref;
            // without Alt they keep the order of hgen.artistTracks.Values.
            Track[] tl = new Track[hgen.artistTracks.Count];

            hgen.artistTracks.Values.CopyTo(tl, 0);
            if (shuff)
            {
                // Alt shuffles the copied array in place before anything is queued.
                Player.RandomiseTracks(ref tl);
            }

            // There is no try/catch here, so a missing player or queueing error propagates to the
            // caller and checkEnd is not reached.
            foreach (Track track in tl)
            {
                Player.PlayTrack(track, clear);
                clear = true;
            }

            this.checkEnd();
        }

        /// <summary>
        /// EnqueueArtist - Enqueue Artists currently selected tracks
        /// </summary>
        public void EnqueueArtist()
        {
            this.checkStart();

            // Every track is enqueued; Shift sets wizNext for each call and Alt shuffles first, as
            // in PlayArtist.
            bool wizNext = ((Control.ModifierKeys & Keys.Shift) != 0);
            bool shuff = ((Control.ModifierKeys & Keys.Alt) != 0);

            Track[] tl = new Track[hgen.artistTracks.Count];

            hgen.artistTracks.Values.CopyTo(tl, 0);
            if (shuff)
            {
                Player.RandomiseTracks(ref tl);
            }

            foreach (Track track in tl)
            {
                Player.PlayTrack(track, true, wizNext);
            }

            this.checkEnd();
        }

        /// <summary>
        /// Play All items in grids
        /// </summary>
        private void PlayGridTracks()
        {
            this.checkStart();

            // Keys count down from zero, so the SortedList yields track ids in the reverse of the
            // order the selected rows were enumerated; for example rows A, B, C get keys 0, -1, -2
            // and are queued C, B, A.
            SortedList tl = new SortedList();

            int hicnt = 0;
            // createTrack keeps each TrackRow by its TrackID so a Track can be built for ids not
            // present in MyMusic._tracks.
            Hashtable createTrack = new Hashtable();

            foreach (DataGridViewRow dgr in this.mdbView.SelectedRows)
            {
                // Rows hidden in the grid or not bound to a DataRowView are skipped.
                if (dgr.DataBoundItem is DataRowView && dgr.Visible)
                {
                    MusicDB.TrackRow tr = (MusicDB.TrackRow)((DataRowView)dgr.DataBoundItem).Row;

                    tl.Add(hicnt--, tr.TrackID);
                    createTrack.Add(tr.TrackID, tr);
                }
            }

            // By default clear is true, which means enqueue; Ctrl makes the first track play
            // immediately, after which clear is set back to true so the rest are appended.
            bool clear = true;
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                clear = false;
            }

            // Shift (play next) applies only when Ctrl is not held.
            bool wizNext = (clear && (Control.ModifierKeys & Keys.Shift) != 0);

            Track track;
            foreach (var u in tl.Values)
            {
                int tid = (int)u;
                track = null;
                if (MyMusic._tracks.ContainsKey(tid))
                {
                    track = MyMusic._tracks[tid];
                }
                if (track == null)
                {
                    MusicDB.TrackRow tr = (MusicDB.TrackRow)createTrack[(int)u];
                    // A selected row whose track is not cached is turned into a new Track built
                    // from its grid TrackRow.
                    track = new Track((int)u, tr);
                }
                // With no Player the loop still runs but queues nothing, and clear keeps its
                // starting value.
                if (Player != null)
                {
                    Player.PlayTrack(track, clear, wizNext);
                    clear = true;
                }

            }
            this.checkEnd();
        }

        /// <summary>
        /// Queues Settings.Default.magicNumber randomly chosen tracks matching the current filter
        /// text, tags and rating. Ctrl resets hgen's wizard state first and also makes the first
        /// chosen track play immediately.
        /// </summary>
        private void wizMain()
        {
            checkStart();

            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                hgen.ResetWiz();
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Defaults come from the applied rating filter; when the grid panel is visible and
                // its rating box is ticked, the grid's rating replaces it and is matched exactly.
                int rating = ratingApplied;
                bool unrated = ratingZero;

                bool exactRating = false;
                if (dbPanel.Visible && gridRatingCheck.Checked)
                {
                    rating = gridRating.Rating;
                    exactRating = true;
                }

                // Each pass draws one track, and a null result just skips that pass, so fewer than
                // magicNumber tracks may be queued.
                for (int hl = 0; hl < Settings.Default.magicNumber; hl++)
                {
                    Track track = null;
                    // With hierarchy grouping and a hierarchy group set, draws repeat until
                    // CheckTreeTrack accepts the track against the first selected tree node; a
                    // null draw ends the retries.
                    if (GroupBy == GroupCollection.GroupField.Hierarchy && hierGroup != null)
                    {
                        do
                        {
                            track = hgen.RandomHierGroupTrack(hierGroup, FilterText, tagsApplied, rating, unrated);
                            if (track == null)
                            {
                                break;
                            }
                        }
                        while (!CheckTreeTrack(track, winTreeView1.SelectedNodes[0]));
                    }
                    else
                    {
                        track = hgen.RandomFilteredTrack(FilterText, tagsApplied, rating, unrated, exactRating);
                    }

                    if (track != null)
                    {
                        // Only the first pass (hl == 0) treats Ctrl as play-now, so later picks
                        // are appended behind it; Shift makes those picks play next.
                        if (((Control.ModifierKeys & Keys.Control) != 0) && (hl == 0))
                        {
                            Player.PlayTrack(track, false);
                        }
                        else
                        {
                            Player.PlayTrack(track, true, (Control.ModifierKeys & Keys.Shift) != 0);
                        }
                    }
                }
            }
            catch (NullReferenceException)
            {
                ShowWarning("Cannot queue tracks : no player connected");
            }
            catch (Exception e)
            {
                ShowWarning("ERROR Queueing Tracks: " + e.Message);
            }

            this.checkEnd();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Works like wizMain but draws from hgen.RandomArtistTrack for the given artists,
        /// optionally widened to similar artists, with no filter or rating applied.
        /// </summary>
        private void PlayWizArtists(string artists, bool similarArtists)
        {
            this.checkStart();

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                for (int hl = 0; hl < Settings.Default.magicNumber; hl++)
                {
                    Track track = hgen.RandomArtistTrack(artists, similarArtists, 0);

                    if (track != null)
                    {
                        if (((Control.ModifierKeys & Keys.Control) != 0) && (hl == 0))
                        {
                            Player.PlayTrack(track, false);
                        }
                        else
                        {
                            Player.PlayTrack(track, true, (Control.ModifierKeys & Keys.Shift) != 0);
                        }
                    }
                }
            }
            catch (NullReferenceException)
            {
                ShowWarning("Cannot queue tracks : no player connected");
            }
            catch (Exception e)
            {
                ShowWarning("ERROR Queueing Tracks: " + e.Message);
            }

            this.checkEnd();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// buildPlayers - Fill list of avaiable players 
        /// </summary>
        private void buildPlayers(object sender, EventArgs e)
        {
            // Rebuilds the player submenu from scratch each time it runs; count numbers the
            // entries and detects the case where none are found.
            LogDebug.WriteLine("Choose Player");
            int count = 0;
            this.selPlayer.DropDownItems.Clear();
            Cursor.Current = Cursors.WaitCursor;

            // Each player type is offered only when its enable flag is set and its IsAvailable
            // probe succeeds.
            if (foobarPlayer && FoobarPlayer.IsAvailable())
            {
                LogDebug.WriteLine(". FOOBAR");
                this.addPlayer2("Foobar", "Foobar", ++count);
            }

            // A local instance is probed on localhost when HQFolder is configured, and a separate
            // entry is probed for the HQServer host, so both can appear.
            if (hqPlayer && Settings.Default.HQFolder != "")
            {
                if (HQPlayer.IsAvailable("localhost"))
                {
                    LogDebug.WriteLine(". HQPLAYER");
                    this.addPlayer2("HQPlayer", "HQPlayer", ++count);
                }
            }

            if (hqPlayer && Settings.Default.HQServer != "")
            {
                if (HQPlayer.IsAvailable(Settings.Default.HQServer))
                {
                    LogDebug.WriteLine(". HQPLAYER2");
                    this.addPlayer2("HQPlayer2", "HQPlayer (" + Settings.Default.HQServer + ")", ++count);
                }
            }

            if (itunesPlayer && iTunesPlayer.IsAvailable())
            {
                LogDebug.WriteLine(". ITUNES");
                this.addPlayer2("iTunes", "iTunes", ++count);
            }

            // The out parameter sp receives one string array per device, with the display name at
            // index 1; sp is a field that startRemote later passes to the remote server.
            if (squeezePlayer && SlimServerPlayer.IsAvailable(Settings.Default.ssHost, Settings.Default.ssPort, Settings.Default.secUser, Settings.Default.secPass, out sp))
            {
                LogDebug.WriteLine(". Squeezebox Server Devices:");
                foreach (string[] i in sp)
                {
                    LogDebug.WriteLine(". . " + i[1]);
                    this.addPlayer2("squeezebox", i[1], ++count);
                }
            }

            if (defaultPlayer && DefaultPlayer.IsAvailable())
            {
                LogDebug.WriteLine(". DEFAULTPLAYER");
                this.addPlayer2("DEFAULTPLAYER", "Default Player", ++count);
            }

            // The embedded player has no enable flag and is listed whenever IsAvailable returns
            // true.
            if (EmbeddedPlayer.IsAvailable())
            {
                LogDebug.WriteLine(". EMBEDDEDPLAYER");
                this.addPlayer2("EMBEDDEDPLAYER", "Embedded Player", ++count);
            }

            // With nothing found, a placeholder item with no click handler is shown and a warning
            // is raised.
            if (count == 0)
            {
                this.selPlayer.DropDownItems.Add(new ToolStripMenuItem("No available players"));
                ShowWarning("No available players.");
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// addPlayer2 - Add player menu item
        /// </summary>
        private void addPlayer2(string playerType, string playerName, int pcount)
        {
            ToolStripMenuItem psmi = new ToolStripMenuItem();

            // The Tag carries the type and display name as an object array that p_MouseUp unpacks
            // in that order.
            psmi.Tag = new object[] { playerType, playerName };
            psmi.MouseUp += new MouseEventHandler(p_MouseUp);
            psmi.Text = playerName;

            if (playerType == "iTunes")
            {
                psmi.Image = Resources.itunes;
            }
            else if (playerType == "squeezebox")
            {
                psmi.Image = Resources.logitech;
            }
            else if (playerType == "Foobar")
            {
                psmi.Image = Resources.Foobar;
            }
            else if (playerType.StartsWith("HQPlayer"))
            {
                // StartsWith covers both the HQPlayer and HQPlayer2 entries.
                psmi.Image = Resources.hqplayer;
            }
            else if (playerType == "DEFAULTPLAYER")
            {
                psmi.Image = Resources.Windows_logo;
            }
            else if (playerType == "EMBEDDEDPLAYER")
            {
                psmi.Image = Resources.wmp;
            }

            this.selPlayer.DropDownItems.Add(psmi);
            DropDownItem p = new DropDownItem(psmi.Text, psmi.Image, psmi.Tag);
        }

        /// <summary>
        /// p_MouseUp - menu item mouse handler - connect player
        /// </summary>
        private void p_MouseUp(object sender, MouseEventArgs e)
        {
            // The Tag layout is { playerType, playerName }, as set by addPlayer2.
            object[] o = (object[])(((ToolStripMenuItem)sender).Tag);

            string ptype = o[0].ToString();
            string pname = o[1].ToString();

            // Switching to a differently named player first clears the playlist state, while
            // reselecting the same player keeps it.
            if (pname != Settings.Default.currentPlayerName)
            {
                this.PlaylistCleared();
            }

            // The type is stored upper-cased, so squeezebox becomes SQUEEZEBOX; both settings are
            // written before connectPlayer runs.
            Settings.Default.currentPlayer = ptype.ToUpper();
            Settings.Default.currentPlayerName = pname;

            this.noNPTrack();
            this.connectPlayer();
            this.BringToFront();
        }
        #endregion

        #region EventHandlers

        private void linkHilite(object sender, PaintEventArgs e)
        {
        }

        private void linkEnter(object sender, EventArgs e)
        {
        }

        private void linkLeave(object sender, EventArgs e)
        {
            // Tag is reset to null and the label is repainted when the mouse leaves.
            LinkLabel l = (LinkLabel)sender;
            l.Tag = null;
            l.Invalidate();
        }

        private void playDiscNow_Click(object sender, EventArgs e)
        {
            // Across the disk handlers, arguments 0,0 mean play now, 0,1 play next and 1,0
            // enqueue, always for the disk recorded by setDisk.
            this.PlayDisk(_currentAlbumID, _rClickDisk, 0, 0);
        }

        private void playDiscNext_Click(object sender, EventArgs e)
        {
            this.PlayDisk(_currentAlbumID, _rClickDisk, 0, 1);
        }

        /// <summary>
        /// enqueueDisc_Click
        /// </summary>
        private void enqueueDisc_Click(object sender, EventArgs e)
        {
            this.PlayDisk(_currentAlbumID, _rClickDisk, 1, 0);
        }

        private void playGroupNow_Click(object sender, EventArgs e)
        {
            // Same 0/1 pattern as the disk handlers, using the group recorded by setGroup.
            this.PlayTrackGroup(_currentAlbumID, _rClickGroup, 0, 0);
        }

        private void playGroupNext_Click(object sender, EventArgs e)
        {
            this.PlayTrackGroup(_currentAlbumID, _rClickGroup, 0, 1);
        }

        private void enqueueGroup_Click(object sender, EventArgs e)
        {
            this.PlayTrackGroup(_currentAlbumID, _rClickGroup, 1, 0);
        }

        #endregion

        #region Additional Handlers

        /// <summary>
        /// viewHTML_Click - Open HTML code in IE for Styling
        /// </summary>
        private void viewHTMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string Html = "";

            // _curBrowser picks the pane (1 mainBrowser, 2 secondBrowser, 4 npBrowser), and that
            // pane must also be visible and have a document.
            if (secondBrowser.Visible && _curBrowser == 2)
            {
                if (secondBrowser.Document != null)
                {
                    // InvokeScript calls the page's viewHTML script function, and its result is
                    // converted to the HTML string.
                    Html = secondBrowser.Document.InvokeScript("viewHTML").ToString();
                }
            }
            else if (mainBrowser.Visible && _curBrowser == 1)
            {
                if (mainBrowser.Document != null)
                {
                    Html = mainBrowser.Document.InvokeScript("viewHTML").ToString();
                }
            }
            else if (npBrowser.Visible && _curBrowser == 4)
            {
                if (npBrowser.Document != null)
                {
                    Html = npBrowser.Document.InvokeScript("viewHTML").ToString();
                }
            }

            // An empty string means no browser matched or had a document, so nothing is opened.
            if (Html != "")
            {
                // The confirmation is skipped once exploreCount reaches 3, and each accepted open
                // increments it, so the first three opens ask and later ones do not; cancelling
                // the dialog leaves the count unchanged.
                if (Settings.Default.exploreCount >= 3 || MessageBox.Show
                  ("This will open the active browser HTML in IE,"
                  + " press F12 from within IE to invoke the Developer Tools to explore the HTML/CSS."
                  + "\n\nNote: Only the static HTML/CSS is opened - the page will not interact with "
                  + "the Muso engine or the registered player."
                  , "Explore HTML/CSS", MessageBoxButtons.OKCancel, MessageBoxIcon.Information)
                  == DialogResult.OK)
                {
                    hgen.OpenHTML(Html, "_ALBUM.html");
                    Settings.Default.exploreCount++;
                }
            }
        }

        /// <summary>
        /// quickImportLMS_Click 
        /// </summary>
        private void quickImportLMS_Click(object sender, EventArgs e)
        {
            // Pending changes are accepted before the import starts.
            this.applyAccept();
            ImportSS(false, true, false);
        }

        /// <summary>
        /// serverStatus_Click - toggle server ON/OFF
        /// </summary>
        private void serverStatus_Click(object sender, EventArgs e)
        {
            LogDebug.WriteLine("Remote Control");
            // Without admin rights the checkbox is unchecked and the user is offered a restart
            // with elevation.
            if (!GenericFunctions.HasAdminPrivilege())
            {
                serverStatus.Checked = false;
                LogDebug.WriteLine("Needs admin privilege");

                Elevate2 ev = new Elevate2();
                if (ev.ShowDialog() == DialogResult.Yes)
                {
                    ProcessStartInfo procInfo = new ProcessStartInfo();
                    procInfo.UseShellExecute = true;

                    // The following properties run the new process as administrator
                    procInfo.WorkingDirectory = Environment.CurrentDirectory;
                    procInfo.FileName = Application.ExecutablePath;
                    // The runas verb requests elevation from Windows, and /remote is passed to the
                    // new instance.
                    procInfo.Verb = "runas";
                    procInfo.Arguments = "/remote";

                    // Start the new process
                    try
                    {
                        // If the launch fails, for example when elevation is declined, the error
                        // is logged and this instance keeps running; only a successful launch
                        // reaches Application.Exit.
                        Process.Start(procInfo);
                    }
                    catch (System.ComponentModel.Win32Exception ex)
                    {
                        LogDebug.WriteLine("Exception spawning process as admin: " + ex.Message);
                        return;
                    }

                    // Shut down the current process
                    Application.Exit();
                }
            }
            else
            {
                // With admin rights, startRemote uses serverStatus.Checked to decide whether to
                // start or stop.
                this.startRemote();
            }
        }

        /// <summary>
        /// startRemote - start the remote access server
        /// </summary>
        private void startRemote()
        {
            if (serverStatus.Checked)
            {
                LogDebug.WriteLine("startRemote");
                // User tag images are copied to the web folder before the server starts.
                copyRemoteTags();
                // Any running server is closed first, so calling this again restarts it with the
                // current settings and player.
                ServerControl.MusoServer.Close();
                this.trayIcon.Text = "Muso 2 Server";
                // The mode character is 'C' only when ModeC is set and ModeR, ModeM, ModeA and
                // ModeJ are all clear; any other combination sends 'M'. The device list sp filled
                // by buildPlayers is passed along.
                ServerControl.MusoServer.InitServer(Player, playerDesc.Text, Settings.Default.remotePort,
                    Settings.Default.remoteTagStars, Settings.Default.remoteTagNum,
                    Settings.Default.remoteGenreStars, Settings.Default.remoteGenreNum,
                    Settings.Default.remoteMoreStars, Settings.Default.remoteMoreNum,
                    Settings.Default.ssHost, Settings.Default.ssPort,
                    Settings.Default.secUser, Settings.Default.secPass,
                    (MyMusic.ModeC && !MyMusic.ModeR && !MyMusic.ModeM && !MyMusic.ModeA && !MyMusic.ModeJ) ? 'C' : 'M', sp,
                    Settings.Default.HQServer);
                // rcAddress shows the server's base address, which rcAddress_Click opens.
                rcAddress.Text = ServerControl.MusoServer.BaseAddress;
                ServerControl.MusoServer.RemotePlayerEvent += new ServerControl.RemotePlayerEventHandler(this.m_RemotePlayerConnection);
                // The resize handler is run again with null arguments after the address text
                // changes.
                this.BrowserForm_Resize(null, null);
            }
            else
            {
                this.stopRemote();
            }
        }

        /// <summary>
        /// m_RemotePlayerConnection - Player Connection event handler
        /// </summary>
        private void m_RemotePlayerConnection(object sender, PlayerEventArgs e)
        {
            try
            {
                // The error icon appears when the event reports a disconnect or a non-empty
                // exception message; any exception here, such as from a null e.Exception, is
                // swallowed so the handler never throws.
                this.trayIcon.Icon = e.Disconnect || e.Exception.Message != "" ? Resources.muso_err : Resources.muso_ok;
                this.trayIcon.Text = "Muso 2 Server\n" + e.Exception.Message;
            }
            catch
            {
            }
        }

        /// <summary>
        /// stopRemote - stop the remote access server
        /// </summary>
        private void stopRemote()
        {
            LogDebug.WriteLine("stopRemote");
            // Stopping only closes the server and clears the address; the tray icon and text are
            // not reset here.
            ServerControl.MusoServer.Close();
            this.rcAddress.Text = "";
        }

        /// <summary>
        /// copyRemoteTags - Save required user tags in web tags folder
        /// </summary>
        private void copyRemoteTags()
        {
            LogDebug.WriteLine("copyRemoteTags");
            // Does nothing unless MyMusic.UseTags is true.
            if (MyMusic.UseTags)
            {
                string path = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web"), "tags");

                // Tags 1 to 48 come from resources named tag1 to tag48; for example i=7 loads
                // tag7.
                for (int i = 1; i <= 48; i++)
                {
                    Image img = (Image)Resources.ResourceManager.GetObject("tag" + i.ToString());

                    // A file usertags/tagN.gif under HTMLGenerator.htmlFolder replaces the
                    // built-in image for that number.
                    if (File.Exists(HTMLGenerator.htmlFolder + "usertags/tag" + i.ToString() + ".gif"))
                    {
                        LogDebug.WriteLine(". #{0} is overridden", i);
                        img = Image.FromFile(HTMLGenerator.htmlFolder + "usertags/tag" + i.ToString() + ".gif");
                    }

                    // The target folder is never created here; if web/tags does not exist, nothing
                    // is saved.
                    if (Directory.Exists(path))
                    {
                        // A save failure is logged for that tag and the loop continues with the
                        // next one.
                        try
                        {
                            LogDebug.WriteLine(". Save remote tag #{0} {1}", i, path + "\\tag" + i.ToString() + ".gif");
                            img.SaveCopy(path + "\\tag" + i.ToString() + ".gif");
                        }
                        catch (Exception ex)
                        {
                            LogDebug.WriteLine(". . {0}", ex.Message);
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// rcAddress_Click - open browser at the remote address if one is set
        /// </summary>
        private void rcAddress_Click(object sender, EventArgs e)
        {
            // stopRemote clears this text, so after the server is stopped a click does nothing.
            if (rcAddress.Text != "")
            {
                Process.Start(rcAddress.Text);
            }
        }

        #region Grid Handling

        /// <summary>
        /// findDead_Click - Find file that doesn't exist
        /// </summary>
        private void findDead_Click(object sender, EventArgs e)
        {
            ExistsClass ec = new ExistsClass(15);

            // The search starts one row after the current position, so repeated clicks continue
            // past the last dead file found.
            CurrencyManager cm = (CurrencyManager)this.BindingContext[currentView];
            cm.Position++;
            while (cm.Position < (mdbView.Rows.Count - 1))
            {
                string fName = ((DataRowView)cm.Current).Row["FullPath"].ToString();
                // At the first missing file, the row and its FullPath column get error text and
                // FullPath is prefixed with two spaces. The method then returns, leaving the grid
                // positioned on that row.
                if (!ec.FileExists(HTMLGenerator.musoPath(fName)))
                {
                    mdbView.RowHeadersWidth = 40;
                    MusicDB.TrackRow deadTrack = (MusicDB.TrackRow)((DataRowView)cm.Current).Row;
                    mdbView.RowHeadersWidth = 40;
                    deadTrack.RowError = "File not accessible";
                    deadTrack.SetColumnError("FullPath", HTMLGenerator.musoPath(deadTrack.FullPath) + " not accessible");
                    deadTrack.FullPath = "  " + deadTrack.FullPath;
                    return;
                }
                else
                {
                    // Existing files just advance the position, and the grid is refreshed at each
                    // step.
                    cm.Position++;
                    mdbView.Refresh();
                }
            }
        }

        /// <summary>
        /// mdbView_MouseDown - Handle Mouse down on Track List 
        ///                      - clicking on LHS enables use of Shell Up/Dn/SndTo menus and drag to OS
        /// </summary>
        private void mdbView_MouseDown(object sender, MouseEventArgs e)
        {
            // Dragging from the grid is offered only when tracks are not grouped by album.
            if (!groupByAlbum.Checked)
            {
                // The press must be a left click below the column headers and inside the
                // row-header strip.
                if (e.Button == MouseButtons.Left && e.Y > mdbView.ColumnHeadersHeight && e.X <= mdbView.RowHeadersWidth)
                {
                    DataObject dd = new DataObject();
                    // The array is sized to the selection count, and each bound row contributes
                    // its path mapped through musoPath.
                    string[] fileArray = new string[mdbView.SelectedRows.Count];
                    int hl = 0;
                    foreach (DataGridViewRow dgr in mdbView.SelectedRows)
                    {
                        MusicDB.TrackRow track = null;
                        if (dgr.DataBoundItem is DataRowView)
                        {
                            track = (MusicDB.TrackRow)((DataRowView)dgr.DataBoundItem).Row;
                            fileArray[hl++] = HTMLGenerator.musoPath(track.FullPath);
                        }
                    }
                    dd.SetData(DataFormats.FileDrop, fileArray);
                    // DoDragDrop blocks until the drop completes or is cancelled.
                    mdbView.DoDragDrop(dd, DragDropEffects.All);
                }
            }
        }
        #endregion

        /// <summary>
        /// dragAlbum - drag current Album
        /// </summary>
        public void dragAlbum()
        {
            // Nothing is dragged when no album is current.
            if (!String.IsNullOrEmpty(_currentAlbumID))
            {
                _dragAlbum = _currentAlbumID;
                // A new Timer is created for each call; since the tick checks that the left button
                // is still held, a click released within 700 ms never starts a drag.
                Timer delayT = new Timer();
                delayT.Interval = 700;
                delayT.Tick += new EventHandler(dragdelay_Tick);
                delayT.Start();
            }
        }

        /// <summary>
        /// dragdelay_Tick - setup a Drag/Drop excercize
        /// </summary>
        private void dragdelay_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Stop();

            // If the button was released before the tick, the drag is abandoned.
            if (Control.MouseButtons == MouseButtons.Left)
            {
                // The album is looked up by _dragAlbum, captured when dragAlbum ran, not by
                // whatever album is current at tick time.
                Album al = MyMusic._albums[_dragAlbum];

                if (al != null)
                {
                    Track[] tl = al.Tracks();
                    DataObject dd = new DataObject();
                    string[] fileArray = new string[tl.Length];
                    int hl = 0;

                    foreach (Track t in tl)
                    {
                        // Every track of the album is added as a file path mapped through
                        // musoPath.
                        fileArray[hl++] = HTMLGenerator.musoPath(t.FullPath);
                    }
                    dd.SetData(DataFormats.FileDrop, fileArray);
                    showdd(dd);
                }
            }
        }

        /// <summary>
        /// dragTrack - drag current Track
        /// </summary>
        public void dragTrack()
        {
            // A _rClickTrackID of -1 leaves nothing to drag.
            if (_rClickTrackID != -1)
            {
                _dragTrack = _rClickTrackID;
                Timer delayT = new Timer();
                delayT.Interval = 700;
                delayT.Tick += new EventHandler(dragtdelay_Tick);
                delayT.Start();
            }
        }

        /// <summary>
        /// dragtdelay_Tick - setup a Drag/Drop excercize
        /// </summary>
        private void dragtdelay_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Stop();

            if (Control.MouseButtons == MouseButtons.Left)
            {
                // An id missing from MyMusic._tracks yields null, and no drag starts.
                Track t = MyMusic._tracks.ContainsKey(_dragTrack) ? MyMusic._tracks[_dragTrack] : null;

                if (t != null)
                {
                    DataObject dd = new DataObject();
                    string[] fileArray = new string[1];
                    fileArray[0] = HTMLGenerator.musoPath(t.FullPath);
                    dd.SetData(DataFormats.FileDrop, fileArray);
                    showdd(dd);
                }
            }
        }

        /// <summary>
        /// Starts the drag from the browser that _curBrowser names (1, 2 or 4); for any other value
        /// the armed drag is only logged.
        /// </summary>
        private void showdd(DataObject dd)
        {
            LogDebug.WriteLine("Show drag/drop is armed for " + dd.GetFileDropList().Count.ToString() + " files for browser " + _curBrowser.ToString());

            if (_curBrowser == 1)
            {
                mainBrowser.DoDragDrop(dd, DragDropEffects.All);
            }
            else if (_curBrowser == 2)
            {
                secondBrowser.DoDragDrop(dd, DragDropEffects.All);
            }
            else if (_curBrowser == 4)
            {
                npBrowser.DoDragDrop(dd, DragDropEffects.All);
            }
        }

        private void infoBtn_Click(object sender, EventArgs e)
        {
            showStats(true);
        }

        /// <summary>
        /// Opens a fixed network share, then opens a month folder on another share, named as
        /// four-digit year, underscore and two-digit month, creating it first if it does not exist.
        /// </summary>
        private void jukeFolders_Click(object sender, EventArgs e)
        {
            // FOR IMPORT folder
            Process.Start(@"\\192.168.0.49\files\downloads");
            // today's month directory
            DirectoryInfo di = new DirectoryInfo(@"\\192.168.0.49\files\music\flac\" + DateTime.Now.ToString("yyyy_MM"));

            if (!di.Exists)
            {
                di.Create();
            }

            Process.Start(di.FullName);
        }

        private void gridRatingCheck_CheckedChanged(object sender, EventArgs e)
        {
            // The grid rating control is visible only while the box is ticked; wizMain reads both
            // the box and the rating.
            this.gridRating.Visible = gridRatingCheck.Checked;
            // The grid is queried again before hgen's filter is reset.
            this.queryDB();
            this.hgen.ResetFilter();
        }

        private void gridRating_RatingChanged(object sender, RatingEventArgs e)
        {
            // Any rating change triggers the same requery and filter reset as ticking the box.
            this.queryDB();
            this.hgen.ResetFilter();
        }
    }
    #endregion
}
