/*
 * Builds a borderless black window over the given screen bounds, with a cover image on the left
 * and five text lines on the right. Fonts and letter case come from ScreenSaverUI settings when
 * useFonts is on. ShowTrack fills every element from a Track and its album's cover.
 * TrackTransition fades the whole content out, swaps in the new track and fades it back in, while
 * RatingTransition only redraws and pulses the rating. Keys, mouse clicks and mouse movement
 * beyond a small distance close the window.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CustomFunctions;
using MP3db;

namespace ScreenSaver
{
    /// <summary>
    /// One full-screen screensaver window: the playing track's cover, album, artist, composer,
    /// title and rating on black. Any key, click or mouse movement closes it.
    /// </summary>
    public class MainWindow : Window
    {
        private Image cover = new Image();
        private TextBlock album = new TextBlock();
        private TextBlock artist = new TextBlock();
        private TextBlock composer = new TextBlock();
        private TextBlock title = new TextBlock();
        private TextBlock rating = new TextBlock();
        private Grid content = new Grid();
        /// <summary>
        /// Null until the first mouse move after the window opens.
        /// </summary>
        private Point? firstMouse = null;

        public MainWindow(System.Drawing.Rectangle bounds, bool manuallyInvoked)
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Topmost = !manuallyInvoked;
            Background = Brushes.Black;
            Left = bounds.Left;
            Top = bounds.Top;
            Width = bounds.Width;
            Height = bounds.Height;
            Cursor = Cursors.None;

            StackPanel text = new StackPanel();
            text.VerticalAlignment = VerticalAlignment.Center;
            text.Margin = new Thickness(40, 0, 0, 0);
            foreach (TextBlock tb in new[] { album, artist, composer, title, rating })
            {
                tb.Foreground = Brushes.White;
                tb.TextWrapping = TextWrapping.Wrap;
                tb.Margin = new Thickness(0, 6, 0, 6);
                text.Children.Add(tb);
            }
            SetFont(album, ScreenSaverUI.headingFont, ScreenSaverUI.headingFontSize, 36);
            SetFont(artist, ScreenSaverUI.artistFont, ScreenSaverUI.artistFontSize, 28);
            SetFont(composer, ScreenSaverUI.composerFont, ScreenSaverUI.composerFontSize, 24);
            title.FontSize = 28;
            rating.FontSize = 28;
            rating.Foreground = Brushes.Gold;

            // The cover is a square half the shorter side: 1920 by 1080 gives 540 pixels.
            cover.Width = Math.Min(bounds.Width, bounds.Height) / 2;
            cover.Height = cover.Width;
            cover.Stretch = Stretch.Uniform;

            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            content.ColumnDefinitions.Add(new ColumnDefinition());
            content.Margin = new Thickness(60);
            content.VerticalAlignment = VerticalAlignment.Center;
            // The cover stays in the default column 0, which is sized to fit it; the text takes
            // the remaining width.
            Grid.SetColumn(text, 1);
            content.Children.Add(cover);
            content.Children.Add(text);
            Content = content;

            KeyDown += (s, e) => Close();
            MouseDown += (s, e) => Close();
            MouseMove += Window_MouseMove;
        }

        /// <summary>
        /// size is a percentage of basePoints: 36 with a size of 150 gives 54. Without useFonts,
        /// the base size is kept and the font family is left alone.
        /// </summary>
        private void SetFont(TextBlock tb, string font, decimal size, double basePoints)
        {
            tb.FontSize = basePoints;
            if (ScreenSaverUI.useFonts)
            {
                if (!string.IsNullOrEmpty(font)) tb.FontFamily = new FontFamily(font);
                tb.FontSize = basePoints * (double)size / 100;
            }
        }

        /// <summary>
        /// "lower" and "UPPER" select those cases, and any other value gives InitCap; with useFonts
        /// off, the text is returned unchanged.
        /// </summary>
        private static string Cased(string text, string textCase)
        {
            if (!ScreenSaverUI.useFonts) return text;
            if (textCase == "lower") return text.ToLower();
            if (textCase == "UPPER") return text.ToUpper();
            return GenericFunctions.InitCap(text);
        }

        // the first move only records where the mouse is; moving away from there closes
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            // Away means more than 10 pixels in X or in Y from the recorded point.
            Point p = e.GetPosition(this);
            if (firstMouse == null)
                firstMouse = p;
            else if (Math.Abs(p.X - firstMouse.Value.X) > 10 || Math.Abs(p.Y - firstMouse.Value.Y) > 10)
                Close();
        }

        public void ShowTrack(Track t)
        {
            if (t == null)
            {
                // A null track blanks every line and the cover.
                album.Text = artist.Text = composer.Text = title.Text = rating.Text = "";
                cover.Source = null;
                return;
            }

            string a = t.PrimaryAttribute;
            // Falls back to AlbumArtist when PrimaryAttribute is empty.
            if (string.IsNullOrEmpty(a)) a = t.AlbumArtist;

            album.Text = Cased(t.Album ?? "", ScreenSaverUI.headingCase);
            artist.Text = Cased(a ?? "", ScreenSaverUI.artistCase);
            // The composer line is left blank when it repeats the artist shown.
            composer.Text = t.Composer == a ? "" : Cased(t.Composer ?? "", ScreenSaverUI.composerCase);
            title.Text = t.Name;
            ShowRating(t.Rating);
            cover.Source = Cover(t);
        }

        /// <summary>
        /// Shows r / 2 full stars, plus ½ for an odd value: 7 gives three stars and ½.
        /// </summary>
        private void ShowRating(short r)
        {
            // half stars: 0 to 10
            rating.Text = new string('\u2605', r / 2) + (r % 2 == 1 ? "\u00BD" : "");
        }

        private static ImageSource Cover(Track t)
        {
            // Null when the track has no album key or the album is not loaded.
            if (t.AlbumKey == null || MyMusic._albums == null || !MyMusic._albums.ContainsKey(t.AlbumKey)) return null;
            Album al = MyMusic._albums[t.AlbumKey];

            // A cover file on disk wins; otherwise the album thumbnail is encoded as PNG into
            // memory.
            if (!string.IsNullOrEmpty(al.CoverFile) && File.Exists(al.CoverFile))
                return new BitmapImage(new Uri(al.CoverFile));

            System.Drawing.Image thumb = al.Thumb;
            if (thumb == null) return null;
            MemoryStream ms = new MemoryStream();
            thumb.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            ms.Position = 0;
            BitmapImage b = new BitmapImage();
            b.BeginInit();
            // OnLoad decodes the whole stream during EndInit, so the image does not need the
            // stream afterwards.
            b.CacheOption = BitmapCacheOption.OnLoad;
            b.StreamSource = ms;
            b.EndInit();
            return b;
        }

        /// <summary>
        /// Fades the old track out and the new one in.
        /// </summary>
        public void TrackTransition(Track t)
        {
            DoubleAnimation fadeOut = new DoubleAnimation(1, 0, TimeSpan.FromSeconds(0.8));
            // The track is swapped only once the fade-out completes, while the content is
            // invisible; the whole change takes 1.6 seconds.
            fadeOut.Completed += (s, e) =>
            {
                ShowTrack(t);
                content.BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, TimeSpan.FromSeconds(0.8)));
            };
            content.BeginAnimation(OpacityProperty, fadeOut);
        }

        /// <summary>
        /// Shows the new rating with a short pulse.
        /// </summary>
        public void RatingTransition(Track t)
        {
            ShowRating(t.Rating);
            DoubleAnimation pulse = new DoubleAnimation(0.2, 1, TimeSpan.FromSeconds(0.6));
            // Runs the rating's opacity from 0.2 back to 1 over 0.6 seconds.
            rating.BeginAnimation(OpacityProperty, pulse);
        }
    }
}
