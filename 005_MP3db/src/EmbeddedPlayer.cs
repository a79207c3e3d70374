/*
 * Implements the Player overrides on top of an AxWindowsMediaPlayer. The track list and the index
 * of the open entry are kept here under lock(playlist), and each change of entry sets the
 * control's URL through the ui helper. The PlayStateChange handler moves to the next entry when
 * the media ends, so playback runs through the list without a playlist in the control. Connect
 * must run before any other member, since the others use wmp without a null check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using AxWMPLib;
using WMPLib;

namespace MP3db
{
    /// <summary>
    /// The media player control inside the main window. The playlist is kept here and the control
    /// is given one file at a time; when its media ends the next entry is opened. The control
    /// belongs to the UI thread, so every call that changes it is posted there (BeginInvoke, which
    /// does not wait, so a lock held here never waits on the UI thread).
    /// </summary>
    public class EmbeddedPlayer : Player
    {
        private AxWindowsMediaPlayer wmp;
        private List<Track> playlist = new List<Track>();
        /// <summary>
        /// Index of the entry last given to the control; -1 when none has been opened since the
        /// list was emptied.
        /// </summary>
        private int current = -1;

        /// <summary>
        /// True when the control can be created.
        /// </summary>
        public static bool IsAvailable()
        {
            // Any exception while building a control counts as unavailable; a control that is
            // built is disposed at once.
            try
            {
                new AxWindowsMediaPlayer().Dispose();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Connect(AxWindowsMediaPlayer control)
        {
            wmp = control;
            // Dispose removes this handler again.
            wmp.PlayStateChange += wmp_PlayStateChange;
        }

        public override bool IsConnected()
        {
            return wmp != null && !wmp.IsDisposed;
        }

        private void ui(Action a)
        {
            // Runs at once when already on the UI thread; otherwise it is queued, so code after a
            // call must not assume the change has been made.
            if (wmp.InvokeRequired)
                wmp.BeginInvoke(a);
            else
                a();
        }

        private void wmp_PlayStateChange(object sender, _WMPOCXEvents_PlayStateChangeEvent e)
        {
            if (e.newState == (int)WMPPlayState.wmppsMediaEnded)
            {
                lock (playlist)
                {
                    // At the end of the list nothing is opened and current stays on the last
                    // entry.
                    if (current + 1 < playlist.Count)
                        playEntry(current + 1);
                }
            }
        }

        private void playEntry(int n)
        {
            // Callers hold the lock. current is set before the URL change is queued. The path is
            // captured in a local first, so the queued action opens this file even if the list
            // changes before it runs.
            current = n;
            string file = HTMLGenerator.musoPath(playlist[n].FullPath);
            ui(() => wmp.URL = file);
        }

        protected override void PlayFile(Track t, bool enqueue, int position)
        {
            // A missing file throws before the lock is taken, so the list is left unchanged.
            if (!File.Exists(HTMLGenerator.musoPath(t.FullPath)))
            {
                throw new FileNotFoundException("File not found: " + HTMLGenerator.musoPath(t.FullPath));
            }
            lock (playlist)
            {
                // A new play replaces the whole list. An enqueue at or past the end appends. An
                // insert before or at the open entry moves current up, so current 2 with an insert
                // at 1 becomes 3 and still points to the same track.
                if (!enqueue)
                {
                    playlist.Clear();
                    playlist.Add(t);
                    playEntry(0);
                }
                else if (position >= playlist.Count)
                {
                    playlist.Add(t);
                }
                else
                {
                    playlist.Insert(position, t);
                    if (position <= current)
                        current++;
                }
            }
        }

        protected override int NextPosition()
        {
            // The slot just after the open entry, so an unopened list gives 0.
            return current + 1;
        }

        protected override string NowPlaying(out int length, out int position)
        {
            length = 0;
            position = 0;
            WMPPlayState s = wmp.playState;
            lock (playlist)
            {
                // Returns "" unless the control is playing or paused and current is a valid index;
                // length and position are cut to whole seconds.
                if ((s != WMPPlayState.wmppsPlaying && s != WMPPlayState.wmppsPaused) || current < 0 || current >= playlist.Count)
                    return "";
                length = (int)wmp.currentMedia.duration;
                position = (int)wmp.Ctlcontrols.currentPosition;
                return HTMLGenerator.musoPath(playlist[current].FullPath);
            }
        }

        public override PlayerState PlayStatus()
        {
            WMPPlayState s = wmp.playState;
            // Every state other than playing and paused, such as buffering, reports stopped.
            return s == WMPPlayState.wmppsPlaying ? PlayerState.PlayerState_PlayingEnabled : s == WMPPlayState.wmppsPaused ? PlayerState.PlayerState_Paused : PlayerState.PlayerState_Stopped;
        }

        #region Transport
        public override void Play()
        {
            lock (playlist)
            {
                // an empty queue plays nothing; a queue only enqueued to (a loaded playlist) has no
                // entry open yet
                if (playlist.Count == 0)
                    return;
                if (current < 0)
                {
                    playEntry(0);
                    return;
                }
            }
            // With an entry already open this resumes the control's current media instead of
            // reopening it.
            ui(() => wmp.Ctlcontrols.play());
        }
        public override void Pause() { ui(() => wmp.Ctlcontrols.pause()); }
        public override void Stop() { ui(() => wmp.Ctlcontrols.stop()); }

        public override void Back()
        {
            lock (playlist)
            {
                if (current > 0)
                    playEntry(current - 1);
            }
        }

        public override void Forward()
        {
            lock (playlist)
            {
                if (current + 1 < playlist.Count)
                    playEntry(current + 1);
            }
        }

        /// <summary>
        /// Moves back 10 seconds but not before 0.
        /// </summary>
        public override void SkipB() { ui(() => wmp.Ctlcontrols.currentPosition = Math.Max(0, wmp.Ctlcontrols.currentPosition - 10)); }
        public override void SkipF() { ui(() => wmp.Ctlcontrols.currentPosition += 10); }
        public override void SetTimeline(int seconds) { ui(() => wmp.Ctlcontrols.currentPosition = seconds); }
        /// <summary>
        /// Read on the calling thread, unlike the setter, which goes through ui.
        /// </summary>
        public override int GetVolume() { return wmp.settings.volume; }
        public override void SetVolume(int volume) { ui(() => wmp.settings.volume = volume); }
        #endregion

        #region Playlist
        protected override void EmptyPlaylist()
        {
            lock (playlist)
            {
                playlist.Clear();
                current = -1;
            }
            // With current at -1, Play does nothing until new entries are added.
            ui(() => wmp.Ctlcontrols.stop());
        }

        protected override List<string> ReadPlaylist()
        {
            lock (playlist)
            {
                // A copy of the raw FullPath values taken under the lock, not mapped through
                // musoPath.
                return playlist.Select(t => t.FullPath).ToList();
            }
        }

        public override void PlaylistEntryMove(int from, int to)
        {
            lock (playlist)
            {
                Track t = playlist[from];
                playlist.RemoveAt(from);
                playlist.Insert(to, t);
                // Keeps current on the same track. With current 3, moving entry 1 to 5 shifts it
                // down to 2, and moving entry 5 to 1 shifts it up to 4.
                if (current == from)
                    current = to;
                else if (from < current && to >= current)
                    current--;
                else if (from > current && to <= current)
                    current++;
            }
        }

        public override void DeletePlaylistEntry(int n)
        {
            lock (playlist)
            {
                playlist.RemoveAt(n);
                // Removing an entry before the open one shifts current down, so it still names the
                // same track.
                if (n < current)
                    current--;
            }
        }

        public override void PlayPlaylistEntry(int n)
        {
            lock (playlist)
            {
                // Opens entry n directly; n must be a valid index.
                playEntry(n);
            }
        }
        #endregion

        /// <summary>
        /// These flags tell callers that playlist, now-playing and transport calls are all handled
        /// by this player.
        /// </summary>
        public override bool SupportsGetPlaylist { get { return true; } }
        public override bool SupportsMovePlaylistEntry { get { return true; } }
        public override bool SupportsDeletePlaylistEntry { get { return true; } }
        public override bool SupportsNowPlaying() { return true; }
        public override bool SupportsPlayNext() { return true; }
        public override bool SupportsPlayerControls() { return true; }
        public override bool SupportsTimeline() { return true; }

        public override void Dispose()
        {
            base.Dispose();
            if (wmp != null)
            {
                // Unhooks the event only; the control itself is not disposed here.
                wmp.PlayStateChange -= wmp_PlayStateChange;
            }
        }
    }
}
