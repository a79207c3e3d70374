using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using CustomFunctions;

namespace MP3db
{
    public delegate void TrackPlayingHandler(object sender, TrackEventArgs e);
    public delegate void TrackPlayedHandler(object sender, TrackEventArgs e);
    public delegate void TrackStatHandler(object sender, TrackstatEventArgs e);
    public delegate void PlaylistTrackAddedHandler(object sender, PlaylistTrackEventArgs e);
    public delegate void TrackErrorHandler(object sender, PlaylistTrackEventArgs e);
    public delegate void PlaylistUpdatedHandler(object sender, PlaylistEventArgs e);
    public delegate void PlayerErrorHandler(object sender, PlayerEventArgs e);
    public delegate void PlaylistClearedHandler(object sender, EventArgs e);

    /// <summary>
    /// An output the program plays through. The shared part works out, once, which tracks an
    /// album, disc, track group or track list stands for and in what order, and hands them one at
    /// a time to the kind's PlayFile on the queue's worker thread. It also runs the track-change
    /// listener over the kind's NowPlaying. Each kind does its own transport and playlist; what a
    /// kind cannot do is only logged, and its Supports* members say so to the callers.
    /// </summary>
    public abstract class Player : IDisposable
    {
        public event TrackPlayingHandler TrackPlaying;
        public event TrackPlayedHandler TrackPlayed;
        public event TrackStatHandler TrackStat;
        public event PlaylistTrackAddedHandler PlaylistTrackAdded;
        public event TrackErrorHandler TrackError;
        public event PlaylistUpdatedHandler PlaylistUpdated;
        public event PlayerErrorHandler PlayerError;
        public event PlaylistClearedHandler PlaylistCleared;

        /// <summary>
        /// Position of an entry that goes to the end of the playlist (as QueueEntry sets it).
        /// </summary>
        public const int EndOfPlaylist = 99999;
        /// <summary>
        /// Milliseconds between two looks of the track-change listener.
        /// </summary>
        public static int ListenInterval = 1000;

        private ProducerConsumerQueue queue;
        private Timer listener;
        private readonly object listenLock = new object();
        private string lastPath = "";
        private int lastLength = 0;

        protected Player()
        {
            queue = new ProducerConsumerQueue(this);
        }

        #region Playing
        public void PlayTrack(Track t, bool enqueue)
        {
            PlayTrack(t, enqueue, false);
        }

        public void PlayTrack(Track t, bool enqueue, bool next)
        {
            queueTracks(new Track[] { t }, enqueue, next);
        }

        public void PlayAlbum(string albumID, bool enqueue, bool reverse, bool next)
        {
            queueTracks(order(AlbumTracks(albumID), reverse), enqueue, next);
        }

        /// <summary>
        /// Plays the whole album the track belongs to.
        /// </summary>
        public void PlayAlbumFromTrack(int trackID, bool enqueue)
        {
            PlayAlbum(MyMusic._tracks[trackID].AlbumKey, enqueue, false, false);
        }

        public void PlayDisk(string albumID, int diskNo, bool enqueue, bool reverse, bool next)
        {
            queueTracks(order(DiskTracks(albumID, diskNo), reverse), enqueue, next);
        }

        public void PlayTrackGroup(string albumID, string groupId, bool enqueue, bool reverse, bool next)
        {
            queueTracks(order(TrackGroupTracks(albumID, groupId), reverse), enqueue, next);
        }

        /// <summary>
        /// trackList holds indexes into the album's tracks as the album page writes them, "|0|3|7|".
        /// </summary>
        public void PlayAlbumTracks(string trackList, string albumID, bool enqueue)
        {
            queueTracks(ListedTracks(trackList, albumID), enqueue, false);
        }

        /// <summary>
        /// An album's tracks in album order.
        /// </summary>
        public static Track[] AlbumTracks(string albumID)
        {
            return MyMusic._albums[albumID].Tracks();
        }

        /// <summary>
        /// A disc is the album's tracks with that disc number, in album order.
        /// </summary>
        public static Track[] DiskTracks(string albumID, int diskNo)
        {
            return AlbumTracks(albumID).Where(t => t.DiscNumber == diskNo).ToArray();
        }

        /// <summary>
        /// A track group is the album's tracks whose group header (the part before "::") gives the
        /// group id, compared as the album page writes it: without quotes, backslashes and
        /// surrounding "=". The pivot view passes the whole header, so its part before "::" is taken too.
        /// </summary>
        public static Track[] TrackGroupTracks(string albumID, string groupId)
        {
            string id = groupKey(HTMLGenerator.GroupHeaderPrefix(groupId));
            return AlbumTracks(albumID).Where(t => id != "" && groupKey(HTMLGenerator.GroupHeaderPrefix(t.GroupHeader)) == id).ToArray();
        }

        public static Track[] ListedTracks(string trackList, string albumID)
        {
            Track[] all = AlbumTracks(albumID);
            return trackList.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(i => all[int.Parse(i)]).ToArray();
        }

        private static string groupKey(string header)
        {
            return (header ?? "").Replace("'", "").Replace("\"", "").Replace("\\", "").Trim('=').Trim();
        }

        private static Track[] order(Track[] tracks, bool reverse)
        {
            if (reverse)
            {
                Array.Reverse(tracks);
            }
            return tracks;
        }

        /// <summary>
        /// Shuffles the tracks in place.
        /// </summary>
        public void RandomiseTracks(ref Track[] tl)
        {
            Random r = new Random();
            for (int i = tl.Length - 1; i > 0; i--)
            {
                int j = r.Next(i + 1);
                Track t = tl[i];
                tl[i] = tl[j];
                tl[j] = t;
            }
        }

        /// <summary>
        /// Hands the tracks to the queue in order. Without enqueue the first one replaces the
        /// playlist and plays; play next puts them, in order, straight after the playing entry;
        /// otherwise they go to the end.
        /// </summary>
        private void queueTracks(Track[] tracks, bool enqueue, bool next)
        {
            int position = (enqueue && next && SupportsPlayNext()) ? NextPosition() : EndOfPlaylist;
            for (int i = 0; i < tracks.Length; i++)
            {
                bool enq = enqueue || i > 0;
                int pos = !enq ? 0 : (position == EndOfPlaylist ? EndOfPlaylist : position + i);
                queue.EnqueueTask(new QueueEntry(tracks[i], enq, pos));
            }
        }

        /// <summary>
        /// Called by the queue's worker for each entry, in order.
        /// </summary>
        public void playTrack(Track t, bool enqueue, int position)
        {
            try
            {
                if (!enqueue)
                {
                    OnPlaylistCleared();
                }
                LogDebug.WriteLine("{0}: {1} {2} @{3}", GetType().Name, enqueue ? "enqueue" : "play", t.FullPath, position);
                PlayFile(t, enqueue, position);
                if (PlaylistTrackAdded != null)
                {
                    PlaylistTrackAdded(this, new PlaylistTrackEventArgs(t, enqueue ? "Queued" : "Playing", position == EndOfPlaylist ? -1 : position));
                }
            }
            catch (Exception e)
            {
                LogDebug.WriteLine("{0}: cannot play {1}: {2}", GetType().Name, t.FullPath, e.Message);
                if (TrackError != null)
                {
                    TrackError(this, new PlaylistTrackEventArgs(t, e.Message, position == EndOfPlaylist ? -1 : position));
                }
            }
        }

        /// <summary>
        /// The kind's part of playing: without enqueue the file replaces the playlist and plays,
        /// with it the file goes in at position (EndOfPlaylist for the end). Throws on failure.
        /// </summary>
        protected abstract void PlayFile(Track t, bool enqueue, int position);

        /// <summary>
        /// The playlist position that follows the playing entry.
        /// </summary>
        protected virtual int NextPosition()
        {
            return EndOfPlaylist;
        }
        #endregion

        #region Playlist
        public virtual bool SupportsGetPlaylist { get { return false; } }
        public virtual bool SupportsMovePlaylistEntry { get { return false; } }
        public virtual bool SupportsDeletePlaylistEntry { get { return false; } }
        public virtual bool SupportsShuffleMode { get { return false; } }

        /// <summary>
        /// Empties the player's playlist and drops what is still waiting in the queue.
        /// </summary>
        public void ClearPlaylist()
        {
            queue.Clear();
            EmptyPlaylist();
            OnPlaylistCleared();
        }

        protected virtual void EmptyPlaylist()
        {
            unsupported("ClearPlaylist");
        }

        /// <summary>
        /// Reads the player's playlist and raises PlaylistUpdated with its paths.
        /// </summary>
        public void GetPlaylist()
        {
            List<string> paths = ReadPlaylist();
            if (paths != null && PlaylistUpdated != null)
            {
                PlaylistUpdated(this, new PlaylistEventArgs(paths));
            }
        }

        protected virtual List<string> ReadPlaylist()
        {
            unsupported("GetPlaylist");
            return null;
        }

        public virtual void PlaylistEntryMove(int from, int to)
        {
            unsupported("PlaylistEntryMove");
        }

        public virtual void DeletePlaylistEntry(int n)
        {
            unsupported("DeletePlaylistEntry");
        }

        public virtual void PlayPlaylistEntry(int n)
        {
            unsupported("PlayPlaylistEntry");
        }

        public virtual bool GetShuffle()
        {
            return false;
        }

        public virtual void SetShuffle(bool on)
        {
            unsupported("SetShuffle");
        }

        protected void OnPlaylistCleared()
        {
            if (PlaylistCleared != null)
            {
                PlaylistCleared(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Transport
        public virtual void Play() { unsupported("Play"); }
        public virtual void Pause() { unsupported("Pause"); }
        public virtual void Stop() { unsupported("Stop"); }
        /// <summary>Previous track.</summary>
        public virtual void Back() { unsupported("Back"); }
        /// <summary>Next track.</summary>
        public virtual void Forward() { unsupported("Forward"); }
        /// <summary>Skip back within the track.</summary>
        public virtual void SkipB() { unsupported("SkipB"); }
        /// <summary>Skip forward within the track.</summary>
        public virtual void SkipF() { unsupported("SkipF"); }
        /// <summary>Moves the playing track to the given second.</summary>
        public virtual void SetTimeline(int seconds) { unsupported("SetTimeline"); }
        /// <summary>Brings the player's own window forward.</summary>
        public virtual void Focus() { unsupported("Focus"); }

        /// <summary>Volume 0-100.</summary>
        public virtual int GetVolume()
        {
            unsupported("GetVolume");
            return 0;
        }

        public virtual void SetVolume(int volume)
        {
            unsupported("SetVolume");
        }

        /// <summary>
        /// A kind that cannot tell reports stopped, so the play/pause key sends Play.
        /// </summary>
        public virtual PlayerState PlayStatus()
        {
            return PlayerState.PlayerState_Stopped;
        }

        public virtual bool SupportsNowPlaying() { return false; }
        public virtual bool SupportsPlayNext() { return false; }
        public virtual bool SupportsPlayerControls() { return false; }
        public virtual bool SupportsTimeline() { return false; }

        public abstract bool IsConnected();
        #endregion

        #region Track change listener
        /// <summary>
        /// The path of the track playing ("" for none), with its length and position in seconds;
        /// null when the kind cannot tell.
        /// </summary>
        protected virtual string NowPlaying(out int length, out int position)
        {
            length = 0;
            position = 0;
            return null;
        }

        /// <summary>
        /// Looks at the player every ListenInterval: a new path raises TrackPlayed for the one
        /// before and TrackPlaying for it; the same path, while playing, raises TrackPlaying with
        /// the path "&lt;timeline&gt;" and the position, where the kind has a timeline.
        /// </summary>
        public void StartTrackChangeListener()
        {
            if (SupportsNowPlaying() && listener == null)
            {
                listener = new Timer(listen, null, 0, ListenInterval);
            }
        }

        public void StopTrackChangeListener()
        {
            if (listener != null)
            {
                listener.Dispose();
                listener = null;
            }
        }

        /// <summary>
        /// Raises TrackPlaying for the track playing now, as if it had just started.
        /// </summary>
        public void ForceTrackChangeEvent()
        {
            lock (listenLock)
            {
                lastPath = "";
            }
            listen(null);
        }

        private void listen(object state)
        {
            if (!Monitor.TryEnter(listenLock))
            {
                return;
            }
            try
            {
                if (!IsConnected())
                {
                    StopTrackChangeListener();
                    if (PlayerError != null)
                    {
                        PlayerError(this, new PlayerEventArgs(new Exception("Player not connected"), true));
                    }
                    return;
                }
                int length, position;
                string path = NowPlaying(out length, out position);
                if (path == null)
                {
                    return;
                }
                if (path != lastPath)
                {
                    if (lastPath != "" && TrackPlayed != null)
                    {
                        TrackPlayed(this, new TrackEventArgs(lastPath, null, lastLength, lastLength));
                    }
                    lastPath = path;
                    lastLength = length;
                    if (path != "" && TrackPlaying != null)
                    {
                        TrackPlaying(this, new TrackEventArgs(path, null, length, position));
                    }
                }
                else if (path != "" && SupportsTimeline() && TrackPlaying != null && PlayStatus() == PlayerState.PlayerState_PlayingEnabled)
                {
                    TrackPlaying(this, new TrackEventArgs("<timeline>", null, length, position));
                }
            }
            catch (Exception e)
            {
                LogDebug.WriteLine("{0}: listener: {1}", GetType().Name, e.Message);
            }
            finally
            {
                Monitor.Exit(listenLock);
            }
        }
        #endregion

        protected void unsupported(string what)
        {
            LogDebug.WriteLine("{0}: {1} is not supported", GetType().Name, what);
        }

        public virtual void Dispose()
        {
            StopTrackChangeListener();
            queue.Dispose();
        }
    }
}
