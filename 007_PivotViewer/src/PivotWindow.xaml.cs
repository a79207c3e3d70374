/*
 * Shows a music library as a zoomable, pannable wall of album covers with faceted filters, and
 * rearranges that wall through timed, frame-by-frame animation. The constructor only prepares
 * controls and timers; popDelay ticks then drive InitCollection through stages that select
 * qualifying albums, create one AlbumVisual per album in batches of up to 100, build the filter
 * groups and make the first doRefresh call. After that, checkbox, slider and search changes
 * restart a 400 ms debounce timer whose tick calls doRefresh, which recomputes the visible set,
 * sorts it, lays it out as a single grid or as up to ten bands, and starts DoAnimate. The static
 * scale, offsetX and offsetY fields describe the one transform from drawing-surface units to
 * canvas pixels; DoTransform clamps and writes that transform and also decides when the detail
 * panel for the centred album appears. Mouse drags, wheel turns, slider moves, touch gestures and
 * album clicks all end up as changes to those three values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Globalization;
using MP3db;
using System.Diagnostics;
using CustomFunctions;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Threading;
using System.Linq;
using System.ComponentModel;

namespace PivotViewer
{
    public partial class PivotWindow : Window, IDisposable
    {
        /// <summary>
        /// Host player used to queue and play; it may be null, and every play handler checks that
        /// before calling it.
        /// </summary>
        private Player Player;

        /// <summary>
        /// Number of albums that passed the category and mode test in the first build stage; it is
        /// public and static, so all windows share it.
        /// </summary>
        public static int AlbumCount = 0;
        /// <summary>
        /// Cover side length and gap in drawing-surface units; one layout cell is asize + pad = 100
        /// units, so grid column 3 starts at x = 300, and every position calculation below
        /// multiplies by this sum.
        /// </summary>
        private int asize = 92;
        private int pad = 8;
        /// <summary>
        /// Grid size captured from the first layout; OffPoint uses it to place fly-out targets
        /// beyond the grid, and later layouts do not update it.
        /// </summary>
        private int maxColumns = 30;
        private int maxRows = 20;
        /// <summary>
        /// Grid dimensions chosen by the most recent doRefresh; in banded mode they are the
        /// per-band grid, and album placement wraps rows at columns.
        /// </summary>
        private int columns = 30;
        private int rows = 20;
        /// <summary>
        /// Screen pixels kept free to the left of the wall; the home offset is -canvasMarginX /
        /// scale, so at any scale the wall starts 250 pixels in from the canvas edge.
        /// </summary>
        private double canvasMarginX = 250;
        /// <summary>
        /// Screen pixels kept free at the top, and subtracted again at the right and bottom when
        /// fitting the layout.
        /// </summary>
        private double canvasMargin = 8;
        /// <summary>
        /// Fixed number of band visuals created during the build; banded layouts merge groups so
        /// that they never need more.
        /// </summary>
        private const int maxBands = 10;
        private BandVisual[] allBands = new BandVisual[maxBands];
        /// <summary>
        /// Count of bands used by the last layout; only these are made opaque again when the move
        /// animation ends.
        /// </summary>
        private int visibleBands = 0;

        /// <summary>
        /// Maps album Id to AlbumVisual and is filled once during the build; every later lookup
        /// assumes each album in albumCollection has an entry.
        /// </summary>
        private Hashtable allVisuals = new Hashtable();
        /// <summary>
        /// offsetX and offsetY are the drawing-surface coordinates shown at the canvas's top-left
        /// corner; together with scale they define screen = (surface - offset) * scale. They are
        /// static, so all instances share them.
        /// </summary>
        public static double offsetX = 0;
        public static double offsetY = 0;
        public static double zoomX = 0;
        public static double zoomY = 0;
        public static double oX = 0;
        public static double oY = 0;
        /// <summary>
        /// Canvas pixels per drawing-surface unit; SetScale never lets it fall below 0.02.
        /// </summary>
        public static double scale = 1;
        /// <summary>
        /// Fit-to-window scale fixed at the end of each layout; zoom and DoTransform keep scale at
        /// or above it, and the scale slider uses it as its minimum.
        /// </summary>
        public static double baseScale = 1;
        /// <summary>
        /// Optional preselection from the caller; null means the whole library, and the first build
        /// stage replaces null with that library.
        /// </summary>
        private AlbumCollection albumSubset = null;

        /// <summary>
        /// Prefix shown in the filter summary to say which mode or preselection narrowed the
        /// collection.
        /// </summary>
        private string musoFiltered = "";

        /// <summary>
        /// Every album that qualified during the build; doRefresh filters it into viewCollection,
        /// which holds the visible albums in display order.
        /// </summary>
        private AlbumCollection albumCollection = new AlbumCollection();
        private AlbumCollection viewCollection = new AlbumCollection();

        /// <summary>
        /// Default frame count, and default timer interval in milliseconds, for layout and zoom
        /// animations.
        /// </summary>
        private int Steps = 50;
        private int Sleep = 10;

        /// <summary>
        /// Collection mode: 'M' admits every album, while 'C', 'N', 'J' and 'A' admit only the
        /// matching kind in the first build stage; 'C' also adds period and country presets.
        /// </summary>
        private char MusicMode = 'M';

        // while building
        private AlbumVisual selectedAlbum = null;
        /// <summary>
        /// Album whose details currently fill detailBorder; it is set when a zoomed-in view centres
        /// an album and cleared when scale drops below zoomedScale.
        /// </summary>
        private AlbumVisual detailAlbum = null;
        /// <summary>
        /// Debounce timer: each filter change restarts it, and only its tick calls doRefresh.
        /// </summary>
        private DispatcherTimer filter_Timer;
        /// <summary>
        /// Drives the staged build; the first tick comes after 100 ms, and the handler then
        /// shortens the interval to 10 ms.
        /// </summary>
        private DispatcherTimer popDelay = new DispatcherTimer();
        /// <summary>
        /// Build stage: 1 selects albums, 2 creates visuals, 3 builds filters and lays out, and 4
        /// means done, so no further building happens.
        /// </summary>
        private int popStage = 1;
        /// <summary>
        /// Total number of albums to create, and how many have been created so far; popAlbum is a
        /// 1-based count.
        /// </summary>
        private int popAlbums = 999;
        private int popAlbum = 0;
        /// <summary>
        /// True between a left press and its release while the pointer stays over the surface;
        /// scrollFrom is the surface point grabbed at the press.
        /// </summary>
        private bool isScrolling = false;
        private Point scrollFrom = new Point(-1, -1);
        /// <summary>
        /// Times each press, so that a short press is treated as a click and a longer one as a
        /// drag.
        /// </summary>
        private Stopwatch clickWatch = new Stopwatch();
        /// <summary>
        /// Position at the press: in canvas coordinates for the mouse and in drawing-surface
        /// coordinates for touch; the release compares against it.
        /// </summary>
        private Point screenPos;
        /// <summary>
        /// Running index passed to each new AlbumVisual during the build; doRefresh resets it to 0.
        /// </summary>
        private int imgNo = 0;

        /// <summary>
        /// Animation stages. A layout move runs PreScale, Hide and MoveRescale in that order and
        /// skips the first two when they are not needed; zooms to or from one album use ZoomIn or
        /// ZoomOut alone.
        /// </summary>
        public enum AnimateStage : int { None, PreScale, Hide, MoveRescale, ZoomIn, ZoomOut }

        /// <summary>
        /// Band currently drawn highlighted under the pointer; CaptureClick drills into a band only
        /// while it is highlighted.
        /// </summary>
        private BandVisual hilitedBand = null;

        /// <summary>
        /// Scale at which one cover fills a large part of the canvas and the detail panel appears;
        /// doRefresh recomputes it from the canvas height.
        /// </summary>
        private double zoomedScale = 5;
        /// <summary>
        /// Screen position of the zoomed album's centre at the start of a zoom animation.
        /// </summary>
        private Point fromPoint;
        /// <summary>
        /// Screen position that the album's centre reaches on the last frame.
        /// </summary>
        private Point zoomPoint;
        /// <summary>
        /// Album that the zoom animation keeps on its eased screen path; null makes PreScale zoom
        /// about the view centre instead.
        /// </summary>
        private AlbumVisual zoomAlbum;
        /// <summary>
        /// Target scale for the zoom animation.
        /// </summary>
        private double zoomScale = 0;

        /// <summary>
        /// One checkbox group per facet; each checkbox remembers which albums it covers, and the
        /// ticked ones restrict the view.
        /// </summary>
        FilterCheckboxGroup filterArtists = new FilterCheckboxGroup();
        FilterCheckboxGroup filterGenres = new FilterCheckboxGroup();
        FilterCheckboxGroup filterYears = new FilterCheckboxGroup();
        FilterCheckboxGroup filterLabels = new FilterCheckboxGroup();
        /// <summary>
        /// One toggle button per first letter of album name, built in BuildFilterGroups.
        /// </summary>
        FilterButtonGroup filterAlbumNames = new FilterButtonGroup();

        /// <summary>
        /// Facet ID to checkbox, used for lookups from detail links and band drill-down; these stay
        /// null until BuildFilterGroups runs. Artist IDs come from MyMusic.ArtistKey, and genre and
        /// label IDs are upper-case.
        /// </summary>
        private Hashtable artistBoxes = null;
        private Hashtable genreBoxes = null;
        private Hashtable yearBoxes = null;
        private Hashtable labelBoxes = null;
        /// <summary>
        /// Search suggestions: each key is the text offered in the list, and each value is the raw
        /// label.
        /// </summary>
        private SortedList filterPresets = null;
        /// <summary>
        /// State for addFilterSummary: how many entries the current facet has, which facet came
        /// last, and that facet's third entry so it can later be collapsed into a count.
        /// </summary>
        private int groupCount = 0;
        private string lastGroup = "";
        private string thirdMsg = "";

        /// <summary>
        /// False shows one grid of covers; true groups covers into bands by the sort field.
        /// </summary>
        private bool graph = false;

        // animate regeime
        private Random rand = new Random();
        /// <summary>
        /// Drives layout and zoom animations; DoAnimate and DoAnimateZoom set its interval before
        /// each start.
        /// </summary>
        private DispatcherTimer animateTimer = new DispatcherTimer();
        /// <summary>
        /// Frame number within the current stage and that stage's frame count; a tick past the
        /// count does nothing.
        /// </summary>
        private int animateFrame = 0;
        private int animateFrames = 30;
        /// <summary>
        /// Frames requested for the whole layout move; PreScale and Hide each use half of this
        /// number.
        /// </summary>
        private int totFrames = 30;
        private int animateSleep = 10;

        /// <summary>
        /// Whether a Hide stage follows PreScale in the current layout animation.
        /// </summary>
        private bool animateHide = false;
        /// <summary>
        /// Scale at the moment the layout animation started; PreScale eases from this value to
        /// animateBaseScale.
        /// </summary>
        private double animatePreScale;
        /// <summary>
        /// Starting scale for the MoveRescale and zoom stages; DoAnimate sets it to baseScale, and
        /// DoAnimateZoom sets it to the current scale.
        /// </summary>
        private double animateBaseScale;
        /// <summary>
        /// Final scale of the current animation.
        /// </summary>
        private double animateToScale;
        private AnimateStage animateStage;

        /// <summary>
        /// Only prepares controls and timers; albums are read and drawn later by popDelay ticks, so
        /// construction returns before any album is loaded.
        /// </summary>
        public PivotWindow(char mode, Player player, AlbumCollection.SortField initSortBy, AlbumCollection _albumSubset)
        {
            InitializeComponent();

            LogDebug.WriteLine("==========================================================");
            LogDebug.WriteLine("PIVOTVIEWER");

            albumSubset = _albumSubset;

            // 'C' and 'N' modes name themselves in the filter summary; a preselection adds a note,
            // placed after a comma when a mode label already exists.
            if (mode == 'C') musoFiltered = "Classical";
            else if (mode == 'N') musoFiltered = "Non-Classical";
            if (_albumSubset != null)
            {
                if (musoFiltered != "")
                    musoFiltered += ", filtered by Muso";
                else
                    musoFiltered = "Filtered by Muso";
            }
           
            // The rest of the code compares sort names as text (doRefresh, band values,
            // drill-down, hover), so these strings must match those comparisons. Artist and
            // TitledArtist both show "Artist", and fields not listed leave the box unchanged.
            switch(initSortBy)
            {
                case AlbumCollection.SortField.Artist:
                    sortBy.Text = "Artist";
                    break;
                case AlbumCollection.SortField.AlbumScore:
                    sortBy.Text = "Album Score";
                    break;
                case AlbumCollection.SortField.Added:
                    sortBy.Text = "Freshness";
                    break;
                case AlbumCollection.SortField.Year:
                    sortBy.Text = "Year";
                    break;
                case AlbumCollection.SortField.AlbumName:
                    sortBy.Text = "Album Name";
                    break;
                case AlbumCollection.SortField.TotalSize:
                    sortBy.Text = "Size";
                    break;
                case AlbumCollection.SortField.Plays:
                    sortBy.Text = "Plays";
                    break;
                case AlbumCollection.SortField.TitledArtist:
                    sortBy.Text = "Artist";
                    break;
                case AlbumCollection.SortField.Genre:
                    sortBy.Text = "Genre";
                    break;
            }

            // The placeholder text counts as an empty search everywhere the text is tested.
            filter.Text = nullSearchString;

            // The filter and detail panels stay hidden until the build finishes and an album is
            // zoomed.
            filterBorder.Visibility = Visibility.Hidden;
            detailBorder.Visibility = Visibility.Hidden;
            filterSummary.Text = "";
            albumCount.Content = "";

            MusicMode = mode;
            Player = player;

            // Starting this timer begins the staged build.
            popDelay.Interval = new TimeSpan(0, 0, 0, 0, 100);
            popDelay.Tick += new EventHandler(popDelay_Tick);
            popDelay.Start();

            // No interval is set here; DoAnimate and DoAnimateZoom set one before they start the
            // timer.
            animateTimer.Tick += new EventHandler(animateTimer_Tick);

            LogDebug.WriteLine("Create Filter Timer");
            // Created but not started; changedFilter starts it.
            filter_Timer = new DispatcherTimer();
            filter_Timer.Interval = TimeSpan.FromMilliseconds(400);
            filter_Timer.Tick += new EventHandler(filter_Timer_Tick);

            this.WindowStyle = System.Windows.WindowStyle.ThreeDBorderWindow;

            closeIcon.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Runs one build step per tick while popStage is below 4; stage 3 stops the timer itself.
        /// Any exception is logged, and the timer keeps running.
        /// </summary>
        void popDelay_Tick(object sender, EventArgs e)
        {
            try
            {
                // Only the first tick waits 100 ms; later steps follow 10 ms apart.
                if (popDelay.Interval.Milliseconds == 100)
                {
                    popDelay.Interval = new TimeSpan(0, 0, 0, 0, 10);
                }

                if (popStage < 4)
                    InitCollection();
            }
            catch (Exception err)
            {
                LogDebug.WriteLine("ERR", err);
            }
        }

        /// <summary>
        /// Each call does one build step chosen by popStage, so the work is spread over several
        /// timer ticks. Stage 1 chooses the albums and creates the hidden bands, stage 2 creates up
        /// to 100 visuals, and stage 3 builds the filters and performs the first layout.
        /// </summary>
        public void InitCollection()
        {
            LogDebug.ShowMemoryUsage();
            LogDebug.WriteLine("START INIT");
            // Logging stays suspended through all stages until stage 3 turns it back on.
            LogDebug.SuspendLogging = true;

            if (popStage == 1)
            {
                LogDebug.WriteLine("*** STAGE 1");

                LogDebug.WriteLine("Init Collection");
                initStatus("Building collection, please wait ...");
                // The caller's null subset is replaced by the whole library, so later code always
                // sees a non-null subset.
                if (albumSubset == null)
                {
                    albumSubset = MyMusic._allAlbums;
                }
                foreach (Album a in albumSubset)
                {
                    if (a._albumCategory == Album.AlbumCategory.Album || a._albumCategory == Album.AlbumCategory.Audiobook)
                    {
                        // && binds tighter than ||, so an album qualifies in 'M' mode, whenever
                        // MyMusic.preFilterMode is set, or when its own flag matches the mode,
                        // such as IsJazz for 'J'.
                        if (MusicMode == 'M' || MyMusic.preFilterMode || MusicMode == 'C' && a.IsClassical || MusicMode == 'N' && a.IsRockPop || MusicMode == 'J' && a.IsJazz || MusicMode == 'A' && a.IsAudiobook)
                            albumCollection.Add(a);
                    }
                }
                // Published before any visual exists, using the qualified count.
                AlbumCount = albumCollection.Count;
                // All maxBands band visuals are created and hidden here; doRefresh later only
                // shows, fills and paints them.
                for (int i = 0; i < maxBands; i++)
                {
                    allBands[i] = new BandVisual(i);
                    this.drawingSurface.AddVisual(allBands[i]);
                    allBands[i].DoHide();
                }
                popAlbums = albumCollection.Count;
                popAlbum = 0;
                // With no qualifying album, stage 2 is skipped; doRefresh then returns at once
                // because allVisuals is empty.
                popStage = (popAlbums == 0) ? 3 : 2;
            }
            else if (popStage == 2)
            {
                LogDebug.WriteLine("*** STAGE 2 from #{0}", popAlbum + 1);
                // At most 100 visuals are created per tick: 250 albums take three ticks of 100,
                // 100 and 50, and the third tick moves on to stage 3.
                for (int y = 0; y < 100; y++)
                {
                    popAlbum++;
                    // popAlbum was just incremented, so it is the 1-based position and the list
                    // index is one less.
                    Album album = albumCollection[popAlbum - 1];
                    LogDebug.WriteLine("Got album " + album.Id);
                    // Integer percentage; for example, 150 of 300 albums shows 50%.
                    initStatus(string.Format("Building collection: {0}% ({1} of {2} albums), please wait ...", popAlbum * 100 / popAlbums, popAlbum, popAlbums));

                    AlbumVisual av = new AlbumVisual(album, this.drawingSurface, imgNo++, asize);
                    LogDebug.WriteLine("Done init visual");
                    // Hashtable.Add throws if two albums share an Id; the exception ends this tick
                    // and popDelay_Tick logs it.
                    allVisuals.Add(album.Id, av);
                    this.drawingSurface.AddVisual(av);
                    LogDebug.WriteLine("Added visual");
                    av.DoPaint();
                    LogDebug.WriteLine("Painted");
                    // Once the last album is created, the next tick runs stage 3.
                    if (popAlbum == popAlbums)
                    {
                        popStage = 3;
                        break;
                    }
                }
            }
            else if (popStage == 3)
            {
                // The timer is stopped first, so stage 3 runs only once.
                popDelay.Stop();

                initStatus("Building filters: please wait ...");

                LogDebug.WriteLine("*** STAGE 3");
                // The filter groups must exist before doRefresh, which reads their ticked boxes
                // and restricts them.
                BuildFilterGroups();
                buildingLabel.Visibility = Visibility.Hidden;
                filterBorder.Visibility = Visibility.Visible;
                sortPanel.Visibility = Visibility.Visible;

                initStatus("Final Rendering ...");

                LogDebug.WriteLine("%%% DO_REFRESH on InitCollection");
                // First refresh: covers are placed directly, the fitted scale becomes baseScale,
                // and the surface fades in.
                this.doRefresh(true, true, false);

                // The grid size of the first layout becomes the fixed extent that OffPoint uses
                // for fly-out targets.
                maxColumns = columns;
                maxRows = rows;

                popStage = 4;

                // Attached only after the first layout, so size changes during the build do not
                // call doRefresh.
                theCanvas.SizeChanged += new SizeChangedEventHandler(theCanvas_SizeChanged);

                LogDebug.SuspendLogging = false;
                LogDebug.WriteLine("END INIT");
                LogDebug.ShowMemoryUsage();
            }
        }


        /// <summary>
        /// Shows a progress message in the building label and calls Refresh on the label after each
        /// change.
        /// </summary>
        private void initStatus(string msg)
        {
            buildingLabel.Content = msg;
            buildingLabel.Refresh();
        }

        /// <summary>
        /// Records the grab point in drawing-surface coordinates for panning and the press point in
        /// canvas coordinates for the click test, then starts timing the press.
        /// </summary>
        private void drawingSurface_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LogDebug.WriteLine("drawingSurface_MouseLeftButtonDown");
            Point canvasPos = e.GetPosition(drawingSurface);
            screenPos = e.GetPosition(theCanvas);

            scrollFrom = canvasPos;
            LogDebug.WriteLine("SCROLL FROM {0}", scrollFrom);
            isScrolling = true;

            clickWatch.Reset();
            clickWatch.Start();
        }

        /// <summary>
        /// While dragging, pans the view; otherwise, in banded mode, highlights the band under the
        /// pointer. hilitedBand is cleared first and set again only if a band is found, so moving
        /// off every band un-highlights the last one.
        /// </summary>
        private void drawingSurface_MouseMove(object sender, MouseEventArgs e)
        {
            BandVisual oldHilitedBand = hilitedBand;
            hilitedBand = null;

            if (isScrolling)
            {
                Point scrollTo = e.GetPosition(drawingSurface);
                // Moves of one surface unit or less on both axes are ignored.
                if (Math.Abs(scrollTo.X - scrollFrom.X) > 1.0 || Math.Abs(scrollTo.Y - scrollFrom.Y) > 1.0)
                {
                    // scrollFrom is not moved. The new transform shifts the surface along with the
                    // pointer, so the surface point under the pointer returns to scrollFrom and
                    // the next move adds only fresh movement. Dragging 10 units left gives
                    // scrollTo.X = scrollFrom.X - 10 and raises offsetX by 10.
                    offsetX += scrollFrom.X - scrollTo.X;
                    offsetY += scrollFrom.Y - scrollTo.Y;
                    DoTransform(true, true);
                    showScale();
                }
            }
            else
            {
                if (graph)
                {
                    // Freshness, Plays and Size are not listed, so bands sorted by those are never
                    // highlighted and cannot be drilled into.
                    if (this.sortBy.Text == "Artist" || this.sortBy.Text == "Album Score" || this.sortBy.Text == "Year" || this.sortBy.Text == "Album Name" || this.sortBy.Text == "Artist" || this.sortBy.Text == "Genre")
                    {
                        DrawingVisual visual = drawingSurface.GetVisual(e.GetPosition(drawingSurface));
                        if (visual is BandVisual)
                        {
                            hilitedBand = (BandVisual)visual;
                        }
                        else if (visual is AlbumVisual)
                        {
                            // A cover resolves to its band through the Band index that doRefresh
                            // assigned.
                            hilitedBand = allBands[((AlbumVisual)visual).Band];
                        }
                    }
                }
            }
            // The highlight changes only when the band under the pointer differs from the previous
            // one.
            if (hilitedBand != null)
                if (oldHilitedBand == null || oldHilitedBand != hilitedBand)
                {
                    hilitedBand.Hilite(true);
                }
            if (oldHilitedBand != null)
                if (hilitedBand == null || oldHilitedBand != hilitedBand)
                {
                    oldHilitedBand.Hilite(false);
                    oldHilitedBand = null;
                }
        }

        /// <summary>
        /// A release counts as a click if the press lasted under 250 ms and the pointer moved less
        /// than 20 canvas pixels horizontally; vertical movement is not checked. Scrolling ends in
        /// every case.
        /// </summary>
        private void drawingSurface_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LogDebug.WriteLine("drawingSurface_MouseLeftButtonUp");
            clickWatch.Stop();

            if (clickWatch.ElapsedMilliseconds < 250)
            {
                if ((Math.Abs(e.GetPosition(theCanvas).X - screenPos.X) < 20))
                {
                    CaptureClick(e.GetPosition(drawingSurface));
                }
            }
            isScrolling = false;
            LogDebug.WriteLine("END");
        }

        /// <summary>
        /// Clicking the selected album zooms back out and deselects it; clicking another album
        /// moves the selection to it and zooms in. Bands react only when highlighted, which
        /// MouseMove does only in banded mode and for some sort names.
        /// </summary>
        private void CaptureClick(Point p)
        {
            DrawingVisual visual = drawingSurface.GetVisual(p);
            if (visual is AlbumVisual)
            {
                AlbumVisual album = ((AlbumVisual)visual);
                if (album != null)
                {
                    // Albums are matched by indexNo, the index given when the visual was created.
                    if (selectedAlbum != null && selectedAlbum.indexNo == album.indexNo)
                    {
                        ZoomOutFromAlbum(selectedAlbum);
                        selectedAlbum.SelectedAlbum = false;
                        selectedAlbum = null;
                    }
                    else
                    {
                        // The old selection is cleared before the new one is set, so at most one
                        // visual is marked selected.
                        if (selectedAlbum != null)
                            selectedAlbum.SelectedAlbum = false;
                        selectedAlbum = album;
                        selectedAlbum.SelectedAlbum = true;
                        selectedAlbum.ForceCover();
                        ZoomIntoAlbum(selectedAlbum);
                    }
                }
            }
            else if (visual is BandVisual)
            {
                BandVisual vis = ((BandVisual)visual);
                if (vis.Hilited)
                    DrillDown(vis);
            }
        }

        /// <summary>
        /// Turns a band's range into filter selections for the current sort field and opens that
        /// facet's expander. Checking boxes fires changedFilter, so the refresh normally follows on
        /// the debounce timer. A parse failure, such as the empty range of the band for albums
        /// without a year, throws and is logged.
        /// </summary>
        void DrillDown(BandVisual band)
        {
            try
            {
                if (this.sortBy.Text == "Artist")
                {
                    artistExpander.IsExpanded = true;
                    string artistFrom = band.BandFrom;
                    string artistTo = band.BandTo;
                    // Every artist box is set, ticked inside the range and unticked outside it, so
                    // earlier artist choices are replaced.
                    foreach (DictionaryEntry box in artistBoxes)
                    {
                        if (box.Key.ToString().IsBetween(artistFrom, artistTo))
                            ((CheckBox)box.Value).IsChecked = true;
                        else
                            ((CheckBox)box.Value).IsChecked = false;
                    }
                }
                else if (this.sortBy.Text == "Genre")
                {
                    genreExpander.IsExpanded = true;
                    string genreFrom = band.BandFrom;
                    string genreTo = band.BandTo;
                    // Genre box keys are upper-case, and Genre band values are already upper-case,
                    // so the comparison works in a single case.
                    foreach (DictionaryEntry box in genreBoxes)
                    {
                        if (box.Key.ToString().IsBetween(genreFrom.ToUpper(), genreTo.ToUpper()))
                            ((CheckBox)box.Value).IsChecked = true;
                        else
                            ((CheckBox)box.Value).IsChecked = false;
                    }
                }
                else if (this.sortBy.Text == "Year")
                {
                    yearsExpander.IsExpanded = true;
                    // Band values here are year strings; the band for albums without a year has an
                    // empty BandFrom, which Int32.Parse rejects.
                    int yearFrom = Int32.Parse(band.BandFrom);
                    int yearTo = Int32.Parse(band.BandTo);
                    foreach (DictionaryEntry box in yearBoxes)
                    {
                        int year = Int32.Parse(box.Key.ToString());
                        if (year >= yearFrom && year <= yearTo)
                            ((CheckBox)box.Value).IsChecked = true;
                        else
                            ((CheckBox)box.Value).IsChecked = false;
                    }
                }
                else if (this.sortBy.Text == "Album Score")
                {
                    ratingExpander.IsExpanded = true;
                    // Score band values are written with the invariant culture, so they are parsed
                    // back the same way here.
                    double ratingFrom = Double.Parse(band.BandFrom, CultureInfo.InvariantCulture);
                    double ratingTo = Double.Parse(band.BandTo, CultureInfo.InvariantCulture);
                    ratingSlider.Value = ratingFrom;
                    hiRatingSlider.Value = ratingTo;
                }
                else if (this.sortBy.Text == "Album Name")
                {
                    albumNameExpander.IsExpanded = true;
                    // Album Name bands hold a single character from FirstLetter; char.Parse fails
                    // on any other length.
                    char nameFrom = char.Parse(band.BandFrom);
                    char nameTo = char.Parse(band.BandTo);
                    foreach (FilterButton aBtn in filterAlbumNames)
                    {
                        if (aBtn.Label[0].IsBetween(nameFrom, nameTo))
                        {
                            aBtn.IsChecked = true;
                        }
                        else
                            aBtn.IsChecked = false;
                    }
                }

                // A band that holds one value cannot be split further, so the view moves to the
                // next sort field in grid mode. The pending debounce is stopped because
                // nogroup_MouseUp refreshes at once with the new selection.
                if (band.BandFrom == band.BandTo && graph)
                {
                    filter_Timer.Stop();
                    // The sort box stays on its last entry when it is already there.
                    if (sortBy.SelectedIndex < sortBy.Items.Count - 1)
                        sortBy.SelectedIndex++;
                    nogroup_MouseUp(null, null);
                }
            }
            catch (Exception e) { LogDebug.WriteLine(e.Message + "\n" + e.StackTrace); }
        }



        /// <summary>
        /// Converts drawing-surface units to canvas pixels: with offsetX = -100 and scale 2,
        /// surface x 50 maps to (50 + 100) * 2 = 300.
        /// </summary>
        public Point TheCanvasPoint(Point drawingSurfacePoint)
        {
            return new Point((drawingSurfacePoint.X - offsetX) * scale, (drawingSurfacePoint.Y - offsetY) * scale);
        }

        /// <summary>
        /// Inverse of TheCanvasPoint: canvas x 300 gives 300 / 2 - 100 = 50.
        /// </summary>
        public Point DrawingSurfacePoint(Point theCanvasPoint)
        {
            return new Point((theCanvasPoint.X) / scale + offsetX, (theCanvasPoint.Y) / scale + offsetY);
        }

        /// <summary>
        /// Animates the album's centre from its current screen position to the canvas centre while
        /// scale eases to zoomedScale.
        /// </summary>
        private void ZoomIntoAlbum(AlbumVisual a)
        {
            zoomAlbum = a;
            // asize / 2 is integer division, so the centre lies 46 units in from the cover's
            // corner.
            fromPoint = TheCanvasPoint(new Point(a.DisplayPoint.X + asize / 2, a.DisplayPoint.Y + asize / 2));
            zoomPoint = new Point(theCanvas.ActualWidth / 2, theCanvas.ActualHeight / 2);
            zoomScale = zoomedScale;
            // When the scale is already zoomedScale, only the position moves, over 25 frames 5 ms
            // apart with the default Steps and Sleep.
            if (scale == zoomScale)
                DoAnimateZoom(AnimateStage.ZoomIn, Steps / 2, Sleep / 2);   // dont need to go as big as zoom if current scale more than zoom
            else
                DoAnimateZoom(AnimateStage.ZoomIn, Steps, Sleep);
            // slider1_ValueChanged ignores changes unless the mouse is over the slider, so this
            // assignment does not start a second zoom.
            if (scaleSlider.Value != zoomScale)
                scaleSlider.Value = zoomScale;
        }

        /// <summary>
        /// Animates back to baseScale so the album returns to its place in the fitted layout.
        /// </summary>
        private void ZoomOutFromAlbum(AlbumVisual a)
        {
            zoomAlbum = a;
            fromPoint = TheCanvasPoint(new Point(a.DisplayPoint.X + asize / 2, a.DisplayPoint.Y + asize / 2));
            // Where the album's centre sits in the home view: with offset -canvasMarginX /
            // baseScale, TheCanvasPoint gives centre * baseScale + canvasMarginX.
            zoomPoint = new Point((a.DisplayPoint.X + asize / 2) * baseScale + canvasMarginX, (a.DisplayPoint.Y + asize / 2) * baseScale + canvasMargin);
            zoomScale = baseScale;
            DoAnimateZoom(AnimateStage.ZoomOut, Steps, Sleep);
            if (scaleSlider.Value != zoomScale)
                scaleSlider.Value = zoomScale;
        }

        /// <summary>
        /// Sets up a zoom stage and runs it either on animateTimer (when sleep is above 0) or all
        /// at once. animateCount shows how many animations have started and must hold an integer.
        /// </summary>
        public void DoAnimateZoom(AnimateStage stage, int frames, int sleep)
        {
            LogDebug.WriteLine("DoAnimateZoom");
            this.animateCount.Content = int.Parse(this.animateCount.Content.ToString()) + 1;
            this.animateSleep = sleep;
            this.animateStage = stage;
            this.animateFrame = 0;
            this.animateFrames = frames;
            // Zoom stages ease from the current scale to zoomScale.
            this.animateBaseScale = scale;
            this.animateToScale = zoomScale;
            LogDebug.WriteLine(". from scale={0}, zoomScale={1}", animateBaseScale, animateToScale);
            // A running animation is stopped and replaced by this one.
            if (sleep > 0)
            {
                if (this.animateTimer.IsEnabled)
                    this.animateTimer.Stop();
                this.animateTimer.Interval = new TimeSpan(0, 0, 0, 0, sleep);
                this.animateTimer.Start();
            }
            else
            {
                // With no delay, every frame runs here within this one call.
                for (int a = 1; a <= frames; a++)
                    this.animateTimer_Tick(null, null);
            }
        }

        /// <summary>
        /// Clamps scale and offsets when restrictLimits is set, writes the render transform, resets
        /// visuals when NotifyVisuals is set, and then shows or hides the detail panel based on
        /// scale and the album under the canvas centre.
        /// </summary>
        private void DoTransform(bool restrictLimits, bool NotifyVisuals)
        {
            if (restrictLimits)
            {
                if (scale < baseScale)          // restrict scale limits on output
                    scale = baseScale;
                // Offsets are not clamped while a selected album is shown at exactly zoomedScale
                // in the first row or first column, where its DisplayPoint X or Y is 0.
                if (selectedAlbum == null || (selectedAlbum != null && (scale != zoomedScale || (selectedAlbum.DisplayPoint.X != 0 && selectedAlbum.DisplayPoint.Y != 0))))
                {
                    // restrict offset limits on output
                    double maxCanvasX = (theCanvas.ActualWidth - canvasMarginX) / baseScale;
                    // maxCanvasX and maxCanvasY are the surface extent visible at baseScale.
                    // Example: canvas width 1250 and baseScale 0.5 give maxCanvasX 2000; at scale
                    // 1, offsetX may not exceed 2000 - 1250 = 750, and at scale 0.5 the right and
                    // left limits both equal -500, which pins the view in place.
                    double maxCanvasY = (theCanvas.ActualHeight - canvasMargin) / baseScale;
                    // Only one side is corrected per axis, and the right or bottom limit is
                    // checked first.
                    if (offsetX + theCanvas.ActualWidth / scale > maxCanvasX)
                    {
                        offsetX = maxCanvasX - theCanvas.ActualWidth / scale;
                        LogDebug.WriteLine("RESTRICT RIGHT");
                    }
                    else if (offsetX < -canvasMarginX / scale)
                    {
                        offsetX = -canvasMarginX / scale;
                        LogDebug.WriteLine("RESTRICT LEFT");
                    }
                    if (offsetY + theCanvas.ActualHeight / scale > maxCanvasY)
                    {
                        offsetY = maxCanvasY - theCanvas.ActualHeight / scale;
                        LogDebug.WriteLine("RESTRICT BOTTOM");
                    }
                    else if (offsetY < -canvasMargin / scale)
                    {
                        offsetY = -canvasMargin / scale;
                        LogDebug.WriteLine("RESTRICT TOP");
                    }
                    //*** showscale before it changes matrix itself
                    showScale();
                }
            }

            // Uniform scale with translation -offset * scale, the same mapping as TheCanvasPoint.
            drawingSurface.RenderTransform = new MatrixTransform(scale, 0, 0, scale, (-offsetX * scale), (-offsetY * scale));
            LogDebug.WriteLine("Rendered scale={0} offset=[{1},{2}] notify={3}", scale, offsetX, offsetY, NotifyVisuals);

            if (NotifyVisuals)
            {
                // this doesnt really notify visuals, its RESET visuals
                drawingSurface.NotifyLayoutChange(scale, offsetX, offsetY);

                // When panning has moved the layout under the panel (offsetX above 0), the filter
                // panel dims; otherwise it returns to full opacity.
                fadeOutFilter(false);
                fadeInFilter(false);
            }

            // The panel is updated only when scale is at or above zoomedScale and either no
            // animation is running or the last frame is being drawn, so intermediate zoom frames
            // do not fill it.
            if (scale >= zoomedScale && (!animateTimer.IsEnabled || animateFrame == this.animateFrames))
            {
                // The surface point under the canvas centre decides which album is described.
                DrawingVisual d = drawingSurface.GetVisual(DrawingSurfacePoint(new Point(theCanvas.ActualWidth / 2, theCanvas.ActualHeight / 2)));
                if (d != null && d is AlbumVisual)
                {
                    AlbumVisual av = (AlbumVisual)d;
                    // The panel is rebuilt only when the centred album changes; with nothing under
                    // the centre, the previous details stay.
                    if (detailAlbum != av)
                    {
                        detailAlbum = av;
                        fillDetail();
                        fadeIn(detailBorder, 300);
                    }
                }
            }
            else
            {
                // Dropping below zoomedScale fades the panel out and forgets the album, so zooming
                // in again rebuilds it.
                if (detailAlbum != null && scale < zoomedScale)
                {
                    fadeOut(detailBorder, 300);
                    detailAlbum = null;
                }
            }
        }

        /// <summary>
        /// Rebuilds the detail panel for detailAlbum: title, titled artists, description, one
        /// section per attribute with clickable links, and the track list. Each link's tag tells
        /// link_MouseLeftButtonUp which filter to apply.
        /// </summary>
        private void fillDetail()
        {
            this.title.Text = detailAlbum.Album.Name;
            this.titledArtists.Text = detailAlbum.Album.TitledArtists.OutputTitledArtists();
            // The titled-artist line collapses when the album has none.
            if (string.IsNullOrEmpty(detailAlbum.Album.TitledArtists))
                this.titledArtists.Visibility = Visibility.Collapsed;
            else
                this.titledArtists.Visibility = Visibility.Visible;

            string description, smallPicture, largePicture, wikiLink;
            // Fetches stored album data by artists, name and Id; only the description is used
            // here, after its HTML tags are stripped.
            MP3db.AlbumDataManager.GetLastFMAlbumData(detailAlbum.Album.TitledArtists, detailAlbum.Album.Name, detailAlbum.Album.Id, out description, out smallPicture, out largePicture, out wikiLink, 999);
            if (string.IsNullOrEmpty(description))
                this.albumInfo.Visibility = Visibility.Collapsed;
            else
            {
                this.albumInfo.Visibility = Visibility.Visible;
                this.albumInfo.Text = HtmlRemoval.StripTagsRegexCompiled(description);
            }

            // Sections are rebuilt from scratch; addDetailPanel shades each one by its position
            // among detailInner's children.
            detailInner.Children.Clear();
            // Each titled artist gets its own link, and headings switch to plural when there is
            // more than one item.
            string[] titledArtist = MyMusic.AllItems(detailAlbum.Album.TitledArtists, false);
            if (titledArtist.Length > 0)
            {
                StackPanel titledArtistsPanel = addDetailPanel("Titled Artist" + (titledArtist.Length > 1 ? "s" : ""));
                foreach (string item in titledArtist)
                    addDetailLink(titledArtistsPanel, item.ToTitleCase(), "TITLEDARTIST");
            }

            List<string> otherContributors = detailAlbum.Album.OtherContributors;
            if (otherContributors.Count > 0)
            {
                StackPanel artistsPanel = addDetailPanel("Supporting Artist" + (otherContributors.Count > 1 ? "s" : ""));
                foreach (string item in otherContributors)
                    addDetailLink(artistsPanel, item.ToTitleCase(), "ARTIST");
            }

            // Contributing artists are the album's remaining artists that appear in neither list
            // above, compared without regard to case.
            ArrayList contributors = new ArrayList();
            foreach (string c in detailAlbum.Album.AllArtists(false))
                if (!titledArtist.Contains(c, StringComparer.CurrentCultureIgnoreCase) && !otherContributors.Contains(c, StringComparer.CurrentCultureIgnoreCase))
                    contributors.Add(c);
            if (contributors.Count > 0)
            {
                StackPanel contribPanel = addDetailPanel("Contributing Artist" + (contributors.Count > 1 ? "s" : ""));
                foreach (string item in contributors)
                    addDetailLink(contribPanel, item.InitCap(), "ARTIST");
            }

            if (detailAlbum.Album.GenresList.Count > 0)
            {
                StackPanel genresPanel = addDetailPanel("Genre" + (detailAlbum.Album.GenresList.Count > 1 ? "s" : ""));
                foreach (string item in detailAlbum.Album.GenresList)
                    addDetailLink(genresPanel, item, "GENRE");
            }

            // The score, year and label sections appear only for a positive score, a non-zero year
            // and a non-empty label.
            if (detailAlbum.Album.Rating > 0D)
            {
                StackPanel ratingPanel = addDetailPanel("Album Score");
                addDetailLink(ratingPanel, HTMLGenerator.formatScore(detailAlbum.Album.Rating), "RATING");
            }

            if (detailAlbum.Album.Year > 0)
            {
                StackPanel yearPanel = addDetailPanel("Year");
                addDetailLink(yearPanel, detailAlbum.Album.Year.ToString(), "YEAR");
            }

            if (detailAlbum.Album.Label != "")
            {
                StackPanel labelPanel = addDetailPanel("Label");
                addDetailLink(labelPanel, detailAlbum.Album.Label, "LABEL");
            }

            // A header row is inserted whenever the group changes; tracks before the first
            // non-empty group get no header because prevGroup starts empty.
            StackPanel tracksPanel = addDetailPanel("Tracks");
            string prevGroup = "";
            foreach (Track track in detailAlbum.Album.Tracks())
            {
                if (track.GroupHeader != prevGroup)
                    addDetailTrackHeader(tracksPanel, track.GroupHeader.Trim('='));
                prevGroup = track.GroupHeader;
                addDetailTrack(tracksPanel, track);
            }

            this.titledArtists.Refresh();
            this.title.Refresh();
            this.albumInfo.Refresh();

            // The track list gets the border's height minus the title, the visible artist and
            // description lines, the button panel and 6 pixels.
            this.detailScroller.Height = detailBorder.ActualHeight - title.ActualHeight - (titledArtists.Visibility == Visibility.Visible ? titledArtists.ActualHeight : 0) - (albumInfo.Visibility == Visibility.Visible ? albumInfo.ActualHeight : 0) - btnPanel.ActualHeight - 6;
        }

        /// <summary>
        /// Adds a titled section to detailInner and returns it so links can be added.
        /// </summary>
        private StackPanel addDetailPanel(string title)
        {
            Label header = new Label();
            header.Content = title;
            header.Margin = new Thickness(4, 4, 2, 2);
            header.Padding = new Thickness(0);

            StackPanel aPanel = new StackPanel();
            // The count is taken before adding, so the first, third and fifth sections are light
            // grey and the others white.
            if (detailInner.Children.Count % 2 == 0)
                aPanel.Background = new SolidColorBrush(Color.FromRgb(244, 244, 244));
            else
                aPanel.Background = Brushes.White;
            aPanel.Children.Add(header);
            detailInner.Children.Add(aPanel);

            return aPanel;
        }

        /// <summary>
        /// Adds one clickable value; the tag is the category that link_MouseLeftButtonUp uses to
        /// pick the filter.
        /// </summary>
        private void addDetailLink(StackPanel aPanel, string aVal, object tag)
        {
            TextBlock val = new TextBlock();
            val.Text = aVal;
            val.Foreground = new SolidColorBrush(Color.FromRgb(122, 192, 226));
            val.Margin = new Thickness(0);
            val.TextWrapping = TextWrapping.Wrap;
            val.Padding = new Thickness(5, 0, 2, 1);
            val.Tag = tag;
            val.MouseLeftButtonUp += new MouseButtonEventHandler(link_MouseLeftButtonUp);
            val.MouseEnter += new MouseEventHandler(hilite);
            val.MouseLeave += new MouseEventHandler(dehilite);
            val.ToolTip = "Click to filter";

            aPanel.Children.Add(val);
        }

        private void dehilite(object sender, MouseEventArgs e)
        {
            ((TextBlock)sender).Background = Brushes.Transparent;
        }

        private void hilite(object sender, MouseEventArgs e)
        {
            ((TextBlock)sender).Background = new SolidColorBrush(Color.FromRgb(203, 225, 236));
        }

        /// <summary>
        /// Replaces all filters with the one the clicked link names. Most branches clear every
        /// filter, shorten the debounce to 33 ms and tick one box, so the refresh comes almost at
        /// once; filter_Timer_Tick then restores 400 ms. Links whose key has no checkbox do
        /// nothing, and parse errors are logged.
        /// </summary>
        private void link_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TextBlock val = (TextBlock)sender;
                // The key is built the same way BuildFilterGroups builds artist IDs, through
                // getNameSort and ArtistKey.
                if (val.Tag.ToString() == "TITLEDARTIST" && artistBoxes.ContainsKey(MyMusic.ArtistKey(AlbumCollection.getNameSort(val.Text), false)))
                {
                    CheckBox box = (CheckBox)artistBoxes[MyMusic.ArtistKey(AlbumCollection.getNameSort(val.Text), false)];
                    allClear_MouseUp(null, null);
                    filter_Timer.Interval = TimeSpan.FromMilliseconds(33);
                    box.IsChecked = true;
                }
                else if (val.Tag.ToString() == "ARTIST")
                {
                    // Supporting and contributing artists have no checkbox, so the name goes into
                    // the search text and the refresh runs immediately.
                    allClear_MouseUp(null, null);
                    filter.Text = val.Text;
                    LogDebug.WriteLine("%%% DO_REFRESH on select artist to feed filter {0}", filter.Text);
                    doRefresh();
                }
                else if (val.Tag.ToString() == "GENRE" && this.genreBoxes.ContainsKey(val.Text.ToUpper()))
                {
                    allClear_MouseUp(null, null);
                    filter_Timer.Interval = TimeSpan.FromMilliseconds(33);
                    ((CheckBox)this.genreBoxes[val.Text.ToUpper()]).IsChecked = true;
                }
                else if (val.Tag.ToString() == "YEAR" && yearBoxes.ContainsKey(val.Text.ToUpper()))
                {
                    allClear_MouseUp(null, null);
                    filter_Timer.Interval = TimeSpan.FromMilliseconds(33);
                    ((CheckBox)this.yearBoxes[val.Text.ToUpper()]).IsChecked = true;
                }
                else if (val.Tag.ToString() == "LABEL" && this.labelBoxes.ContainsKey(val.Text.ToUpper()))
                {
                    allClear_MouseUp(null, null);
                    filter_Timer.Interval = TimeSpan.FromMilliseconds(33);
                    ((CheckBox)this.labelBoxes[val.Text.ToUpper()]).IsChecked = true;
                }
                else if (val.Tag.ToString() == "RATING")
                {
                    // The score text is parsed from its start: a single character as a whole
                    // number, otherwise the first three characters, so a text beginning 7.5
                    // selects 7.5 up to 7.6.
                    allClear_MouseUp(null, null);
                    filter_Timer.Interval = TimeSpan.FromMilliseconds(33);
                    if (val.Text.Length == 1)
                        this.ratingSlider.Value = double.Parse(val.Text, CultureInfo.InvariantCulture);
                    else
                        this.ratingSlider.Value = double.Parse(val.Text.Substring(0, 3), CultureInfo.InvariantCulture);
                    this.hiRatingSlider.Value = this.ratingSlider.Value + 0.1;
                }
            }
            catch (Exception err)
            {
                LogDebug.WriteLine("link_mouser error {0}", err.Message);
            }
        }

        /// <summary>
        /// Adds a group header row; a non-empty header highlights on hover and plays or queues its
        /// group when clicked.
        /// </summary>
        private void addDetailTrackHeader(StackPanel tracksPanel, string hdr)
        {
            Border hdrBorder = new Border();
            tracksPanel.Children.Add(hdrBorder);
            hdrBorder.BorderBrush = Brushes.Gray;
            hdrBorder.BorderThickness = new Thickness(0.5);
            hdrBorder.CornerRadius = new CornerRadius(2, 2, 2, 2);
            hdrBorder.Background = Brushes.AliceBlue;
            if (hdr != "")
            {
                hdrBorder.MouseEnter += new MouseEventHandler(hiliteHdr);
                hdrBorder.MouseLeave += new MouseEventHandler(dehiliteHdr);
            }

            TextBlock val = new TextBlock();
            val.Text = hdr;
            val.Foreground = Brushes.Black;
            val.Margin = new Thickness(0);
            val.TextWrapping = TextWrapping.Wrap;
            val.HorizontalAlignment = HorizontalAlignment.Center;
            val.Padding = new Thickness(5, 0, 2, 1);
            if (hdr != "")
            {
                val.ToolTip = "Click to queue/play group";
                val.MouseLeftButtonUp += new MouseButtonEventHandler(hdr_MouseLeftButtonUp);
            }

            hdrBorder.Child = val;
        }

        /// <summary>
        /// Plays or queues the header's track group. Modifiers are compared with ==, so each flag
        /// is set only when that key is held alone: Control makes the third argument false, and Alt
        /// and Shift set the last two.
        /// </summary>
        private void hdr_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TextBlock block = (TextBlock)sender;
            if (Player != null)
                Player.PlayTrackGroup(detailAlbum.Album.Id, block.Text, !(Keyboard.Modifiers == ModifierKeys.Control), Keyboard.Modifiers == ModifierKeys.Alt, Keyboard.Modifiers == ModifierKeys.Shift);
        }

        private void dehiliteHdr(object sender, MouseEventArgs e)
        {
            ((Border)sender).Background = Brushes.AliceBlue;
        }

        private void hiliteHdr(object sender, MouseEventArgs e)
        {
            ((Border)sender).Background = new SolidColorBrush(Color.FromRgb(203, 225, 236));
        }

        /// <summary>
        /// Adds one track row, with the group-header prefix removed from its name and a star image
        /// for a positive rating; clicking the row plays or queues the track.
        /// </summary>
        private void addDetailTrack(StackPanel tracksPanel, Track t)
        {
            Border trackBorder = new Border();
            tracksPanel.Children.Add(trackBorder);
            trackBorder.BorderBrush = Brushes.LightSteelBlue;
            trackBorder.BorderThickness = new Thickness(0, 0.25, 0, 0);

            TextBlock val = new TextBlock();
            string displayName = t.Name;
            // The prefix test uses the raw header, but the removal uses it without '=' and then
            // strips leading punctuation and spaces, so a track named "Suite No. 1: Prelude" under
            // header "Suite No. 1" shows "Prelude". Replace removes every occurrence, not only the
            // prefix.
            if (!string.IsNullOrEmpty(t.GroupHeader) && displayName.StartsWith(t.GroupHeader))
                displayName = displayName.Replace(t.GroupHeader.Trim('='), "").TrimStart(' ', '.', ',', '\"', '\'', '!', '£', '$', '%', '^', '&', '*', '(', ')', '[', '{', ':', ';', '<', '>', '#', '@');
            val.Text = displayName;
            val.Foreground = new SolidColorBrush(Color.FromRgb(122, 192, 226));
            val.Margin = new Thickness(0);
            val.TextWrapping = TextWrapping.Wrap;
            val.Tag = t;
            val.Padding = new Thickness(5, 0, 2, 1);
            val.MouseLeftButtonUp += new MouseButtonEventHandler(track_MouseLeftButtonUp);
            val.MouseEnter += new MouseEventHandler(hilite);
            val.MouseLeave += new MouseEventHandler(dehilite);
            val.ToolTip = "Click to queue/play";

            if (t.Rating > 0)
            {
                val.Inlines.Add("  ");
                Image rating = new Image();
                // There is one packed star image per rating value, named star followed by the
                // rating.
                rating.Source = new BitmapImage(new Uri("pack://application:,,,/PivotViewer;component/stars/star" + t.Rating.ToString() + ".png", UriKind.RelativeOrAbsolute));
                rating.Height = 8;
                rating.Opacity = 0.7;
                val.Inlines.Add(rating);
            }
            trackBorder.Child = val;
        }

        /// <summary>
        /// Same modifier rule as hdr_MouseLeftButtonUp, without the Alt flag.
        /// </summary>
        private void track_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Track t = ((System.Windows.Controls.TextBlock)sender).Tag as Track;
            if (Player != null)
                Player.PlayTrack(t, !(Keyboard.Modifiers == ModifierKeys.Control), Keyboard.Modifiers == ModifierKeys.Shift);
        }

        private void showScale()
        {
        }

        /// <summary>
        /// Creates the letter buttons and then, in one pass over albumCollection, one checkbox per
        /// distinct artist, genre, year and label, each recording the albums it covers, plus the
        /// search presets. Link clicks and drill-down look up the tables filled here.
        /// </summary>
        private void BuildFilterGroups()
        {
            LogDebug.WriteLine("BuildFilterGroups");
            int a = 0;
            // '@' to 'Z' gives 27 buttons; '@' is shown as "#".
            for (char c = '@'; c <= 'Z'; c++)
            {
                FilterButton aBtn = new FilterButton(c == '@' ? "#" : c.ToString());
                aBtn.CheckedChanged += new CheckedChangedHandler(cb_CheckedChanged);
                filterAlbumNames.Add(aBtn);
                letterGrid.Children.Add(aBtn);
                // Seven buttons per row: button 26 ('Z') lands in row 3, column 5.
                Grid.SetColumn(aBtn, a % 7);
                Grid.SetRow(aBtn, a / 7);
                a++;
            }

            int done = 0;
            int totAlbums = albumCollection.Count();

            artistBoxes = new Hashtable();
            genreBoxes = new Hashtable();
            yearBoxes = new Hashtable();
            labelBoxes = new Hashtable();
            filterPresets = new SortedList();

            foreach (Album album in albumCollection)
            {
                done++;
                // totAlbums cannot be 0 inside the loop, because an empty collection never enters
                // it.
                initStatus(string.Format("Building filters: {0}%, please wait ...", done * 100 / totAlbums));

                string firstLetter = album.Name.FirstLetter();
                filterAlbumNames.GetFilterButton(firstLetter).AddAlbum(album);

                foreach (string contributor in album.AllArtists(false))
                {
                    addFilterPreset(contributor, "artist");
                }
                string titledArtist = album.TitledArtists;
                {
                    // Albums whose titled artists give the same key share one checkbox; the first
                    // such album supplies its label and sort name.
                    string artistID = MyMusic.ArtistKey(AlbumCollection.getNameSort(titledArtist), false).Trim();
                    if (!filterArtists.ContainsID(artistID))
                    {
                        // Titled artists found in a composer group get getNameSort's alternate
                        // form as their sort key.
                        string sortArtist = (MyMusic._composerGroups.FindGroup(titledArtist) != null) ? AlbumCollection.getNameSort(titledArtist, true) : AlbumCollection.getNameSort(titledArtist);
                        FilterCheckbox aBox = new FilterCheckbox(artistID, titledArtist.OutputTitledArtists(), sortArtist);
                        aBox.Checked += new RoutedEventHandler(changedFilter);
                        aBox.Unchecked += new RoutedEventHandler(changedFilter);
                        aBox.Margin = new Thickness(4, 2, 0, 0);
                        aBox.VerticalAlignment = VerticalAlignment.Top;
                        aBox.FontSize = 11;
                        aBox.ClickMode = ClickMode.Press;
                        filterArtists.Add(aBox);
                        artistBoxes.Add(artistID, aBox);
                    }
                    // Every album is added to its artist's box, whether that box is new or already
                    // existed.
                    filterArtists.GetFilterCheckbox(artistID).AddAlbum(album);

                    // SLOW
                    string genre = album.MainGenre;
                    {
                        // Genre IDs are upper-case, so genres that differ only in case share a
                        // box; an empty genre gets the label "(no genre)".
                        string genreID = genre.ToUpper();
                        if (!filterGenres.ContainsID(genreID))
                        {
                            FilterCheckbox aBox = new FilterCheckbox(genreID, (genre == "") ? "(no genre)" : genre, genre);
                            aBox.Checked += new RoutedEventHandler(changedFilter);
                            aBox.Unchecked += new RoutedEventHandler(changedFilter);
                            aBox.Margin = new Thickness(4, 2, 0, 0);
                            aBox.VerticalAlignment = VerticalAlignment.Top;
                            aBox.FontSize = 11;
                            aBox.ClickMode = ClickMode.Press;
                            filterGenres.Add(aBox);
                            genreBoxes.Add(genreID, aBox);
                        }
                        filterGenres.GetFilterCheckbox(genreID).AddAlbum(album);
                        addFilterPreset(genre, "genre");

                        // Year 0 means unknown, so such albums get no box and no presets. Decades
                        // use the first three digits, so 1974 adds "1974 (year)" and "1970's
                        // (decade)".
                        if (album.Year != 0)
                        {
                            string yearID = album.Year.ToString();
                            if (!filterYears.ContainsID(yearID))
                            {
                                FilterCheckbox aBox = new FilterCheckbox(yearID, yearID, yearID);
                                aBox.Checked += new RoutedEventHandler(changedFilter);
                                aBox.Unchecked += new RoutedEventHandler(changedFilter);
                                aBox.Margin = new Thickness(4, 2, 0, 0);
                                aBox.VerticalAlignment = VerticalAlignment.Top;
                                aBox.FontSize = 11;
                                aBox.ClickMode = ClickMode.Press;

                                filterYears.Add(aBox);
                                yearBoxes.Add(yearID, aBox);
                            }
                            filterYears.GetFilterCheckbox(yearID).AddAlbum(album);
                            addFilterPreset(album.Year.ToString(), "year");
                            addFilterPreset((album.Year.ToString().Substring(0, 3) + "0's"), "decade");
                        }

                        // Albums with an empty label get no label box.
                        if (album.Label != "")
                        {
                            string labelID = album.Label.ToUpper();
                            if (!filterLabels.ContainsID(labelID))
                            {
                                FilterCheckbox aBox = new FilterCheckbox(labelID, album.Label, labelID);
                                aBox.Checked += new RoutedEventHandler(changedFilter);
                                aBox.Unchecked += new RoutedEventHandler(changedFilter);
                                aBox.Margin = new Thickness(4, 2, 0, 0);
                                aBox.VerticalAlignment = VerticalAlignment.Top;
                                aBox.FontSize = 11;
                                aBox.ClickMode = ClickMode.Press;
                                filterLabels.Add(aBox);
                                labelBoxes.Add(labelID, aBox);

                            }
                            filterLabels.GetFilterCheckbox(labelID).AddAlbum(album);
                        }
                    }
                }

            }
            // Classical mode also offers every period and composer country from the reference
            // database as a search preset.
            if (MusicMode == 'C')
            {
                foreach (ReferenceDB.ClassicalPeriodRow cp in MyMusic.ReferenceDatabase.ClassicalPeriod.Rows)
                    addFilterPreset(cp.Name, "period");
                foreach (ReferenceDB.ComposerRow c in MyMusic.ReferenceDatabase.Composer.Rows)
                    addFilterPreset(c.CountryCode, "country");
            }
            LogDebug.WriteLine("BuildFilterGroups end");
        }

        /// <summary>
        /// Letter buttons feed the same debounce as the checkboxes.
        /// </summary>
        void cb_CheckedChanged(object sender, EventArgs e)
        {
            changedFilter(sender, null);
        }

        /// <summary>
        /// Artists are keyed by their trimmed name; other labels get a category suffix, such as
        /// "Jazz (genre)". Duplicates are skipped because SortedList.Add throws on an existing key.
        /// </summary>
        void addFilterPreset(string label, string cat)
        {
            if (cat == "artist")
            {
                if (!filterPresets.ContainsKey(label.Trim()))
                    filterPresets.Add(label.Trim(), label);
            }
            else if (!filterPresets.ContainsKey(label.Trim() + " (" + cat + ")"))
                filterPresets.Add(label.Trim() + " (" + cat + ")", label);
        }

        /// <summary>
        /// Rebuilds every facet panel.
        /// </summary>
        void RestrictFilterGroups()
        {
            RestrictFilterGroups(0);
        }

        /// <summary>
        /// Rebuilds one facet panel, or all of them for 0: 1 is letters, 2 artists, 3 genres, 4
        /// years and 5 labels. These numbers match each facet's index in the array doRefresh passes
        /// to SetVisibilityMatrix, and EvaluateVisibility receives the same number.
        /// </summary>
        void RestrictFilterGroups(int groupNumber)
        {
            if (groupNumber == 0 || groupNumber == 2)
            {
                LogDebug.WriteLine("Restrict Artists");
                artistPanel.Children.Clear();
                // Each panel is cleared and refilled, sorted by count or by name as its sort label
                // says, with only the boxes whose visible album count is above 0 and with that
                // count shown after the label.
                filterArtists.EvaluateVisibility(2);
                if (sortArtists.Content.ToString().EndsWith("Quantity"))
                    filterArtists.Sort(FilterCheckboxGroup.SortField.SortbyCount);
                else
                    filterArtists.Sort(FilterCheckboxGroup.SortField.SortbyName);
                foreach (FilterCheckbox aBox in filterArtists)
                {
                    if (aBox.VisibleAlbumCount > 0)
                    {
                        aBox.Content = string.Format("{0} ({1})", aBox.Label, aBox.VisibleAlbumCount);
                        artistPanel.Children.Add(aBox);
                    }
                }
                LogDebug.WriteLine(". restricted artists");
            }
            if (groupNumber == 0 || groupNumber == 3)
            {
                LogDebug.WriteLine("Restrict Genres");
                genrePanel.Children.Clear();
                filterGenres.EvaluateVisibility(3);
                if (sortGenres.Content.ToString().EndsWith("Quantity"))
                    filterGenres.Sort(FilterCheckboxGroup.SortField.SortbyCount);
                else
                    filterGenres.Sort(FilterCheckboxGroup.SortField.SortbyName);
                foreach (FilterCheckbox aBox in filterGenres)
                {
                    if (aBox.VisibleAlbumCount > 0)
                    {
                        aBox.Content = string.Format("{0} ({1})", aBox.Label, aBox.VisibleAlbumCount);
                        genrePanel.Children.Add(aBox);
                    }
                }
                LogDebug.WriteLine(". restricted genres");
            }
            if (groupNumber == 0 || groupNumber == 4)
            {
                LogDebug.WriteLine("Restrict Years");
                yearsPanel.Children.Clear();
                filterYears.EvaluateVisibility(4);
                if (sortYears.Content.ToString().EndsWith("Quantity"))
                    filterYears.Sort(FilterCheckboxGroup.SortField.SortbyCount);
                else
                    filterYears.Sort(FilterCheckboxGroup.SortField.SortbyName);
                foreach (FilterCheckbox aBox in filterYears)
                {
                    if (aBox.VisibleAlbumCount > 0)
                    {
                        aBox.Content = string.Format("{0} ({1})", aBox.Label, aBox.VisibleAlbumCount);
                        yearsPanel.Children.Add(aBox);
                    }
                }
                LogDebug.WriteLine(". restricted years");
            }
            if (groupNumber == 0 || groupNumber == 5)
            {
                LogDebug.WriteLine("Restrict Labels");
                labelsPanel.Children.Clear();
                filterLabels.EvaluateVisibility(5);
                if (sortLabels.Content.ToString().EndsWith("Quantity"))
                    filterLabels.Sort(FilterCheckboxGroup.SortField.SortbyCount);
                else
                    filterLabels.Sort(FilterCheckboxGroup.SortField.SortbyName);
                foreach (FilterCheckbox aBox in filterLabels)
                {
                    if (aBox.VisibleAlbumCount > 0)
                    {
                        aBox.Content = string.Format("{0} ({1})", aBox.Label, aBox.VisibleAlbumCount);
                        labelsPanel.Children.Add(aBox);
                    }
                }
                LogDebug.WriteLine(". restricted labels");
            }
            // Letter buttons are kept but disabled when no visible album starts with their letter.
            if (groupNumber == 0 || groupNumber == 1)
            {
                LogDebug.WriteLine("Restrict Album Name Letters");
                filterAlbumNames.EvaluateVisibility(1);
                foreach (FilterButton aBtn in filterAlbumNames)
                {
                    aBtn.IsEnabled = aBtn.VisibleAlbumCount > 0;
                }
                LogDebug.WriteLine(". restricted album name letters");
            }
        }

        /// <summary>
        /// Ordinary refresh: reapplies the filters, rebuilds the facet panels and animates the
        /// layout.
        /// </summary>
        private void doRefresh()
        {
            doRefresh(false, true, false);                      
        }

        /// <summary>
        /// Recomputes which albums are visible, sorts them, lays them out as a grid or as bands,
        /// and animates every cover to its new place. firstRefresh places covers directly and fades
        /// in; refreshFilters rebuilds the facet panels; onlyReorder keeps the current visible set
        /// and skips filtering and fly-outs.
        /// </summary>
        private void doRefresh(bool firstRefresh, bool refreshFilters, bool onlyReorder)
        {
            // Nothing can be laid out before the build has created visuals.
            if (this.allVisuals.Count == 0)
                return;

            LogDebug.WriteLine("doRefresh");

            // refreshCount counts refreshes and must hold an integer.
            refreshCount.Content = int.Parse(refreshCount.Content.ToString()) + 1;
            if (firstRefresh)
                drawingSurface.Opacity = 0;
            // A running animation is stopped wherever it is, and the new one starts from the
            // visuals' current state.
            if (animateFrame > 0)
            {
                animateTimer.Stop();
                LogDebug.WriteLine("HALT current animation");
            }
            // These clear icons double as the active-filter flags, because the filtering loop
            // below reads their visibility. The score filter is active unless its range is exactly
            // 0 to 10.
            this.ratingClear.Visibility = (ratingSlider.SelectionStart == 0 && ratingSlider.SelectionEnd == 10) ? Visibility.Hidden : Visibility.Visible;
            this.artistClear.Visibility = (filterArtists.TickedBoxes.Count > 0) ? Visibility.Visible : Visibility.Hidden;
            this.genreClear.Visibility = (filterGenres.TickedBoxes.Count > 0) ? Visibility.Visible : Visibility.Hidden;
            this.yearsClear.Visibility = (filterYears.TickedBoxes.Count > 0) ? Visibility.Visible : Visibility.Hidden;
            this.labelsClear.Visibility = (filterLabels.TickedBoxes.Count > 0) ? Visibility.Visible : Visibility.Hidden;
            this.albumNameClear.Visibility = (filterAlbumNames.TickedButtons.Count > 0) ? Visibility.Visible : Visibility.Hidden;
            checkAllClear();

            // BandVisual reads the sort name from a static field that all bands share.
            BandVisual.SortBy = this.sortBy.Text;

            // hide all bands
            for (int i = 0; i < maxBands; i++)
            {
                allBands[i].DoHide();
                allBands[i].ClearAlbums();
            }

            // The summary and the visible set are rebuilt only when filters may have changed.
            if (!onlyReorder)
            {
                // An empty label resets the summary text.
                addFilterSummary("", "");
                if (this.musoFiltered != "")
                    addFilterSummary("", this.musoFiltered);
                if (this.filter.Text != "" && this.filter.Text != nullSearchString)
                    addFilterSummary("Filter", "\"" + this.filter.Text + "\"");
                foreach (FilterCheckbox box in filterArtists.SortedTickedBoxes)
                    addFilterSummary("Artist", box.Label);
                foreach (FilterButton btn in filterAlbumNames.SortedTickedButtons)
                    addFilterSummary("Album Name", btn.Label);
                if (this.ratingClear.Visibility == Visibility.Visible)
                    addFilterSummary("Album Score", this.ratingRange.Content.ToString());
                foreach (FilterCheckbox box in filterGenres.SortedTickedBoxes)
                    addFilterSummary("Genre", box.Label);
                foreach (FilterCheckbox box in filterYears.SortedTickedBoxes)
                    addFilterSummary("Year", box.Label);
                foreach (FilterCheckbox box in filterLabels.SortedTickedBoxes)
                    addFilterSummary("Label", box.Label);

                // iterate all albums and determine which ones are in view based on filters
                LogDebug.WriteLine("Build list of visible albums");
                viewCollection.Clear();
                foreach (Album album in albumCollection)
                {
                    // Each flag starts true when its filter is inactive, and an active facet sets
                    // it when any ticked box covers the album, so ticked boxes within one facet
                    // combine with OR.
                    bool addArtist = (this.filter.Text == "" || this.filter.Text == nullSearchString);
                    bool addRating = (this.ratingClear.Visibility != Visibility.Visible);
                    bool addArtists = (this.artistClear.Visibility != Visibility.Visible);
                    bool addGenres = (this.genreClear.Visibility != Visibility.Visible);
                    bool addYears = (this.yearsClear.Visibility != Visibility.Visible);
                    bool addLabels = (this.labelsClear.Visibility != Visibility.Visible);
                    bool addAlphabet = (this.albumNameClear.Visibility != Visibility.Visible);

                    // term ordering affects fit: "if (addRating) addArtist = true" will not fit accurately

                    // bit slow
                    if (this.ratingClear.Visibility == Visibility.Visible)
                    {
                        // Scores are rounded to one decimal and the range is inclusive, so 7.46
                        // counts as 7.5.
                        double rating = Math.Round(album.Rating, 1);
                        if (rating >= ratingSlider.SelectionStart && rating <= ratingSlider.SelectionEnd)
                            addRating = true;
                    }
                    if (this.albumNameClear.Visibility == Visibility.Visible)
                    {
                        foreach (FilterButton box in filterAlbumNames.TickedButtons)
                        {
                            if (box.ContainsAlbumID(album.Id))
                                addAlphabet = true;
                        }

                    }
                    if (this.artistClear.Visibility == Visibility.Visible)
                    {
                        foreach (FilterCheckbox box in filterArtists.TickedBoxes)
                            if (box.ContainsAlbumID(album.Id))
                                addArtists = true;

                    }
                    if (this.genreClear.Visibility == Visibility.Visible)
                    {
                        foreach (FilterCheckbox box in filterGenres.TickedBoxes)
                            if (box.ContainsAlbumID(album.Id))
                                addGenres = true;

                    }
                    if (this.yearsClear.Visibility == Visibility.Visible)
                    {
                        foreach (FilterCheckbox box in filterYears.TickedBoxes)
                            if (box.ContainsAlbumID(album.Id))
                                addYears = true;

                    }
                    if (this.labelsClear.Visibility == Visibility.Visible)
                    {
                        foreach (FilterCheckbox box in filterLabels.TickedBoxes)
                            if (box.ContainsAlbumID(album.Id))
                                addLabels = true;

                    }

                    // bit slow
                    if (this.filter.Text != "" && this.filter.Text != nullSearchString)
                    {
                        addArtist = HTMLGenerator.AlbumFiltered(album, this.filter.Text);
                    }
                    // The flag order is fixed: score, letter, artist, genre, year, label, search;
                    // RestrictFilterGroups passes the matching index.
                    album.SetVisibilityMatrix(new bool[] { addRating, addAlphabet, addArtists, addGenres, addYears, addLabels, addArtist });
                    if (album.VisibleForAll())
                        viewCollection.Add(album);
                }
                // "#,##0" groups thousands, so 1234 shows "1,234 albums".
                albumCount.Content = viewCollection.Count().ToString("#,##0") + " albums";
                LogDebug.WriteLine("Built list of {0} visible albums", viewCollection.Count());
            }

            // In banded mode, the score, freshness, plays, size and year sorts set the static
            // ReverseOrder flag on AlbumCollection; every other case clears it before sorting.
            if (graph && (sortBy.Text == "Album Score" || sortBy.Text == "Freshness" || sortBy.Text == "Plays" || sortBy.Text == "Size" || sortBy.Text == "Year"))
                AlbumCollection.ReverseOrder = true;
            else
                AlbumCollection.ReverseOrder = false;

            // "Artist" sorts by titled artist; text that matches no branch leaves the order
            // unchanged.
            if (sortBy.Text == "Album Score")
            {
                viewCollection.Sort(AlbumCollection.SortField.AlbumScore);
            }
            else if (sortBy.Text == "Artist")
            {
                viewCollection.Sort(AlbumCollection.SortField.TitledArtist);
            }
            else if (sortBy.Text == "Year")
            {
                viewCollection.Sort(AlbumCollection.SortField.Year);
            }
            else if (sortBy.Text == "Freshness")
            {
                viewCollection.Sort(AlbumCollection.SortField.Added);
            }
            else if (sortBy.Text == "Plays")
            {
                viewCollection.Sort(AlbumCollection.SortField.Plays);
            }
            else if (sortBy.Text == "Size")
            {
                viewCollection.Sort(AlbumCollection.SortField.TotalSize);
            }
            else if (sortBy.Text == "Album Name")
            {
                viewCollection.Sort(AlbumCollection.SortField.AlbumName);
            }
            else if (sortBy.Text == "Genre")
            {
                viewCollection.Sort(AlbumCollection.SortField.Genre);
            }
            LogDebug.WriteLine("Sorted");

            int prevBand = -1;
            imgNo = 0;
            // set to current scale, so when scaling, size stays same
            double toScaleLocal = scale;

            // Bands stay transparent during the move; the end of MoveRescale makes the used ones
            // opaque again.
            for (int i = 0; i < maxBands; i++)
                allBands[i].Opacity = 0;


            // Upper bound used while naming bands; it is set to the used band count afterwards.
            int tempCurrentBand = maxBands; // to make for sure manually reduce table size and columns
            int currentBand = 0;
            // Banded layout: consecutive albums that share a band value form a narrow group,
            // groups are merged into at most maxBands wide bands, and one grid size and scale is
            // chosen that fits the fullest band.
            if (graph)
            {
                Album prevBandAlbum = null;
                // reorganise currentBand to be num of wider columns,
                // decide how many albums have same attribute
                // decide wider columns size
                // get screen ratio
                ArrayList bCollections = new ArrayList();
                ArrayList bNames = new ArrayList();

                // A value not seen before starts a new group; any other album joins the latest
                // group, which relies on the sorted order keeping equal values together.
                foreach (Album album in viewCollection)
                {
                    string name = albumAttributeBandValue(album);
                    if (!bNames.Contains(name))
                    {
                        bCollections.Add(new AlbumCollection());
                        bNames.Add(name);
                    }
                    ((AlbumCollection)bCollections[bCollections.Count - 1]).Add(album);
                }

                int z = 0;
                // An empty value marks albums that lack the attribute; if such a group comes first
                // or last, it gets a band of its own, which leaves one band fewer for the rest.
                bool isFirstBandEmpty = (bNames.Count > 0 && bNames[0].ToString() == "");
                bool isLastBandEmpty = (bNames.Count > 0 && bNames[bCollections.Count - 1].ToString() == "");

                int maxBandsNegativePadding = (maxBands - (isFirstBandEmpty || isLastBandEmpty ? 1 : 0));
                int numBands = (bCollections.Count > maxBandsNegativePadding ? maxBandsNegativePadding : bCollections.Count);

                // Example: 23 groups and no empty group give 10 bands and bandSize 3, so group 22
                // lands in band 7 and eight bands are used; with an empty first group there are 9
                // bands, bandSize is 3, and group 22 goes to band 22 / 3 + 1 = 8.
                int bandSize = (int)(Math.Ceiling((double)bCollections.Count / (double)numBands));

                LogDebug.WriteLine("DIVIDE {0} NARROW BANDS (in {2}'s) INTO UP TO {1} WIDE BANDS", bCollections.Count, numBands, bandSize);
                foreach (AlbumCollection acollection in bCollections)
                {
                    // An empty group goes to band 0 when it comes first, and otherwise to the band
                    // after the previous one.
                    if (bNames[z].ToString() == "")
                        currentBand = isFirstBandEmpty ? 0 : prevBand + 1;
                    else
                        currentBand = z / bandSize + (isFirstBandEmpty ? 1 : 0);
                    // Band indexes are clamped to the range 0 through maxBands - 1.
                    if (currentBand >= maxBands)
                        currentBand = maxBands - 1;
                    else if (currentBand < 0)
                        currentBand = 0;
                    foreach (Album album in acollection)
                    {
                        ((AlbumVisual)allVisuals[album.Id]).Band = currentBand;
                        allBands[currentBand].AddAlbum(album);
                        // A band's lower label comes from the first album entering it, and the
                        // previous band's upper label from the last album before the change.
                        if (currentBand > prevBand && currentBand < tempCurrentBand)
                        {
                            allBands[currentBand].BandFrom = albumAttributeBandValue(album);
                            allBands[currentBand].BandFromPretty = albumAttributePrettyBandValue(album);
                        }
                        if (currentBand > prevBand && prevBand > -1)
                        {
                            allBands[prevBand].BandTo = albumAttributeBandValue(prevBandAlbum);
                            allBands[prevBand].BandToPretty = albumAttributePrettyBandValue(prevBandAlbum);
                        }
                        prevBand = currentBand;
                        prevBandAlbum = album;
                    }
                    z++;
                }
                // The last band's upper label comes from the last album overall.
                if (prevBand > -1)
                {
                    allBands[currentBand].BandTo = albumAttributeBandValue(prevBandAlbum);
                    allBands[currentBand].BandToPretty = albumAttributePrettyBandValue(prevBandAlbum);
                }

                tempCurrentBand = currentBand + 1;
                int largestBand = 0;

                // bCount is the size of the fullest band, so every band fits the grid chosen
                // below.
                for (int bi = 0; bi < tempCurrentBand; bi++)
                {
                    if (allBands[bi].AlbumCount() > largestBand)
                        largestBand = allBands[bi].GetAlbums().Count;
                }

                int bCount = largestBand;
                // Width available per band divided by the available height.
                double screenRatio = ((theCanvas.ActualWidth - canvasMarginX) / tempCurrentBand) / (theCanvas.ActualHeight - canvasMargin);
                LogDebug.WriteLine("Screen Ratio = {0} from banded size accounting for left margin {1}", screenRatio, canvasMarginX);

                // with ratio, get most square balanced dimensions
                double cols = Math.Sqrt(bCount * screenRatio);
                double rws = (double)bCount / cols;
                // The most square grid for the screen ratio has sqrt(count * ratio) columns; the
                // floor and ceiling combinations are tried from smallest upward. Example: 100
                // covers at ratio 1.6 give 12.65 columns and 7.9 rows; 13 x 7 = 91 and 12 x 8 = 96
                // are too few, so 13 x 8 = 104 is used.
                if (Math.Ceiling(cols) * Math.Floor(rws) >= bCount)
                {
                    this.columns = (int)Math.Ceiling(cols);
                    this.rows = (int)Math.Floor(rws);
                }
                else if (Math.Floor(cols) * Math.Ceiling(rws) >= bCount)
                {
                    this.columns = (int)Math.Floor(cols);
                    this.rows = (int)Math.Ceiling(rws);
                }
                else
                {
                    this.columns = (int)Math.Ceiling(cols);
                    this.rows = (int)Math.Ceiling(rws);
                }
                LogDebug.WriteLine("Try {0} columns {1} rows, will fit {2} need {3}", this.columns, this.rows, this.columns * this.rows, bCount);

                // work out size for fit per each band
                double sWide = (theCanvas.ActualWidth - canvasMarginX - canvasMargin) / tempCurrentBand / (this.columns + 2);
                // Each band is columns + 2 cells wide; the scale is the smaller of the width fit
                // and the height fit, so the fullest band fits both ways.
                toScaleLocal = sWide / (asize + pad);
                sWide = (theCanvas.ActualHeight - canvasMargin - canvasMargin) / this.rows;
                if (sWide / (asize + pad) < toScaleLocal)
                    toScaleLocal = sWide / (asize + pad);
                LogDebug.WriteLine("Scale will be {0}", toScaleLocal);
            }
            else if (!onlyReorder)
            {
                // Grid layout applies the same fit to all visible covers. Example: a 1850 x 1008
                // canvas gives ratio 1600 / 1000 = 1.6; for 100 covers the grid is 13 x 8, the
                // width fit is (1850 - 258) / 13 / 100 ≈ 1.225 and the height fit (1008 - 16) / 8
                // / 100 = 1.24, so the scale is about 1.225.
                int bCount = viewCollection.Count();
                double screenRatio = (theCanvas.ActualWidth - canvasMarginX) / (theCanvas.ActualHeight - canvasMargin);
                LogDebug.WriteLine("Screen Ratio = {0} from adjusted canvas size {1}x{2} accounting for left margin {3}", screenRatio, theCanvas.ActualWidth - canvasMarginX, theCanvas.ActualHeight - canvasMargin, canvasMarginX);

                // with ratio, get most square balanced dimensions
                double cols = Math.Sqrt(bCount * screenRatio);
                double rws = (double)bCount / cols;
                if (Math.Ceiling(cols) * Math.Floor(rws) >= bCount)
                {
                    this.columns = (int)Math.Ceiling(cols);
                    this.rows = (int)Math.Floor(rws);
                }
                else if (Math.Floor(cols) * Math.Ceiling(rws) >= bCount)
                {
                    this.columns = (int)Math.Floor(cols);
                    this.rows = (int)Math.Ceiling(rws);
                }
                else
                {
                    this.columns = (int)Math.Ceiling(cols);
                    this.rows = (int)Math.Ceiling(rws);
                }
                LogDebug.WriteLine("Try {0} columns {1} rows, will fit {2} need {3}", this.columns, this.rows, this.columns * this.rows, viewCollection.Count());
                // work out size for fit
                double s = (theCanvas.ActualWidth - canvasMarginX - canvasMargin) / this.columns;
                toScaleLocal = s / (asize + pad);
                s = (theCanvas.ActualHeight - canvasMargin - canvasMargin) / this.rows;
                if (s / (asize + pad) < toScaleLocal)
                    toScaleLocal = s / (asize + pad);
                LogDebug.WriteLine("Scale will be {0}", toScaleLocal);
            }
            else
                toScaleLocal = baseScale;

            // A zoomed cover fills 70% of the canvas height: a height of 1008 gives 1008 * 0.7 /
            // 92 ≈ 7.67.
            zoomedScale = theCanvas.ActualHeight * 0.7 / asize;

            // The first layout sets the fitted scale as baseScale at once and moves to the home
            // offsets before fading in.
            if (firstRefresh)
            {
                LogDebug.WriteLine("FIRST refresh scale {0}", toScaleLocal);
                SetScale(toScaleLocal, true);
                fixBaseScale();
                // prepare area for fade in
                offsetX = -canvasMarginX / scale;
                offsetY = -canvasMargin / scale;
                DoTransform(false, false);
            }
            else if (!onlyReorder)
            {
                // only mark as off screen transition those that are currently visible out of scope
                foreach (Album album in albumCollection)
                {
                    // Every currently visible cover is first marked to leave; the placement loop
                    // clears the mark for those that stay, and the rest fly out.
                    AlbumVisual a = (AlbumVisual)this.allVisuals[album.Id];
                    if (a.Visible)
                        a.ToBeHidden = true;
                }
            }

            // NOW MOVE AND RESCALE ALL THE ALBUMS
            //**************************************
            LogDebug.WriteLine("Iterate Albums in View");
            // Counts the covers given an animated move; above 1000, the animation uses half the
            // frames.
            int imgno = 0;  // index to number of albums in the current screen view
            int x = 0;
            int y = 0;
            double prev_band_x = 0;
            double prev_band_y = 0;
            // Width of one band: columns + 2 cells.
            double grp_width = (this.columns + 2) * (asize + pad);
            prevBand = -1;
            foreach (Album album in viewCollection)
            {
                if (this.allVisuals.ContainsKey(album.Id))
                {
                    AlbumVisual a = (AlbumVisual)this.allVisuals[album.Id];
                    if (graph)
                    {
                        // Band index assigned in the grouping pass above.
                        currentBand = a.Band;
                        if (currentBand != prevBand)
                        {
                            LogDebug.WriteLine("***************************************** (new band)");
                            BandVisual b = allBands[currentBand];

                            // move individual albums in set
                            prev_band_x = currentBand * grp_width + pad;
                            
                            // vertical align bottom
                            int ySize = (allBands[currentBand].AlbumCount() - 1) / columns + 1;
                            prev_band_y = (theCanvas.ActualHeight - 75) / toScaleLocal - ySize * (asize+pad);
                            // The band background spans the full band width and the canvas height
                            // at the target scale.
                            b.DoPaint(new Point(prev_band_x, pad), new Size((this.columns + 2) * (asize + pad) - pad, (theCanvas.ActualHeight - (pad * 2)) / toScaleLocal), false, toScaleLocal);

                            x = 0;
                            y = 0;
                        }
                        // x + 1 leaves the first cell of each band row empty as a margin.
                        a.SetMoveTo(prev_band_x + ((x + 1) * (asize + pad)), prev_band_y + (y * (asize + pad)));
                        imgno++; // num of albums in current app view downward
                        a.ToBeHidden = false;
                        x++;
                        // The top row holds the remainder so that full rows sit at the bottom: 25
                        // covers in 10 columns put 5 in the first row and 10 in each of the next
                        // two. With no remainder, rows wrap only at columns.
                        if (x >= columns || (x > 0 && x == allBands[currentBand].AlbumCount() % columns && y == 0))
                        {
                            x = 0;
                            y++;

                        }
                        prevBand = currentBand;
                    }
                    else
                    {
                        // The first layout places covers directly; later layouts animate them.
                        if (firstRefresh)
                        {
                            a.DisplayPoint = new Point(x * (asize + pad), y * (asize + pad));
                            a.Visible = true;
                        }
                        else
                        {
                            a.SetMoveTo(x * (asize + pad), y * (asize + pad));
                            imgno++; // num of albums in current app view downward
                        }
                        a.ToBeHidden = false;
                        x++;
                        if (x >= columns)
                        {
                            x = 0;
                            y++;
                        }
                    }
                }
            }
            // In grid mode currentBand stays 0, so this is 1. After animation, only the first
            // visibleBands bands are made opaque again.
            visibleBands = ++currentBand;

            bool isHideStage = false;
            if (!onlyReorder)
            {
                // Facet counts follow the newly filtered set only when refreshFilters requests it.
                if (refreshFilters)
                    RestrictFilterGroups();

                // determine direction of fly out for each to be hidden
                if (!firstRefresh)
                {
                    LogDebug.WriteLine("Set OffPoints");
                    // Covers still marked after placement were visible but are now filtered out;
                    // each gets an off-screen target, and their presence adds a Hide stage to the
                    // animation.
                    foreach (Album album in albumCollection)
                    {
                        AlbumVisual a = (AlbumVisual)allVisuals[album.Id];
                        if ((a.Visible) && a.ToBeHidden)
                        {
                            isHideStage = true;
                            Point offPt = this.OffPoint(a);
                            a.SetMoveTo(offPt.X, offPt.Y);
                        }
                    }
                }
            }
            LogDebug.WriteLine("Initiate Animation");
            // The first layout fades in over 1 second instead of animating; later layouts animate,
            // with half the frames when more than 1000 covers move.
            if (firstRefresh)
                this.fadeIn(drawingSurface, 1000);
            else
                // NOW SET IT ALL TO ANIMATE
                if (imgno > 1000)
                    this.DoAnimate(isHideStage, this.Steps / 2, this.Sleep, toScaleLocal);
                else
                    this.DoAnimate(isHideStage, this.Steps, this.Sleep, toScaleLocal);
            LogDebug.WriteLine("Done doRefresh, PORT SIZE = [{0},{1}]", theCanvas.ActualWidth, theCanvas.ActualHeight);
        }

        int BandNo(Album a)
        {
            return 0;
        }

        /// <summary>
        /// Caption text for band labels; sort fields without a special form fall back to the
        /// grouping value.
        /// </summary>
        private string albumAttributePrettyBandValue(Album a)
        {
            if (this.sortBy.Text == "Artist")
            {
                return a.TitledArtists.OutputTitledArtists();
                 
            }
            if (sortBy.Text == "Freshness")
            {
                return a.Added.ToString("MMMM yyyy");
            }
            if (sortBy.Text == "Genre")
            {
                return a.MainGenre.ToTitleCase();
            }
            if (this.sortBy.Text == "Album Score")
            {
                return HTMLGenerator.formatScore(a.Rating);
            }
            else
                return albumAttributeBandValue(a);
        }

        /// <summary>
        /// Grouping value for banded layout and drill-down: albums with equal values share a group,
        /// and an empty string marks albums that lack the attribute. Score values use the invariant
        /// culture so that DrillDown can parse them back.
        /// </summary>
        private string albumAttributeBandValue(Album a)
        {
            if (this.sortBy.Text == "Album Score")
            {
                if (a.Rating == 0)
                    return "";
                else
                    return Math.Round(a.Rating, 1).ToString(CultureInfo.InvariantCulture);
            }
            if (this.sortBy.Text == "Artist")
            {
                if (a.TitledArtists.Trim() == "")
                    return "";

                return MyMusic.ArtistKey(AlbumCollection.getNameSort(a.TitledArtists), false);                
            }
            if (this.sortBy.Text == "Year")
            {
                if (a.Year == 0)
                    return "";
                return a.Year.ToString();
            }
            if (sortBy.Text == "Freshness")
            {
                // Freshness groups albums by the month and year they were added.
                return a.Added.ToString("MM/yyyy");
            }
            if (sortBy.Text == "Plays")
            {
                return Math.Round((double)a.AlbumPlayCount, 1).ToString();
            }
            if (sortBy.Text == "Size")
            {
                if (a.TotalSize == 0)
                    return "";
                // Size groups by whole megabytes: 13,000,000 bytes / 1,048,576 gives 12, shown as
                // "12 Mb".
                return ((int)(a.TotalSize / 1048576)).ToString() + " Mb";
            }
            if (this.sortBy.Text == "Genre")
            {
                return a.MainGenre.ToUpper();
            }
            if (this.sortBy.Text == "Album Name")
            {
                // Uses the same first-letter rule as the letter buttons, so a band matches buttons
                // by letter.
                return a.Name.FirstLetter();
            }
            else
                return "";
        }

        /// <summary>
        /// Builds the breadcrumb shown in filterSummary: facets are joined by " &gt; ", entries
        /// within a facet by commas, and from the fourth entry on the tail is condensed. For Artist
        /// entries A to E the text becomes "Artist: A", then gains ", B" and ", C"; D drops ", C"
        /// and adds ", and 2 more"; E turns that into ", and 3 more".
        /// </summary>
        void addFilterSummary(string groupLabel, string msg)
        {
            LogDebug.WriteLine("addFilterText {0} {1}", groupLabel, msg);
            // An empty group label resets the counters and starts the text with msg.
            if (groupLabel == "")
            {
                groupCount = 0;
                lastGroup = "";
                this.filterSummary.Text = groupLabel + msg;
                return;
            }

            if (lastGroup == groupLabel)
                groupCount++;
            else
            {
                groupCount = 1;
                if (this.filterSummary.Text.Length > 0)
                    this.filterSummary.Text += " > ";
                this.filterSummary.Text += groupLabel + ": " + msg;
            }
            if (groupCount == 2)
                this.filterSummary.Text += ", " + msg;
            else if (groupCount == 3)
            {
                thirdMsg = msg;
                this.filterSummary.Text += ", " + msg;
            }
            else if (groupCount == 4)
                this.filterSummary.Text = this.filterSummary.Text.Replace(", " + thirdMsg, "") + ", and 2 more";
            else if (groupCount > 4)
                this.filterSummary.Text = this.filterSummary.Text.Replace(string.Format(", and {0} more", groupCount - 3), "") + string.Format(", and {0} more", groupCount - 2);

            lastGroup = groupLabel;
        }

        /// <summary>
        /// Centre of the fitted layout area in surface units; OffPoint sends covers away from it.
        /// </summary>
        Point centrePoint()
        {
            return new Point((theCanvas.ActualWidth - canvasMarginX) / baseScale / 2, (theCanvas.ActualHeight - canvasMargin) / baseScale / 2);
        }

        /// <summary>
        /// Surface point currently at the canvas centre, used as the zoom anchor for slider changes
        /// and for PreScale.
        /// </summary>
        Point centreView()
        {
            return new Point(offsetX + theCanvas.ActualWidth / scale / 2, offsetY + theCanvas.ActualHeight / scale / 2);
        }

        /// <summary>
        /// Chooses an off-screen target for a departing cover: it leaves across the edge on its
        /// dominant axis from the layout centre and lands 300 units beyond the grid, at a random
        /// position along that edge.
        /// </summary>
        Point OffPoint(AlbumVisual a)
        {
            Point cP = centrePoint();

            Vector v = new Vector(a.DisplayPoint.X - cP.X, a.DisplayPoint.Y - cP.Y);
            Point offP;

            if (Math.Abs(v.Y) > Math.Abs(v.X))
            {
                if (v.Y < 0)
                {
                    // rand.Next(2n) - n/2 spans from half a grid before the edge's start to half a
                    // grid after its end; with maxColumns 30, n = 3000 and x lies between -1500
                    // and 4499.
                    offP = new Point(rand.Next(maxColumns * (asize + pad) * 2) - maxColumns * (asize + pad) / 2, -300);
                }
                else
                {
                    offP = new Point(rand.Next(maxColumns * (asize + pad) * 2) - maxColumns * (asize + pad) / 2, maxRows * (asize + pad) + 300);
                }
            }
            else
            {
                if (v.X < 0)
                {
                    offP = new Point(-300, rand.Next(maxRows * (asize + pad) * 2) - maxRows * (asize + pad) / 2);
                }
                else
                {
                    offP = new Point(maxColumns * (asize + pad) + 300, rand.Next(maxRows * (asize + pad) * 2) - maxRows * (asize + pad) / 2);
                }
            }
            return offP;
        }

        #region Update_Canvas
        /// <summary>
        /// Leaving the surface ends a drag, so returning with the button up does not pan.
        /// </summary>
        private void drawingSurface_MouseLeave(object sender, MouseEventArgs e)
        {
            isScrolling = false;
            LogDebug.WriteLine("LEAVE");
        }

        /// <summary>
        /// Each wheel event scales by 1.1 or 0.9 about the pointer; only the sign of Delta is used.
        /// </summary>
        private void drawingSurface_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Point zoomPoint = e.GetPosition(this.drawingSurface);
            LogDebug.WriteLine("WHEEL delta {0} at [{1:N0},{2:N0}]", e.Delta, zoomPoint.X, zoomPoint.Y);
            if (e.Delta > 0)
                zoom(zoomPoint, scale * 1.1, true, true, true);
            else
                zoom(zoomPoint, scale * 0.9, true, true, true);
            showScale();
        }

        /// <summary>
        /// Only changes made while the mouse is over the slider trigger a zoom, so code that sets
        /// the value does not loop back here. The zoom is anchored at the view centre.
        /// </summary>
        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.scaleSlider.IsMouseOver)
            {
                LogDebug.WriteLine("manual slider change");
                // Minimum is 0 only during fixBaseScale, so changes made there are ignored.
                if (this.scaleSlider.Minimum != 0 && this.scaleSlider.Value != scale && this.theCanvas != null)
                {
                    zoom(centreView(), this.scaleSlider.Value, false, true, true);
                    showScale();
                }
            }
        }

        /// <summary>
        /// Changes scale while keeping zoomPoint at the same screen position: offset' = offset + (p
        /// - offset)(s' - s) / s'. Example: p = 100, offset 0 and scale 1 going to 2 give offset
        /// 50, and (100 - 50) * 2 = 100, the same screen position as before.
        /// </summary>
        private void zoom(Point zoomPoint, double newScale, bool updateSlider, bool restrictLimits, bool notifyVisuals)
        {
            double prevScale = scale;
            double prevOffsetX = offsetX;
            double prevOffsetY = offsetY;
            // Scale is held at baseScale or above.
            if (newScale <= baseScale)
                newScale = baseScale;
            SetScale(newScale, updateSlider);
            double scaleMulti = (scale - prevScale) / scale;
            offsetX += ((zoomPoint.X - prevOffsetX) * scaleMulti);
            offsetY += ((zoomPoint.Y - prevOffsetY) * scaleMulti);
            DoTransform(restrictLimits, notifyVisuals);

        }

        private void MultiplyScale(double multiply)
        {
            LogDebug.WriteLine("MultiplyScale {0}", multiply);
            SetScale(scale * multiply, true);
        }

        /// <summary>
        /// Scale floors at 0.02; the slider is updated only on request, so animation frames leave
        /// it alone.
        /// </summary>
        private void SetScale(double _scale, bool updateSlider)
        {
            LogDebug.WriteLine("SetScale {0} base {1}", _scale, baseScale);
            scale = _scale;
            if (scale <= 0.02)
                scale = 0.02;
            if (updateSlider)
            {
                double sl = scale;
                if (scaleSlider.Value != sl)
                    scaleSlider.Value = sl;
            }
        }

        #endregion

        #region LAYROUT_AND_ANIMMATE
        /// <summary>
        /// In grid mode only the order changes and baseScale is kept; banded mode regroups fully.
        /// The facet panels are left unchanged.
        /// </summary>
        private void sortBy_DropDownClosed(object sender, EventArgs e)
        {
            LogDebug.WriteLine("%%% DO_REFRESH on sortBy_DropDownClosed");
            this.doRefresh(false, false, !graph);
        }

        /// <summary>
        /// Starts a layout animation of up to three stages: PreScale returns from a zoomed scale to
        /// baseScale, Hide moves departing covers off screen, and MoveRescale moves covers to their
        /// new places while easing scale to toScale. The first two stages use half the frames at
        /// half the interval, so with Steps 50 and Sleep 10 each runs 25 frames at 5 ms, followed
        /// by 50 frames at 10 ms.
        /// </summary>
        public void DoAnimate(bool hideStage, int frames, int sleep, double toScale)
        {
            animateCount.Content = int.Parse(animateCount.Content.ToString()) + 1;
            // Any difference above 1e-8 counts as zoomed.
            bool doPreScale = Math.Abs(scale - baseScale) > 0.00000001;
            LogDebug.WriteLine("DoAnimate preScale={0}, hide={1} toScale={2}", doPreScale, hideStage, toScale);

            this.animateStage = (doPreScale ? AnimateStage.PreScale : (hideStage ? AnimateStage.Hide : AnimateStage.MoveRescale));

            this.animatePreScale = scale;
            this.animateBaseScale = baseScale;
            this.animateToScale = toScale;
            LogDebug.WriteLine(". baseScale={0}, toScale={1}", animateBaseScale, animateToScale);

            // If an album is being described, PreScale also glides it back to its place in the
            // fitted layout, as ZoomOutFromAlbum does.
            if (doPreScale && detailAlbum != null)
            {
                zoomAlbum = detailAlbum;
                fromPoint = TheCanvasPoint(new Point(zoomAlbum.DisplayPoint.X + asize / 2, zoomAlbum.DisplayPoint.Y + asize / 2));
                zoomPoint = new Point((zoomAlbum.DisplayPoint.X + asize / 2) * baseScale + canvasMarginX, (zoomAlbum.DisplayPoint.Y + asize / 2) * baseScale + canvasMargin);
                zoomScale = baseScale;
            }
            else
                zoomAlbum = null;

            this.animateSleep = sleep;
            this.animateHide = hideStage;
            this.animateFrame = 0;
            this.totFrames = frames;
            this.animateFrames = (hideStage || doPreScale) ? frames / 2 : frames;
            LogDebug.WriteLine("Set");
            if (sleep > 0)
            {
                if (this.animateTimer.IsEnabled)
                    this.animateTimer.Stop();
                LogDebug.WriteLine("Checked");
                // The half interval stays in place for the Hide stage; animateTimer_Tick restores
                // the full interval when MoveRescale starts.
                this.animateTimer.Interval = new TimeSpan(0, 0, 0, 0, (hideStage || doPreScale) ? sleep / 2 : sleep);
                LogDebug.WriteLine("Set Interval {0}", this.animateTimer.Interval.Milliseconds);
                this.animateTimer.Start();
                LogDebug.WriteLine("Initiated", this.animateTimer.Interval.Milliseconds);
            }
            else
            {
                // Without a timer, the frames of all stages run here; stage changes inside the
                // tick reset the frame count, so each repeat advances the sequence.
                int repeats = frames + (doPreScale ? frames / 2 : 0) + (hideStage ? frames / 2 : 0);
                for (int a = 1; a <= repeats; a++)
                    this.animateTimer_Tick(null, null);
            }
        }


        /// <summary>
        /// Draws one frame of the current stage and, after its last frame, moves to the next stage
        /// or finishes. Easing.easeInOutCirc receives the frame, the start value, the change and
        /// the frame count.
        /// </summary>
        private void animateTimer_Tick(object sender, EventArgs e)
        {
            this.animateFrame++;
            // Ticks after the last frame do nothing until the stage changes.
            if (this.animateFrame > this.animateFrames)
                return;
            // PreScale eases from animatePreScale to baseScale about the view centre, or keeps the
            // described album on its path home.
            if (animateStage == AnimateStage.PreScale && animatePreScale != animateBaseScale)
            {
                if (zoomAlbum == null)
                    zoom(centreView(), Easing.easeInOutCirc(animateFrame, animatePreScale, animateBaseScale - animatePreScale, this.animateFrames), false, true, false);
                else
                {
                    double z = Easing.easeInOutCirc(animateFrame, animatePreScale, animateBaseScale - animatePreScale, this.animateFrames);
                    SetScale(z, false);
                    Point newFromPoint = new Point(Easing.easeInOutCirc(animateFrame, fromPoint.X, zoomPoint.X - fromPoint.X, this.animateFrames), Easing.easeInOutCirc(animateFrame, fromPoint.Y, zoomPoint.Y - fromPoint.Y, this.animateFrames));
                    // Sets the offset that puts the album's centre at newFromPoint on screen,
                    // derived from screen = (surface - offset) * scale.
                    offsetX = zoomAlbum.DisplayPoint.X + asize / 2 - newFromPoint.X / scale;
                    offsetY = zoomAlbum.DisplayPoint.Y + asize / 2 - newFromPoint.Y / scale;
                    DoTransform(false, false);
                }
            }
            else if (this.animateStage == AnimateStage.MoveRescale && this.animateBaseScale != this.animateToScale)
            {
                // MoveRescale keeps the home offsets, so the layout grows or shrinks from its
                // top-left margin.
                SetScale(Easing.easeInOutCirc(animateFrame, this.animateBaseScale, this.animateToScale - this.animateBaseScale, this.animateFrames), false);
                //centreView confuses
                offsetX = -canvasMarginX / scale;
                offsetY = -canvasMargin / scale;
                DoTransform(false, false);
            }
            // while hiding move before moving back
            if (this.animateStage == AnimateStage.Hide || this.animateStage == AnimateStage.MoveRescale)
            {
                // Covers marked to move or leave animate themselves for this frame; all others
                // stay put.
                foreach (Album album in this.albumCollection)
                {
                    AlbumVisual av = (AlbumVisual)this.allVisuals[album.Id];
                    if (av.ToBeMoved || av.ToBeHidden)
                        av.DoAnimate(this.animateStage, this.animateFrame, this.animateFrames, this.animateBaseScale, this.animateToScale, scale);
                }
            }
            if (this.animateStage == AnimateStage.ZoomIn || this.animateStage == AnimateStage.ZoomOut)
            {
                // When the start and end scales are equal, only the position changes.
                if (animateBaseScale != animateToScale)
                {
                    double z = Easing.easeInOutCirc(animateFrame, this.animateBaseScale, this.animateToScale - this.animateBaseScale, this.animateFrames);
                    SetScale(z, false);
                }
                Point newFromPoint = new Point(Easing.easeInOutCirc(animateFrame, fromPoint.X, zoomPoint.X - fromPoint.X, this.animateFrames), Easing.easeInOutCirc(animateFrame, fromPoint.Y, zoomPoint.Y - fromPoint.Y, this.animateFrames));
                offsetX = zoomAlbum.DisplayPoint.X + asize / 2 - newFromPoint.X / scale;
                offsetY = zoomAlbum.DisplayPoint.Y + asize / 2 - newFromPoint.Y / scale;
                LogDebug.WriteLine(". . scale={0} frame posn of centre of album = {1} in canvas cords", scale, newFromPoint);
                DoTransform(false, false);
            }

            // Synchronous runs redraw each frame themselves.
            if (animateSleep == 0)
                this.Refresh();
            if (this.animateFrame == this.animateFrames)
            {
                LogDebug.WriteLine("Stage END");
                if (animateStage == AnimateStage.PreScale)
                {
                    // After PreScale, Hide runs at half frames if covers are leaving; otherwise
                    // MoveRescale runs at full frames and the full interval.
                    animateStage = this.animateHide ? AnimateStage.Hide : AnimateStage.MoveRescale;
                    animateFrames = this.animateHide ? totFrames / 2 : totFrames;
                    animateFrame = 0;
                    if (!this.animateHide)
                        this.animateTimer.Interval = new TimeSpan(0, 0, 0, 0, this.animateSleep);
                }
                else if (animateStage == AnimateStage.Hide)
                {
                    animateStage = AnimateStage.MoveRescale;
                    animateFrame = 0;
                    animateFrames = totFrames;
                    this.animateTimer.Interval = new TimeSpan(0, 0, 0, 0, this.animateSleep);
                }
                else if (animateStage == AnimateStage.MoveRescale)
                {
                    // End of the layout animation: the reached scale becomes baseScale, visuals
                    // are reset to the final transform, and the used bands become visible.
                    this.animateTimer.Stop();
                    LogDebug.WriteLine("Animate Stop");
                    animateStage = AnimateStage.None;
                    animateFrame = 0;
                    animateFrames = totFrames;

                    fixBaseScale();

                    showScale();

                    this.drawingSurface.NotifyLayoutChange(scale, offsetX, offsetY);

                    if (graph)
                        for (int a = 0; a < visibleBands; a++)
                            allBands[a].Opacity = 1;
                }
                else if (animateStage == AnimateStage.ZoomIn || animateStage == AnimateStage.ZoomOut)
                {
                    // Zoom animations end without changing baseScale.
                    this.animateTimer.Stop();
                    LogDebug.WriteLine("Animate Stop");
                    animateStage = AnimateStage.None;
                    animateFrame = 0;
                    showScale();
                    this.drawingSurface.NotifyLayoutChange(scale, offsetX, offsetY);
                }
                fadeInFilter(false);
            }
            LogDebug.WriteLine("End Frame, scale={0} offset=[{1},{2}]", scale, offsetX, offsetY);
        }

        /// <summary>
        /// A resize refits the layout to the new canvas size through a full refresh.
        /// </summary>
        private void theCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            LogDebug.WriteLine("%%% DO_REFRESH on theCanvas_SizeChanged");
            this.doRefresh();
        }

        // triggered by resize, manual scale, or animate
        private void fixBaseScale()
        {
            // Minimum is cleared first, and while it is 0 slider1_ValueChanged ignores value
            // changes; afterwards the slider cannot go below the new baseScale.
            scaleSlider.Minimum = 0;
            baseScale = scale;
            LogDebug.WriteLine("Fix baseScale={0}", scale);
            scaleSlider.Minimum = baseScale;
            this.scaleSlider.Value = baseScale;
        }

        /// <summary>
        /// Reads transform values from text boxes, each with its prefix removed; Double.Parse uses
        /// the current culture and throws on malformed text.
        /// </summary>
        private void doChange_Click(object sender, RoutedEventArgs e)
        {
            // use if need developer to change transform, but collapse is off in release, but make key to inc by small amounts, and reset on resize like now
            scale = Double.Parse(this.theScale.Text.Replace("scale=", ""));
            offsetX = Double.Parse(this.theOffsetX.Text.Replace("offsetX=", ""));
            offsetY = Double.Parse(this.theOffsetY.Text.Replace("offsetY=", ""));
            zoomX = Double.Parse(this.theScaleX.Text.Replace("scaleX=", ""));
            zoomY = Double.Parse(this.theScaleY.Text.Replace("scaleY=", ""));
            oX = Double.Parse(this.theOriginX.Text.Replace("originX=", ""));
            oY = Double.Parse(this.theOriginY.Text.Replace("originY=", ""));
            DoTransform(false, true);

        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        #endregion

        #region Filter_Handlers

        /// <summary>
        /// Restarts the debounce so that a series of changes causes one refresh, 400 ms after the
        /// last change unless the interval was shortened.
        /// </summary>
        void changedFilter(object sender, RoutedEventArgs e)
        {
            LogDebug.WriteLine("changedFilter");
            filter_Timer.Stop();
            filter_Timer.Start();
            LogDebug.WriteLine("Reset Filter Delay Timer, {0}ms", filter_Timer.Interval.Milliseconds);
        }

        /// <summary>
        /// Stops the timer so it fires only once, and restores the normal interval that link clicks
        /// shorten.
        /// </summary>
        void filter_Timer_Tick(object sender, EventArgs e)
        {
            LogDebug.WriteLine("Tick & Stop Filter Timer");
            filter_Timer.Stop();
            filter_Timer.Interval = TimeSpan.FromMilliseconds(400);
            LogDebug.WriteLine("%%% DO_REFRESH on filter timer {0}", filter.Text);
            this.doRefresh();
        }

        /// <summary>
        /// Accordion behaviour: expanding one section collapses every other expander inside the
        /// StackPanels of filterPanel.
        /// </summary>
        private void section_Expanded(object sender, RoutedEventArgs e)
        {
            Expander expander = (Expander)sender;
            foreach (UIElement ue in filterPanel.Children)
            {
                if (ue is StackPanel)
                {
                    foreach (UIElement ie in ((StackPanel)ue).Children)
                    {
                        if (ie is Expander && ie != expander)
                            ((Expander)ie).IsExpanded = false;
                    }
                }
            }
        }

        /// <summary>
        /// Resets the sliders to 0 and 10, the full range that marks the score filter as inactive.
        /// </summary>
        private void ratingClear_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.ratingSlider.Value = 0;
            this.hiRatingSlider.Value = 10;
            this.checkAllClear();
        }

        /// <summary>
        /// Ticked boxes are copied to an array first so that unchecking does not enumerate the
        /// collection it affects; each uncheck restarts the debounce.
        /// </summary>
        private void artistClear_MouseUp(object sender, MouseButtonEventArgs e)
        {
            FilterCheckbox[] fc = new FilterCheckbox[filterArtists.TickedBoxes.Count];
            filterArtists.TickedBoxes.CopyTo(fc);
            foreach (FilterCheckbox box in fc)
                box.IsChecked = false;
            this.checkAllClear();
        }

        private void genreClear_MouseUp(object sender, MouseButtonEventArgs e)
        {
            FilterCheckbox[] fc = new FilterCheckbox[filterGenres.TickedBoxes.Count];
            filterGenres.TickedBoxes.CopyTo(fc);
            foreach (FilterCheckbox box in fc)
                box.IsChecked = false;
            this.checkAllClear();
        }

        private void yearsClear_MouseUp(object sender, MouseButtonEventArgs e)
        {
            FilterCheckbox[] fc = new FilterCheckbox[filterYears.TickedBoxes.Count];
            filterYears.TickedBoxes.CopyTo(fc);
            foreach (FilterCheckbox box in fc)
                box.IsChecked = false;
            this.checkAllClear();
        }

        private void labelsClear_MouseUp(object sender, MouseButtonEventArgs e)
        {
            FilterCheckbox[] fc = new FilterCheckbox[filterLabels.TickedBoxes.Count];
            filterLabels.TickedBoxes.CopyTo(fc);
            foreach (FilterCheckbox box in fc)
                box.IsChecked = false;
            this.checkAllClear();
        }
        private void ratingsClear_MouseUp(object sender, MouseButtonEventArgs e)
        {
            FilterCheckbox[] fc = new FilterCheckbox[filterLabels.TickedBoxes.Count];
            filterLabels.TickedBoxes.CopyTo(fc);
            foreach (FilterCheckbox box in fc)
                box.IsChecked = false;
            this.checkAllClear();
        }

        private void albumNameClear_MouseUp(object sender, MouseButtonEventArgs e)
        {
            FilterButton[] fb = new FilterButton[filterAlbumNames.TickedButtons.Count];
            filterAlbumNames.TickedButtons.CopyTo(fb);
            foreach (FilterButton box in fb)
                box.IsChecked = false;
            this.checkAllClear();
        }

        /// <summary>
        /// Clears every facet and the search; the debounce collapses the resulting events into one
        /// refresh.
        /// </summary>
        private void allClear_MouseUp(object sender, MouseButtonEventArgs e)
        {
            LogDebug.WriteLine("allClear");
            ratingClear_MouseUp(null, null);
            artistClear_MouseUp(null, null);
            genreClear_MouseUp(null, null);
            yearsClear_MouseUp(null, null);
            labelsClear_MouseUp(null, null);
            // A null sender makes filterClear_MouseUp reset the search whatever its icon shows.
            filterClear_MouseUp(null, null);
            albumNameClear_MouseUp(null, null);
        }

        /// <summary>
        /// Shows the clear-all control when any filter flag from the last refresh is on or the
        /// search box holds real text.
        /// </summary>
        private void checkAllClear()
        {
            if (this.ratingClear.Visibility == Visibility.Visible ||
                this.artistClear.Visibility == Visibility.Visible ||
                this.yearsClear.Visibility == Visibility.Visible ||
                this.labelsClear.Visibility == Visibility.Visible ||
                this.genreClear.Visibility == Visibility.Visible ||
                this.albumNameClear.Visibility == Visibility.Visible ||
                (this.filter.Text != "" && this.filter.Text != nullSearchString))
                this.allClear.Visibility = Visibility.Visible;
            else
                this.allClear.Visibility = Visibility.Hidden;
            this.labelAllClear.Visibility = this.allClear.Visibility;
        }

        /// <summary>
        /// Keeps the two score sliders in order, copies both values rounded to one decimal into
        /// both selection ranges, writes the range text and restarts the debounce. ratingRange is
        /// null while the window is still being constructed.
        /// </summary>
        private void ratingSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.ratingRange != null)
            {
                filter_Timer.Stop();
                filter_Timer.Start();
                LogDebug.WriteLine("Reset Filter Timer");
                // The slider that moved past the other is pulled back to it; sender tells the two
                // sliders apart.
                if (ratingSlider.Value > hiRatingSlider.Value)
                {
                    if (sender == ratingSlider)
                        ratingSlider.Value = Math.Round(hiRatingSlider.Value, 1);
                    else
                        hiRatingSlider.Value = Math.Round(ratingSlider.Value, 1);
                }
                this.ratingSlider.SelectionStart = Math.Round(this.ratingSlider.Value, 1);
                this.ratingSlider.SelectionEnd = Math.Round(this.hiRatingSlider.Value, 1);
                this.hiRatingSlider.SelectionStart = Math.Round(this.ratingSlider.Value, 1);
                this.hiRatingSlider.SelectionEnd = Math.Round(this.hiRatingSlider.Value, 1);

                // Examples of the text: 0 and 10 give "All"; equal ends give a single score; 3 and
                // 10 give "At least" 3; 0 and 8 give "Up to" 8; any other range shows both ends
                // joined by "to".
                if (this.ratingSlider.SelectionStart == 0 && this.ratingSlider.SelectionEnd == 10)
                    this.ratingRange.Content = "All";
                else if (this.ratingSlider.SelectionStart == this.ratingSlider.SelectionEnd)
                    this.ratingRange.Content = HTMLGenerator.formatScore(this.ratingSlider.SelectionEnd);
                else if (this.ratingSlider.SelectionStart > 0 && this.ratingSlider.SelectionEnd < 10)
                    this.ratingRange.Content = HTMLGenerator.formatScore(this.ratingSlider.SelectionStart) + " to " + HTMLGenerator.formatScore(this.ratingSlider.SelectionEnd);
                else if (this.ratingSlider.SelectionStart > 0)
                    this.ratingRange.Content = "At least " + HTMLGenerator.formatScore(this.ratingSlider.SelectionStart);
                else if (this.ratingSlider.SelectionEnd < 10)
                    this.ratingRange.Content = "Up to " + HTMLGenerator.formatScore(this.ratingSlider.SelectionEnd);
            }
        }

        /// <summary>
        /// The close icon fades up to full opacity on hover and back to a quarter on leave.
        /// </summary>
        private void image1_MouseEnter(object sender, MouseEventArgs e)
        {
            DoubleAnimation cAnimation = new DoubleAnimation();
            cAnimation.From = this.closeIcon.Opacity;
            cAnimation.To = 1.0;
            cAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300));
            closeIcon.BeginAnimation(OpacityProperty, cAnimation);
        }

        private void image1_MouseLeave(object sender, MouseEventArgs e)
        {
            DoubleAnimation cAnimation = new DoubleAnimation();
            cAnimation.From = this.closeIcon.Opacity;
            cAnimation.To = 0.25;
            cAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 250));
            closeIcon.BeginAnimation(OpacityProperty, cAnimation);
        }

        private void closeIcon_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        #endregion

        #region AnimateTransitions

        private void filterBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            this.fadeInFilter(true);
        }

        /// <summary>
        /// Shows the filter panel fully when forced, or when the layout's left margin is in view
        /// (offsetX below 0) and the panel is dimmed.
        /// </summary>
        private void fadeInFilter(bool force)
        {
            if (force || (filterBorder.Opacity < 1 && offsetX < 0))
            {
                DoubleAnimation cAnimation = new DoubleAnimation();
                cAnimation.From = this.filterBorder.Opacity;
                cAnimation.To = 1;
                cAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 100));
                filterBorder.BeginAnimation(OpacityProperty, cAnimation);
            }
        }

        private void filterBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            fadeOutFilter(false);
        }

        /// <summary>
        /// Dims the panel to a quarter when forced, or when panning has moved the layout under it
        /// (offsetX above 0); at exactly 0 neither fade runs.
        /// </summary>
        private void fadeOutFilter(bool force)
        {
            if (force || (offsetX > 0 && filterBorder.Opacity == 1))
            {
                DoubleAnimation cAnimation = new DoubleAnimation();
                cAnimation.From = this.filterBorder.Opacity;
                cAnimation.To = .25;
                cAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 100));
                filterBorder.BeginAnimation(OpacityProperty, cAnimation);
            }
        }

        /// <summary>
        /// A hidden element is made visible at opacity 0 before fading in, so it does not flash at
        /// full opacity.
        /// </summary>
        private void fadeIn(UIElement c, int ms)
        {
            if (c.Visibility == Visibility.Hidden)
            {
                c.Opacity = 0;
                c.Visibility = Visibility.Visible;
            }
            if (c.Opacity < 1)
            {
                DoubleAnimation cAnimation = new DoubleAnimation();
                cAnimation.From = c.Opacity;
                cAnimation.To = 1;
                cAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, ms));
                c.BeginAnimation(OpacityProperty, cAnimation);
            }
        }

        /// <summary>
        /// Element of the latest fadeOut, hidden once its fade completes; a newer fadeOut replaces
        /// it.
        /// </summary>
        private UIElement fadedControl = null;
        private void fadeOut(UIElement c, int ms)
        {
            if (c.Opacity > 0)
            {
                DoubleAnimation cAnimation = new DoubleAnimation();
                fadedControl = c;
                cAnimation.From = c.Opacity;
                cAnimation.To = 0;
                cAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, ms));
                cAnimation.Completed += new EventHandler(opAnimation_Completed);
                c.BeginAnimation(OpacityProperty, cAnimation);
            }
        }

        /// <summary>
        /// Hides the element only if it is still fully transparent, so a fade-in started in the
        /// meantime keeps it visible.
        /// </summary>
        private void opAnimation_Completed(object sender, EventArgs e)
        {
            if (fadedControl.Opacity == 0)
            {
                fadedControl.Visibility = Visibility.Hidden;
            }
        }
        #endregion

        #region Album_Handlers
        /// <summary>
        /// Queue and play differ only in the second argument; Alt and Shift count only when held
        /// alone.
        /// </summary>
        private void queueBtn_Click(object sender, RoutedEventArgs e)
        {
            if (Player != null && this.detailAlbum != null)
                Player.PlayAlbum(this.detailAlbum.Album.Id, true, Keyboard.Modifiers == ModifierKeys.Alt, Keyboard.Modifiers == ModifierKeys.Shift);
        }

        private void playBtn_Click(object sender, RoutedEventArgs e)
        {
            if (Player != null && this.detailAlbum != null)
                Player.PlayAlbum(this.detailAlbum.Album.Id, false, Keyboard.Modifiers == ModifierKeys.Alt, Keyboard.Modifiers == ModifierKeys.Shift);
        }

        #endregion

        #region Sort_Handler
        private void hiliteSort(object sender, MouseEventArgs e)
        {
            ((Label)sender).Background = Brushes.LightBlue;
        }

        /// <summary>
        /// Toggles a facet's sort label between quantity order and name order (chronological order
        /// for years) and rebuilds only that panel; RestrictFilterGroups reads the label's ending.
        /// </summary>
        private void clickSort(object sender, MouseButtonEventArgs e)
        {
            Label s = (Label)sender;
            if (s.Name == "sortYears")
            {
                if (s.Content.ToString().EndsWith("Quantity"))
                    s.Content = "Sort: Chronological";
                else if (s.Content.ToString().EndsWith("Chronological"))
                    s.Content = "Sort: Quantity";
            }
            else
            {
                if (s.Content.ToString().EndsWith("Quantity"))
                    s.Content = "Sort: A-Z";
                else if (s.Content.ToString().EndsWith("A-Z"))
                    s.Content = "Sort: Quantity";
            }
            if (s.Name == "sortArtists")
                this.RestrictFilterGroups(2);
            else if (s.Name == "sortGenres")
                this.RestrictFilterGroups(3);
            else if (s.Name == "sortYears")
                this.RestrictFilterGroups(4);
            else if (s.Name == "sortLabels")
                this.RestrictFilterGroups(5);
        }

        private void dehiliteSort(object sender, MouseEventArgs e)
        {
            ((Label)sender).Background = Brushes.LightCyan;
        }

        /// <summary>
        /// Hover images change only for the mode that is not active.
        /// </summary>
        private void nogroup_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.graph)
                this.nogroup.Source = new BitmapImage(new Uri("pack://application:,,,/PivotViewer;component/nogroup_1.png"));
        }

        private void nogroup_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.graph)
                this.nogroup.Source = new BitmapImage(new Uri("pack://application:,,,/PivotViewer;component/nogroup_0.png"));
        }

        private void group_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!this.graph)
                this.group.Source = new BitmapImage(new Uri("pack://application:,,,/PivotViewer;component/group_1.png"));
        }

        private void group_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!this.graph)
                this.group.Source = new BitmapImage(new Uri("pack://application:,,,/PivotViewer;component/group_0.png"));
        }

        /// <summary>
        /// Switches to grid mode and lays out again without rebuilding the facet panels.
        /// </summary>
        private void nogroup_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.graph = false;
            this.nogroup.Source = new BitmapImage(new Uri("pack://application:,,,/PivotViewer;component/nogroup_2.png"));
            this.group.Source = new BitmapImage(new Uri("pack://application:,,,/PivotViewer;component/group_0.png"));
            LogDebug.WriteLine("%%% DO_REFRESH on nogroup_MouseUp");
            this.doRefresh(false, false, false);
        }

        /// <summary>
        /// Switches to banded mode and lays out again without rebuilding the facet panels.
        /// </summary>
        private void group_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.graph = true;
            this.nogroup.Source = new BitmapImage(new Uri("pack://application:,,,/PivotViewer;component/nogroup_0.png"));
            this.group.Source = new BitmapImage(new Uri("pack://application:,,,/PivotViewer;component/group_2.png"));
            LogDebug.WriteLine("%%% DO_REFRESH on group_MouseUp");
            this.doRefresh(false, false, false);
        }

        #endregion

        #region Filter_Handlers
        /// <summary>
        /// Placeholder text shown in an empty search box; every search test treats it as empty.
        /// </summary>
        private string nullSearchString = "Search...";

        /// <summary>
        /// Search text at the moment the box got focus, so losing focus refreshes only if the text
        /// changed.
        /// </summary>
        private string beforeFilter = "";
        /// <summary>
        /// Restores the placeholder when the box is left empty, sets the icon to search or cancel,
        /// and hides the suggestions.
        /// </summary>
        private void filter_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            LogDebug.WriteLine("%%% LOSTFOCUS " + filter.Text);
            if (filter.Text == "")
            {
                filter.Text = nullSearchString;
                filter.FontStyle = FontStyles.Italic;
                filter.Foreground = Brushes.LightGray;
                filterClear.Source = new BitmapImage(new Uri("pack://application:,,,/PivotViewer;component/Search.png"));
            }
            else
                filterClear.Source = new BitmapImage(new Uri("pack://application:,,,/PivotViewer;component/cancel.png"));
            if (filter.Text != beforeFilter)
                changedFilter(sender, null);
            filterPresetList.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Clears the placeholder so typing starts in an empty box.
        /// </summary>
        private void filter_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            beforeFilter = filter.Text;
            if (filter.Text == nullSearchString)
            {
                filter.FontStyle = FontStyles.Normal;
                filter.Text = "";
                filter.Foreground = Brushes.Black;
            }
            filterClear.Source = new BitmapImage(new Uri("pack://application:,,,/PivotViewer;component/Search.png"));
        }

        /// <summary>
        /// While the box has focus and holds real text, offers matching presets: first keys that
        /// start with the text or contain it after a space, then keys that contain it anywhere
        /// else, each pass in sorted order. Typing "bar" would list "Baroque (period)" in the first
        /// pass and "Cabaret (genre)" in the second.
        /// </summary>
        private void filter_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // This handler can run during construction, before the list exists.
                if (filterPresetList == null)
                    return;
                if (filter.Text == nullSearchString || filter.Text == "")
                {
                    filterPresetList.Visibility = Visibility.Collapsed;
                }
                else
                {
                    filter.FontStyle = FontStyles.Normal;
                    filter.Foreground = Brushes.Black;
                    // Text set by code while the box is unfocused, such as from a detail link,
                    // shows no suggestions.
                    if (filter.IsKeyboardFocused)
                    {
                        ArrayList filtered = new ArrayList();
                        foreach (string key in filterPresets.Keys)
                        {
                            if (key.ToLower().StartsWith(filter.Text.ToLower()) || key.ToLower().Contains(" " + filter.Text.ToLower()))  // whole word matches here
                                filtered.Add(key);
                        }
                        foreach (string key in filterPresets.Keys)
                        {
                            if ((!filtered.Contains(key) && key.ToLower().Contains(filter.Text.ToLower())))
                                filtered.Add(key);
                        }
                        filterPresetList.Items.Clear();
                        if (filtered.Count > 0)
                        {
                            foreach (string item in filtered)
                            {
                                ListBoxItem aItem = new ListBoxItem();
                                aItem.MouseEnter += new MouseEventHandler(i_MouseEnter);
                                aItem.MouseLeave += new MouseEventHandler(i_MouseLeave);
                                aItem.PreviewMouseDown += new MouseButtonEventHandler(i_PreviewMouseDown);
                                aItem.Width = 200;
                                aItem.Background = Brushes.LemonChiffon;
                                aItem.Content = item;
                                filterPresetList.Items.Add(aItem);
                            }
                            ShowPresets();
                        }
                        else
                        {
                            filterPresetList.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Picking a suggestion puts its key, including any category suffix, into the search box;
        /// setting beforeFilter stops the coming focus loss from restarting the debounce a second
        /// time.
        /// </summary>
        private void i_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.filter.Text = ((ListBoxItem)sender).Content.ToString();
            this.beforeFilter = filter.Text;
            this.changedFilter(sender, null);
            this.artistExpander.Focus();
            this.filterPresetList.Visibility = Visibility.Collapsed;

        }

        private void i_MouseLeave(object sender, MouseEventArgs e)
        {
            ((ListBoxItem)sender).Background = Brushes.LemonChiffon;
        }

        private void i_MouseEnter(object sender, MouseEventArgs e)
        {
            ((ListBoxItem)sender).Background = Brushes.LightSteelBlue;
        }

        /// <summary>
        /// The icon doubles as search and cancel: when it shows cancel, or when code calls this
        /// handler with a null sender, the search resets to the placeholder. The debounce restarts
        /// in either case.
        /// </summary>
        private void filterClear_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (sender == null || !filterClear.Source.ToString().EndsWith("Search.png"))
            {
                filter.Text = nullSearchString;
                filter.FontStyle = FontStyles.Italic;
                filter.Foreground = Brushes.LightGray;
                checkAllClear();
                filterClear.Source = new BitmapImage(new Uri("pack://application:,,,/PivotViewer;component/Search.png"));
            }
            this.artistExpander.Focus();
            changedFilter(sender, null);
        }

        void ShowPresets()
        {
            filterPresetList.Visibility = Visibility.Visible;
        }
        #endregion


        /// <summary>
        /// Closing the window disposes its resources.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            LogDebug.ShowMemoryUsage();
            LogDebug.WriteLine("Closed PivotViewer");
            LogDebug.WriteLine("==========================================================");
            this.Dispose();
            LogDebug.ShowMemoryUsage();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #region IDisposable Support
        private bool disposed = false; // To detect redundant calls

        /// <summary>
        /// Releases the drawing surface and drops the collections on the first call only; the
        /// finalizer passes false, which releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    this.drawingSurface.Dispose();                    
                    allVisuals = new Hashtable();
                    allBands = new BandVisual[0];
                    albumCollection = new AlbumCollection();
                    viewCollection = new AlbumCollection();
                }
            }
            disposed = true;
        }

        ~PivotWindow()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        #endregion

        #region Touch

        /// <summary>
        /// Manipulation positions are reported relative to the window, and the touched element is
        /// raised above its siblings: it gets a Z-index equal to the child count, while the others
        /// get their own index.
        /// </summary>
        private void drawingSurface_ManipulationStarting(object sender, ManipulationStartingEventArgs args)
        {
            // Specify the container
            args.ManipulationContainer = this;

            // Bring the manipulated child to the front of its Canvas
            FrameworkElement element = args.Source as FrameworkElement;
            Panel pnl = element.Parent as Panel;

            // To the maximum Z-index for the other children
            for (int index = 0; index < pnl.Children.Count; index++)
            {
                Panel.SetZIndex(pnl.Children[index], pnl.Children[index] == element ? pnl.Children.Count : index);
            }

            args.Handled = true;
            base.OnManipulationStarting(args);
        }


        /// <summary>
        /// Applies a pinch and drag to the current matrix, then reads scale and offsets back from
        /// it so that DoTransform can clamp and rewrite the transform. Only the horizontal scale,
        /// M11, is kept.
        /// </summary>
        private void drawingSurface_ManipulationDelta(object sender, ManipulationDeltaEventArgs args)
        {
            MatrixTransform xform = (args.Source as UIElement).RenderTransform as MatrixTransform;
            Matrix matrix = xform.Matrix;
            ManipulationDelta delta = args.DeltaManipulation;
            Point center = args.ManipulationOrigin;

            matrix.ScaleAt(delta.Scale.X, delta.Scale.Y, center.X, center.Y);
            matrix.Translate(delta.Translation.X, delta.Translation.Y);

            SetScale(matrix.M11, true);
            // Inverse of DoTransform's translation of -offset * scale.
            offsetX = -matrix.OffsetX / scale;
            offsetY = -matrix.OffsetY / scale;

            // apply back onto drawingSurface and restrict limits
            this.DoTransform(true, true);
            args.Handled = true;

            base.OnManipulationDelta(args);
        }

        private void drawingSurface_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            LogDebug.WriteLine("drawingSurface_ManipulationCompleted");
        }

        /// <summary>
        /// A touch press starts the same click timing as the mouse, using drawing-surface
        /// coordinates.
        /// </summary>
        private void drawingSurface_TouchDown(object sender, TouchEventArgs e)
        {
            if (drawingSurface.IsManipulationEnabled)
            {
                screenPos = e.GetTouchPoint(drawingSurface).Position;
                clickWatch.Reset();
                clickWatch.Start();
            }
        }

        /// <summary>
        /// A tap is a touch shorter than 250 ms with less than 20 units of horizontal movement.
        /// </summary>
        private void drawingSurface_TouchUp(object sender, TouchEventArgs e)
        {
            if (drawingSurface.IsManipulationEnabled)
            {
                clickWatch.Stop();
                TouchPoint touchPos = e.GetTouchPoint(drawingSurface);
                if (clickWatch.ElapsedMilliseconds < 250)
                {
                    if ((Math.Abs(touchPos.Position.X - screenPos.X) < 20))
                    {
                        CaptureClick(touchPos.Position);
                    }
                }
            }
        }
        #endregion
    }
}
