using System;
using System.Collections.Generic;

namespace LmsServer
{
    /// <summary>
    /// One player of the stand-in server: its playlist (file URLs), play mode, elapsed time,
    /// mixer and power. Time runs on the wall clock while the mode is "play".
    /// </summary>
    public class Player
    {
        public string Id;
        public string Name;
        public List<string> Playlist = new List<string>();
        public int Index;
        public string Mode = "stop";
        public bool Power = true;
        public int Shuffle;
        public Dictionary<string, int> Mixer = new Dictionary<string, int> { { "volume", 50 }, { "bass", 50 }, { "treble", 50 } };

        private double pos;
        private DateTime since = DateTime.Now;

        public Player(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public double Time
        {
            get { return Mode == "play" ? pos + (DateTime.Now - since).TotalSeconds : pos; }
        }

        public void Seek(double seconds)
        {
            pos = Math.Max(0, seconds);
            since = DateTime.Now;
        }

        public void SetMode(string mode)
        {
            Seek(Time);
            Mode = Playlist.Count == 0 ? "stop" : mode;
        }

        /// <summary>Starts the playlist entry at index from its beginning.</summary>
        public void PlayIndex(int index)
        {
            Index = index;
            Seek(0);
            SetMode("play");
        }
    }
}
