/*
 * Controls an HQPlayer instance over TCP. Each command is one XML element on one line, and the
 * player answers with one line of XML whose result attribute reports success. Every command goes
 * through Send, which serialises access with a lock, opens the socket on demand, and then either
 * keeps it open (persistent) or closes it after the answer. Connect must run first: it sets the
 * host and mode that Send uses, and for a local player that does not answer it starts the program
 * and polls. PlayFile passes files through prepare, which may convert them with ffmpeg, and
 * mirrors each added track in a local list so the track index in a Status reply can be turned back
 * into a path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;

using CustomFunctions;

namespace MP3db
{
    /// <summary>
    /// HQPlayer, local or on another host, driven by its XML control protocol over TCP: one
    /// element a line, each answered by one element carrying a result attribute. Each command is
    /// an HQcmd record. The playlist is mirrored here to name the playing track. Files of a type
    /// HQPlayer does not play are converted with ffmpeg into the buffer folder first.
    /// </summary>
    public class HQPlayer : Player
    {
        /// <summary>HQPlayer's program folder (local player).</summary>
        public static string fpath = "";
        /// <summary>
        /// Both this and bpath must be non-empty for prepare to convert anything; when either is
        /// empty, files are sent unchanged.
        /// </summary>
        public static string ffmpeg_path = "";
        /// <summary>Buffer folder for converted files.</summary>
        public static string bpath = "";
        /// <summary>Paths go to HQPlayer through the HQ equivalences (hqPath).</summary>
        public static bool musoConfig = false;
        /// <summary>
        /// Used both by IsAvailable's probe and by every connection Send opens.
        /// </summary>
        public static int Port = 4321;
        /// <summary>
        /// Extensions are compared lowercased, so ".FLAC" counts as playable; any other extension
        /// is converted to FLAC when conversion is configured.
        /// </summary>
        public static string[] PlayableTypes = { ".flac", ".wav", ".aif", ".aiff", ".dsf", ".dff", ".mp3" };

        private string host;
        private bool persistent;
        /// <summary>
        /// client, reader and writer are created together by Send and dropped together by close,
        /// and they are only touched under sync.
        /// </summary>
        private TcpClient client;
        private StreamReader reader;
        private StreamWriter writer;
        private readonly object sync = new object();
        /// <summary>
        /// Mirror of HQPlayer's playlist in the same order, so the index that Status reports
        /// selects the Track here. PlayFile, EmptyPlaylist and DeletePlaylistEntry keep it in step,
        /// and it is guarded by its own lock rather than sync.
        /// </summary>
        private List<Track> playlist = new List<Track>();
        /// <summary>
        /// Set only by Connect; a later failing command does not clear it.
        /// </summary>
        private bool connected;

        public static bool IsAvailable(string host)
        {
            try
            {
                using (TcpClient c = new TcpClient())
                {
                    // Wait(1000) gives up after one second; a refused or unreachable host either
                    // throws or times out, and both give false.
                    return c.ConnectAsync(host, Port).Wait(1000) && c.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// persistent keeps one connection open; otherwise each command opens its own, so the
        /// player stays free for other controllers between commands.
        /// </summary>
        public void Connect(string host, bool persistent)
        {
            this.host = host;
            this.persistent = persistent;
            connected = tryConnect();
            // A local HQPlayer that does not answer is started from its folder.
            string exe = (!connected && host == "localhost" && fpath != "" && Directory.Exists(fpath)) ? Directory.GetFiles(fpath, "HQPlayer*.exe").FirstOrDefault() : null;
            if (exe != null)
            {
                LogDebug.WriteLine("HQPlayer: start " + exe);
                Process.Start(exe);
                // Polls every 500 ms, up to ten times, so the started player has about five
                // seconds to begin answering.
                for (int i = 0; i < 10 && !connected; i++)
                {
                    System.Threading.Thread.Sleep(500);
                    connected = tryConnect();
                }
            }
        }

        private bool tryConnect()
        {
            try
            {
                // A GetInfo round trip is the connection test: a refused connection, a closed
                // stream or an Error answer all make it false.
                Send(new HQcmd("GetInfo"));
                return true;
            }
            catch (Exception e)
            {
                LogDebug.WriteLine("HQPlayer {0}: {1}", host, e.Message);
                return false;
            }
        }

        public override bool IsConnected()
        {
            return connected;
        }

        /// <summary>
        /// Sends the command and returns the answer; throws when the answer is an error.
        /// </summary>
        public XElement Send(HQcmd cmd)
        {
            XElement el = new XElement(cmd.ElementName);
            if (cmd.AttributeName != null)
                el.SetAttributeValue(cmd.AttributeName, cmd.AttributeValue);
            lock (sync)
            {
                try
                {
                    if (client == null)
                    {
                        // Opened lazily on the first command, or again after close dropped the
                        // previous connection.
                        client = new TcpClient(host, Port);
                        reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                        // No byte order mark and a bare "\n" line end, because both sides work
                        // line by line; AutoFlush puts each command on the wire at once.
                        writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                    }
                    // The XML declaration and the unformatted element go out as a single line,
                    // e.g. the declaration followed by <PlaylistAdd uri="..." />.
                    writer.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + el.ToString(SaveOptions.DisableFormatting));
                    cmd.Sent = true;
                    cmd.TimeSent = DateTime.Now;
                    // Exactly one reply line is read per command, which keeps requests and replies
                    // paired on a persistent connection.
                    string line = reader.ReadLine();
                    if (line == null)
                        throw new IOException("HQPlayer closed the connection");
                    cmd.ResponseReceived = true;
                    cmd.TimeResponded = DateTime.Now;
                    LogDebug.WriteLine("HQPlayer #{0} {1} -> {2}", cmd.ID, el, line);
                    XElement r = XDocument.Parse(line).Root;
                    if ((string)r.Attribute("result") == "Error")
                        throw new Exception("HQPlayer: " + cmd.ElementName + " failed");
                    return r;
                }
                catch (Exception)
                {
                    // Any failure drops the socket, so the next command reconnects instead of
                    // reading from a stream that may be half-read.
                    close();
                    throw;
                }
                finally
                {
                    // This also runs after the catch has closed the connection; close does nothing
                    // when client is already null.
                    if (!persistent)
                        close();
                }
            }
        }

        private void close()
        {
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }

        /// <summary>
        /// The file as HQPlayer gets it: converted when of a type it does not play, then mapped.
        /// </summary>
        private string prepare(string file)
        {
            if (!PlayableTypes.Contains(Path.GetExtension(file).ToLower()) && ffmpeg_path != "" && bpath != "")
            {
                // The output name keeps only the base name, e.g. D:\a\Song.ape becomes Song.flac
                // in bpath; -y lets ffmpeg overwrite an earlier file of that name.
                string flac = Path.Combine(bpath, Path.GetFileNameWithoutExtension(file) + ".flac");
                ProcessStartInfo psi = new ProcessStartInfo(ffmpeg_path, string.Format("-y -i \"{0}\" \"{1}\"", file, flac));
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                LogDebug.WriteLine("HQPlayer: {0} {1}", psi.FileName, psi.Arguments);
                using (Process p = Process.Start(psi))
                {
                    // Blocks until ffmpeg exits, so the file is complete before HQPlayer is told
                    // about it; the exit code is not checked.
                    p.WaitForExit();
                }
                file = flac;
            }
            // Mapping comes after conversion, so a converted file is mapped from its buffer path.
            return musoConfig ? HTMLGenerator.hqPath(file) : file;
        }

        protected override void PlayFile(Track t, bool enqueue, int position)
        {
            string uri = prepare(HTMLGenerator.musoPath(t.FullPath));
            if (!enqueue)
            {
                // Replacing rather than enqueueing clears both HQPlayer's list and the mirror
                // before the add, so the new track is index 0 when Play starts.
                EmptyPlaylist();
            }
            Send(new HQcmd("PlaylistAdd", "uri", uri));
            lock (playlist)
            {
                // Added only after PlaylistAdd succeeded; if Send throws, the mirror is left
                // unchanged.
                playlist.Add(t);
            }
            if (!enqueue)
            {
                Send(new HQcmd("Play"));
            }
        }

        private XElement status()
        {
            // Every reader of the player's state (NowPlaying, PlayStatus, GetVolume) sends its own
            // Status command.
            return Send(new HQcmd("Status", "subscribe", "0"));
        }

        protected override string NowPlaying(out int length, out int position)
        {
            XElement s = status();
            // Missing attributes read as 0, and the cast truncates fractional seconds, e.g. 183.7
            // becomes 183.
            length = (int)((double?)s.Attribute("length") ?? 0);
            position = (int)((double?)s.Attribute("position") ?? 0);
            int track = (int?)s.Attribute("track") ?? -1;
            lock (playlist)
            {
                // State 0 (stopped, as PlayStatus maps it) gives an empty path. So does an index
                // outside the mirror, e.g. a track added by another controller.
                if ((int?)s.Attribute("state") == 0 || track < 0 || track >= playlist.Count)
                    return "";
                return HTMLGenerator.musoPath(playlist[track].FullPath);
            }
        }

        public override PlayerState PlayStatus()
        {
            // 2 maps to playing, 1 to paused, and anything else, including a missing state, to
            // stopped.
            int state = (int?)status().Attribute("state") ?? 0;
            return state == 2 ? PlayerState.PlayerState_PlayingEnabled : state == 1 ? PlayerState.PlayerState_Paused : PlayerState.PlayerState_Stopped;
        }

        #region Transport
        public override void Play() { Send(new HQcmd("Play")); }
        public override void Pause() { Send(new HQcmd("Pause")); }
        public override void Stop() { Send(new HQcmd("Stop")); }
        public override void Back() { Send(new HQcmd("Previous")); }
        public override void Forward() { Send(new HQcmd("Next")); }
        public override void SkipB() { Send(new HQcmd("Backward")); }
        public override void SkipF() { Send(new HQcmd("Forward")); }
        public override void SetTimeline(int seconds) { Send(new HQcmd("Seek", "position", seconds.ToString())); }

        /// <summary>
        /// HQPlayer's volume runs from -60 dB to 0 dB; 0-100 maps onto it.
        /// </summary>
        public override int GetVolume()
        {
            double db = (double?)status().Attribute("volume") ?? -60;
            // e.g. -30 dB gives (30*100)/60 = 50; a missing volume reads as -60 dB, which is 0.
            return (int)Math.Round((db + 60) * 100 / 60);
        }

        public override void SetVolume(int volume)
        {
            // Integer arithmetic: 50 gives 50*60/100-60 = -30 dB, 100 gives 0 dB and 0 gives -60
            // dB.
            Send(new HQcmd("Volume", "value", (volume * 60 / 100 - 60).ToString()));
        }
        #endregion

        #region Playlist
        protected override void EmptyPlaylist()
        {
            Send(new HQcmd("PlaylistClear"));
            lock (playlist)
            {
                playlist.Clear();
            }
        }

        protected override List<string> ReadPlaylist()
        {
            lock (playlist)
            {
                return playlist.Select(t => t.FullPath).ToList();
            }
        }

        public override void DeletePlaylistEntry(int n)
        {
            // HQPlayer removes the entry first, and the mirror drops the same index only when that
            // succeeded, keeping both lists aligned.
            Send(new HQcmd("PlaylistRemove", "index", n.ToString()));
            lock (playlist)
            {
                playlist.RemoveAt(n);
            }
        }

        public override void PlayPlaylistEntry(int n)
        {
            // Selecting by index does not start playback, hence the separate Play.
            Send(new HQcmd("SelectTrack", "index", n.ToString()));
            Send(new HQcmd("Play"));
        }
        #endregion

        public override bool SupportsGetPlaylist { get { return true; } }
        public override bool SupportsDeletePlaylistEntry { get { return true; } }
        public override bool SupportsNowPlaying() { return true; }
        public override bool SupportsPlayerControls() { return true; }
        public override bool SupportsTimeline() { return true; }

        public override void Dispose()
        {
            base.Dispose();
            // Taken so the socket is not closed in the middle of a Send running on another thread.
            lock (sync)
            {
                close();
            }
        }
    }
}
