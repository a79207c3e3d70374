/*
 * Drives a music server over a line-based ASCII text protocol on a TCP socket. Each command is
 * sent as one line, and the reply is whatever a single Receive returns, trimmed. The constructor
 * resolves the host, pinging a name and caching the address it gets in static fields, and builds
 * an endpoint. Connect then opens the socket on a worker thread under a timeout and can log in.
 * Every query goes through Send or SendRaw, which rebuild and reconnect the socket when it is no
 * longer connected. Most methods just build command strings prefixed with the player id that
 * selectPlayer stores, and Song holds one playlist entry that can ask the API to play it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Text;
namespace SlimServer
{
    public class SlimServerAPI
    {
        /// <summary>
        /// Shared by all instances: the last host name that answered a ping, and the address the
        /// ping reported, so a later Init for the same name skips the ten-second ping.
        /// </summary>
        private static string lastHost = "";
        private static string lastIP = "";
        /// <summary>
        /// prntDebug writes a message only when its level is at most this value; at 2, levels 1 and
        /// 2 are logged but the level-3 raw traffic is not.
        /// </summary>
        public static int debugLevel = 2;

        /// <summary>
        /// The mode constants are indexes into modes, so their values and that array's order must
        /// stay in step.
        /// </summary>
        public static int MODE_PLAY = 0;
        public static int MODE_STOP = 1;
        public static int MODE_OFF = 2;
        public static int MODE_PAUSE = 3;
        public static int MODE_UNPAUSE = 4;
        public static int MODE_TOGGLEPAUSE = 5;

        private string host;
        private int port;
        private Socket sock;
        private IPEndPoint ep;
        /// <summary>
        /// Command text for each mode constant; setMode sends these without a player id.
        /// </summary>
        private string[] modes = { "mode play", "mode stop", "mode off", "pause 1", "pause 0", "pause" };

        /// <summary>
        /// When true, setMixerValue sends a volume_down button press before every mixer command.
        /// </summary>
        public bool displayEvents = true;

        /// <summary>
        /// The channel constants index channels; getMixerValue and setMixerValue reject any other
        /// value before indexing.
        /// </summary>
        public static int CHAN_VOLUME = 0;
        public static int CHAN_BALANCE = 1;
        public static int CHAN_BASE = 2;
        public static int CHAN_TREBLE = 3;

        private static string[] channels = { "volume", "balance", "bass", "treble" };

        /// <summary>
        /// How long Connect waits for the worker thread that opens the socket.
        /// </summary>
        private int timeoutMsecs = 3000;

        /// <summary>
        /// Replies carry numbers with '.' as the decimal separator, so a fixed culture is used
        /// instead of the machine culture.
        /// </summary>
        private IFormatProvider provider = CultureInfo.CreateSpecificCulture("en-GB");

        private string _currentPlayer = "";
        /// <summary>
        /// Prefixed to every player-specific command; while it is empty the command still goes out,
        /// because Send trims the leading space.
        /// </summary>
        public string currentPlayer { set { _currentPlayer = value; } get { return _currentPlayer; } }

        /// <summary>
        /// The credentials are kept so that ReConnect can log in again with the same values.
        /// </summary>
        private string _secUser = "";
        private string _secPass = "";
        /**
		* Creates a new instance of the SlimServerAPI class.
        */
        public SlimServerAPI(string _host, int _port)
        {
            // No connection is made here; Connect must be called before any query.
            host = _host;
            port = _port;
            Init();
        }

        /// <summary>
        /// Builds a fresh socket and endpoint; it runs again from checkClientConnected after
        /// Disconnect, because a closed Socket cannot be reopened.
        /// </summary>
        private void Init()
        {
            CustomFunctions.LogDebug.WriteLine("SLIMSERVERAPI {0} {1}", host, port);
            sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);
            // Only names that start with a letter, other than localhost, are pinged; a numeric
            // address starts with a digit and goes straight to setEndPoint. Char.IsLetter reads
            // index 0, so host must be non-empty.
            if (host.ToLower() != "localhost" && Char.IsLetter(host, 0))
            {
                if (lastHost == host && lastIP != "")
                    host = lastIP;
                else
                {
                    // On any failure, whether the ping is unsuccessful or an exception is thrown,
                    // host keeps the name and setEndPoint resolves it through DNS instead.
                    try
                    {
                        CustomFunctions.LogDebug.WriteLine("Ping {0} at {1}", host, DateTime.Now.ToLongTimeString());
                        Ping pingSender = new Ping();
                        PingReply reply = pingSender.Send(host, 10000);
                        pingSender.Dispose();
                        CustomFunctions.LogDebug.WriteLine(". {0}", reply.Status);
                        if (reply.Status != IPStatus.Success)
                        {
                            throw new Exception("Cannot ping " + host);
                        }
                        // lastHost is set before host is overwritten, so it keeps the name rather
                        // than the address.
                        lastHost = host;
                        host = reply.Address.ToString();
                        lastIP = host;
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            prntDebug("SSAPI start",1);
            this.setEndPoint(host, port);
            prntDebug("SSAPI end",1);
        }
        /// <summary>
        /// Sets the host and port fields before resolving, so they change even when false is
        /// returned. The last IPv4 address from DNS is used, with a literal-address parse as the
        /// fallback. Returns false when the port is out of range, no address is found, or the
        /// endpoint cannot be built.
        /// </summary>
        public bool setEndPoint(string _host, int _port)
        {
            IPAddress ipAddr = null;
            try
            {
                prntDebug("sEP "+_host+","+_port.ToString(),1);
                // Ports 1 through 65536 pass this check, but IPEndPoint rejects 65536, which lands
                // in the catch below and returns false.
                if (_port < 1 || _port > 65536)
                {
                    return false;
                }
                host = _host;
                port = _port;
                // Each IPv4 match overwrites ipAddr, so with several addresses the last one listed
                // wins.
                foreach (IPAddress ip in Dns.GetHostAddresses(_host))
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ipAddr = ip;
                        prntDebug("addr="+ipAddr.ToString(),1);
                    }
                }
                if (ipAddr == null)
                {
                    try
                    {
                        ipAddr = IPAddress.Parse(_host);

                    }
                    catch
                    {
                    }
                }
                if (ipAddr == null)
                {
                    return false;
                }
                prntDebug("ip="+ipAddr.ToString(),1);
                try
                {
                    ep = new IPEndPoint(ipAddr, _port);
                    prntDebug("ep="+ep.ToString(),1);
                }
                catch (Exception ex)
                {
                    prntDebug("ex:"+ex.Message,1);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                prntDebug("ex:"+ex.Message,1);
                return false;
            }
        }

        /// <summary>
        /// Debug output goes through the shared static level, so it applies to every instance at
        /// once.
        /// </summary>
        private void prntDebug(string msg, int lvl)
        {
            if (SlimServerAPI.debugLevel >= lvl)
            {
                CustomFunctions.LogDebug.WriteLine("SS:" + msg);
            }
        }

        /// <summary>
        /// Runs on Connect's worker thread. If setEndPoint failed, ep is null and the exception
        /// path returns false.
        /// </summary>
        private bool Connect()
        {
            prntDebug("TELNET CONNECTION SUBTHREAD",2);
            try
            {
                prntDebug("socket connection " + ep.ToString(), 2);
                sock.Connect(ep);
            }
            catch (Exception ex)
            {
                prntDebug("connex:"+ex.Message,1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// connected starts as true but is overwritten by the worker thread. It is forced to false
        /// when the thread misses the timeout. With a user name, the login goes through SendRaw so
        /// the password stays out of the log, and then a version query must return a non-empty
        /// reply.
        /// </summary>
        public bool Connect(string secUser, string secPass)
        {
            bool connected = true;
            try
            {
                prntDebug("Connect",2);
                _secUser = secUser;
                _secPass = secPass;
                Thread t = new Thread(
                    () =>
                    {
                        connected = this.Connect();
                        prntDebug(". connected " + connected.ToString(), 2);
                    });
                t.Start();
                // Join returns false when the thread is still blocked in Socket.Connect after
                // timeoutMsecs, and the attempt then counts as failed.
                if (!t.Join(timeoutMsecs))
                {
                    connected = false;
                    prntDebug(". abort", 2);
                    t.Abort();
                }

                // The single & evaluates both sides, but login is attempted only when a user name
                // was given and the socket connected.
                if (secUser != "" & connected)
                {
                    string r = SendRaw(string.Format("login {0} {1}", secUser, secPass));
                    // Q to ask LMS for its version number:
                    string n = Send("version ?");
                    // Both checks must pass: the login reply must end with the run of asterisks,
                    // and the version reply must be non-empty. This return skips the final log
                    // line.
                    if (!r.EndsWith("******") || n == "")
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                prntDebug("Connectex: "+ex.Message,1);
                connected = false;
            }
            prntDebug(". connected "+connected.ToString(),2);
            return connected;
        }

        /// <summary>
        /// Socket.Connected reflects the last socket operation, so a dropped link is seen here only
        /// after a send or receive has failed. Init then reuses host, which setEndPoint has already
        /// set to the address when resolution worked, so no ping is repeated.
        /// </summary>
        private void checkClientConnected()
        {
            if (!IsConnected)
            {
                prntDebug("checkClientConnected:NO!",2);
                Disconnect();
                Init();
                ReConnect();
            }
        }

        /// <summary>
        /// The result is only logged. If reconnecting fails, the caller's Send still runs and
        /// returns its error text.
        /// </summary>
        private void ReConnect()
        {
            prntDebug("ReConnect:",2);
            bool connected = false;
            try
            {
                connected = Connect(_secUser, _secPass);
            }
            catch (Exception ex)
            {
                prntDebug( "reconnectex(con): "+ex.Message,1);
            }
            if (connected)
            {
                prntDebug(". ReConnected!",2);
            }
        }

        /**
		* Disconnects the client.
		*/
        public bool Disconnect()
        {
            // If the socket is not connected, Shutdown throws, Close is skipped, and false is
            // returned.
            prntDebug("Disconnect " + currentPlayer,2);
            try
            {
                // Close the socket 
                sock.Shutdown(SocketShutdown.Both);
                sock.Close();
                return true;
            }
            catch (Exception ex)
            {
                prntDebug("disconnectex: "+ex.Message,1);
                return false;
            }
        }

        /// <summary>
        /// is connected
        /// </summary>
        /// <returns>true=connected</returns>
        public bool IsConnected
        {
            get { return sock.Connected; }
        }

        /// <summary>
        /// Trailing newlines are stripped because ids come straight from getPlayerID replies.
        /// </summary>
        public void selectPlayer(String playerID)
        {
            prntDebug("*** Setting current player to " + playerID, 3);
          currentPlayer = playerID.TrimEnd('\n');
        }

        /**
		* Sends a comma separated string to the Server.
		* @param message    Key-Value discrete string
        * @return           Server response
        */
        public String Send(String msg)
        {
            // The server echoes the command ahead of the value, so the command text without its
            // '?' is cut out of the reply. For example, "player count ?" answered with "player
            // count 2" becomes "2". Only %20 is unescaped here. On any exception the text "Error:
            // " plus the message comes back, and the numeric getters turn it into 0.
            checkClientConnected();
            try
            {
                msg = msg.Trim();
                msg = msg.Trim();
                prntDebug("C->S: " + msg, 3);
                sock.Send(Encoding.ASCII.GetBytes(msg + "\n"));

                // Get the result
                Byte[] bytesReceived = new Byte[sock.ReceiveBufferSize];
                int countBytesReceived = sock.Receive(bytesReceived);
                // The whole buffer is decoded, so unused bytes become NUL characters, which the
                // next line trims off the end.
                String s = System.Text.Encoding.ASCII.GetString(bytesReceived);
                s = s.TrimEnd('\n', '\r', '\0', ' ');
                prntDebug("C<-S: " + s, 3);
                s = s.Replace(msg.TrimEnd('?'), "").Trim();
                s = s.Replace("%20", " ");
                prntDebug("    : " + s, 3);
                // A reply of only %3F, the escaped question mark, is logged at level 2 even when
                // traffic logging is off.
                if (s == "%3F")
                    prntDebug("Send(): " + msg + " -> " + s, 2);
                return s;
            }
            catch (Exception ex)
            {
                prntDebug("sendex:"+msg+":"+currentPlayer+":"+ex.Message, 1);
                return "Error: "+ex.Message;
            }
        }
        /// <summary>
        /// Unlike Send, this keeps the echoed command and all escapes in the reply, and on failure
        /// returns the bare exception message. Commands containing "login" are masked in every log
        /// line.
        /// </summary>
        public String SendRaw(String msg)
        {
            checkClientConnected();
            try
            {
                msg = msg.Trim();
                if (msg.Contains("login"))
                {
                    prntDebug("C->S: login --- ---", 3);
                }
                else
                    prntDebug("C->S: " + msg, 3);
                sock.Send(Encoding.ASCII.GetBytes(msg + "\n"));

                // Get the result
                Byte[] bytesReceived = new Byte[sock.ReceiveBufferSize];
                int countBytesReceived = sock.Receive(bytesReceived);
                String s = System.Text.Encoding.ASCII.GetString(bytesReceived);
                s = s.TrimEnd('\n', '\r', '\0', ' ');
                if (!msg.Contains("login"))
                    prntDebug("C<-S: " + s, 3);
                return s;
            }
            catch (Exception ex)
            {
                prntDebug("sendexraw:" + (msg.Contains("login") ? "login --- ---" : msg) + ":" + currentPlayer + ":" + ex.Message, 1);
                return ex.Message;
            }

        }

        /// <summary>
        /// Any reply that is not an integer, including Send's error text, gives 0 players.
        /// </summary>
        public int getNumPlayers()
        {
            try
            {
                return int.Parse(Send("player count ?"));
            }
            catch
            {
            }
            return 0;
        }

        public String getPlayerID(int playerNumber)
        {
            return Send("player id " + playerNumber + " ?");
        }

        public String getPlayerName(int playerNumber)
        {
            // %25 is collapsed before unescaping, so a doubly escaped name decodes fully: "%253A"
            // becomes "%3A" and then ":".
            return Uri.UnescapeDataString(Send("player name " + playerNumber + " ?").Replace("\n","").Replace("%25","%"));
        }

        public String[][] getPlayers()
        {
            // Uses one count query plus two queries per player; each row is an id and a name.
            String[][] ss = new String[getNumPlayers()][];
            for (int i = 0; i < ss.Length; i++)
            {
                ss[i] = new[] { getPlayerID(i), getPlayerName(i) };
            }
            return ss;
        }

        /// <summary>
        /// The mode is checked against every constant before indexing modes. true means only that a
        /// valid command was sent; the reply is ignored.
        /// </summary>
        public Boolean setMode(int mode)
        {
            if (mode != MODE_OFF && mode != MODE_PAUSE && mode != MODE_PLAY && mode != MODE_STOP && mode != MODE_TOGGLEPAUSE && mode != MODE_UNPAUSE)
            {
                prntDebug("Invalid mode: " + mode,2);
                return false;

            }
            Send(modes[mode]);
            return true;
        }

        /**
         * Returns the duration of the current song in the current playlist
         */
        public double getDuration()
        {
            // A reply with no value has no trailing space after trimming, so the echo is not cut
            // out and the text still ends in "duration"; that case returns 0.
            try
            {
                String duration = Send(currentPlayer + " duration ?");
                if (duration.EndsWith("duration"))
                    return 0;
                double d = double.Parse(duration, provider);
                CustomFunctions.LogDebug.WriteLine("getDuration={0}", d);
                return d;
            }
            catch (Exception ex)
            {
                CustomFunctions.LogDebug.WriteLine("Exception in getDuration: " + ex.Message);
            }
            return 0;
        }

        public int getTime()
        {
            try
            {
                // The fraction is dropped: a reply of "83.6" gives 83.
                return (int)double.Parse(Send(currentPlayer + " time ?"), provider);
            }
            catch
            {
            }
            return 0;
        }

        public void jump(int offset)
        {
            // The format always writes a sign, so the value is a relative move: 15 becomes "+15",
            // -10 becomes "-10" and 0 becomes "+0".
            Send(currentPlayer + " time " + offset.ToString("+0;-0"));
        }

        public void jumpTo(double position)
        {
            // Converts an absolute target into a relative move from the current time. At 83
            // seconds, a target of 120.5 sends "+37.5". getTime is truncated, so the result is off
            // by the dropped fraction.
            Send(currentPlayer + " time " + (-getTime() + position).ToString("+0.###;-0.###"));
        }

        public int getPlaylistLength()
        {
            try
            {
                return int.Parse(Send(currentPlayer + " playlist tracks ?"));
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Each placeholder costs one query, and only when present. All copies of one placeholder
        /// share that single reply. The finished string is passed through urlDecode.
        /// </summary>
        public String getCurrentSongInfo(String format)
        {
            if (format.Contains("[g]"))
                format = format.Replace("[g]", Send(currentPlayer + " genre ?"));
            if (format.Contains("[a]"))
                format = format.Replace("[a]", Send(currentPlayer + " artist ?"));
            if (format.Contains("[b]"))
                format = format.Replace("[b]", Send(currentPlayer + " album ?"));
            if (format.Contains("[t]"))
                format = format.Replace("[t]", Send(currentPlayer + " title ?"));
            if (format.Contains("[d]"))
                format = format.Replace("[d]", Send(currentPlayer + " duration ?"));
            if (format.Contains("[p]"))
                format = format.Replace("[p]", Send(currentPlayer + " path ?"));
            return CustomFunctions.myFormatting.urlDecode(format);
        }

        /// <summary>
        /// Works like getCurrentSongInfo, but for the track at the given playlist index.
        /// </summary>
        public String getSongInfoFromPlaylist(String format, int index)
        {
            if (format.Contains("[g]"))
                format = format.Replace("[g]", Send(currentPlayer + " playlist genre " + index + " ?"));
            if (format.Contains("[a]"))
                format = format.Replace("[a]", Send(currentPlayer + " playlist artist " + index + " ?"));
            if (format.Contains("[b]"))
                format = format.Replace("[b]", Send(currentPlayer + " playlist album " + index + " ?"));
            if (format.Contains("[t]"))
                format = format.Replace("[t]", Send(currentPlayer + " playlist title " + index + " ?"));
            if (format.Contains("[d]"))
                format = format.Replace("[d]", Send(currentPlayer + " playlist duration " + index + " ?"));
            if (format.Contains("[p]"))
            {
                String a = Send(currentPlayer + " playlist path " + index + " ?");
                String b = CustomFunctions.myFormatting.SQDecode(a);
                String c = b.Replace("file://", "").Replace("/", @"\").Replace("%20", " ");
                if (c.Substring(2, 1) == ":")
                    c = c.Substring(1);
                format = format.Replace("[p]", c);
            }
            return CustomFunctions.myFormatting.urlDecode(format);
        }

        public Song getSongFromPlaylist(int index)
        {
            // Sends six queries per track. A duration that fails to parse leaves 0, and the path
            // is kept exactly as the server returned it.
            Song s = new Song(this);
            s.genre = Send(currentPlayer + " playlist genre " + index + " ?");
            s.artist = Send(currentPlayer + " playlist artist " + index + " ?");
            s.album = Send(currentPlayer + " playlist album " + index + " ?");
            s.title = Send(currentPlayer + " playlist title " + index + " ?");
            double.TryParse(Send(currentPlayer + " playlist duration " + index + " ?"), NumberStyles.Float | NumberStyles.AllowThousands, provider, out s.duration);
            s.path = Send(currentPlayer + " playlist path " + index + " ?");
            s.index = index;
            return s;
        }

        /// <summary>
        /// Each track costs up to six queries, plus one for the count.
        /// </summary>
        public string[] getPlaylist(string songFormat)
        {
            int length = getPlaylistLength();

            string[] songs = new string[length];
            for (int i = 0; i < length; i++)
            {
                songs[i] = getSongInfoFromPlaylist(songFormat, i);
            }
            return songs;
        }

        public string[] getPlaylistFromCurrent(string songFormat)
        {
            int length = getPlaylistLength();
            // playlistIndex is 1-based, so this gives the 0-based current track. With 10 tracks
            // and current index 3, cur is 3 and the array holds tracks 3 to 9, seven entries.
            int cur = playlistIndex() - 1;

            string[] songs = new string[length - cur];
            for (int i = cur; i < length; i++)
            {
                songs[i - cur] = getSongInfoFromPlaylist(songFormat, i);
            }
            return songs;
        }

        public Song[] getPlaylist()
        {
            int length = getPlaylistLength();
            Song[] songs = new Song[length];
            for (int i = 0; i < length; i++)
            {
                songs[i] = getSongFromPlaylist(i);
            }
            return songs;
        }

        /// <summary>
        /// One is added so that 0 can mean failure while valid results start at 1.
        /// </summary>
        public int playlistIndex()
        {
            try
            {
                return int.Parse(Send(currentPlayer + " playlist index ?")) + 1;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Sends the same query and uses the same 0 fallback as getPlaylistLength.
        /// </summary>
        public int playlistTracks()
        {
            try
            {
                return int.Parse(Send(currentPlayer + " playlist tracks ?"));
            }
            catch
            {
            }
            return 0;

        }

        public Boolean UpdateRating(int trackid, string path, int ratingPercent)
        {
            try
            {
                string cmd;
                // A positive track id is used directly; otherwise the SQEncode-encoded path
                // identifies the track. For id 42 at 80 percent, the command is "<player>
                // trackstat setrating 42 80%".
                if(trackid > 0)
                    cmd = string.Format("{0} trackstat setrating {1} {2}%", currentPlayer, trackid, ratingPercent).Trim();
                else
                    cmd = string.Format("{0} trackstat setrating {1} {2}%", currentPlayer, CustomFunctions.myFormatting.SQEncode(path), ratingPercent).Trim();
                string result = Send(cmd);
                CustomFunctions.LogDebug.WriteLine("SS: " + cmd);
                CustomFunctions.LogDebug.WriteLine("SS: <- " + result);
                // Success is judged only by the reply containing "ratingpercentage".
                return result.Contains("ratingpercentage");
            }
            catch { }
            return false;
        }

        public int SongTime()
        {
            return getTime();
        }
        /// <summary>
        /// Unlike getDuration, there is no check for an empty reply; a parse failure gives 0
        /// through the catch, and the fraction is truncated.
        /// </summary>
        public int SongDuration()
        {
            try
            {
                return (int)double.Parse(Send(currentPlayer + " duration ?"), provider);
            }
            catch
            {
            }
            return 0;

        }

        public void playSongFromPlaylist(int index)
        {
            // Uses the same 0-based index as the playlist queries, which Song.play relies on.
            Send(currentPlayer + " playlist index " + index);
        }

        /// <summary>
        /// Sets the mixer value of a channel
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="value"></param>
        public Boolean setMixerValue(int channel, int value)
        {
            if (channel != CHAN_VOLUME &&
                channel != CHAN_BALANCE &&
                channel != CHAN_BASE &&
                channel != CHAN_TREBLE)
                return false;
            if (displayEvents)
                Send(currentPlayer + " button volume_down");
            Send(currentPlayer + " mixer " + channels[channel] + " " + value);
            return true;
        }

        /// <summary>
        /// Returns the mixer value of a channel
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public int getMixerValue(int channel)
        {
            if (channel != CHAN_VOLUME &&
                channel != CHAN_BALANCE &&
                channel != CHAN_BASE &&
                channel != CHAN_TREBLE)
                return -1;
            // A leading sign and a decimal point are allowed in the reply, and the value is rounded
            // down: "49.7" gives 49. An unknown channel gives -1 without asking the server.
            return (int)Math.Floor(Double.Parse(Send(currentPlayer + " mixer " + channels[channel] + " ?"), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, provider));
        }

        public static Boolean IsCued(string fileName)
        {
            // Strips every trailing digit, '-', '.' and '#'. A name counts as cued when more than
            // two characters were removed and the removed tail starts with '#'.
            // "album.flac#12-340" is cued, while "a.b#1" is not, because only two characters are
            // removed.
            string f1 = fileName.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '-', '.', '#');
            return (f1.Length < (fileName.Length - 2) && (fileName.Substring(f1.Length)).StartsWith("#"));
        }

        public static string CuedFile(string fileName)
        {
            // Returns the stripped name. Digits that end the base name are stripped too:
            // "mix2#1-5" gives "mix".
            return (IsCued(fileName)) ? fileName.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '-', '.', '#') : fileName;
        }

        public string PlaySongNow(string fileName)
        {
            string filen = (IsCued(fileName)) ? CustomFunctions.myFormatting.SQEncode("file://" + fileName) : CustomFunctions.myFormatting.SQEncode(fileName);
            //playlist play loads and plays immediately
            string cmd = currentPlayer + " playlist play " + filen;
            string result = Send(cmd);
            // Shuffle is switched off after starting playback, and the reply to the play command
            // is returned.
            Send(currentPlayer + " playlist shuffle 0");
            return result;
        }

        //example use: if nearly at end of track, enqueue the next and/or next+1 track
        public string PlaySongAfter(string fileName, int playlistPosition)
        {
            // The name is encoded as given, without the cue check used by the other two methods.
            string filen = CustomFunctions.myFormatting.SQEncode(fileName);
            //with appology: slimserver cant really insert a song in playlist; only append or move within the playlist.
            string numofsongs = Send(currentPlayer + " playlist tracks ?");
            //add file to end of playlist.
            string sendstr = Send(currentPlayer + " playlist add " + filen);
            //move the last file to the wanted position.
            string cmd = string.Format("{0} playlist move {1} {2}", currentPlayer, numofsongs, playlistPosition);
            // The count taken before the add is the 0-based index of the appended track. With 5
            // tracks, the new one sits at index 5 and is moved from 5 to playlistPosition.
            Send(cmd);
            return sendstr;
        }

        public string EnqueueSong(string fileName)
        {
            // Encodes the name the same way as PlaySongNow, but appends to the playlist without
            // starting playback.
            string filen = (IsCued(fileName)) ? CustomFunctions.myFormatting.SQEncode("file://" + fileName) : CustomFunctions.myFormatting.SQEncode(fileName);

            string cmd = currentPlayer + " playlist add " + filen;
            return Send(cmd);
        }
    }

    /// <summary>
    /// Holds one playlist entry. j is used only by play, to address the same API and player.
    /// </summary>
    public class Song
    {
        private SlimServerAPI j;
        public string title;
        public string artist;
        public string album;
        public string genre;
        public string path;
        public double duration;
        public int index;
        /// <summary>
        /// Placeholders are the same as in the API's format strings, plus [i] for the playlist
        /// index.
        /// </summary>
        public string printFormat = "[i]. [t] ([a])";

        public Song(SlimServerAPI slimServer)
        {
            j = slimServer;
        }

        public override string ToString()
        {
            // With the default format, index 3, title "X" and artist "Y" give "3. X (Y)". A null
            // field is replaced with empty text.
            return printFormat.Replace("[g]", genre).Replace("[a]", artist).Replace("[b]", album).Replace("[t]", title).Replace("[d]", duration.ToString()).Replace("[p]", path).Replace("[i]", index.ToString());
        }

        public void play()
        {
            // Sends the command to whatever player the API currently has selected, not necessarily
            // the one the song was read from.
            j.playSongFromPlaylist(index);
        }
    }

    public class MusicFolder
    {
    }

}
