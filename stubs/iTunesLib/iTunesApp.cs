// A plain stand-in for the iTunes application's COM interface (iTunesLib), with only the members
// the iTunes player and the playlist export call. Every iTunesApp is the same running application:
// one library, its user playlists, and a transport that plays a playlist's tracks in order. It
// plays no sound; the position runs with the clock while playing. What it is asked to do is
// written to standard error, so a try can see it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace iTunesLib
{
    /// <summary>
    /// Only stopped and playing exist here. iTunes also reports fast-forward and rewind states,
    /// with the values 2 and 3.
    /// </summary>
    public enum ITPlayerState
    {
        ITPlayerStateStopped = 0,
        ITPlayerStatePlaying = 1
    }

    public class iTunesApp
    {
        private static readonly object sync = new object();
        private static IITLibraryPlaylist library;
        private static readonly List<IITPlaylist> playlists = new List<IITPlaylist>();
        private static IITPlaylist playing;
        private static int index;
        private static ITPlayerState state = ITPlayerState.ITPlayerStateStopped;
        private static double position;
        private static DateTime since;
        private static int volume = 50;

        public iTunesApp()
        {
            lock (sync)
            {
                if (library == null)
                    library = new IITLibraryPlaylist();
            }
        }

        internal static void Log(string what)
        {
            Console.Error.WriteLine("iTunes stand-in: " + what);
        }

        internal static IITLibraryPlaylist Library { get { return library; } }

        public IITLibraryPlaylist LibraryPlaylist { get { return library; } }
        public IITSource LibrarySource { get { return new IITSource(); } }

        public IITPlaylist CreatePlaylist(string name)
        {
            lock (sync)
            {
                IITUserPlaylist p = new IITUserPlaylist(name);
                playlists.Add(p);
                Log("create playlist " + name);
                return p;
            }
        }

        internal static List<IITPlaylist> Playlists { get { return playlists; } }

        internal static void Remove(IITPlaylist p)
        {
            lock (sync)
            {
                playlists.Remove(p);
                if (playing == p)
                    stop();
            }
        }

        /// <summary>Plays the playlist from the track at the 1-based index.</summary>
        internal static void PlayAt(IITPlaylist p, int i)
        {
            lock (sync)
            {
                if (i < 1 || i > p.Tracks.Count)
                    return;
                playing = p;
                index = i;
                position = 0;
                since = DateTime.Now;
                state = ITPlayerState.ITPlayerStatePlaying;
                Log("play " + p.Tracks[i].Location);
            }
        }

        public void PlayFile(string filePath)
        {
            IITOperationStatus s = library.AddFile(filePath);
            PlayAt(library, library.Tracks.IndexOf(s.Tracks[1]));
        }

        public IITTrack CurrentTrack
        {
            get
            {
                lock (sync)
                {
                    return playing != null && index >= 1 && index <= playing.Tracks.Count ? playing.Tracks[index] : null;
                }
            }
        }

        public IITPlaylist CurrentPlaylist { get { return playing; } }
        public ITPlayerState PlayerState { get { return state; } }

        /// <summary>Seconds into the current track.</summary>
        public int PlayerPosition
        {
            get { return (int)(state == ITPlayerState.ITPlayerStatePlaying ? position + (DateTime.Now - since).TotalSeconds : position); }
            set
            {
                position = value;
                since = DateTime.Now;
            }
        }

        public int SoundVolume
        {
            get { return volume; }
            set { volume = Math.Max(0, Math.Min(100, value)); }
        }

        public void Play()
        {
            lock (sync)
            {
                if (CurrentTrack != null && state != ITPlayerState.ITPlayerStatePlaying)
                {
                    since = DateTime.Now;
                    state = ITPlayerState.ITPlayerStatePlaying;
                }
            }
        }

        /// <summary>Paused, iTunes reports stopped but keeps the current track.</summary>
        public void Pause()
        {
            lock (sync)
            {
                position = PlayerPosition;
                state = ITPlayerState.ITPlayerStateStopped;
            }
        }

        public void Stop()
        {
            lock (sync)
            {
                stop();
            }
        }

        private static void stop()
        {
            playing = null;
            position = 0;
            state = ITPlayerState.ITPlayerStateStopped;
        }

        public void NextTrack()
        {
            if (playing != null)
                PlayAt(playing, index + 1);
        }

        public void PreviousTrack()
        {
            if (playing != null)
                PlayAt(playing, index - 1);
        }
    }

    public class IITSource
    {
        public IITPlaylistCollection Playlists { get { return new IITPlaylistCollection(); } }
    }

    public class IITPlaylistCollection
    {
        public int Count { get { return iTunesApp.Playlists.Count + 1; } }

        public IITPlaylist get_ItemByName(string name)
        {
            return iTunesApp.Library.Name == name ? iTunesApp.Library : iTunesApp.Playlists.FirstOrDefault(p => p.Name == name);
        }
    }

    public class IITPlaylist
    {
        internal readonly IITTrackCollection tracks = new IITTrackCollection();

        internal IITPlaylist(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public bool Shuffle { get; set; }
        public IITTrackCollection Tracks { get { return tracks; } }

        public void PlayFirstTrack()
        {
            iTunesApp.PlayAt(this, 1);
        }

        public void Delete()
        {
            iTunesApp.Log("delete playlist " + Name);
            iTunesApp.Remove(this);
        }
    }

    public class IITUserPlaylist : IITPlaylist
    {
        internal IITUserPlaylist(string name) : base(name)
        {
        }

        /// <summary>Adds the file to the library (once) and to this playlist.</summary>
        public IITOperationStatus AddFile(string filePath)
        {
            IITTrack t = iTunesApp.Library.AddFile(filePath).Tracks[1];
            tracks.Add(new IITTrack(this, t.Location));
            iTunesApp.Log("playlist " + Name + " add " + filePath);
            return new IITOperationStatus(tracks[tracks.Count]);
        }
    }

    public class IITLibraryPlaylist : IITPlaylist
    {
        internal IITLibraryPlaylist() : base("Library")
        {
        }

        /// <summary>
        /// Here any path is added at once and synchronously, even one that names no file. iTunes
        /// adds files in the background and does not add a file it cannot read.
        /// </summary>
        public IITOperationStatus AddFile(string filePath)
        {
            lock (tracks)
            {
                IITTrack t = tracks.Items.FirstOrDefault(x => string.Equals(x.Location, filePath, StringComparison.OrdinalIgnoreCase));
                if (t == null)
                {
                    t = new IITTrack(this, filePath);
                    tracks.Add(t);
                }
                return new IITOperationStatus(t);
            }
        }
    }

    public class IITOperationStatus
    {
        internal IITOperationStatus(IITTrack t)
        {
            Tracks = new IITTrackCollection();
            Tracks.Add(t);
        }

        public IITTrackCollection Tracks { get; private set; }
    }

    public class IITTrackCollection
    {
        internal readonly List<IITTrack> Items = new List<IITTrack>();

        internal void Add(IITTrack t)
        {
            Items.Add(t);
        }

        internal int IndexOf(IITTrack t)
        {
            return Items.IndexOf(t) + 1;
        }

        public int Count { get { return Items.Count; } }

        /// <summary>1-based.</summary>
        public IITTrack this[int index] { get { return Items[index - 1]; } }
    }

    public class IITTrack
    {
        private readonly IITPlaylist playlist;

        internal IITTrack(IITPlaylist p, string location)
        {
            playlist = p;
            Location = location;
            Name = System.IO.Path.GetFileNameWithoutExtension(location);
        }

        public string Name { get; set; }
        public string Location { get; private set; }
        /// <summary>Seconds; the stand-in reads no media, so 0.</summary>
        public int Duration { get { return 0; } }

        public void Play()
        {
            iTunesApp.PlayAt(playlist, playlist.Tracks.IndexOf(this));
        }

        /// <summary>
        /// This stub removes the track from this playlist only. In iTunes, deleting a track of the
        /// library playlist removes it from the library and from every playlist that holds it.
        /// </summary>
        public void Delete()
        {
            playlist.Tracks.Items.Remove(this);
        }
    }
}
