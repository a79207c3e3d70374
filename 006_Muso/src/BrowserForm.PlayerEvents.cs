/*
 * Connects a media player's events to the browser form and keeps the form's views in step with
 * playback. Player events arrive on player threads. The handlers pass them to the UI thread with
 * Invoke, through the callback members currenttrackhandler, trackstathandler, trackAddedCallback
 * and playlistClearedCallback. On the UI thread, TrackChange and TrackChange2 share state that
 * tracks the playing track: playingTrack, playingTrackStarted, lastTrackID and _songLength. They
 * update the queue list, the now-playing controls, the timeline and the embedded pages through
 * injected script, and they change play counts and ratings before CheckSave runs. The same partial
 * class also handles drops and navigation filtering on the main browser, the cover-size menu and
 * the showAlbums overload chain.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Net;
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using Muso.Properties;
using MP3db;
using CustomFunctions;
namespace Muso
{
    public partial class BrowserForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Detaches the current Player; when Player is null it does nothing. Stopping the
        /// track-change listener and disposing are both skipped when Player is the same instance
        /// that ServerControl.MusoServer holds, so that shared object goes on running after the
        /// form lets go of it. All seven handlers are unsubscribed, so a detached player raises
        /// nothing more into the form.
        /// </summary>
        private void disconnectPlayer()
        {
            if (Player != null)
            {
                LogDebug.WriteLine("------------------------");
                LogDebug.WriteLine("Disconnect Player:");
                if (ServerControl.MusoServer.Player != Player)
                {
                    Player.StopTrackChangeListener();
                }
                if ((Player is EmbeddedPlayer) && axWindowsMediaPlayer1.Visible)
                {
                    axWindowsMediaPlayer1.Visible = false;
                    Player.Pause();
                }
                // Removing through a new delegate instance works because delegate equality
                // compares the target and the method, so this matches the handler that was added
                // earlier for the same method.
                Player.TrackPlayed -= new TrackPlayedHandler(Player_TrackPlayed);
                Player.TrackPlaying -= new TrackPlayingHandler(Player_TrackPlaying);
                Player.TrackStat -= new TrackStatHandler(Player_TrackStat);
                Player.PlaylistCleared -= new PlaylistClearedHandler(Player_PlaylistCleared);
                Player.PlaylistTrackAdded -= new PlaylistTrackAddedHandler(Player_PlaylistTrackAdded);
                Player.TrackError -= new TrackErrorHandler(Player_TrackError);
                Player.PlayerError -= new PlayerErrorHandler(Player_PlayerError);
                if (ServerControl.MusoServer.Player != Player)
                {
                    Player.Dispose();
                }
                // Clearing the field turns a second call into a no-op and marks the form as having
                // no player.
                Player = null;
                LogDebug.WriteLine("Disconnected.");
                LogDebug.WriteLine("------------------------");
            }

        }
        #region player event handlers

        private void Player_TrackError(object sender, MP3db.PlaylistTrackEventArgs e)
        {
            // The path is logged in its musoPath form, and the player's status text goes to the
            // status bar unchanged.
            LogDebug.WriteLine("TrackError: " + e.Status + ": " + HTMLGenerator.musoPath(e.Track.FullPath));
            ShowStatus(e.Status);
        }
        private void Player_PlayerError(object sender, PlayerEventArgs e)
        {
            // This handler runs twice when raised off the UI thread: the first pass only
            // re-invokes itself, and the second pass, on the UI thread, disconnects if asked and
            // updates the controls.
            LogDebug.WriteLine("PLAYER ERROR: {0}", e.Exception.Message);
            // Disconnect runs on the UI thread only: from a player thread it waits for the Invoke
            // below, since it changes controls and the shared Player field.
            if (e.Disconnect && !playerDesc.InvokeRequired)
            {
                disconnectPlayer();
            }
            // Invoke is synchronous, so the player thread waits here until the UI-thread pass,
            // including any disconnect, has finished.
            if (playerDesc.InvokeRequired)
            {
                playerDesc.Invoke(new UI_UpdateEventHandler(Player_PlayerError), sender, e);
            }
            else
            {
                LogDebug.WriteLine("Player Error on UI thread:");
                if (e.Disconnect)
                {
                    ShowStatus("Lost Player: " + e.Exception.Message);
                    playerDesc.Text = "(Disconnected)";
                    playerDesc.ForeColor = Color.Red;
                    npTrack.Text = "";
                }
                else if (e.Exception.Message == "")
                {
                    npTrack.Text = "";
                }
                else
                {
                    npTrack.Text = "Player error: " + e.Exception.Message;
                    if (e.Exception.InnerException != null)
                    {
                        ShowStatus("Player error: " + e.Exception.InnerException.Message);
                    }
                }
                // Every error that reaches this point resets the cover to the default CD image and
                // hides the rating, playlist and link controls, whether or not the player was
                // lost.
                npCover.BackgroundImage = global::Muso.Properties.Resources.cd_32;
                npRating.Visible = false;
                goPlaylist.Visible = false;
                npLink.Enabled = false;
            }
        }

        private void Player_PlaylistTrackAdded(object sender, MP3db.PlaylistTrackEventArgs e)
        {
            // this will be on a player thread, so we must Invoke trackAddedCallback
            if (trackAddedCallback != null)
            {
                // Invoke passes the track, status and position in the order that TrackAdded
                // expects; when no callback is set, the event is dropped.
                this.Invoke(trackAddedCallback, e.Track, e.Status, e.Position);
            }
        }
        /// <summary>
        /// UI-thread target of trackAddedCallback. A position of -1 means none was given, so the
        /// log suffix appears only for 0 or more.
        /// </summary>
        private void TrackAdded(MP3db.Track t, string status, int position)
        {
            LogDebug.WriteLine("TrackAdded " + t.Name + " (" + status + ")" + (position > -1 ? " # " + position.ToString() : ""));
            AddToQueue(t, status, position);
        }

        /// <summary>
        /// Builds or updates one queue row in two phases. A "Queueing" status adds a grey pending
        /// row with image 1. A later call for the same track, if its row is still the last pending
        /// one, turns that row into a normal row in place; otherwise a new row is added. The queue
        /// total grows only in the non-pending phase, so a track that goes pending and then
        /// confirmed is counted once. Every branch assigns lvi, so the final EnsureVisible scrolls
        /// to the row that was touched.
        /// </summary>
        private void AddToQueue(MP3db.Track t, string status, int position = -1)
        {
            LogDebug.WriteLine("% AddToQueue " + t.Name + " (" + status + ")");
            // get last item in queue
            ListViewItem last = queue.Items.Count > 0 ? queue.Items[queue.Items.Count - 1] : null;
            ListViewItem lvi = null;
            // The description is built before the branch and used for the row text, the status
            // message and, through lvi.Text, the tooltip.
            string desc = queueText(t, last);

            if (status == "Queueing")
            {
                lvi = new ListViewItem(desc + " (pending)");
                lvi.Tag = t;
                lvi.ImageIndex = 1;
                lvi.EnsureVisible();
                lvi.ForeColor = Color.Gray;
                // Only positions above zero insert; 0 and -1 both append. For example, position 3
                // inserts the row as the fourth item.
                if (position > 0)
                {
                    queue.Items.Insert(position, lvi);
                }
                else
                {
                    queue.Items.Add(lvi);
                }
                ShowStatus("Queueing: " + desc);
            }
            else
            {
                // Only the very last row is checked, and Tag == t compares object references. A
                // pending row for the same track anywhere else stays pending, and a second row is
                // added.
                if (last != null && last.Tag == t && last.ImageIndex == 1)
                {
                    lvi = queue.Items[queue.Items.Count - 1];
                    lvi.ImageIndex = 0;
                    lvi.Text = desc;
                    lvi.ForeColor = queue.ForeColor;
                }
                else
                {
                    lvi = new ListViewItem(desc);
                    lvi.Tag = t;
                    if (position > 0)
                    {
                        queue.Items.Insert(position, lvi);
                    }
                    else
                    {
                        queue.Items.Add(lvi);
                    }
                }
                // qLength is a running total in seconds. For example, 600 plus a 200-second track
                // gives 800, which display_time formats for the header.
                qLength += t.TotalTime;
                qtime.Text = string.Format("({0})", HTMLGenerator.display_time(qLength));
                qTitle.ToolTipText = "Playlist - " + queue.Items.Count.ToString() + " tracks " + qtime.Text;
                qtime.ToolTipText = qTitle.ToolTipText;


                // go back and highlight it
                if (playingTrack != null && t.TrackDatabaseID == playingTrack.TrackDatabaseID)
                {
                    // this is it - highlight it and make sure visible
                    HighlightQueueEntry(lvi);
                }

                // An empty status adds the row without a status-bar message.
                if (status != "")
                {
                    ShowStatus("Queued: " + desc);
                }

            }

            // tooltip
            if (status != "Queueing" && lvi != null)
            {
                // The tooltip is written only for confirmed rows. It starts from the row text and
                // appends, in this order, the album, conductor, band, soloist and secondary
                // attribute, skipping each one that is empty.
                lvi.ToolTipText = lvi.Text;
                if (!string.IsNullOrEmpty(t.Album))
                {
                    lvi.ToolTipText += ", from the album \"" + t.Album + "\"";
                }
                if (!string.IsNullOrEmpty(t.Conductor))
                {
                    lvi.ToolTipText += ", " + t.Conductor;
                }
                if (!string.IsNullOrEmpty(t.Band))
                {
                    lvi.ToolTipText += ", " + t.Band;
                }
                if (!string.IsNullOrEmpty(t.Soloist))
                {
                    lvi.ToolTipText += ", " + t.Soloist;
                }
                if (!string.IsNullOrEmpty(t.SecondaryAttribute))
                {
                    lvi.ToolTipText += ", " + t.SecondaryAttribute;
                }

            }


            // scroll to
            lvi.EnsureVisible();
        }
        /// <summary>
        /// make the text for this queue entry
        /// </summary>
        /// <param name="t"></param>
        /// <param name="lastItem"></param>
        /// <returns></returns>
        private string queueText(MP3db.Track t, ListViewItem lastItem)
        {
            // Produces "Artist • [header: ]Name". For example, artist "A", header "Act 1" and name
            // "Aria" give "A • Act 1: Aria". The header part appears only when GroupHeaderNP is
            // on.
            return queueTextArtist(t) + " • " + (MP3db.MyMusic.GroupHeaderNP ? DisplayGroupHeader(t.GroupHeader) : "") + t.Name;
        }
        /// <summary>
        /// Return artist text for the queue text (see queueText above)
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private string queueTextArtist(MP3db.Track t)
        {
            // use the artist value, falling back to the album artist
            var artist = t.PrimaryAttribute;
            // When the track has no artist of its own, the album artist is used. The values that
            // MyMusic.AllItems returns for it are then joined with ", ".
            if (string.IsNullOrEmpty(artist))
            {
                artist = t.AlbumArtist;
            }
            return string.Join(", ", MP3db.MyMusic.AllItems(artist, false));
        }
        /// <summary>
        /// IndianRed doubles as the "playing" marker: TrackChange2 un-highlights rows by testing
        /// for exactly this colour, so changing it here requires changing it there too.
        /// </summary>
        private void HighlightQueueEntry(ListViewItem lvi, bool ensureVisible = true)
        {
            lvi.ForeColor = Color.IndianRed;
            if (ensureVisible)
            {
                lvi.EnsureVisible();
            }
        }

        private void Player_PlaylistCleared(object sender, EventArgs e)
        {
            if (playlistClearedCallback != null)
            {
                // Invokes the callback with no arguments, because PlaylistCleared takes none; the
                // player thread waits until the UI has been cleared.
                this.Invoke(playlistClearedCallback, null);
            }
        }

        /// <summary>
        /// UI-thread target of playlistClearedCallback. Resetting qLength to zero means the next
        /// AddToQueue totals start fresh, and the tooltips then read "Playlist - 0 tracks ".
        /// </summary>
        private void PlaylistCleared()
        {
            // remove everything from the ui
            LogDebug.WriteLine("PlaylistCleared in ui");
            queue.Items.Clear();
            qLength = 0;
            qtime.Text = "";
            qTitle.ToolTipText = "Playlist - " + queue.Items.Count.ToString() + " tracks " + qtime.Text;
            qtime.ToolTipText = qTitle.ToolTipText;
            queueArm(null, null);
        }

        /// <summary>
        /// called when a track is starting to play
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Player_TrackPlaying(object sender, MP3db.TrackEventArgs e)
        {
            // The path and the starting rating are stored before the UI call. TrackChange2 later
            // compares the final rating with playingTrack_Rating. Paths starting with "http" are
            // recorded but not sent to the UI. Any exception, including one thrown by the
            // UI-thread handler through Invoke, is discarded here rather than reaching the player
            // thread.
            try
            {
                playingTrack_Path = e.Path;
                playingTrack_Rating = e.RatingBase10;
                if (currenttrackhandler != null && !playingTrack_Path.StartsWith("http"))
                {
                    this.Invoke(currenttrackhandler, playingTrack_Path, true, e.RatingBase10, e.SongLength, e.SongPosition);
                }
            }
            catch (Exception)
            {
                
            }
        }
        /// <summary>
        /// called when a track has finished playing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Player_TrackPlayed(object sender, MP3db.TrackEventArgs e)
        {
            try
            {
                // The song length is also passed as the position, placing the end event at the end
                // of the track; the UI-thread work is TrackChange with playing set to false.
                if (currenttrackhandler != null)
                {
                    // call back in ui thread to do the real work
                    // signal the end by sending playing = false
                    this.Invoke(currenttrackhandler, e.Path, false, e.RatingBase10, e.SongLength, e.SongLength);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// called when a rating is received from a player (AIMP)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Player_TrackStat(object sender, MP3db.TrackstatEventArgs e)
        {
            // The event is forwarded only when a handler exists, the path is non-empty, the player
            // sent a rating and Trackstat is on. The track lookup runs on the player thread, and
            // paths not found in the database are dropped.
            if (trackstathandler != null && e.path != "" && e.RatingBase10.HasValue && MyMusic.Trackstat)
            {
                MP3db.Track t = MP3db.Helper.GetTrackFromPath(e.path);
                if (t != null)
                {
                    this.Invoke(trackstathandler, t, e.RatingBase10.Value);
                }
            }
        }
        /// <summary>
        /// track stat received via AIMP.  make the track change in db and also notify
        /// any external server subscribers
        /// </summary>
        /// <param name="t">track to update</param>
        /// <param name="ratingBase10">new rating to assign</param>
        private void TrackStat(MP3db.Track t, int ratingBase10)
        {
            // UI-thread target of trackstathandler. A rating of zero or less, or one equal to the
            // track's current rating, changes nothing and does not schedule a save.
            if (ratingBase10 > 0)
            {
                if (t.Rating != (short)ratingBase10)
                {
                    t.Rating = (short)ratingBase10;
                    LogDebug.WriteLine(">>> Updated rating to " + ratingBase10.ToString());

                    // update the rating right now! 
                    string newStars = hgen.MakeStars2(t);
                    // Stars are refreshed only in the page currently shown. Page 2 uses element id
                    // "track{ID}stars", so track 42 gives "track42stars"; page 4 uses "npstars42".
                    if (_curBrowser == 2 && secondBrowser.Document != null)
                    {
                        secondBrowser.Document.InvokeScript("injectHTML", new object[] { "track" + t.TrackDatabaseID.ToString() + "stars", newStars, "inline" });
                    }
                    else
                    {
                        if (_curBrowser == 4 && npBrowser.Document != null)
                        {
                            npBrowser.Document.InvokeScript("injectHTML", new object[] { "npstars" + t.TrackDatabaseID.ToString(), newStars, "inline" });
                        }
                    }

                    // album star aggregate
                    if (_curBrowser == 2 && _curPage.p2Type == (int)b2pageType.albumPage && playingTrack != null)
                    {
                        // The album aggregate is taken from the playing track's album, not from
                        // t's, and only while a track is playing.
                        string key = playingTrack.AlbumKey;

                        // The aggregate is rebuilt only if the playing track's album key is still
                        // in MyMusic._albums; otherwise the info block is left as it is.
                        if (MyMusic._albums.ContainsKey(key))
                        {
                            var a = MyMusic._albums[key];
                            string newInfo = hgen.MakeInfo(a);
                            if (secondBrowser.Document != null)
                            {
                                secondBrowser.Document.InvokeScript("injectHTML", new object[] { "info", newInfo, "inline" });
                            }
                        }
                    }
                    // The now-playing stars follow playingTrack's rating, which this update
                    // changes only when t is the playing track; the screen saver transition,
                    // though, is given t.
                    if (playingTrack != null && npRating.Rating != playingTrack.Rating)
                    {
                        npRating.Rating = playingTrack.Rating;
                        if (ScreenSaver.ScreenSaverUI.IsActive)
                        {
                            ScreenSaver.ScreenSaverUI.RatingTransition(t);
                        }
                    }

                    // save in a little while unless something changes in the meantime
                    CheckSave();
                }
            }
        }
            /// <summary>
            /// track just started playing
            /// </summary>
            /// <param name="path"> full song path in db</param>
            /// <param name="playing">currently playing? or nulled</param>
            /// <param name="ratingBase10">song rating if known (AIMP)</param>
            /// <param name="songLength">song length if known (AIMP)</param>
            /// <param name="songPosition">song position (to send to timeline)</param>
            private void TrackChange(string path, bool playing, int? ratingBase10, int? songLength, int? songPosition)
        {
            // Dispatches on the path. Empty or http paths reset lastTrackID, so the next real
            // track counts as new. "<timeline>" only moves the timeline, and only when a position
            // is present and the timeline is visible; otherwise it falls through every branch.
            // Paths ending in "path" are ignored. Every call ends in CheckSave, timeline ticks
            // included.
            if (string.IsNullOrEmpty(path) || path.StartsWith("http"))
            {
                LogDebug.WriteLine(".NoNPTrack");
                // no track
                lastTrackID = 0;
            }
            else if (path == "<timeline>" && songPosition.HasValue && MyMusic.TimeLineVisible)
            {
                TrackTime(songPosition.Value);
            }
            else if (!path.EndsWith("path") && path != "<timeline>")
            { 
                LogDebug.WriteLine(". {0}", path);
                try
                {
                    var t = MP3db.Helper.GetTrackFromPath(path);
                    if (t != null)
                    {
                        TrackChange2(t, playing, ratingBase10, songLength, songPosition);
                    }
                    else
                    {
                        LogDebug.WriteLine(". NOT found in db");
                    }

                    // These refreshes run even when the path was not found in the database; the
                    // playlist refresh happens only on start events, never on end events.
                    if (Properties.Settings.Default.currentPlayer == "SQUEEZEBOX" && playerIcon.Tag != null && playerIcon.Tag.ToString() == "0")
                    {
                        refreshLMSpower();
                    }
                    if (playing && Properties.Settings.Default.autoRefreshPlaylist)
                    {
                        refreshQPlaylist();
                    }
                }
                catch (Exception exc)
                {
                    LogDebug.WriteLine(exc.Message);
                }
            }
            CheckSave();
        }
        /// <summary>
        /// like track change for path - except this starts from a track in the db
        /// </summary>
        /// <param name="t"></param>
        private void TrackChange2(MP3db.Track t, bool playing, int? ratingBase10, int? songLength, int? songPosition)
        {
            // Handles start and end for a known track. On start, lastTrackID stops repeated start
            // events for the same track from resetting the start time or re-running the highlight
            // work. On end, the play count and the last-played time are updated before the playing
            // state is cleared.
            LogDebug.WriteLine("TrackChange2 playing={0}", playing);
            try
            {
                if (t != null && playing)
                {
                    // capture the song length
                    if (songLength.HasValue && songLength > 0)
                    {
                        // A reported length replaces _songLength, which the timeline and
                        // ClickTimeLine then use; lengths of zero or less keep the previous value.
                        _songLength = songLength.Value;
                        timeline.Duration = TimeSpan.FromSeconds(_songLength);
                    }

                    if (t.TrackDatabaseID != lastTrackID)
                    {
                        // new song
                        LogDebug.WriteLine(". playing {0}", t.PrimaryAttribute);
                        playingTrack = t;
                        playingTrackStarted = DateTime.Now;
                        if (ScreenSaver.ScreenSaverUI.IsActive)
                        {
                            ScreenSaver.ScreenSaverUI.TrackTransition(t);
                        }

                        showNPTrack(t, true); // show in nowplaying tab
                        hiliteTrack(t, true); // mark row as playing on album tab

                        // songlength check
                        if (songLength.HasValue && songLength > 0 && t.TotalTime == 0)
                        {
                            // The player's length fills in TotalTime only when the database had
                            // zero, so a stored length is never overwritten.
                            t.TotalTime = songLength.Value;
                            LogDebug.WriteLine(">>> Updated song length to " + songLength);
                        }

                        // queue
                        foreach (ListViewItem lvi2 in queue.Items)
                        {
                            // Rows are matched by database id, so every queued copy of the track
                            // is highlighted, and each other row that is still IndianRed goes back
                            // to the list's normal colour.
                            if (lvi2.Tag is MP3db.Track && ((MP3db.Track)lvi2.Tag).TrackDatabaseID == t.TrackDatabaseID)
                            {
                                // this is the track start playing
                                HighlightQueueEntry(lvi2);
                            }
                            else
                            {
                                // un-hilite
                                if (lvi2.ForeColor == Color.IndianRed)
                                {
                                    lvi2.ForeColor = queue.ForeColor;
                                }
                            }
                        }
                    }
                    // Set on every start event, including repeats, so later events for the same id
                    // skip the new-song block.
                    lastTrackID = t.TrackDatabaseID;
                }
                else if (t != null && !playing)
                {
                    // end of track - update playstat
                    LogDebug.WriteLine(". NOT playing {0}", t.PrimaryAttribute);
                    if (t == playingTrack && playingTrackStarted != DateTime.MinValue)
                    {
                        // A play counts when the elapsed time is more than half of TotalTime. For
                        // example, 130 seconds played of 240 gives 130 > 120, so the count
                        // increases. With TotalTime 0, any elapsed time counts. LastPlayed records
                        // the start time, not the end time.
                        if ((DateTime.Now - playingTrackStarted).TotalSeconds > t.TotalTime / 2d)
                        {
                            // played for over half of the song
                            t.PlayCount++;
                            LogDebug.WriteLine(">>> Updated Play Count to " + t.PlayCount);
                            t.LastPlayed = playingTrackStarted;
                            LogDebug.WriteLine(">>> Updated last played to " + t.LastPlayed.Value.ToLongTimeString());
                        }
                    }
                    // Kept so that showNPTrack can tell whether the now-playing page was showing
                    // the track that just ended.
                    previouslyPlayingTrack = playingTrack;
                    playingTrack = null;
                    lastTrackID = 0;

                    // final rating value?
                    if (ratingBase10.HasValue && ratingBase10 > 0)
                    {
                        if (t.Rating != (short)ratingBase10.Value)
                        {
                            // The final rating is applied only if it differs from the rating
                            // reported when the track started. A player rating that stayed the
                            // same during play therefore does not overwrite a rating changed here
                            // while the track played.
                            if (ratingBase10 != playingTrack_Rating)
                            {
                                t.Rating = (short)ratingBase10.Value;
                                LogDebug.WriteLine(">>> Updated rating to " + ratingBase10);
                            }
                        }
                    }

                    showNPTrack(t, false);
                    hiliteTrack(t, false);
                }
            }
            catch (Exception exc)
            {
                LogDebug.WriteLine("Exc in TC2: " + exc.Message);
            }
        }
        private void TrackTime(int pos)
        {
            // TrackTime is the entry point for "<timeline>" events; all the work is in
            // updateTimeLine.
            updateTimeLine(pos);
        }
        /// <summary>
        /// use AIMP position to update timeline
        /// </summary>
        /// <param name="pos">position in seconds</param>
        private void updateTimeLine(int pos)
        {
            // Positions outside 0.._songLength are ignored by both the page and the timeline
            // control. The page is updated only when it shows the playing track, and exceptions
            // from the script call are swallowed.
            if (npBrowser.Visible && pos >= 0 && pos <= _songLength)
            {
                try
                {
                    if (npBrowser.Document != null && playingTrack.TrackDatabaseID == _currentTrack.TrackDatabaseID)
                    {
                        // ShowTimeLine in np.js
                        {
                            // For example, position 90 of 240 seconds gives 37.5 percent. The text
                            // then reads elapsed, remaining (90 - 240 = -150, formatted by
                            // display_time) and total.
                            float percent = pos * 100f / this._songLength;
                            if (percent > 100)
                            {
                                percent = 100;
                            }
                            npBrowser.Document.InvokeScript("ShowTimeLine", new Object[]
                                {
                                    HTMLGenerator.display_time(pos) + " (" + HTMLGenerator.display_time(pos - _songLength) + ") / " + HTMLGenerator.display_time(_songLength)
                                    , pos, _songLength, percent
                                });
                        }
                    }
                }
                catch
                {
                }
            }
            if (MyMusic.TimeLineVisible && timeline.Visible)
            {
                if (pos >= 0 && pos <= _songLength)
                {
                    timeline.Position = TimeSpan.FromSeconds(pos);
                }
            }
        }
        public void ClickTimeLine(double percent)
        {
            // Converts a 0-100 click percentage to whole seconds. For example, 25% of 240 gives
            // 60. Math.Round rounds halves to even, so 37.5 becomes 38 and 36.5 becomes 36.
            int newPos = (int) Math.Round((float) _songLength * percent / 100.0d, 0);
            Player.SetTimeline(newPos);
        }

        private void noNPTrack()
        {
            LogDebug.WriteLine("noNPTrack");
            npTrack.Text = "";
            npCover.BackgroundImage = global::Muso.Properties.Resources.cd_32;
            npLink.Enabled = false;
            npRating.Visible = false;

            // timeline
            timeline.Duration = new TimeSpan();
            // Both values go to zero, so the timeline shows an empty track until the next start
            // event sets a length.
            timeline.Position = new TimeSpan();
        }
        private string DisplayGroupHeader(string gh)
        {
            // Headers that are empty or start with "=" are not shown at all.
            if (string.IsNullOrEmpty(gh) || gh.StartsWith("="))
            {
                return "";
            }

            // Each & is doubled because WinForms treats a single & in control text as a mnemonic
            // prefix.
            gh = gh.Replace("&", "&&") + ": ";
            // Text from "::" on is cut off. For example, "Act 1::notes" becomes "Act 1::notes: "
            // and returns "Act 1", without the ": " that a header without "::" keeps.
            int hilightEnd = gh.IndexOf("::");
            if (hilightEnd != -1)
            {
                // don't show
                return gh.Substring(0, hilightEnd);
            }
            else
            {
                return gh;
            }
        }
        /// <summary>
        /// show this track in the My Playing tab
        /// </summary>
        private void showNPTrack(MP3db.Track t, bool playing)
        {
            LogDebug.WriteLine("showNPTrack");
            if (playing)
            {
                try
                {
                    // check for blank primary attribute and fallback to album artist because of folder artist
                    var artist = t.PrimaryAttribute;
                    // The album artist is used only when it is non-empty, so a track with neither
                    // value keeps the artist it has.
                    if (string.IsNullOrEmpty(artist) && !string.IsNullOrEmpty(t.AlbumArtist))
                    {
                        artist = t.AlbumArtist;
                    }

                    npTrack.Text = artist.Replace("&", "&&") + " - " + (MyMusic.GroupHeaderNP ? DisplayGroupHeader(t.GroupHeader) : "") + t.Name.Replace("&", "&&");
                    LogDebug.WriteLine(". playing {0}", npTrack.Text);

                    // album cover
                    if (MyMusic._albums.ContainsKey(t.AlbumKey))
                    {
                        // The cover changes only when the album is in MyMusic._albums; otherwise
                        // the previous cover stays.
                        npCover.BackgroundImage = MyMusic._albums[t.AlbumKey].Thumb;
                    }
                    if ((_curBrowser == (int)myBrowser.Page4) && !dbPanel.Visible)
                    {
                        // The now-playing page follows the new track only if it showed nothing,
                        // there was no earlier track, or it was showing the track that just ended.
                        // A page showing some other track is left alone.
                        if (_currentTrack == null || previouslyPlayingTrack == null || _currentTrack.TrackDatabaseID == previouslyPlayingTrack.TrackDatabaseID)
                        {
                            showTrack(t, true);
                        }
                    }
                    npLink.Enabled = true;
                    if (MyMusic.UseRatings)
                    {
                        npRating.Visible = true;
                        npRating.Rating = t.Rating;
                        npRating.Tag = t.TrackDatabaseID;
                    }
                }
                catch (Exception e)
                {
                    LogDebug.WriteLine(". playing EXC: {0}", e.Message);
                    npLink.Enabled = false;
                }
            }
            else
            {
                noNPTrack();
            }
        }
        /// <summary>
        /// highlight this track as playing on the album page
        /// </summary>
        /// <param name="t">track</param>
        /// <param name="playing">if false - unhilite</param>
        private void hiliteTrack(MP3db.Track t, bool playing)
        {
            LogDebug.WriteLine("hiliteTrack");
            if (t != null && _curBrowser == (int)myBrowser.Page2)
            {
                try
                {
                    if (playing)
                    {
                        LogDebug.WriteLine(". {0}", t.TrackDatabaseID);
                        // When the album that just finished was the one on display and the new
                        // track's album differs, the page is moved to the new album before the row
                        // is highlighted.
                        if (currentAlbumPlaying && (t.AlbumKey != b2_id) && (b2_type == b2pageType.albumPage))
                        {
                            // navigate to this album - this is best.  but it does cause flashing - cant prevent or control that
                            GoAlbum(t.AlbumKey);
                        }
                        // if it is displayed, highlight it
                        if (secondBrowser.Document != null)
                        {
                            secondBrowser.Document.InvokeScript("hiliteTrack", new object[] { t.TrackDatabaseID });
                        }
                    }
                    else
                    {
                        if (secondBrowser.Document != null)
                        {
                            // update playcount to trackstat
                            currentAlbumPlaying = false;
                            // Sends the updated play count and a text such as "3 Play(s)" followed
                            // by the TrackLastPlayed suffix, so the row reflects the play recorded
                            // by TrackChange2.
                            secondBrowser.Document.InvokeScript("dehiliteTrack", new object[] { t.TrackDatabaseID, t.PlayCount,
                                t.PlayCount.ToString() + " Play(s)" + hgen.TrackLastPlayed(t, ", Last Played: ", "ddd d-MMM-yyyy", "h:mmtt")
                            });
                            // currentAlbumPlaying becomes true only when the ended track belongs
                            // to the album page on display, which lets the next start event follow
                            // playback to another album.
                            if (t.AlbumKey == b2_id && (b2_type == b2pageType.albumPage))
                            {
                                currentAlbumPlaying = true;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        #endregion
        #region shared

        /// <summary>
        /// go to this track and show it (from recently played, top 40, NP queue, etc)
        /// </summary>
        /// <param name="t"></param>
        /// <param name="nowPlaying"></param>
        private void GoTrack(MP3db.Track t, bool nowPlaying, string source = "")
        {
            // Does nothing for a null track. RecordTrail runs after showTrack, so the trail entry
            // records the page just shown.
            LogDebug.WriteLine("ShowNPPage");

            if (t != null)
            {
                showTrack(t, nowPlaying, source);
                RecordTrail();
            }
        }

        #endregion


        #region mainBrowser

        private void browser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            LogDebug.WriteLine("browser_Navigating: trying to nav to " + (e.Url == null ? "" : e.Url.ToString()) + "," + e.TargetFrameName);
            // intercept 
            if (e.Url.ToString().EndsWith("GOPIC"))
            {
                // The checks run in order, and the first match wins. GOPIC URLs are always
                // allowed, last.fm is always blocked, and "albums.html#" is blocked before the
                // general albums.html rule below could allow it.
                e.Cancel = false;
                return;
            }
            if (e.Url.ToString().Contains("last.fm"))
            {
                e.Cancel = true;
                return;
            }
            if (e.Url.ToString().EndsWith("albums.html#"))
            {
                LogDebug.WriteLine(".cancel");
                e.Cancel = true;
                return;
            }
            // Muso's own pages and PDFs are allowed, and their URL is echoed in the address box.
            if (e.Url.ToString().Contains("albums.html") ||
                e.Url.ToString().Contains("album.html") ||
                e.Url.ToString().Contains("artist.html") ||
                e.Url.ToString().Contains("albums_hdr.html") ||
                e.Url.ToString().Contains("np.html") ||
                e.Url.ToString().ToLower().EndsWith(".pdf"))
            {
                LogDebug.WriteLine("allow");
                urlAddress.Text = e.Url.ToString();
                e.Cancel = false;
            }
            else
            {
                // allow drag/drop music files onto mainbrowser
                if (e.Url.ToString().Contains(".mp3") || e.Url.ToString().Contains(".flac"))
                {
                    LogDebug.WriteLine("DROP MUSIC ON " + _currentAlbumID);
                    // Dropped music is imported only when an album page is current and its id is
                    // known to MyMusic._albums.
                    if (_currentAlbumID != "" && MyMusic._albums.ContainsKey(_currentAlbumID))
                    {
                        var a = MyMusic._albums[_currentAlbumID];
                        importMusic(a, e.Url.ToString());
                        e.Cancel = true;
                    }
                }
                else if (e.Url.ToString().Contains(".jpg") || e.Url.ToString().Contains(".jpeg") || e.Url.ToString().Contains(".png") || e.Url.ToString().Contains(".gif"))
                {
                    // allow drag/drop images onto mainBrowser
                    var fn = e.Url.ToString();
                    try
                    {
                        System.Drawing.Image img = null;
                        // A file: URL is loaded from disk. Any other URL is fetched, after a
                        // Google image-search link is reduced to the address in its imgurl
                        // parameter.
                        if (fn.StartsWith("file:"))
                        {
                            img = CustomControlLibrary.Imaging.FromFile(new Uri(fn).LocalPath);
                        }
                        else
                        {
                            LogDebug.WriteLine("Drag {0}", fn);
                            // image search links carry the real image address in the imgurl parameter
                            //  or from bing %2520 and %2F
                            if (fn.Contains("google") && fn.Contains("imgurl="))
                            {
                                // The 7 is the length of "imgurl=", so the value runs from just
                                // after "=" to the next "&". With no later "&", the whole URL is
                                // kept and only the replacements below apply.
                                var s1 = fn.IndexOf("imgurl=");
                                var e1 = fn.IndexOf("&", s1);
                                if (e1 > -1)
                                {
                                    fn = fn.Substring(s1 + 7, e1 - s1 - 7);
                                }
                                // "%2520" is a percent sign that was encoded twice, so it becomes
                                // the single-encoded space "%20", and "%2F" becomes "/".
                                fn = fn.Replace("%2520", "%20").Replace("%2F", "/");
                                LogDebug.WriteLine(". {0}", fn);
                            }
                            img = CustomControlLibrary.Imaging.GetImageFromURL(fn);
                        }
                        if (img != null)
                        {
                            LogDebug.WriteLine("DROP IMAGE ON " + _currentAlbumID);
                            if (_currentAlbumID != "" && MyMusic._albums.ContainsKey(_currentAlbumID))
                            {
                                var a = MyMusic._albums[_currentAlbumID];
                                // save as right size for size we have
                                AlbumDataManager.CacheImage(a, img, "", false);
                                // After the image is cached, the album gets a thumbnail file name
                                // for the current thumbSize.
                                a.NewThumbnailFileName(HTMLGenerator.thumbSize);
                            }
                        }
                        // The reload runs whether or not an image was stored for an album.
                        doReload(false, false);
                    }
                    catch (Exception exc)
                    {
                        ShowStatus("Error dropping onto mainBrowser: " + exc.Message + " " + fn);
                        LogDebug.WriteLine(". Error dropping onto mainBrowser: " + exc.Message);
                    }
                    finally
                    {
                        LogDebug.WriteLine("cancel nav");
                        // In finally, so the browser never navigates to a dropped image, even
                        // after an error.
                        e.Cancel = true;
                    }
                }
                else if (e.Url.ToString().StartsWith("file://"))
                {
                    // file/folder dropped
                    DropFolders(new string[] { e.Url.ToString().Replace("file:///", "").Replace("file:", "") });
                    e.Cancel = true;
                }
                else
                {
                    // else disallow
                    e.Cancel = true;
                }
            }
            LogDebug.WriteLine("browser_Navigating: end");
        }

        private void importMusic(MP3db.Album a, string filePath)
        {
            LogDebug.WriteLine("importMusic {0} {1}", a.Id, filePath);
            var filenames = new List<string>();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var folder = a.SongFolder();
                bool moved = false;
                if (dropPaths.Length == 0)
                {
                    filenames = new string[] { filePath.Replace("file:///", "") }.ToList();
                }
                else
                {
                    filenames = dropPaths.ToList();
                }
                foreach (var fn in filenames)
                {
                    FileInfo fi = new FileInfo(fn);
                    var dest = Path.Combine(folder, fi.Name);
                    // A same-named file already in the album folder is overwritten by copying and
                    // then deleting the source, because File.Move throws when the destination
                    // exists.
                    if (File.Exists(dest))
                    {
                        // overwrite
                        LogDebug.WriteLine("Replace {0} -> {1}", fn, dest);
                        File.Copy(fi.FullName, dest, true);
                        File.Delete(fi.FullName);
                    }
                    else
                    {
                        LogDebug.WriteLine("Move {0} -> {1}", fn, dest);
                        File.Move(fi.FullName, dest);
                        moved = true;
                    }
                }
                Cursor.Current = Cursors.Default;
                // Import runs only if at least one file arrived under a new name; replaced files
                // keep paths the folder already had. An exception stops the loop, and files moved
                // before it stay moved and are not imported.
                if (moved)
                {
                    // need to import to db
                    var paths = new List<MP3db.DirectoryInfo2>();
                    paths.Add(new MP3db.DirectoryInfo2(new System.IO.DirectoryInfo(folder), true));
                    ImportFS(false, 0, paths, true);
                }
            }
            catch (Exception exc)
            {
                Cursor.Current = Cursors.Default;
                LogDebug.WriteLine("Exception moving file: {0}", exc.Message);
            }
        }
        #endregion

        #region thirdBrowser

        private void thirdBrowser_Navigated(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
        {
            // turn off loading file
            webview2panel.Visible = false;
            // Only http pages that differ from the last recorded one add a trail entry, so a
            // repeated completion for the same page does not add a duplicate.
            if (thirdBrowser.Source.ToString().StartsWith("http") && last3BUrl != thirdBrowser.Source.ToString())
            {
                RecordTrail();
                last3BUrl = thirdBrowser.Source.ToString();
                RefreshUrlFwdBack();
            }
        }

        private void secondBrowser_Refresh(object sender, EventArgs e)
        {
            // The refresh handlers of all three browsers do the same thing: bring the address and
            // forward/back state up to date.
            RefreshUrlFwdBack();
        }

        private void npBrowser_Refresh(object sender, EventArgs e)
        {
            RefreshUrlFwdBack();
        }

        private void mainBrowser_Refresh(object sender, EventArgs e)
        {
            RefreshUrlFwdBack();
        }
        #endregion

        #region cover size

        private void normalMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // 180 is the reset value; it lies within the 50-300 range that the step items
                // keep, so both step items are enabled again.
                albumCoverSize = 180;
                hgen.RegisterThumbSize(albumCoverSize);
                Properties.Settings.Default.CoverSize = albumCoverSize;
                SetAppearance();
                decreaseToolStripMenuItem.Enabled = true;
                increaseToolStripMenuItem.Enabled = true;
                doReload(true, false);
            }
            catch
            {
            }
        }

        private void decreaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Steps of 10 within 50-300. For example, from 60 one decrease gives 50, which
                // disables Decrease. The thumb size is registered and saved in settings before the
                // reload regenerates the pages.
                if (albumCoverSize > 50)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    albumCoverSize -= 10;
                    hgen.RegisterThumbSize(albumCoverSize);
                    Properties.Settings.Default.CoverSize = albumCoverSize;
                    SetAppearance();
                    decreaseToolStripMenuItem.Enabled = albumCoverSize > 50;
                    increaseToolStripMenuItem.Enabled = albumCoverSize < 300;
                    doReload(true, false);
                }
            }
            catch
            {
            }
        }

        private void increaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Mirrors the decrease step. For example, from 290 one increase gives 300, which
                // disables Increase. Both enables are recomputed, so leaving either end re-enables
                // the other item.
                if (albumCoverSize < 300)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    albumCoverSize += 10;
                    hgen.RegisterThumbSize(albumCoverSize);
                    Properties.Settings.Default.CoverSize = albumCoverSize;
                    decreaseToolStripMenuItem.Enabled = albumCoverSize > 50;
                    increaseToolStripMenuItem.Enabled = albumCoverSize < 300;
                    SetAppearance();
                    doReload(true, false);
                }
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Overload chain: the missing flags default to false, but regen to true: the callers
        /// that leave it out (a tree node selected, the tag panel closed) need the page rewritten.
        /// </summary>
        private void showAlbums(
            MP3db.GroupCollection.GroupField? forceGroup = null,
            bool regen = true,
            bool keepPage = false)
        {
            // Fills resetIndexes with false and passes the other three values on unchanged.
            showAlbums(forceGroup, regen, keepPage, false);
        }
        private void showAlbums(
            MP3db.GroupCollection.GroupField? forceGroup,
            bool regen,
            bool keepPage,
            bool resetIndexes)
        {
            // Adds a final false for the last flag, so every shorter overload ends in the
            // five-argument version.
            showAlbums(forceGroup, regen, keepPage, resetIndexes, false);
        }
    }
}
