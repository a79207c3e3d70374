// A plain stand-in for the Logitech Media Server command line interface (CLI): TCP on 127.0.0.1,
// one LF-terminated line per request, every line answered with one line. It answers the commands
// SlimServer.SlimServerAPI sends, holding players, playlists, play mode, time, mixer, power,
// ratings and rescan requests in memory. It has no music library and plays no sound. It runs
// until killed.
// Start: mono LmsServer.exe <port> [player name ...]   (two players when no names are given)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LmsServer
{
    public class Program
    {
        public List<Player> Players = new List<Player>();
        /// <summary>Ratings set through "trackstat setrating", by track id or path, in percent.</summary>
        public Dictionary<string, int> Ratings = new Dictionary<string, int>();
        /// <summary>Rescan requests: "rescan ..." lines and the url of each "musicfolder" request.</summary>
        public List<string> Rescans = new List<string>();
        public int Port;

        private static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        static void Main(string[] args)
        {
            Program server = new Program(args.Skip(1).ToArray());
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 9090);
            Console.WriteLine("LMS CLI stand-in listening on 127.0.0.1:{0}", server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        public Program(params string[] playerNames)
        {
            if (playerNames.Length == 0)
                playerNames = new[] { "Living Room", "Kitchen" };
            for (int i = 0; i < playerNames.Length; i++)
                Players.Add(new Player(string.Format("00:04:20:00:00:{0:x2}", i + 1), playerNames[i]));
        }

        /// <summary>Listens on 127.0.0.1:port (0 picks a free port) and returns the port.</summary>
        public int Start(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            return Port;
        }

        private void Serve(TcpClient client)
        {
            Player last = null;
            using (client)
            using (NetworkStream stream = client.GetStream())
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                try
                {
                    while ((line = reader.ReadLine()) != null)
                    {
                        byte[] reply = Encoding.ASCII.GetBytes(Handle(line, ref last) + "\n");
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// Answers one request line: its terms echoed escaped, a final "?" replaced by the value,
        /// tagged results appended. A player command without a player id goes to the player this
        /// connection named last (the first player before that).
        /// </summary>
        public string Handle(string line, ref Player last)
        {
            List<string> terms = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToList();
            if (terms.Count == 0)
                return "";
            if (terms[0] == "login" && terms.Count > 2)
                return "login " + Escape(terms[1]) + " ******";
            lock (this)
            {
                Player p = Players.FirstOrDefault(x => x.Id == terms[0]);
                if (p != null)
                    last = p;
                else
                    p = last ?? Players[0];
                List<string> cmd = terms.Skip(terms[0] == p.Id ? 1 : 0).ToList();
                List<string> extra = new List<string>();
                string value = null;
                try
                {
                    value = cmd.Count > 0 ? Execute(p, cmd, extra) : null;
                }
                catch (Exception)
                {
                    // A malformed number is answered with the plain echo, as every line needs an answer.
                }
                if (value != null && terms.Last() == "?")
                    terms[terms.Count - 1] = value;
                return string.Join(" ", terms.Concat(extra).Select(Escape));
            }
        }

        private string Execute(Player p, List<string> c, List<string> extra)
        {
            string a1 = c.Count > 1 ? c[1] : null;
            string a2 = c.Count > 2 ? c[2] : null;
            switch (c[0])
            {
                case "version":
                    // Always answers 7.9.2, whereas a real server reports the version it is
                    // running.
                    return "7.9.2";
                case "player":
                    if (a1 == "count")
                        return Players.Count.ToString();
                    Player q = FindPlayer(a2);
                    if (q == null)
                        return null;
                    return a1 == "id" ? q.Id : a1 == "name" ? q.Name : null;
                case "mode":
                    if (a1 == "?")
                        return p.Mode;
                    if (a1 == "play" || a1 == "stop" || a1 == "pause")
                        p.SetMode(a1);
                    return null;
                case "pause":
                    if (p.Mode != "stop")
                        p.SetMode(a1 == "1" || (a1 == null && p.Mode == "play") ? "pause" : "play");
                    return null;
                case "power":
                    if (a1 == "?")
                        return p.Power ? "1" : "0";
                    p.Power = a1 == null ? !p.Power : a1 == "1";
                    if (!p.Power)
                        p.SetMode("stop");
                    return null;
                case "time":
                    if (a1 == "?")
                        return Num(Math.Round(p.Time, 3));
                    if (a1 != null)
                        p.Seek(Relative(a1) ? p.Time + Parse(a1) : Parse(a1));
                    return null;
                case "genre":
                case "artist":
                case "album":
                case "title":
                case "duration":
                case "path":
                    return Field(p, c[0], p.Index);
                case "playlist":
                    return ExecutePlaylist(p, a1, a2, c.Count > 3 ? c[3] : null);
                case "mixer":
                    if (a1 == null || !p.Mixer.ContainsKey(a1))
                        return null;
                    if (a2 == "?")
                        return p.Mixer[a1].ToString();
                    if (a2 != null)
                        p.Mixer[a1] = Math.Max(0, Math.Min(100, (int)((Relative(a2) ? p.Mixer[a1] : 0) + Parse(a2))));
                    return null;
                case "trackstat":
                    if (a1 == "setrating" && a2 != null && c.Count > 3)
                    {
                        int pct = (int)Parse(c[3].TrimEnd('%'));
                        Ratings[a2] = pct;
                        extra.Add("ratingpercentage:" + pct);
                    }
                    return null;
                case "musicfolder":
                    string url = c.Where(t => t.StartsWith("url:")).Select(t => t.Substring(4)).FirstOrDefault();
                    if (url != null)
                        Rescans.Add(url);
                    // Only a count is returned: the number of file system entries in the folder,
                    // or 0 when the url is missing or names no existing directory. A real server
                    // also lists the folder's items after the count.
                    extra.Add("count:" + (url != null && Directory.Exists(url) ? Directory.GetFileSystemEntries(url).Length : 0));
                    return null;
                case "rescan":
                    // This stub always answers 0, because a rescan request is only stored in
                    // Rescans and no scan ever runs. A real server answers 1 while a scan it
                    // started is still in progress.
                    if (a1 == "?")
                        return "0";
                    Rescans.Add(string.Join(" ", c));
                    return null;
            }
            return null;
        }

        private string ExecutePlaylist(Player p, string sub, string a, string b)
        {
            switch (sub)
            {
                case "play":
                    p.Playlist.Clear();
                    p.Playlist.Add(FileUrl(a));
                    p.PlayIndex(0);
                    return null;
                case "add":
                    p.Playlist.Add(FileUrl(a));
                    return null;
                case "clear":
                    p.Playlist.Clear();
                    p.SetMode("stop");
                    return null;
                case "tracks":
                    return p.Playlist.Count.ToString();
                case "shuffle":
                    if (a == "?")
                        return p.Shuffle.ToString();
                    p.Shuffle = a == null ? (p.Shuffle + 1) % 3 : (int)Parse(a);
                    return null;
                case "index":
                    if (a == "?")
                        return p.Index.ToString();
                    if (a != null && p.Playlist.Count > 0)
                    {
                        int n = p.Playlist.Count;
                        p.PlayIndex((((int)Parse(a) + (Relative(a) ? p.Index : 0)) % n + n) % n);
                    }
                    return null;
                case "delete":
                    int at = (int)Parse(a);
                    if (at < 0 || at >= p.Playlist.Count)
                        return null;
                    p.Playlist.RemoveAt(at);
                    if (at < p.Index)
                        p.Index--;
                    else if (at == p.Index && p.Index >= p.Playlist.Count)
                        p.SetMode("stop");
                    return null;
                case "move":
                    int from = (int)Parse(a), to = (int)Parse(b);
                    if (from < 0 || from >= p.Playlist.Count || to < 0 || to >= p.Playlist.Count)
                        return null;
                    string item = p.Playlist[from];
                    p.Playlist.RemoveAt(from);
                    p.Playlist.Insert(to, item);
                    if (p.Index == from)
                        p.Index = to;
                    else if (from < p.Index && to >= p.Index)
                        p.Index--;
                    else if (from > p.Index && to <= p.Index)
                        p.Index++;
                    return null;
                case "genre":
                case "artist":
                case "album":
                case "title":
                case "duration":
                case "path":
                    return Field(p, sub, (int)Parse(a));
            }
            return null;
        }

        /// <summary>
        /// A playlist entry's field. With no library behind it, the title is the file name and
        /// genre, artist and album are empty; duration is 0 (unknown).
        /// </summary>
        private static string Field(Player p, string field, int index)
        {
            if (index < 0 || index >= p.Playlist.Count)
                return "";
            string url = p.Playlist[index];
            if (field == "path")
                return url;
            if (field == "duration")
                return "0";
            if (field != "title")
                return "";
            string name = Uri.UnescapeDataString(url.Substring(url.LastIndexOfAny(new[] { '/', '\\' }) + 1));
            return Path.GetFileNameWithoutExtension(name);
        }

        private Player FindPlayer(string indexOrId)
        {
            int i;
            if (int.TryParse(indexOrId, out i))
                return i >= 0 && i < Players.Count ? Players[i] : null;
            return Players.FirstOrDefault(x => x.Id == indexOrId || x.Name == indexOrId);
        }

        /// <summary>A path becomes a file URL as the server stores it ("C:\a b.mp3" gives "file:///C:/a%20b.mp3").</summary>
        private static string FileUrl(string item)
        {
            if (item == null || item.Contains("://"))
                return item;
            string path = item.Replace('\\', '/');
            return "file://" + (path.StartsWith("/") ? "" : "/") + string.Join("/", path.Split('/').Select(s => Escape(s).Replace("%3A", ":")));
        }

        private static bool Relative(string s)
        {
            return s.StartsWith("+") || s.StartsWith("-");
        }

        private static double Parse(string s)
        {
            return double.Parse(s, NumberStyles.Float, inv);
        }

        private static string Num(double d)
        {
            return d.ToString(inv);
        }

        /// <summary>Percent-escapes a term as UTF-8, leaving only A-Z a-z 0-9 - . _ ~ as they are.</summary>
        public static string Escape(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char ch = (char)b;
                if ((ch >= 'A' && ch <= 'Z') || (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9') || ch == '-' || ch == '.' || ch == '_' || ch == '~')
                    sb.Append(ch);
                else
                    sb.AppendFormat("%{0:X2}", b);
            }
            return sb.ToString();
        }
    }
}
