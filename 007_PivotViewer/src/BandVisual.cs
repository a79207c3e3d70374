/*
 * Draws one column band of the pivot view: a translucent background, a divider line near the
 * bottom, and a label naming the range of values the band covers. It also keeps the albums
 * assigned to the band. DoPaint works out the label text from the Band properties and the shared
 * SortBy, then chooses a one-line or three-line layout. It divides sizes and offsets by the zoom
 * scale so that text and line keep their on-screen size. Hilite repaints with the stored corner,
 * size and scale.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using MP3db;
using System.Globalization;

namespace PivotViewer
{
    class BandVisual : DrawingVisual
    {
        /// <summary>
        /// Static, so one sort mode applies to every band. It chooses the placeholder text and the
        /// artist matching in DoPaint.
        /// </summary>
        public static string SortBy = "";

        int ColumnNumber;
        Size asize;
        double scale;
        /// <summary>
        /// Albums are only stored here; painting never reads them.
        /// </summary>
        AlbumCollection ac = new AlbumCollection();

        public bool Hilited { get; protected set; }

        Point pt = new Point(0, 0);

        string from = "";
        string to = "";

        public BandVisual(int columnNumber)
        {
            ColumnNumber = columnNumber;
        }

        /// <summary>
        /// An empty RenderOpen replaces the previous drawing, which clears the band while keeping
        /// its stored position.
        /// </summary>
        public void DoHide()
        {
            using (DrawingContext dc = RenderOpen())
            {
                dc.Close();
            }
        }
        /// <summary>
        /// Reuses the last scale and drops the highlight. scale starts at 0 and is a divisor below,
        /// so the four-argument form must run first.
        /// </summary>
        public void DoPaint(Point topLeftCorner, Size size)
        {
            DoPaint(topLeftCorner, size, false, scale);
        }
        public void DoPaint(Point topLeftCorner, Size size, bool hilite, double theScale)
        {
            pt = topLeftCorner;
            asize = size;

            // Pretty labels win over raw ones, and a missing value becomes "" so the comparisons
            // below never see null.
            from = BandFromPretty ?? (BandFrom ?? "");
            to = BandToPretty ?? (BandTo ?? "");

            // When sorting by artist, two spellings that share one artist key are shown as a
            // single name, the from name.
            if (SortBy == "Artist" && MyMusic.ArtistKey(from, false) == MyMusic.ArtistKey(to, false) && from != to)
            {
                to = from;
            }

            // A single-value band shows one name. An empty start gets a placeholder chosen by the
            // sort mode, such as "(unrated)" when sorting by Rating.
            if (from == to)
            {
                to = "";
            }
            if (from == "")
            {
                from = (SortBy == "Artist" ? "(compilations)" :
                        (SortBy == "Plays" ? "(none)" :
                         (SortBy == "Rating" ? "(unrated)" :
                          (SortBy == "Genre" ? "(no genre)" :
                         "(unknown)"))));
            }

            scale = theScale;

            using (DrawingContext dc = RenderOpen())
            {
                if (hilite)
                {
                    dc.DrawRectangle(new SolidColorBrush(Color.FromArgb(20, 0, 0, 255)), null, new Rect(pt, asize));
                }
                else
                {
                    // Even and odd columns use alpha 50 and 20, so neighbouring bands look
                    // different.
                    if (ColumnNumber % 2 == 0)
                    {
                        dc.DrawRectangle(new SolidColorBrush(Color.FromArgb(50, 200, 200, 200)), null, new Rect(pt, asize));
                    }
                    else
                    {
                        dc.DrawRectangle(new SolidColorBrush(Color.FromArgb(20, 200, 200, 200)), null, new Rect(pt, asize));
                    }
                }
                // Dividing by scale keeps the line one screen pixel wide and 50 pixels above the
                // band's bottom at any zoom. At scale 2, for example, the pen is 0.5 canvas units
                // wide.
                dc.DrawLine(new Pen(Brushes.White, 1/scale), new Point(pt.X, pt.Y + asize.Height - 50/scale), new Point(pt.X + asize.Width, pt.Y + asize.Height - 50/scale));
                // One line is used when there is no range, or when both ends are shorter than 7
                // characters and "from to to" fits the band width. Otherwise the from value, "to"
                // and the to value are stacked at 45, 30 and 15 screen pixels above the bottom.
                if ((from.Equals(to)) || to=="" || (from.Length < 7 && to.Length < 7 &&
                    new FormattedText(from + " to " + to, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10.0/scale, new SolidColorBrush(Color.FromRgb(0, 0, 0))).WidthIncludingTrailingWhitespace < asize.Width))
                {
                    string rgs = from;
                    if (!from.Equals(to) && to != "")
                    {
                        rgs += " to " + to;
                    }
                    FormattedText ft = new FormattedText(rgs, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10.0 / scale, new SolidColorBrush(Color.FromRgb(0, 0, 0)));
                    ft.Trimming = TextTrimming.WordEllipsis;
                    ft.TextAlignment = TextAlignment.Center;
                    // The width leaves 5 units on each side and the height allows one 14-pixel
                    // line, so long names are cut with an ellipsis at a word boundary.
                    ft.MaxTextWidth = asize.Width - 10;
                    ft.MaxTextHeight = 14/scale;
                    dc.DrawText(ft, new Point(pt.X + 5, pt.Y + asize.Height - 30/scale));
                }
                else
                {
                    FormattedText ft = new FormattedText(from, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10.0/scale, new SolidColorBrush(Color.FromRgb(0, 0, 0)));
                    ft.Trimming = TextTrimming.WordEllipsis;
                    ft.TextAlignment = TextAlignment.Center;
                    ft.MaxTextWidth = asize.Width - 10;
                    ft.MaxTextHeight = 14/scale;
                    dc.DrawText(ft, new Point(pt.X + 5, pt.Y + asize.Height - 45/scale));
                    ft = new FormattedText("to", CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10.0/scale, new SolidColorBrush(Color.FromRgb(0, 0, 0)));
                    ft.TextAlignment = TextAlignment.Center;
                    ft.MaxTextWidth = asize.Width - 10;
                    ft.MaxTextHeight = 14/scale;
                    dc.DrawText(ft, new Point(pt.X + 5, pt.Y + asize.Height - 30/scale));
                    ft = new FormattedText(to, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 10.0/scale, new SolidColorBrush(Color.FromRgb(0, 0, 0)));
                    ft.Trimming = TextTrimming.WordEllipsis;
                    ft.MaxTextWidth = asize.Width - 10;
                    ft.TextAlignment = TextAlignment.Center;
                    ft.MaxTextHeight = 14/scale;
                    dc.DrawText(ft, new Point(pt.X + 5, pt.Y + asize.Height - 15/scale));
                }
                dc.Close();
            }
        }

        public int BandNumber
        {
            get
            {
                return ColumnNumber;
            }
        }
        public void Hilite(bool hilited)
        {
            Hilited = hilited;
            DoPaint(pt, asize, hilited, scale);
        }

        public Point DisplayPoint
        {
            get
            {
                return pt;
            }
        }


        public string BandFrom { get; set; }
        public string BandTo { get; set; }
        public string BandFromPretty { get; set; }
        public string BandToPretty { get; set; }

        public void AddAlbum(Album a)
        {
            ac.Add(a);
        }
        public void ClearAlbums()
        {
            ac = new AlbumCollection();
        }
        public AlbumCollection GetAlbums()
        {
            return ac;
        }
        public int AlbumCount()
        {
            return ac.Count;
        }
    }
}
