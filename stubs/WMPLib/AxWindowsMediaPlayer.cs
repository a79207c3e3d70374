// A plain stand-in for the Windows Media Player ActiveX control (AxWMPLib.AxWindowsMediaPlayer):
// a WinForms control that keeps the URL, the play state, the position and the volume, and raises
// PlayStateChange as the control does. It plays no sound: a timer moves the position on with the
// clock while playing, and at the media's length (read from the file's header) the media ends.
using System;
using System.IO;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
    public class _WMPOCXEvents_PlayStateChangeEvent
    {
        public int newState;

        public _WMPOCXEvents_PlayStateChangeEvent(int newState)
        {
            this.newState = newState;
        }
    }

    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);

    public class AxWindowsMediaPlayer : Control, IWMPControls, IWMPSettings, IWMPMedia
    {
        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;

        private string url = "";
        private double length;
        private double position;
        private DateTime since;
        private WMPPlayState state = WMPPlayState.wmppsUndefined;
        private readonly System.Timers.Timer clock = new System.Timers.Timer(200);

        public AxWindowsMediaPlayer()
        {
            clock.Elapsed += (s, e) => tick();
            clock.Start();
        }

        /// <summary>
        /// Setting it opens the media and starts playing it (the control's autoStart).
        /// </summary>
        public string URL
        {
            get { return url; }
            set
            {
                lock (clock)
                {
                    url = value ?? "";
                    length = 0;
                    try
                    {
                        using (TagLib.File f = TagLib.File.Create(url))
                        {
                            length = f.Properties.Duration.TotalSeconds;
                        }
                    }
                    catch (Exception)
                    {
                        // Unreadable media has no known length.
                    }
                }
                if (url == "")
                    stop();
                else
                {
                    position = 0;
                    play();
                }
            }
        }

        public WMPPlayState playState { get { return state; } }
        public IWMPControls Ctlcontrols { get { return this; } }
        public IWMPSettings settings { get { return this; } }
        public IWMPMedia currentMedia { get { return url == "" ? null : this; } }

        public void play()
        {
            if (url == "" || !File.Exists(url))
            {
                setState(WMPPlayState.wmppsStopped);
                return;
            }
            since = DateTime.Now;
            setState(WMPPlayState.wmppsPlaying);
        }

        public void pause()
        {
            position = currentPosition;
            setState(WMPPlayState.wmppsPaused);
        }

        public void stop()
        {
            position = 0;
            setState(WMPPlayState.wmppsStopped);
        }

        public double currentPosition
        {
            get { return state == WMPPlayState.wmppsPlaying ? position + (DateTime.Now - since).TotalSeconds : position; }
            set
            {
                position = value;
                since = DateTime.Now;
            }
        }

        public int volume { get; set; } = 50;
        public double duration { get { return length; } }
        public string sourceURL { get { return url; } }

        private void tick()
        {
            lock (clock)
            {
                if (state == WMPPlayState.wmppsPlaying && length > 0 && currentPosition >= length)
                {
                    position = length;
                    setState(WMPPlayState.wmppsMediaEnded);
                    // The handler of MediaEnded may have opened the next media already.
                    if (state == WMPPlayState.wmppsMediaEnded)
                    {
                        position = 0;
                        setState(WMPPlayState.wmppsStopped);
                    }
                }
            }
        }

        private void setState(WMPPlayState s)
        {
            if (state == s)
                return;
            state = s;
            PlayStateChange?.Invoke(this, new _WMPOCXEvents_PlayStateChangeEvent((int)s));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                clock.Dispose();
            base.Dispose(disposing);
        }
    }
}
