/*
 * Controls one player on the music server through its text command connection. Connect logs in and
 * selects a player by name, and every later command is tied to that player's id. The Player
 * overrides map onto this connection: PlayFile sends library paths converted with scPath,
 * NowPlaying and ReadPlaylist report what the server holds, and the transport and playlist members
 * each send a single command. Every exchange on mySS holds its lock, so one caller's command and
 * its reply are not mixed with another's. Connect must run first: every member except IsConnected
 * and Dispose dereferences mySS without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CustomFunctions;
using SlimServer;

namespace MP3db
{
    /// <summary>
    /// A Squeezebox player, driven through the music server's command line interface
    /// (SlimServerAPI). Paths go to the server through scPath and come back through musoPath.
    /// One connection is shared by the UI, the queue worker and the listener, so every exchange
    /// holds the lock on mySS.
    /// </summary>
    public class SlimServerPlayer : Player
    {
        /// <summary>
        /// Null until Connect runs, and replaced by each Connect call. Its lock serializes every
        /// exchange with the server.
        /// </summary>
        public SlimServerAPI mySS;

        /// <summary>
        /// True when the server answers; sp gets its players as [id, name] pairs.
        /// </summary>
        public static bool IsAvailable(string host, int port, string user, string pass, out string[][] sp)
        {
            // Starts empty, so a failed login or an exception still leaves a non-null array and
            // the method returns false.
            sp = new string[0][];
            try
            {
                // This connection is only a probe; it is closed again once the player list is
                // read.
                SlimServerAPI ss = new SlimServerAPI(host, port);
                if (ss.Connect(user, pass))
                {
                    sp = ss.getPlayers();
                    ss.Disconnect();
                }
            }
            catch (Exception e)
            {
                // Exceptions, such as an unreachable host, are logged and end up as a false
                // result.
                LogDebug.WriteLine("SlimServerPlayer.IsAvailable: " + e.Message);
            }
            // A server that answers but reports no players also counts as unavailable.
            return sp.Length > 0;
        }

        /// <summary>
        /// Connects to the server and selects the player with that name; sp gets the server's
        /// players.
        /// </summary>
        public void Connect(string host, int port, string user, string pass, string playerName, out string[][] sp)
        {
            // sp stays empty when the login fails, and then no player is selected.
            sp = new string[0][];
            mySS = new SlimServerAPI(host, port);
            if (mySS.Connect(user, pass))
            {
                lock (mySS)
                {
                    sp = mySS.getPlayers();
                    // The name at index 1 is matched exactly and case-sensitively; selectPlayer
                    // takes the id at index 0.
                    string[] p = sp.FirstOrDefault(x => x[1] == playerName);
                    if (p == null)
                    {
                        LogDebug.WriteLine("SlimServerPlayer: no player named " + playerName);
                        // An unknown name closes the connection again, but sp still returns the
                        // server's players.
                        mySS.Disconnect();
                        return;
                    }
                    mySS.selectPlayer(p[0]);
                }
            }
        }

        public override bool IsConnected()
        {
            // Connected means a live connection that also has a selected player. The null check
            // covers calls made before Connect.
            return mySS != null && mySS.IsConnected && mySS.currentPlayer != "";
        }

        /// <summary>
        /// Sends one command or query for the selected player and returns the server's reply. A
        /// query ends in "?", and its reply is the value, e.g. "mode ?" answers "play".
        /// </summary>
        private string send(string cmd)
        {
            lock (mySS)
            {
                return mySS.Send(mySS.currentPlayer + " " + cmd);
            }
        }

        protected override void PlayFile(Track t, bool enqueue, int position)
        {
            // Library paths are converted to the server's form before they are sent.
            string file = HTMLGenerator.scPath(t.FullPath);
            string result;
            lock (mySS)
            {
                // There are three cases: replace and play now; append when position is
                // EndOfPlaylist; otherwise insert after position.
                if (!enqueue)
                    result = mySS.PlaySongNow(file);
                else if (position == EndOfPlaylist)
                    result = mySS.EnqueueSong(file);
                else
                    result = mySS.PlaySongAfter(file, position);
            }
            // The server reports failures as text starting with "Error: ", and these are turned
            // into exceptions after the lock is released.
            if (result.StartsWith("Error: "))
            {
                throw new Exception(result);
            }
        }

        protected override int NextPosition()
        {
            // playlistIndex is 1-based, which is the 0-based position after the current entry.
            lock (mySS)
            {
                return mySS.playlistIndex();
            }
        }

        protected override string NowPlaying(out int length, out int position)
        {
            // When the player is stopped, both outs stay 0 and the result is "".
            length = 0;
            position = 0;
            if (send("mode ?") == "stop")
            {
                return "";
            }
            // "path ?" answers with the current track as an escaped file URL.
            string a = send("path ?");
            lock (mySS)
            {
                length = mySS.SongDuration();
                position = mySS.getTime();
            }
            // The server gives a file URL; it is turned into a path as the playlist paths are.
            string c = myFormatting.SQDecode(a).Replace("file://", "").Replace("/", @"\").Replace("%20", " ");
            if (c.Length > 2 && c.Substring(2, 1) == ":")
                c = c.Substring(1);
            // An empty path returns "" and is not passed to musoPath.
            return c == "" ? "" : HTMLGenerator.musoPath(c);
        }

        public override PlayerState PlayStatus()
        {
            string mode = send("mode ?");
            // Any reply other than play or pause, including an empty or error reply, counts as
            // stopped.
            return mode == "play" ? PlayerState.PlayerState_PlayingEnabled : mode == "pause" ? PlayerState.PlayerState_Paused : PlayerState.PlayerState_Stopped;
        }

        public bool PoweredOn()
        {
            return send("power ?") == "1";
        }

        public void TogglePower()
        {
            // Reads the power state and sends the opposite. The read and the write are two
            // separate exchanges.
            send("power " + (PoweredOn() ? "0" : "1"));
        }

        /// <summary>
        /// Sends a rating (0-10) to the server's TrackStat plugin, by track id or by path.
        /// </summary>
        public bool UpdateRating(int trackid, string path, int rating)
        {
            lock (mySS)
            {
                // The 0-10 rating is multiplied by 10 for the server's 0-100 scale, e.g. 7 is sent
                // as 70.
                return mySS.UpdateRating(trackid, HTMLGenerator.scPath(path), rating * 10);
            }
        }

        #region Transport
        public override void Play() { send("mode play"); }
        public override void Pause() { send("pause 1"); }
        public override void Stop() { send("mode stop"); }
        /// <summary>
        /// "playlist index -1/+1" moves relative to the current entry, and "time -10/+10" seeks ten
        /// seconds relative to the current position.
        /// </summary>
        public override void Back() { send("playlist index -1"); }
        public override void Forward() { send("playlist index +1"); }
        public override void SkipB() { send("time -10"); }
        public override void SkipF() { send("time +10"); }

        public override void SetTimeline(int seconds)
        {
            lock (mySS)
            {
                mySS.jumpTo(seconds);
            }
        }

        public override int GetVolume()
        {
            lock (mySS)
            {
                return mySS.getMixerValue(SlimServerAPI.CHAN_VOLUME);
            }
        }

        public override void SetVolume(int volume)
        {
            lock (mySS)
            {
                mySS.setMixerValue(SlimServerAPI.CHAN_VOLUME, volume);
            }
        }
        #endregion

        #region Playlist
        protected override void EmptyPlaylist()
        {
            send("playlist clear");
        }

        /// <summary>
        /// The paths as the server keeps them (escaped file URLs).
        /// </summary>
        protected override List<string> ReadPlaylist()
        {
            lock (mySS)
            {
                return mySS.getPlaylist().Select(s => s.path).ToList();
            }
        }

        public override void PlaylistEntryMove(int from, int to)
        {
            // Both positions are passed to the server unchanged, in the server's own numbering.
            send(string.Format("playlist move {0} {1}", from, to));
        }

        public override void DeletePlaylistEntry(int n)
        {
            send("playlist delete " + n);
        }

        public override void PlayPlaylistEntry(int n)
        {
            lock (mySS)
            {
                mySS.playSongFromPlaylist(n);
            }
        }

        public override bool GetShuffle()
        {
            string s = send("playlist shuffle ?");
            // Any shuffle mode other than "0" counts as on; an empty or error reply counts as off.
            return s != "0" && s != "" && !s.StartsWith("Error");
        }

        public override void SetShuffle(bool on)
        {
            // Only modes 1 and 0 are ever set, although GetShuffle accepts any nonzero mode as on.
            send("playlist shuffle " + (on ? "1" : "0"));
        }
        #endregion

        /// <summary>
        /// This player supports every optional feature.
        /// </summary>
        public override bool SupportsGetPlaylist { get { return true; } }
        public override bool SupportsMovePlaylistEntry { get { return true; } }
        public override bool SupportsDeletePlaylistEntry { get { return true; } }
        public override bool SupportsShuffleMode { get { return true; } }
        public override bool SupportsNowPlaying() { return true; }
        public override bool SupportsPlayNext() { return true; }
        public override bool SupportsPlayerControls() { return true; }
        public override bool SupportsTimeline() { return true; }

        public override void Dispose()
        {
            base.Dispose();
            // The null check covers a player that was never connected; the base class is disposed
            // first.
            if (mySS != null)
            {
                lock (mySS)
                {
                    mySS.Disconnect();
                }
            }
        }
    }
}
