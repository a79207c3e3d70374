/*
 * Drives iTunes as a Player through its COM interface, using one user playlist, named by
 * PlaylistName, as the play queue. Connect must run before any other member, because they all use
 * app or queue. Playlist positions passed in by callers are zero-based and are shifted to the
 * 1-based COM track collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CustomFunctions;
using iTunesLib;

namespace MP3db
{
    /// <summary>
    /// iTunes, driven through its COM interface. The queue is an iTunes playlist of its own
    /// ("Muso"); iTunes can only append to a playlist, so there is no play next.
    /// </summary>
    public class iTunesPlayer : Player
    {
        public static string PlaylistName = "Muso";

        /// <summary>
        /// Both stay null until Connect, and IsConnected reports only whether both are set.
        /// </summary>
        private iTunesApp app;
        private IITUserPlaylist queue;

        /// <summary>
        /// Any failure to create the COM object, for example when iTunes is not installed, is
        /// logged and reported as unavailable.
        /// </summary>
        public static bool IsAvailable()
        {
            try
            {
                return new iTunesApp() != null;
            }
            catch (Exception e)
            {
                LogDebug.WriteLine("iTunesPlayer.IsAvailable: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Reuses the queue playlist if it already exists in the library; otherwise it creates it.
        /// </summary>
        public void Connect()
        {
            app = new iTunesApp();
            queue = app.LibrarySource.Playlists.get_ItemByName(PlaylistName) as IITUserPlaylist;
            if (queue == null)
            {
                queue = (IITUserPlaylist)app.CreatePlaylist(PlaylistName);
            }
        }

        public override bool IsConnected()
        {
            return app != null && queue != null;
        }

        /// <summary>
        /// Without enqueue, the queue is emptied, the file is added and playback starts from the
        /// first track. With enqueue, the file is only appended.
        /// </summary>
        protected override void PlayFile(Track t, bool enqueue, int position)
        {
            if (!enqueue)
            {
                EmptyPlaylist();
            }
            queue.AddFile(HTMLGenerator.musoPath(t.FullPath));
            if (!enqueue)
            {
                queue.PlayFirstTrack();
            }
        }

        /// <summary>
        /// With no current track, it reports an empty location and zero length and position.
        /// </summary>
        protected override string NowPlaying(out int length, out int position)
        {
            IITTrack t = app.CurrentTrack;
            length = t == null ? 0 : t.Duration;
            position = t == null ? 0 : app.PlayerPosition;
            return t == null ? "" : t.Location;
        }

        public override PlayerState PlayStatus()
        {
            // Paused, iTunes reports stopped while it keeps the current track.
            if (app.PlayerState == ITPlayerState.ITPlayerStatePlaying)
                return PlayerState.PlayerState_PlayingEnabled;
            return app.CurrentTrack != null ? PlayerState.PlayerState_Paused : PlayerState.PlayerState_Stopped;
        }

        #region Transport
        public override void Play() { app.Play(); }
        public override void Pause() { app.Pause(); }
        public override void Stop() { app.Stop(); }
        public override void Back() { app.PreviousTrack(); }
        public override void Forward() { app.NextTrack(); }
        /// <summary>
        /// Positions are in seconds, the unit SetTimeline writes. Skipping back is clamped at 0;
        /// skipping forward is not clamped here.
        /// </summary>
        public override void SkipB() { app.PlayerPosition = Math.Max(0, app.PlayerPosition - 10); }
        public override void SkipF() { app.PlayerPosition = app.PlayerPosition + 10; }
        public override void SetTimeline(int seconds) { app.PlayerPosition = seconds; }
        public override int GetVolume() { return app.SoundVolume; }
        public override void SetVolume(int volume) { app.SoundVolume = volume; }
        #endregion

        #region Playlist
        /// <summary>
        /// Deletes from the end because the 1-based collection renumbers after each delete.
        /// </summary>
        protected override void EmptyPlaylist()
        {
            for (int i = queue.Tracks.Count; i >= 1; i--)
            {
                queue.Tracks[i].Delete();
            }
        }

        protected override List<string> ReadPlaylist()
        {
            List<string> paths = new List<string>();
            for (int i = 1; i <= queue.Tracks.Count; i++)
            {
                paths.Add(queue.Tracks[i].Location);
            }
            return paths;
        }

        /// <summary>
        /// Callers count from 0, so entry n is COM track n + 1.
        /// </summary>
        public override void DeletePlaylistEntry(int n)
        {
            queue.Tracks[n + 1].Delete();
        }

        public override void PlayPlaylistEntry(int n)
        {
            queue.Tracks[n + 1].Play();
        }

        public override bool GetShuffle()
        {
            return queue.Shuffle;
        }

        public override void SetShuffle(bool on)
        {
            queue.Shuffle = on;
        }
        #endregion

        public override bool SupportsGetPlaylist { get { return true; } }
        public override bool SupportsDeletePlaylistEntry { get { return true; } }
        public override bool SupportsShuffleMode { get { return true; } }
        public override bool SupportsNowPlaying() { return true; }
        public override bool SupportsPlayerControls() { return true; }
        public override bool SupportsTimeline() { return true; }
    }
}
