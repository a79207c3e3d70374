// A plain stand-in for the Windows Media Player control's type library (WMPLib), with only the
// members the embedded player uses: the play states, the transport, the settings and the
// current media. AxWindowsMediaPlayer.cs holds the control itself.
namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
        wmppsMediaEnded = 8
    }

    public interface IWMPControls
    {
        void play();
        void pause();
        void stop();
        /// <summary>Seconds into the current media.</summary>
        double currentPosition { get; set; }
    }

    public interface IWMPSettings
    {
        /// <summary>0-100.</summary>
        int volume { get; set; }
    }

    public interface IWMPMedia
    {
        /// <summary>Seconds; 0 while unknown.</summary>
        double duration { get; }
        string sourceURL { get; }
    }
}
