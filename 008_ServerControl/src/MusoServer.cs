/*
 * Hosts a WCF REST service (WebApp behind IWebAppContract) on this machine's name and a given
 * port, and keeps one active playback backend in static state that the service reads. InitServer
 * must run first: it stores the settings, copies the embedded web files, opens the host, builds
 * the list of available players and subscribes to the starting player's events. ConnectPlayer
 * replaces the active Player with one picked by name from Players. The event handlers keep
 * currentTrack, currentAlbum, lastError and ServerPlayerDisconnected current. Power events drop
 * the player on suspend and may reconnect it on resume, and Close stops the player and shuts down
 * the host.
 */
using CustomControlLibrary;
using CustomFunctions;
using Microsoft.Win32;
using MP3db;
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Threading;

namespace ServerControl
{
	public class MusoServer
	{
		/// <summary>
		/// Set by player_TrackPlaying and cleared to null by Player_TrackPlayed and
		/// Player_PlayerError.
		/// </summary>
		public static Track currentTrack = null;
		public static MP3db.Album currentAlbum = null;
		public static Player Player;
		public static string PlayerName;
		private static WebServiceHost host = null;
		/// <summary>
		/// The player passed to InitServer or ChangeMainPlayer. ConnectPlayer and the suspend
		/// handler never dispose it.
		/// </summary>
		private static Player MainPlayer = null;
		public static List<ServerControl.player> Players = new List<ServerControl.player>();
		public static bool ServerPlayerDisconnected = false;
		public static string lastError = "";
		public static string baseAddress;
		private static int Port;
		private static string ssHost;
		private static int ssPort;
		private static string secUser;
		private static string secPass;
		public static int TagStars;
		public static int GenreStars;
		public static int MoreStars;
		public static int TagNum;
		public static int GenreNum;
		public static int MoreNum;
		public static char Mode;
		private static string hqHost;
		/// <summary>
		/// Rows describing Squeezebox players, where index 1 is used as the display name.
		/// BuildPlayers fills it from the server when it is null or empty, and
		/// SlimServerPlayer.Connect can replace it through its out parameter.
		/// </summary>
		private static string[][] sp;

		public static void InitServer(Player player, string playerName, int port, int tagStars, int tagNum, int genreStars, int genreNum, int moreStars, int moreNum, string _ssHost, int _ssPort, string _secUser, string _secPass, char mode, string[][] squeezeboxPlayers, string _hqHost)
		{
			LogDebug.WriteLine("::MusoServer");
			Player = player;
			PlayerName = playerName;
			MainPlayer = Player;
			sp = squeezeboxPlayers;
			// The files are copied before the host opens, so they exist when the first request
			// arrives. AlwaysOverwrite replaces them on every start.
			CopyUtility.CopyAllEmbeddedFiles("web", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web"), CopyUtility.OverwriteConditions.AlwaysOverwrite, true);
			Port = port;
			ssHost = _ssHost;
			ssPort = _ssPort;
			secUser = _secUser;
			secPass = _secPass;
			hqHost = _hqHost;
			TagStars = tagStars;
			GenreStars = genreStars;
			MoreStars = moreStars;
			TagNum = tagNum;
			GenreNum = genreNum;
			MoreNum = moreNum;
			Mode = mode;
			baseAddress = "http://" + Environment.MachineName + ":" + port + "/";
			host = new WebServiceHost(typeof(WebApp), new Uri(baseAddress));
			// The behaviour collection is keyed by type, so the existing debug behaviour is
			// removed before one that puts exception details into faults is added.
			host.Description.Behaviors.Remove(typeof(ServiceDebugBehavior));
			host.Description.Behaviors.Add(new ServiceDebugBehavior
			{
				IncludeExceptionDetailInFaults = true
			});
			// The empty relative address puts the endpoint at baseAddress itself.
			host.AddServiceEndpoint(typeof(IWebAppContract), new WebHttpBinding(), "").Behaviors.Add(new WebHttpBehavior());
			host.Open();
			LogDebug.WriteLine("::Server running @ " + baseAddress);
			MusoServer.BuildPlayers();
			if (Player != null && Player.IsConnected())
			{
				Player.TrackPlaying += new TrackPlayingHandler(player_TrackPlaying);
				Player.TrackPlayed += new TrackPlayedHandler(Player_TrackPlayed);
				Player.PlayerError += new PlayerErrorHandler(Player_PlayerError);
				// This runs after the handlers are attached, so any event it raises reaches them.
				Player.ForceTrackChangeEvent();
			}
			SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
		}

		public static void ChangeMainPlayer(Player p)
		{
			MainPlayer = p;
		}

		private static void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
		{
			LogDebug.WriteLine("::MusoServer.STATUS:" + e.Mode);
			switch (e.Mode)
			{
				case PowerModes.Resume:
					// PlayerName is kept on suspend for a player other than the main one, so this
					// reconnect restores that player.
					if (!string.IsNullOrEmpty(PlayerName) && Player != MainPlayer)
					{
						// The power-event thread is held for 5000 ms before the reconnect.
						Thread.Sleep(5000);
						LogDebug.WriteLine("::Player Reconnect");
						ConnectPlayer(PlayerName);
					}
					break;
				case PowerModes.Suspend:
					if (Player != null)
					{
						// The name is cleared only for the main player, so the resume branch can
						// reconnect a player that was just dropped.
						Player.TrackPlaying -= new TrackPlayingHandler(player_TrackPlaying);
						if (Player != MainPlayer)
						{
							LogDebug.WriteLine("::Player Disconnect");
							Player.Dispose();
						}
						else
							PlayerName = "";
						Player = null;
					}
					break;
			}
		}

		/// <summary>
		/// Each call discards the old list and adds entries in a fixed order: Foobar, local
		/// HQPlayer, remote HQPlayer, iTunes, default player, then one entry per Squeezebox row.
		/// </summary>
		public static void BuildPlayers()
		{
			LogDebug.WriteLine("::Build Players");
			Players = new List<ServerControl.player>();
			if(FoobarPlayer.IsAvailable())
				Players.Add(new ServerControl.player("Foobar", "Foobar"));

			if(HQPlayer.IsAvailable("localhost"))
				Players.Add(new ServerControl.player("HQPlayer", "HQPlayer"));

			if(hqHost!="" && HQPlayer.IsAvailable(hqHost))
				Players.Add(new ServerControl.player("HQPlayer2", "HQPlayer (" + hqHost + ")"));
			
			if(iTunesPlayer.IsAvailable())
				Players.Add(new ServerControl.player("iTunes", "iTunes"));
			if(DefaultPlayer.IsAvailable())
				Players.Add(new ServerControl.player("DefaultPlayer", "Default Player"));

			// A non-empty sp is reused as it is, and the server is queried only when it is null or
			// empty.
			if (sp==null || sp.Length == 0)
			{
				SlimServerPlayer.IsAvailable(ssHost, ssPort, secUser, secPass, out sp);
			}
			if(sp != null)
			{
				foreach (string[] spstr in sp)
				{
					Players.Add(new ServerControl.player("Squeezebox", spstr[1]));
				}
			}
		}

		public static string BaseAddress
		{
			get
			{
				return baseAddress.Replace(":" + Port, ".local:" + Port);
			}
		}

		/// <summary>
		/// The current player is detached first, so if the name is unknown or its type is
		/// unmatched, Player is left null.
		/// </summary>
		public static void ConnectPlayer(string name)
		{
			try
			{
				LogDebug.WriteLine("::Connect Player (remote) " + name);
				if (Player != null)
				{
					// The handlers are removed before the player is dropped so that a
					// disposed or replaced player cannot keep writing currentTrack.
					Player.TrackPlaying -= new TrackPlayingHandler(player_TrackPlaying);
					Player.TrackPlayed -= new TrackPlayedHandler(Player_TrackPlayed);
					Player.PlayerError -= new PlayerErrorHandler(Player_PlayerError);

					if (Player != MainPlayer)
						Player.Dispose();
					Player = null;
					PlayerName = "";
				}
				ServerControl.player tP = null;
				// There is no break, so when names repeat the last matching entry wins.
				foreach (ServerControl.player p in Players)
				{
					if (name == p.Name)
						tP = p;
				}
				if (tP == null)
					return;
				// ToUpper makes the type comparison ignore case.
				if (tP.Type.ToUpper() == "SQUEEZEBOX")
				{
					Player = new SlimServerPlayer();
					LogDebug.WriteLine("::** Connect player {0}", tP.Name);
					((SlimServerPlayer)Player).Connect(ssHost, ssPort, secUser, secPass, tP.Name, out sp);
				}
				else if (tP.Type.ToUpper() == "ITUNES")
				{
					Player = new iTunesPlayer();
					((iTunesPlayer)Player).Connect();
				}
				else if (tP.Type.ToUpper() == "FOOBAR")
				{
					Player = new FoobarPlayer();
					((FoobarPlayer)Player).Connect();
				}
				else if (tP.Type.ToUpper() == "HQPLAYER")
				{
					Player = new HQPlayer();
					((HQPlayer)Player).Connect("localhost", true);
				}
				else if (tP.Type.ToUpper() == "HQPLAYER2" && hqHost!="")
				{
					Player = new HQPlayer();
					((HQPlayer)Player).Connect(hqHost, true);
				}
				else if (tP.Type.ToUpper() == "DEFAULTPLAYER")
				{
					Player = new DefaultPlayer();
					((DefaultPlayer)Player).Connect();
				}
				else
				{
					// Returning here skips the "Connect Failed" log at the end of the method.
					return;
				}
				if (Player != null && Player.IsConnected())
				{
					PlayerName = name;
					// Removing a handler before adding it keeps exactly one subscription, even if
					// the handler was already attached.
					Player.TrackPlaying -= new TrackPlayingHandler(player_TrackPlaying);
					Player.TrackPlaying += new TrackPlayingHandler(player_TrackPlaying);

					Player.PlayerError -= new PlayerErrorHandler(Player_PlayerError);
					Player.PlayerError += new PlayerErrorHandler(Player_PlayerError);
					Player.StartTrackChangeListener();
				}
				else
				{
					LogDebug.WriteLine("::NOT CONNECTED");
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and not rethrown, so Player may stay assigned but
				// unconnected.
				LogDebug.WriteLine("::Error connecting player: " + ex.Message);
			}
			if (Player == null || !Player.IsConnected())
			{
				LogDebug.WriteLine("::Connect Failed");
			}
		}

		/// <summary>
		/// e.Exception must be non-null. The flag becomes true when Disconnect is set or the
		/// message is non-empty. When Disconnect is false and the message is "", the flag is
		/// cleared. In both cases the event is forwarded to RemotePlayerEvent subscribers.
		/// </summary>
		private static void Player_PlayerError(object sender, PlayerEventArgs e)
		{
			currentTrack = null;

			lastError = e.Exception.Message;
			if (e.Disconnect || e.Exception.Message != "")
			{
				ServerPlayerDisconnected = true;
				if (RemotePlayerEvent != null)
				{
					RemotePlayerEvent(sender, e);
				}
			}
			else if (!e.Disconnect && e.Exception.Message == "")
			{
				ServerPlayerDisconnected = false;
				if (RemotePlayerEvent != null)
				{
					RemotePlayerEvent(sender, e);
				}
			}
		}

		private static void Player_TrackPlayed(object sender, TrackEventArgs e)
		{
			// When a track finishes, the cached track, album and error are cleared, so readers see
			// that nothing is playing.
			currentTrack = null;
			currentAlbum = null;
			lastError = "";
		}

		private static void player_TrackPlaying(object sender, TrackEventArgs e)
		{
			// Empty paths, "<timeline>" and anything starting with "http" are ignored, and
			// currentTrack keeps its previous value. If the path maps to no track, currentTrack
			// becomes null while currentAlbum is left unchanged.
			if (e.Path != "" && e.Path != "<timeline>" && !e.Path.StartsWith("http"))
			{
				LogDebug.WriteLine("::PLAYING: {0}", e.Path);
				currentTrack = Helper.GetTrackFromPath(e.Path);
				if (currentTrack != null)
				{
					currentAlbum = MyMusic._albums[currentTrack.AlbumKey];
					lastError = "";
					return;
				}
			}
		}

		public static event RemotePlayerEventHandler RemotePlayerEvent;

		public static void Close()
		{
			LogDebug.WriteLine("::Close");
			if (Player != null)
			{
				// The listener is stopped before Dispose, so no track event arrives during
				// disposal.
				Player.StopTrackChangeListener();
				Player.Dispose();
				Player = null;
			}
			if (host != null)
			{
				// host.Close runs on its own thread and Join(1000) limits the wait to about one
				// second. After that, host is set to null even if closing has not finished.
				Thread closethread = new Thread(() =>
				{
					host.Close();
				});
				closethread.Start();
				closethread.Join(1000);
				host = null;
			}
		}
	}
}
