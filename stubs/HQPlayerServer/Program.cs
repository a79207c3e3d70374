// A plain stand-in for HQPlayer's XML control interface: TCP on 127.0.0.1, one XML element a
// line, each answered with one element named as the request and carrying result="OK" (or
// "Error"); Status answers with state (0 stopped, 1 paused, 2 playing), track (0-based), position,
// length and volume (dB). It keeps a playlist of URIs and a transport whose position runs with the
// clock; it plays no sound and knows no lengths (0). Each request is written to standard output.
// Start: mono HQPlayerServer.exe [port]   (4321 when not given); it runs until killed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace HQPlayerServer
{
    public class Program
    {
        public List<string> Playlist = new List<string>();
        public int Track = -1;
        public int State;
        public double Volume = -20;
        public int Port;
        private double pos;
        private DateTime since = DateTime.Now;

        static void Main(string[] args)
        {
            Program server = new Program();
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 4321);
            Console.WriteLine("HQPlayer stand-in listening on 127.0.0.1:{0}", server.Port);
            Thread.Sleep(Timeout.Infinite);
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
            using (client)
            using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8))
            using (StreamWriter writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" })
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        Console.WriteLine("HQPlayer stand-in: " + line);
                        writer.WriteLine(Handle(line));
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private double Position
        {
            get { return State == 2 ? pos + (DateTime.Now - since).TotalSeconds : pos; }
        }

        private void seek(double p)
        {
            pos = Math.Max(0, p);
            since = DateTime.Now;
        }

        private void select(int t)
        {
            if (t >= 0 && t < Playlist.Count)
            {
                Track = t;
                seek(0);
            }
        }

        public string Handle(string line)
        {
            XElement req;
            try
            {
                req = XDocument.Parse(line).Root;
            }
            catch (Exception)
            {
                return "<Error result=\"Error\"/>";
            }
            XElement res = new XElement(req.Name, new XAttribute("result", "OK"));
            lock (this)
            {
                switch (req.Name.LocalName)
                {
                    case "GetInfo":
                        res.SetAttributeValue("name", "HQPlayer stand-in");
                        break;
                    case "PlaylistAdd":
                        Playlist.Add((string)req.Attribute("uri"));
                        break;
                    case "PlaylistClear":
                        Playlist.Clear();
                        Track = -1;
                        State = 0;
                        break;
                    case "PlaylistRemove":
                        int i = (int?)req.Attribute("index") ?? -1;
                        if (i < 0 || i >= Playlist.Count)
                            res.SetAttributeValue("result", "Error");
                        else
                        {
                            Playlist.RemoveAt(i);
                            if (i < Track)
                                Track--;
                        }
                        break;
                    case "SelectTrack":
                        select((int?)req.Attribute("index") ?? -1);
                        break;
                    case "Play":
                        if (Track < 0)
                            select(0);
                        if (Track >= 0)
                        {
                            seek(pos);
                            State = 2;
                        }
                        break;
                    case "Pause":
                        if (State == 2)
                        {
                            seek(Position);
                            State = 1;
                        }
                        break;
                    case "Stop":
                        State = 0;
                        seek(0);
                        break;
                    case "Next":
                        select(Track + 1);
                        break;
                    case "Previous":
                        select(Track - 1);
                        break;
                    case "Forward":
                        seek(Position + 10);
                        break;
                    case "Backward":
                        seek(Position - 10);
                        break;
                    case "Seek":
                        seek((double?)req.Attribute("position") ?? 0);
                        break;
                    case "Volume":
                        Volume = Math.Max(-60, Math.Min(0, (double?)req.Attribute("value") ?? Volume));
                        break;
                    case "Status":
                        res.SetAttributeValue("state", State);
                        res.SetAttributeValue("track", Track);
                        res.SetAttributeValue("position", Math.Round(Position, 1).ToString(CultureInfo.InvariantCulture));
                        res.SetAttributeValue("length", 0);
                        res.SetAttributeValue("volume", Volume.ToString(CultureInfo.InvariantCulture));
                        break;
                    default:
                        res.SetAttributeValue("result", "Error");
                        break;
                }
            }
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + res.ToString(SaveOptions.DisableFormatting);
        }
    }
}
