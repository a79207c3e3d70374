using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CustomControlLibrary;
using MP3db;

namespace Muso
{
    public partial class BrowserForm : Form
    {
        // Callbacks marshalled onto the UI thread by Invoke from the player events.
        private delegate void CurrentTrackHandler(string path, bool playing, int? ratingBase10, int? songLength, int? songPosition);
        private delegate void FormTrackStatHandler(Track t, int ratingBase10);
        private delegate void TrackAddedCallback(Track t, string status, int position);
        private delegate void PlaylistClearedCallback();

        // Page numbers as showBrowser takes them.
        private enum BrowserPage { Welcome = 0, Secondary = 2, NowPlaying = 4 }
        private enum myBrowser { Page2 = 2, Page4 = 4 }

        const Int32 WM_APPCOMMAND = 0x0319;
        const Int32 APPCOMMAND_VOLUME_UP = 10;
        const Int32 APPCOMMAND_MEDIA_STOP = 13;
        const Int32 APPCOMMAND_MEDIA_PLAY_PAUSE = 14;
        const Int32 APPCOMMAND_MEDIA_REWIND = 50;

        bool StartRemote;
        string theme;
        int albumCoverSize;
        int maxAlbums;
        int AlbumQualification;
        int AlbumQualificationDuration;
        AlbumCollection.SortField SortBy;
        AlbumCollection.SortField GroupSortBy;
        int _currentSetNumber;
        int scrollPos;
        bool expandedPictures;
        string oldFilter = "";
        int numTags;
        bool previewImport;
        bool openLog;
        string itunesXmlPath;
        bool squeezePlayer;
        bool itunesPlayer;
        bool foobarPlayer;
        bool hqPlayer;
        bool defaultPlayer;
        BookmarkDB mru;
        ArrayList drives;
        ArrayList filetypes;
        ArrayList excluded_filetypes;
        ToolStripMenuItem okt;
        ToolStripMenuItem tog;

        // pages shown in the second browser
        b2pageType b2_type;
        string b2_id = "";

        // what the mouse is over when a context menu opens
        bool overAlbum;
        bool overTrack;
        bool overDisk;
        bool overGroup;
        bool overLabel;
        Rectangle minusRect;
        Rectangle plusRect;

        // the player and its queue
        PlaylistManager pman;
        CurrentTrackHandler currenttrackhandler;
        FormTrackStatHandler trackstathandler;
        TrackAddedCallback trackAddedCallback;
        PlaylistClearedCallback playlistClearedCallback;
        Track playingTrack;
        Track previouslyPlayingTrack;
        string playingTrack_Path = "";
        int? playingTrack_Rating;
        int lastTrackID;
        bool currentAlbumPlaying;
        int _songLength;
        int qLength;
        SaveFileDialog dl;
        OpenFileDialog ul;
        string[] dropPaths;

        // the database grid
        DataView currentView;
        bool suspendQuery;
        bool DBquerying;
        int queryDBcontext;
        int mdbView_SelectedRows_Count;
        DataGridViewGrouper grouper;
        bool importing;
        DateTime StartImport = DateTime.Now;
        bool sscommit;
        bool saidYes;
        bool saidYes2;
        bool acknowledged;

        // hierarchy tree
        GroupCollection _hGroups;
        Group hierGroup;
        int hierSortBy;
        int _index;
        Hashtable lookupNameById = new Hashtable();
        Hashtable lookupColumnById = new Hashtable();

        // artwork finder
        bool Retry;
        AlbumCollection ac;
        int blanks;

        // tag export and tag writing
        BackgroundWorker expWorker;
        BackgroundWorker expWorker2;
        System.IO.StreamWriter expLog;
        string expLogPath;
        int oggCnt;
        int oggMax;
        Album tagsAlbum;
        int changedCount;
        int nochangeCount;
        int errCount;

        // timers, windows and full screen
        System.Windows.Forms.Timer SavePoller;
        System.Timers.Timer saverTimer;
        Options op;
        // The pivot window is WPF, which Mono lacks: a field of its type would stop this form's
        // class from loading there, so it is bound at run time.
        dynamic pwin;
        FormWindowState f11State;
        bool f11Slave;

        // Control.DeviceDpi and LogicalToDeviceUnits came with .NET 4.7 and Mono's WinForms has
        // neither; these stand in for them in the form's own code, from the screen's dpi.
        private new int DeviceDpi
        {
            get
            {
                using (Graphics g = CreateGraphics())
                    return (int)Math.Round(g.DpiX);
            }
        }

        private new int LogicalToDeviceUnits(int value)
        {
            return (int)Math.Round(value * DeviceDpi / 96.0);
        }
    }
}
