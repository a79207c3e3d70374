/*
 * Runs a catalog job in two stages: WriteCatalogXml streams the albums to gc.XmlPath, then
 * gc.ProcessXml transforms that file using the checkbox choices and returns the string shown in
 * status and opened when requested. Generation and closing share one flag,
 * hgen.CatalogGenerationCancel. Generate clears it, Close sets it, and the writing loop checks it
 * before each album. Application.DoEvents inside the loop is what lets a Close click run mid-job.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CatGen;
using CustomFunctions;
using MP3db;

namespace Muso
{
    /// <summary>
    /// Makes an HTML catalog of the albums that pass the current filter: writes catalog.xml and
    /// hands it to CatGen's ProcessXml with the options chosen here.
    /// </summary>
    public partial class CatalogOptions : System.Windows.Forms.Form
    {
        /// <summary>
        /// In this form hgen is only used for its CatalogGenerationCancel flag.
        /// </summary>
        private HTMLGenerator hgen;
        private string filterText;
        /// <summary>
        /// Passed unchanged to HTMLGenerator.AlbumFiltered; null here, empty filterText and a zero
        /// rating together make the label read "All albums".
        /// </summary>
        private BitArray tagsApplied;
        private int ratingApplied;

        public CatalogOptions(HTMLGenerator hgen, string filterText, BitArray tagsApplied, int ratingApplied)
        {
            InitializeComponent();
            this.hgen = hgen;
            this.filterText = filterText;
            this.tagsApplied = tagsApplied;
            this.ratingApplied = ratingApplied;

            // Pre-checked only when ModeC is set and ModeR, ModeM, ModeA and ModeJ are all clear.
            classicalMode.Checked = MyMusic.ModeC && !MyMusic.ModeR && !MyMusic.ModeM && !MyMusic.ModeA && !MyMusic.ModeJ;
            includeRatings.Enabled = MyMusic.UseRatings;
            filterLabel.Text = string.IsNullOrEmpty(filterText) && tagsApplied == null && ratingApplied == 0
                ? "All albums" : "Albums matching the current filter " + filterText;
        }

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            btnGenerate.Enabled = false;
            // Cleared before starting so a true value left over from an earlier run cannot stop
            // this one at the first album.
            hgen.CatalogGenerationCancel = false;
            try
            {
                GenerateCatalog gc = new GenerateCatalog("muso", copyLocalImages.Checked, copyWebImages.Checked, optimiseForWeb.Checked);
                // A false return means the loop saw the cancel flag, so the transform is skipped.
                if (!WriteCatalogXml(gc))
                {
                    status.Text = "Cancelled.";
                    return;
                }
                status.Text = "Transforming ...";
                // Lets the status text repaint before ProcessXml blocks the UI thread.
                Application.DoEvents();
                string html = gc.ProcessXml(classicalMode.Checked, jsIndex.Checked, includeArtistImage.Checked, includeAlbumInfo.Checked,
                    includeCovers.Checked, includeTracks.Checked, includeRatings.Checked && MyMusic.UseRatings, oneTrackPerLine.Checked,
                    shorterInfo.Checked, catalogTitle.Text, theme.Text, deleteXml.Checked);

                // the themes exist once the catalog folders do
                string t = theme.Text;
                // The current text is saved and restored so rebuilding the list keeps the user's
                // chosen theme.
                theme.Items.Clear();
                foreach (string name in gc.GetThemes()) theme.Items.Add(name);
                theme.Text = t;

                status.Text = html;
                if (openCatalog.Checked) DefaultPlayer.Open(html, "open");
            }
            catch (Exception ex)
            {
                // Errors from either stage end up here; the finally block re-enables Generate in
                // every case.
                LogDebug.WriteLine("Catalog error: {0}", ex.Message);
                status.Text = ex.Message;
            }
            finally
            {
                btnGenerate.Enabled = true;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Writes the albums that pass the filter to catalog.xml, grouped by artist:
        /// catalog/artist/album/track. Returns false when cancelled.
        /// </summary>
        private bool WriteCatalogXml(GenerateCatalog gc)
        {
            // Grouping below only compares each album with the previous one, so this sort keeps
            // one artist's albums next to each other.
            List<Album> albums = MyMusic._albums.Values
                .Where(a => HTMLGenerator.ModeFiltered(a) && HTMLGenerator.AlbumFiltered(a, filterText, tagsApplied, ratingApplied, false))
                .OrderBy(a => a.ArtistSortKey).ThenBy(a => a.Name).ToList();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter w = XmlWriter.Create(gc.XmlPath, settings))
            {
                w.WriteStartElement("catalog");
                w.WriteAttributeString("title", catalogTitle.Text);
                // Name of the artist element currently open; null means none has been opened yet.
                string artist = null;
                for (int i = 0; i < albums.Count; i++)
                {
                    if (hgen.CatalogGenerationCancel) return false;

                    Album a = albums[i];
                    // In classical mode a classical album with composers [X, Y] is grouped under
                    // X; otherwise, or with no composers, TitledArtists is used.
                    string name = classicalMode.Checked && a.IsClassical && a.Composers.Length > 0 ? a.Composers[0] : a.TitledArtists;
                    if (name != artist)
                    {
                        // Closes the previous artist element before opening the next, keeping
                        // artist elements from nesting.
                        if (artist != null) w.WriteEndElement();
                        w.WriteStartElement("artist");
                        w.WriteAttributeString("name", name ?? "");
                        artist = name;
                    }

                    w.WriteStartElement("album");
                    w.WriteAttributeString("name", a.Name ?? "");
                    if (!string.IsNullOrEmpty(a.YearDisplay)) w.WriteAttributeString("year", a.YearDisplay);
                    // Scaled by 10 and truncated, so a rating of 3.5 is written as "35".
                    if (includeRatings.Checked && a.Rating > 0) w.WriteAttributeString("rating", ((int)(a.Rating * 10)).ToString());
                    if (includeCovers.Checked && !string.IsNullOrEmpty(a.CoverFile)) w.WriteAttributeString("cover", gc.imgUrl(a.CoverFile));
                    if (includeAlbumInfo.Checked && !string.IsNullOrEmpty(a.Notes)) w.WriteElementString("info", a.Notes);
                    if (includeTracks.Checked)
                    {
                        foreach (Track t in a.Tracks())
                        {
                            w.WriteStartElement("track");
                            w.WriteAttributeString("number", t.TrackNumber.ToString());
                            w.WriteAttributeString("name", t.Name ?? "");
                            // Formats seconds as minutes:seconds, so 245 becomes "4:05".
                            w.WriteAttributeString("duration", TimeSpan.FromSeconds(t.TotalTime).ToString(@"m\:ss"));
                            if (includeRatings.Checked && t.Rating > 0) w.WriteAttributeString("rating", (t.Rating * 10).ToString());
                            w.WriteEndElement();
                        }
                    }
                    w.WriteEndElement();

                    // Percentage done: the first of 4 albums gives 1*100/4 = 25. Count is at least
                    // 1 whenever this line runs.
                    progressBar1.Value = (i + 1) * 100 / albums.Count;
                    status.Text = "Writing " + (i + 1) + " of " + albums.Count + " albums ...";
                    // Processes pending clicks, so a Close click sets the cancel flag that the
                    // next iteration checks.
                    Application.DoEvents();
                }
                // With no matching albums no artist was opened, and the catalog element is written
                // empty.
                if (artist != null) w.WriteEndElement();
                w.WriteEndElement();
            }
            return true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // a generation in progress stops at the next album
            hgen.CatalogGenerationCancel = true;
            // If a generation is running, the flag set above makes its loop return false at the
            // next album check.
            Close();
        }
    }
}
