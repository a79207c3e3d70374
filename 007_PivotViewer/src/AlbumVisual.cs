/*
 * Draws one album as a square image of side asize on a DrawingCanvas, and moves it in animated
 * steps. The constructor picks the blank placeholder, a small decoded thumbnail or a full
 * thumbnail. Later, DoPaint swaps in the full thumbnail or the cover when the surface's
 * LayoutChange events report enough zoom. Moves happen in two phases: SetMoveTo records the start
 * and the target, then the caller drives DoAnimate frame by frame. Each frame shifts the visual
 * through Offset, and only the final frame repaints at the target. The last painted corner is kept
 * in pt so any change of state can repaint in place, and Dispose unhooks the surface event.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using MP3db;
using CustomFunctions;

namespace PivotViewer
{
    class AlbumVisual : DrawingVisual, IDisposable
    {
        /// <summary>
        /// id becomes indexNo, which is used only to choose which album's animation gets logged.
        /// size is the side of the square in canvas units, so its on-screen width is size times the
        /// current zoom.
        /// </summary>
        public AlbumVisual(Album a, DrawingCanvas c, int id, int size)
        {
            Album = a;
            surface = c;
            indexNo = id;
            asize = size;

            coverLocation = a.NewCoverFileName();
            thumbLocation = a.AnyLocalThumbFile();

            // This subscription is what lets the visual upgrade its image on zoom. Dispose removes
            // it; without that, the surface keeps calling this object.
            surface.LayoutChange += surface_LayoutChange;
            // The surface's parent must be a Canvas, because its ActualWidth and ActualHeight give
            // the viewport size for the visibility tests. Any other parent makes this cast throw.
            parent = (Canvas)surface.Parent;
            // An empty path, the shared blank picture, a remote http: address or a missing file
            // all fall back to the static placeholder, so nothing is read from disk.
            if (thumbLocation == "" || thumbLocation.Contains("blankcd") ||
                thumbLocation.StartsWith("http:") ||
                !File.Exists(thumbLocation))
            {
                thumb = blankThumb;
            }
            else
            {
                LogDebug.WriteLine(". load image {0}", thumbLocation);
                // With more than 2000 albums the image is decoded at only 35 by 35 pixels. The
                // full thumbnail is then loaded by DoPaint only once the small one stops being
                // shown, or when a cover fallback needs it.
                if (smallThumbSize > 0 && PivotWindow.AlbumCount > 2000)
                {
                    showSmallThumb = true;
                    smallThumb = getImage(thumbLocation, (int)smallThumbSize);
                    LogDebug.WriteLine(". loaded small thumbnail {0}x{1} {2}x{3}", smallThumb.Width, smallThumb.Height, smallThumb.PixelWidth, smallThumb.PixelHeight);
                }
                else
                {
                    thumb = getImage(thumbLocation);
                    LogDebug.WriteLine(". loaded thumbnail {0}x{1} {2}x{3}", thumb.Width, thumb.Height, thumb.PixelWidth, thumb.PixelHeight);
                }
            }
        }

        /// <summary>
        /// Switches to the cover at once, whatever the zoom. Nothing in this class sets showCover
        /// back to false.
        /// </summary>
        public void ForceCover()
        {
            showCover = true;
            DoPaint();
        }

        private BitmapImage getImage(string location)
        {
            return getImage(location, 0);
        }
        /// <summary>
        /// A size above zero decodes the file at size by size pixels; zero keeps the file's own
        /// resolution. OnLoad caches the pixels in memory so the file need not stay open. Freezing,
        /// when allowed, makes the bitmap immutable so it can be shared and rendered without change
        /// tracking.
        /// </summary>
        private BitmapImage getImage(string location, int size)
        {
            var fullImg = new BitmapImage();
            fullImg.BeginInit();
            if (size > 0)
            {
                fullImg.DecodePixelHeight = size;
                fullImg.DecodePixelWidth = size;
            }
            fullImg.UriSource = new Uri(location);
            fullImg.CacheOption = BitmapCacheOption.OnLoad; 
            fullImg.CreateOptions = BitmapCreateOptions.DelayCreation;
            fullImg.EndInit();
            if (fullImg.CanFreeze)
            {
                fullImg.Freeze();
            }
            return fullImg;
        }

        /// <summary>
        /// Setting the flag repaints the album in place.
        /// </summary>
        public bool SelectedAlbum
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                DoPaint();
            }

        }

        /// <summary>
        /// Repaints at the last corner passed in, so a new image can be drawn without the caller
        /// knowing the position.
        /// </summary>
        public void DoPaint()
        {
            DoPaint(pt);
        }
        /// <summary>
        /// RenderOpen replaces the whole previous drawing, so each call must draw the complete
        /// image. The corner is stored first so that later parameterless repaints and HaltAnimation
        /// use it.
        /// </summary>
        public void DoPaint(Point topLeftCorner)
        {
            try
            {
                Size boxSize = new Size(asize, asize);

                pt = topLeftCorner;
                using (DrawingContext dc = RenderOpen())
                {
                    ImageSource img;
                    if (showCover)
                    {
                        // The cover is resolved once and then cached. A cover file that is
                        // missing, remote or the placeholder falls back to the thumbnail, and the
                        // full thumbnail is loaded if only the small one was decoded. If the
                        // thumbnail path is itself the placeholder, the large blank picture is
                        // used instead.
                        if (cover == null)
                        {
                            if (coverLocation.Contains("blankcd") ||
                                coverLocation.StartsWith("http:") ||
                                !File.Exists(coverLocation))
                            {
                                if (thumbLocation.Contains("blankcd"))
                                {
                                    cover = blankCover;
                                }
                                else
                                {
                                    if (thumb == null)
                                    {
                                        thumb = getImage(thumbLocation);
                                    }
                                    cover = thumb;
                                }
                            }
                            else
                            {
                                cover = getImage(coverLocation);
                            }
                        }
                        img = cover;
                    }
                    else
                    {
                        // The small thumbnail is drawn only while zoom keeps the album tiny.
                        // Otherwise the full thumbnail is loaded the first time it is needed.
                        if (showSmallThumb && smallThumb != null)
                        {
                            img = smallThumb;
                        }
                        else
                        {
                            if (thumb == null)
                            {
                                thumb = getImage(thumbLocation);
                            }
                            img = thumb;
                        }
                    }
                    if (showCover)
                    {
                        dc.DrawImage(img, new Rect(topLeftCorner, boxSize));
                    }
                    else
                    {
                        dc.DrawImage(img, new Rect(topLeftCorner, boxSize));
                    }
                    dc.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors from loading or drawing are logged here and not rethrown to the caller.
                LogDebug.WriteLine("Exception in doPaint: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Setting the point repaints there immediately. SetMoveTo, by contrast, only prepares an
        /// animation.
        /// </summary>
        public Point DisplayPoint
        {
            get
            {
                return pt;
            }
            set
            {
                pt = value;
                DoPaint();
            }
        }

        /// <summary>
        /// e.Scale is the zoom factor and OffsetX/OffsetY are the viewport's top-left corner in
        /// canvas units. The viewport rectangle is therefore the parent's pixel size divided by the
        /// scale.
        /// </summary>
        void surface_LayoutChange(object sender, LayoutChangeEventArgs e)
        {
            currentScale = e.Scale;
            // The cover is loaded once the album would be wider than 400 pixels on screen, and
            // only while it is visible. For example, asize 100 at scale 5 gives 500.
            if (!showCover && this.Visible && (asize * e.Scale > coverSize))
            {
                Rect bounds = new Rect(e.OffsetX, e.OffsetY, parent.ActualWidth / e.Scale, parent.ActualHeight / e.Scale);
                Rect u = Rect.Intersect(bounds, this.ContentBounds);
                // At least a tenth of the cover threshold, 40 canvas units, must overlap the
                // viewport in both directions. Albums that only graze the edge keep their
                // thumbnail.
                if (u.Width > coverSize / 10 && u.Height > coverSize / 10)
                {
                    showCover = true;
                    DoPaint();
                }
            }
            // Above 35 screen pixels (for example, asize 10 at scale 4 gives 40), the full
            // thumbnail replaces the small one. This happens only when the whole album lies inside
            // the viewport.
            if (showSmallThumb && !showCover &&
                Visible && (asize * e.Scale > smallThumbSize))
            {
                Rect bounds = new Rect(e.OffsetX, e.OffsetY, parent.ActualWidth / e.Scale, parent.ActualHeight / e.Scale);
                if (bounds.Contains(this.ContentBounds))
                {
                    showSmallThumb = false;
                    DoPaint();
                }
            }
            else if (smallThumb != null && smallThumbSize > 0 && !showSmallThumb &&
                !showCover && (asize * e.Scale <= smallThumbSize))
            {
                showSmallThumb = true;
                DoPaint();
            }
        }

        /// <summary>
        /// Only records the move: the start is the current painted corner, and nothing is drawn
        /// until DoAnimate runs the frames.
        /// </summary>
        public void SetMoveTo(double x, double y)
        {
            fromPoint = pt;
            toPoint = new Point(x, y);
            ToBeMoved = true;
            if (indexNo == debugAlbum)
            {
                LogDebug.WriteLine("ANIMATE #{0} [{1}] -> [{2}]", indexNo, fromPoint, toPoint);
            }
        }

        /// <summary>
        /// Called once per frame for each stage, with frame 1 as the first. Frame 1 resets state,
        /// middle frames shift the drawing through Offset without repainting, and the final frame
        /// repaints at toPoint. Albums being hidden run through the same frames during the Hide
        /// stage.
        /// </summary>
        public void DoAnimate(PivotWindow.AnimateStage stage, int frame, int totFrames, double fromScale, double toScale, double curScale)
        {
            if ((ToBeMoved && stage == PivotWindow.AnimateStage.MoveRescale)
                || (ToBeHidden && stage == PivotWindow.AnimateStage.Hide))
            {
                if (frame == 1)
                {
                    v0 = new Vector(0, 0);
                    // When the zoom changes during the move, each endpoint is converted to screen
                    // coordinates with its own scale, so the path is eased in screen space.
                    if ((ToBeMoved && stage == PivotWindow.AnimateStage.MoveRescale) && fromScale != toScale)
                    {
                        fromPointInFromScale = new Point(fromPoint.X * fromScale, fromPoint.Y * fromScale);
                        toPointInToScale = new Point(toPoint.X * toScale, toPoint.Y * toScale);
                    }
                    // Full opacity from the first frame makes an album that an earlier hide made
                    // transparent show again.
                    this.Opacity = 1.0;
                }
                else if (frame < totFrames)
                {
                    if ((ToBeMoved && stage == PivotWindow.AnimateStage.MoveRescale) && fromScale != toScale)
                    {
                        //A point in the FROM scale is multiplied by the TO scale to get a point
                        //in the TO scale. 
                        double x0 = Easing.easeInOutCubic(frame, fromPointInFromScale.X, toPointInToScale.X - fromPointInFromScale.X, totFrames);
                        double y0 = Easing.easeInOutCubic(frame, fromPointInFromScale.Y, toPointInToScale.Y - fromPointInFromScale.Y, totFrames);
                        //now we have to convert that back into FROM scale and subtract our position,
                        //because the animations work in that space
                        x0 = x0 / curScale - fromPoint.X;
                        // Worked example: fromPoint x 10 at fromScale 2 gives 20, and toPoint x 30
                        // at toScale 1 gives 30. At the middle frame the cubic ease yields 25.
                        // With curScale 1.5 that is 16.67 canvas units, so the offset is 6.67.
                        y0 = y0 / curScale - fromPoint.Y;

                        // A zero offset leaves the previous Offset in place.
                        if (x0 != 0 || y0 != 0)
                        {
                            v = new Vector(x0, y0);
                            Rect bounds = new Rect(PivotWindow.offsetX, PivotWindow.offsetY, parent.ActualWidth / (PivotWindow.scale), parent.ActualHeight / (PivotWindow.scale));
                            // An empty drawing reports an infinite X in ContentBounds, so albums
                            // that have never been painted are skipped.
                            if (ContentBounds.X < Int32.MaxValue)
                            {
                                // ContentBounds ignores Offset. The shift is applied only if the
                                // album's new or previous displaced position touches the viewport,
                                // which is built from PivotWindow's current offset and scale.
                                if (bounds.IntersectsWith(new Rect(ContentBounds.X + v.X, ContentBounds.Y + v.Y, ContentBounds.Width, ContentBounds.Height)) ||
                                    bounds.IntersectsWith(new Rect(ContentBounds.X + v0.X, ContentBounds.Y + v0.Y, ContentBounds.Width, ContentBounds.Height)))
                                {

                                    Offset = v;
                                    if (indexNo == debugAlbum)
                                    {
                                        LogDebug.WriteLine(". move #{0} frame#{1} offset=[{2}]", indexNo, frame, v);
                                    }
                                }
                            }
                            // v0 advances even when Offset was not applied, so the next frame
                            // tests against this frame's position.
                            v0 = v;
                        }
                    }
                    else if (stage == PivotWindow.AnimateStage.Hide)
                    {
                        // Hiding moves linearly, with no easing, from offset 0 towards toPoint
                        // minus fromPoint.
                        double x0 = Easing.easeNone(frame, 0, toPoint.X - fromPoint.X, totFrames);
                        double y0 = Easing.easeNone(frame, 0, toPoint.Y - fromPoint.Y, totFrames);

                        if (x0 != 0 || y0 != 0)
                        {
                            v = new Vector(x0, y0);
                            Rect bounds = new Rect(PivotWindow.offsetX, PivotWindow.offsetY, parent.ActualWidth / (PivotWindow.scale), parent.ActualHeight / (PivotWindow.scale));
                            if (ContentBounds.X < Int32.MaxValue)
                            {
                                if (bounds.IntersectsWith(new Rect(ContentBounds.X + v.X, ContentBounds.Y + v.Y, ContentBounds.Width, ContentBounds.Height)) ||
                                    bounds.IntersectsWith(new Rect(ContentBounds.X + v0.X, ContentBounds.Y + v0.Y, ContentBounds.Width, ContentBounds.Height)))
                                {

                                    Offset = v;
                                    if (indexNo == debugAlbum)
                                    {
                                        LogDebug.WriteLine(". move #{0} frame#{1} offset=[{2}]", indexNo, frame, v);
                                    }
                                }
                            }
                            v0 = v;
                        }
                    }
                    else
                    {
                        // Without a zoom change, the offset is eased directly in canvas units,
                        // from 0 at the start to toPoint minus fromPoint at the end.
                        double x0 = Easing.easeInOutCubic(frame, 0, toPoint.X - fromPoint.X, totFrames);
                        double y0 = Easing.easeInOutCubic(frame, 0, toPoint.Y - fromPoint.Y, totFrames);

                        if (x0 != 0 || y0 != 0)
                        {
                            v = new Vector(x0, y0);
                            Rect bounds = new Rect(PivotWindow.offsetX, PivotWindow.offsetY, parent.ActualWidth / (PivotWindow.scale), parent.ActualHeight / (PivotWindow.scale));
                            if (ContentBounds.X < Int32.MaxValue)
                            {
                                if (bounds.IntersectsWith(new Rect(ContentBounds.X + v.X, ContentBounds.Y + v.Y, ContentBounds.Width, ContentBounds.Height)) ||
                                    bounds.IntersectsWith(new Rect(ContentBounds.X + v0.X, ContentBounds.Y + v0.Y, ContentBounds.Width, ContentBounds.Height)))
                                {
                                    Offset = v;
                                    if (indexNo == debugAlbum)
                                    {
                                        LogDebug.WriteLine(". move #{0} frame#{1} offset=[{2}]", indexNo, frame, v);
                                    }
                                }
                            }
                            v0 = v;
                        }
                    }
                }
                else
                {
                    // The last frame folds the movement into the drawing itself: Offset is cleared
                    // and the image is repainted at the target, which also updates pt.
                    Offset = new Vector(0, 0);
                    DoPaint(new Point(toPoint.X, toPoint.Y));
                    if (indexNo == debugAlbum)
                    {
                        LogDebug.WriteLine(". finish #{0} @ [{1},{2}]", indexNo, toPoint.X, toPoint.Y);
                    }
                    this.ToBeMoved = false;
                    // This also runs on the last Hide frame. There, the hide block below sets
                    // Visible back to false on the same call.
                    this.Visible = true;
                }
            }
            // Hiding completes on the final frame. The album is marked invisible and made
            // transparent, after the block above has repainted it at toPoint.
            if (stage == PivotWindow.AnimateStage.Hide && ToBeHidden)
            {
                if (indexNo == debugAlbum)
                {
                    LogDebug.WriteLine(". hiding #{0}", indexNo);
                }

                if (frame == totFrames)
                {
                    ToBeHidden = false;
                    Visible = false;
                    this.Opacity = 0.0;
                }
            }
        }

        /// <summary>
        /// The current Offset is folded into pt so the next SetMoveTo starts where the cover is
        /// shown. For example, pt (100,50) with Offset (20,-10) becomes (120,40), and the cover
        /// is repainted there.
        /// </summary>
        public void HaltAnimation()
        {
            if (this.Offset.X != 0 || this.Offset.Y != 0)
            {
                Vector v0 = this.Offset;
                this.Offset = new Vector(0, 0);
                pt = new Point(pt.X + v0.X, pt.Y + v0.Y);
                DoPaint();
                if (indexNo == debugAlbum)
                {
                    LogDebug.WriteLine("Halted #{0} animation at {1}", indexNo, pt);
                }
            }
        }

        public int Band { get; set; }

        Canvas parent;

        DrawingCanvas surface;
        BitmapImage thumb;
        BitmapImage cover;
        /// <summary>
        /// Once true, this stays true for the life of the visual.
        /// </summary>
        bool showCover = false;
        public Album Album;

        int debugAlbum = -1;
        /// <summary>
        /// On-screen pixel width above which the cover replaces the thumbnail.
        /// </summary>
        double coverSize = 400;

        BitmapImage smallThumb;
        /// <summary>
        /// Serves both as the decode size of the small thumbnail and as the on-screen pixel width
        /// at or below which it is shown.
        /// </summary>
        double smallThumbSize = 35;
        bool showSmallThumb = false;

        double currentScale = 1;

        public bool ToBeMoved = false;
        public bool ToBeHidden = false;
        public bool Visible = false;

        private bool _selected = false;
        Point pt = new Point(-111, -111);

        public int indexNo = 0;
        int asize;
        string thumbLocation;
        string coverLocation;

        /// <summary>
        /// v is the offset applied on the current frame and v0 the one from the previous frame,
        /// both relative to pt.
        /// </summary>
        Vector v = new Vector(0, 0);
        Vector v0 = new Vector(0.0, 0.0);

        Point fromPoint;
        Point toPoint;

        /// <summary>
        /// The endpoints multiplied by fromScale and toScale respectively. They are set on frame 1
        /// only when the scale changes.
        /// </summary>
        Point fromPointInFromScale;
        Point toPointInToScale;

        /// <summary>
        /// These are static, so one placeholder bitmap of each size is shared by every album. Both
        /// paths are built under MyMusic.SharedMusoFolder.
        /// </summary>
        private static BitmapImage blankThumb = new BitmapImage(new Uri(System.IO.Path.Combine(MyMusic.SharedMusoFolder, "themes/Light/images/blankcd_small.gif"), UriKind.RelativeOrAbsolute));
        private static BitmapImage blankCover = new BitmapImage(new Uri(System.IO.Path.Combine(MyMusic.SharedMusoFolder, "themes/Light/images/blankcd_large.gif"), UriKind.RelativeOrAbsolute));

        /// <summary>
        /// Unhooking LayoutChange stops the surface from calling a disposed visual, and from
        /// keeping it alive. The image fields are dropped so their bitmaps can be collected.
        /// </summary>
        public void Dispose()
        {
            surface.LayoutChange -= new LayoutChangeHandler(surface_LayoutChange);
            thumb = null;
            smallThumb = null;
            cover = null;
        }
    }
}
