/*
 * Runs the options dialog. The constructor fills the tag and font pickers, loads themes and
 * preferences, and swaps the designer's tab control for a tree view that shows one page panel at a
 * time. It then binds the music folder grid and attaches change handlers. Those handlers set
 * RescanOnClose when grouping settings change. InitOptions reloads the tag checkboxes and
 * categories from the tag database, records starting values and clears the close flags, so it
 * suits each fresh showing of the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

using CustomControlLibrary;

using CustomFunctions;

using MP3db;

namespace Muso
{
    public partial class Options : Form
    {
        /// <summary>
        /// True for the whole constructor and set false only in its final steps, so it marks the
        /// construction phase.
        /// </summary>
        bool starting = true;
        /// <summary>
        /// Ends in a backslash, so later plain concatenations such as htmlFolder + "bg_" + name
        /// land inside this folder.
        /// </summary>
        string htmlFolder = Path.Combine(MyMusic.SharedMusoFolder, "html\\");

        /// <summary>
        /// Snapshot of the privateDB checkbox, taken in InitOptions.
        /// </summary>
        bool privateDb = true;

        string amazonServer = ".com";
        BackgroundWorker thumbWorker = new BackgroundWorker();

        /// <summary>
        /// The window style is extended so the form is created with WS_EX_COMPOSITED. Windows then
        /// double-buffers the painting of the form and all its child controls, which cuts flicker
        /// when page panels are swapped in and out of panel1.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams handleParam = base.CreateParams;
                handleParam.ExStyle |= 0x02000000;   // WS_EX_COMPOSITED       
                return handleParam;
            }
        }

        Equivalences pldb = new Equivalences();

        /// <summary>
        /// InitializeComponent must run first because every later step reads or fills designer
        /// controls. The theme name passed in is applied with SetTheme before the wallpaper lookup,
        /// which reads theme.Text.
        /// </summary>
        public Options(string theme)
        {
            LogDebug.WriteLine("Options");

            InitializeComponent();

            // restore the saved form size
            if (Properties.Settings.Default.OptionsFormSize != Size.Empty)
                Size = Properties.Settings.Default.OptionsFormSize;

            Cursor.Current = Cursors.Default;

            // The leading empty string gives each custom column combo a blank choice. The
            // autocomplete list below is separate: its entries carry an @ prefix, and AlbumNotes
            // and TrackNotes are absent from it.
            string[] metadataTags = new string[] {"",
                    "Album" ,
                    "AlbumArtist",
                    "AlbumNotes" ,
                    "AlbumSubheader"  ,
                    "Artist" ,
                    "Band" ,
                    "BonusTrack",
                    "Comment"  ,
                    "Composer" ,
                    "Conductor" ,
                    "Custom1"  ,
                    "Custom2" ,
                    "Custom3" ,
                    "Custom4" ,
                    "Custom5" ,
                    "Custom6" ,
                    "Custom7",
                    "Custom8",
                    "Custom9",
                    "Custom10",
                    "DiscSubheader" ,
                    "Genre"  ,
                    "GroupHeading" ,
                    "Label" ,
                    "Performer" ,
                    "Title" ,
                    "TrackNotes"  };

            AutoCompleteStringCollection metadataAutoComplete = new AutoCompleteStringCollection();

            metadataAutoComplete.AddRange(new string[] {
                    "@Album" ,
                    "@AlbumArtist",
                    "@AlbumSubheader"  ,
                    "@Artist" ,
                    "@Band" ,
                    "@BonusTrack",
                    "@Comment"  ,
                    "@Composer" ,
                    "@Conductor" ,
                    "@Custom1"  ,
                    "@Custom2" ,
                    "@Custom3" ,
                    "@Custom4" ,
                    "@Custom5" ,
                    "@Custom6" ,
                    "@Custom7",
                    "@Custom8",
                    "@Custom9",
                    "@Custom10",
                    "@DiscSubheader" ,
                    "@Genre"  ,
                    "@GroupHeading" ,
                    "@Label" ,
                    "@Performer" ,
                    "@Title"
            });

            // All fifteen combos receive the same array. AddRange adds its items to each combo's
            // own item collection.
            customTagCol1.Items.AddRange(metadataTags);
            customTagCol2.Items.AddRange(metadataTags);
            customTagCol3.Items.AddRange(metadataTags);
            customTagCol4.Items.AddRange(metadataTags);
            customTagCol5.Items.AddRange(metadataTags);
            customTagCol6.Items.AddRange(metadataTags);
            customTagCol7.Items.AddRange(metadataTags);
            customTagCol8.Items.AddRange(metadataTags);
            customTagCol9.Items.AddRange(metadataTags);
            customTagCol10.Items.AddRange(metadataTags);
            customTagCol11.Items.AddRange(metadataTags);
            customTagCol12.Items.AddRange(metadataTags);
            customTagCol13.Items.AddRange(metadataTags);
            customTagCol14.Items.AddRange(metadataTags);
            customTagCol15.Items.AddRange(metadataTags);

            // A single AutoCompleteStringCollection instance is shared by all fifteen format
            // boxes.
            FormatValue1.AutoCompleteCustomSource = metadataAutoComplete;
            FormatValue2.AutoCompleteCustomSource = metadataAutoComplete;
            FormatValue3.AutoCompleteCustomSource = metadataAutoComplete;
            FormatValue4.AutoCompleteCustomSource = metadataAutoComplete;
            FormatValue5.AutoCompleteCustomSource = metadataAutoComplete;
            FormatValue6.AutoCompleteCustomSource = metadataAutoComplete;
            FormatValue7.AutoCompleteCustomSource = metadataAutoComplete;
            FormatValue8.AutoCompleteCustomSource = metadataAutoComplete;
            FormatValue9.AutoCompleteCustomSource = metadataAutoComplete;
            FormatValue10.AutoCompleteCustomSource = metadataAutoComplete;
            FormatValue11.AutoCompleteCustomSource = metadataAutoComplete;
            FormatValue12.AutoCompleteCustomSource = metadataAutoComplete;
            FormatValue13.AutoCompleteCustomSource = metadataAutoComplete;
            FormatValue14.AutoCompleteCustomSource = metadataAutoComplete;
            FormatValue15.AutoCompleteCustomSource = metadataAutoComplete;

            // Each font list gets an empty first entry ahead of the installed family names.
            headingFont.Items.Add("");
            artistFont.Items.Add("");
            composerFont.Items.Add("");
            albumFont.Items.Add("");
            webFont.Items.Add("");

            LogDebug.WriteLine("Build Fonts");

            System.Drawing.Text.InstalledFontCollection fonts = new System.Drawing.Text.InstalledFontCollection();

            int len = fonts.Families.Length;

            if (len > 500) len = 500;           // limit to 500 for WINEs fonts bug

            // Each family name goes into all five lists in turn. If one index throws, the
            // exception is logged with its index and the loop moves on to the next family.
            for (int i = 0; i < len; i++)
            {
                try
                {
                    headingFont.Items.Add(fonts.Families[i].Name);
                    artistFont.Items.Add(fonts.Families[i].Name);
                    composerFont.Items.Add(fonts.Families[i].Name);
                    albumFont.Items.Add(fonts.Families[i].Name);
                    webFont.Items.Add(fonts.Families[i].Name);
                }
                catch (Exception e)
                {
                    LogDebug.WriteLine(". #{0} {1}", i, e.Message);
                }
            }

            // Order matters here. Themes are listed before one is selected, and GetThemeWallpaper
            // runs after SetTheme because it builds file names from theme.Text.
            GetThemes(false);
            SetTheme(theme);

            GetPreferences();

            SetupTabs();

            GetThemeWallpaper();

            LogDebug.WriteLine("bind watch folders");

            // The grid columns exist only after DataSource is bound. Indexes 0 to 2 follow the
            // property order of the MusicFolders items.
            watchFolders = MP3Scanner.MusicFolders;
            dataGridView1.DataSource = watchFolders;

            dataGridView1.Columns[0].HeaderText = "Music Folder";
            dataGridView1.Columns[1].HeaderText = "Include SubFolders";
            dataGridView1.Columns[2].HeaderText = "Quick Scan";

            dataGridView1.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridView1.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            dataGridView1.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;

            // These subscriptions are made after the values above are loaded, so loading does not
            // reach these handlers through them.
            AlbumMinTracks.ValueChanged += new System.EventHandler(AlbumMinTracks_ValueChanged);
            AlbumMinDuration.ValueChanged += new System.EventHandler(AlbumMinDuration_ValueChanged);
            albumsInSet.ValueChanged += new System.EventHandler(albumsInSet_ValueChanged);
            itemSeparator.TextChanged += new System.EventHandler(itemSeparator_TextChanged);
            noArtistsGroupName.TextChanged += new System.EventHandler(noArtistsGroupName_TextChanged);
            noArtistShow.CheckedChanged += new System.EventHandler(noArtistShow_CheckedChanged);
            this.theme.SelectedIndexChanged += new System.EventHandler(theme_SelectedIndexChanged);

            checkTags();

            // The close flags and changedDatabase are reset last, discarding anything set during
            // loading, and starting is cleared.
            RescanOnClose = false;
            ReshowOnClose = false;
            starting = false;
            changedDatabase = false;

            LogDebug.WriteLine("ctr done");
        }

        /// <summary>
        /// Hides OptionTabs and puts panel1 in its place. It then builds one tree node per tab
        /// page, and each tagged node carries the control that panel1 should show.
        /// </summary>
        private void SetupTabs()
        {
            // the tab control is replaced by a tree view that shows each page's panel

            panel1.Size = OptionTabs.Size;      // fit with which starting size is using
            panel1.Location = OptionTabs.Location;
            OptionTabs.Visible = false;
            
            winTreeView1.Nodes.Clear();             // remove the dummy item added for the designer
            // Removing the handler before adding it keeps a single subscription if this method
            // runs more than once.
            winTreeView1.AfterSelect -= WinTreeView1_AfterSelect;
            winTreeView1.AfterSelect += WinTreeView1_AfterSelect;

            // add the tab controls
            foreach (TabPage page in OptionTabs.TabPages)
            {
                // Each page must hold at least one control, or Controls[0] throws. A page whose
                // first control is neither a Panel nor a TabControl gets no node.
                Control childControl = page.Controls[0];        // put the panel in the tab not the tab itself

                if (childControl is Panel)
                {
                    TreeNode t = new TreeNode(page.Text);
                    t.Tag = childControl;
                    t.Name = page.Name;
                    winTreeView1.Nodes.Add(t);


                    // The Players page is matched by its displayed text. Its two child nodes are
                    // always created and stored in fields, but each is attached only when its
                    // playerHQ or playerDefault setting is on.
                    if(page.Text == "Players")
                    {
                        playersNode = t;

                        hqplayerNode = new TreeNode("HQPlayer");
                        hqplayer.Dock = DockStyle.Fill;
                        hqplayerNode.Tag = hqplayer;
                        hqplayerNode.Name = "hqplayer";

                        if (Properties.Settings.Default.playerHQ) t.Nodes.Add(hqplayerNode);

                        defaultplayerNode = new TreeNode("Default Player");
                        defaultplayer.Dock = DockStyle.Fill;
                        defaultplayerNode.Tag = defaultplayer;
                        defaultplayerNode.Name = "defaultplayer";

                        if (Properties.Settings.Default.playerDefault) t.Nodes.Add(defaultplayerNode);
                    }

                }
                else if (childControl is TabControl)
                {

                    // add a node with tree nodes
                    TreeNode group = new TreeNode(page.Text);
                    // The group node has no Tag, so selecting it makes AfterSelect move the
                    // selection on to its first child.
                    group.Name = page.Name;

                    foreach (TabPage child in ((TabControl)childControl).TabPages)
                    {
                        Control grandChild = child.Controls[0];
                        TreeNode t = new TreeNode(child.Text);
                        t.Tag = grandChild;
                        t.Name = child.Name;
                        group.Nodes.Add(t);
                    }

                    winTreeView1.Nodes.Add(group);

                }
            }

            winTreeView1.ExpandAll();
            // Setting SelectedNode raises AfterSelect, which shows the first page.
            winTreeView1.SelectedNode = winTreeView1.Nodes[0];
        }

        /// <summary>
        /// A tagged node replaces panel1's contents with a header label and the node's control. An
        /// untagged group node forwards the selection to its first child.
        /// </summary>
        private void WinTreeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Tag is Control)
            {
                Label label = new Label();
                label.AutoSize = false;
                label.Size = new Size(panel1.Width, 24);
                label.BackColor = Color.FromArgb(255, 205, 232, 255);
                label.Font = new Font("Arial", 12);
                // A Label treats & as a mnemonic prefix, so "A & B" is written as "A && B" to show
                // the ampersand literally.
                label.Text = e.Node.Text.Replace("&", "&&");

                label.Dock = DockStyle.Top;
                label.TextAlign = ContentAlignment.MiddleCenter;

                panel1.Controls.Clear();
                panel1.Controls.Add(label);

                Control c = (Control)e.Node.Tag;

                panel1.SuspendLayout();
                panel1.Controls.Add(c);
                // Docking is laid out from the back of the z-order forward. Bringing the page
                // control to the front makes it dock after the top label, so a Fill page takes the
                // space below the label.
                c.BringToFront();
                panel1.ResumeLayout();

                // Passes the page's Name, not its display text.
                OnSelectTab(e.Node.Name);
            }
            else
            {
                // Reassigning SelectedNode raises AfterSelect again for the child. A group with no
                // children leaves the selection where it is.
                if (e.Node.Nodes.Count > 0)
                    winTreeView1.SelectedNode = e.Node.Nodes[0];
            }
        }

        /// <summary>
        /// Changing the no-artist grouping options marks the library for a rescan when the dialog
        /// closes.
        /// </summary>
        private void noArtistShow_CheckedChanged(object sender, EventArgs e)
        {
            RescanOnClose = true;
        }

        private void noArtistsGroupName_TextChanged(object sender, EventArgs e)
        {
            RescanOnClose = true;
        }

        /// <summary>
        /// For each tag row, the method finds the controls named "tag{TagNo}" and "tag{TagNo}label"
        /// in tagsPanel. For example, TagNo 3 gives tag3 and tag3label, and the image is htmlFolder
        /// + "usertags/tag3.gif" when that file exists. If either control is missing, Find(...)[0]
        /// throws.
        /// </summary>
        public void InitOptions()
        {
            LogDebug.WriteLine("InitOptions");

            status.Text = "";
            CheckBox check;
            TextBox label;

            TagDB db = MyMusic.TagDatabase;

            foreach (TagDB.TagsRow dr in db.Tags)
            {
                check = (CheckBox)tagsPanel.Controls.Find("tag" + dr.TagNo, false)[0];
                label = (TextBox)tagsPanel.Controls.Find("tag" + dr.TagNo + "label", false)[0];

                try
                {
                    // A user image in usertags takes priority over the built-in resource named for
                    // the tag. Any exception while loading leaves the checkbox with no image.
                    if (File.Exists(htmlFolder + "usertags/tag" + dr.TagNo + ".gif"))
                    {
                        check.Image = Imaging.FromFile(htmlFolder + "usertags/tag" + dr.TagNo + ".gif");
                    }
                    else
                    {
                        check.Image = (Image)Properties.Resources.ResourceManager.GetObject("tag" + dr.TagNo);

                    }
                }
                catch
                {
                    check.Image = null;
                }

                check.Checked = dr.TagInUse;
                label.Text = dr.TagName;
            }

            // Each category row overwrites the three boxes, so the last row wins. An empty table
            // leaves them unchanged.
            foreach (TagDB.TagCategoryRow dr in db.TagCategory)
            {
                cat1.Text = dr.Category1;
                cat2.Text = dr.Category2;
                cat3.Text = dr.Category3;
            }

            // Starting values are recorded and all change flags cleared, so later comparisons
            // measure only edits made while the dialog is open.
            saveTags = false;
            privateDb = privateDB.Checked;
            origCopyArt = Properties.Settings.Default.copyArt;
            RescanOnClose = false;
            ReshowOnClose = false ;
            changedDatabase = false;

            LogDebug.WriteLine("InitOptions done");

        }

        /// <summary>
        /// Changing the item separator marks the library for a rescan on close.
        /// </summary>
        private void itemSeparator_TextChanged(object sender, EventArgs e)
        {
            RescanOnClose = true;
        }

        /// <summary>
        /// button5 is shown only when bg_{theme}.png exists. The opacity comes from the first line
        /// of bg_{theme}.txt; for example, "75" sets 75. A missing .txt file or a missing wallpaper
        /// sets 100.
        /// </summary>
        private void GetThemeWallpaper()
        {
            LogDebug.WriteLine("GetThemeWallpaper");

            if (File.Exists(htmlFolder + "bg_" + theme.Text + ".png"))
            {
                button5.Visible = true;

                if (File.Exists(htmlFolder + "bg_" + theme.Text + ".txt"))
                {
                    TextReader tr = new StreamReader(htmlFolder + "bg_" + theme.Text + ".txt");
                    string s = tr.ReadLine();
                    // Any exception from parsing or from assigning the value is swallowed, leaving
                    // opacity at its previous value.
                    try
                    {
                        opacity.Value = Int32.Parse(s);
                    }
                    catch { }
                    tr.Close();
                }
                else opacity.Value = 100;
            }
            else
            {
                button5.Visible = false;
                opacity.Value = 100;
            }
            // Forces the background preview to repaint with the new opacity.
            backGround.Invalidate();
        }

        /// <summary>
        /// Searches all tree levels for a node whose Name matches the page name. For example,
        /// "hqplayer" is found only if that child was attached to the Players node. An empty name
        /// or no match leaves the selection unchanged. A match raises AfterSelect, which shows that
        /// page.
        /// </summary>
        public void ShowTabNo(string pageName)
        {
            if (pageName != "" &&
                    winTreeView1.Nodes.Find(pageName, true).Length > 0)
            {
                winTreeView1.SelectedNode = winTreeView1.Nodes.Find(pageName, true)[0];
            }
        }

        /// <summary>
        /// Only sets the combo text. In the constructor this happens before the theme
        /// SelectedIndexChanged handler is attached.
        /// </summary>
        public void SetTheme(string theme)
        {
            this.theme.Text = theme;
            winTreeView1.ExpandAll();
        }


        private void btnOK_Click(object sender, EventArgs e)
        {
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {

        }

    }

}
