using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Muso
{
    partial class ChooseDetails
    {

        //Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;


        private CustomControlLibrary.MyCheckBox Title;
        private CustomControlLibrary.MyCheckBox Album;
        private CustomControlLibrary.MyCheckBox Artist;
        private CustomControlLibrary.MyCheckBox AlbumArtist;
        private CustomControlLibrary.MyCheckBox Conductor;
        private CustomControlLibrary.MyCheckBox Soloist;
        private CustomControlLibrary.MyCheckBox Band;
        private CustomControlLibrary.MyCheckBox Composer;
        private CustomControlLibrary.MyCheckBox TrackNumber;
        private CustomControlLibrary.MyCheckBox TotalDisks;
        private CustomControlLibrary.MyCheckBox DiskNumber;
        private CustomControlLibrary.MyCheckBox TotalTracks;
        private CustomControlLibrary.MyCheckBox Year;
        private CustomControlLibrary.MyCheckBox Compilation;
        private CustomControlLibrary.MyCheckBox Genre;
        private CustomControlLibrary.MyCheckBox Selected;
        private CustomControlLibrary.MyCheckBox Lyrics;
        private CustomControlLibrary.MyCheckBox Comment;
        private CustomControlLibrary.MyCheckBox GroupHeader;
        private CustomControlLibrary.MyCheckBox Rating;
        private CustomControlLibrary.MyCheckBox Updated;
        private CustomControlLibrary.MyCheckBox DateAdded;
        private CustomControlLibrary.MyCheckBox FullPath;
        private CustomControlLibrary.MyCheckBox Duration;
        private CustomControlLibrary.MyCheckBox LastPlayed;
        private CustomControlLibrary.MyCheckBox PlayCount;
        private Button btnOK;
        private Button btnCancel;
        private Button button1;
        private CustomControlLibrary.MyCheckBox Label;
        private CustomControlLibrary.MyCheckBox CollateType;
        private CustomControlLibrary.MyCheckBox Bonus;
        private CustomControlLibrary.MyCheckBox AlbumSubheader;
        private CustomControlLibrary.MyCheckBox DiskSubheader;
        private CustomControlLibrary.MyCheckBox Tags1;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseDetails));
            this.Title = new CustomControlLibrary.MyCheckBox();
            this.Album = new CustomControlLibrary.MyCheckBox();
            this.Artist = new CustomControlLibrary.MyCheckBox();
            this.AlbumArtist = new CustomControlLibrary.MyCheckBox();
            this.Conductor = new CustomControlLibrary.MyCheckBox();
            this.Soloist = new CustomControlLibrary.MyCheckBox();
            this.Band = new CustomControlLibrary.MyCheckBox();
            this.Composer = new CustomControlLibrary.MyCheckBox();
            this.TrackNumber = new CustomControlLibrary.MyCheckBox();
            this.TotalDisks = new CustomControlLibrary.MyCheckBox();
            this.DiskNumber = new CustomControlLibrary.MyCheckBox();
            this.TotalTracks = new CustomControlLibrary.MyCheckBox();
            this.Year = new CustomControlLibrary.MyCheckBox();
            this.Compilation = new CustomControlLibrary.MyCheckBox();
            this.Genre = new CustomControlLibrary.MyCheckBox();
            this.Selected = new CustomControlLibrary.MyCheckBox();
            this.Lyrics = new CustomControlLibrary.MyCheckBox();
            this.Comment = new CustomControlLibrary.MyCheckBox();
            this.GroupHeader = new CustomControlLibrary.MyCheckBox();
            this.Rating = new CustomControlLibrary.MyCheckBox();
            this.Updated = new CustomControlLibrary.MyCheckBox();
            this.DateAdded = new CustomControlLibrary.MyCheckBox();
            this.FullPath = new CustomControlLibrary.MyCheckBox();
            this.Duration = new CustomControlLibrary.MyCheckBox();
            this.LastPlayed = new CustomControlLibrary.MyCheckBox();
            this.PlayCount = new CustomControlLibrary.MyCheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.Label = new CustomControlLibrary.MyCheckBox();
            this.CollateType = new CustomControlLibrary.MyCheckBox();
            this.Bonus = new CustomControlLibrary.MyCheckBox();
            this.AlbumSubheader = new CustomControlLibrary.MyCheckBox();
            this.DiskSubheader = new CustomControlLibrary.MyCheckBox();
            this.Tags1 = new CustomControlLibrary.MyCheckBox();
            this.SuspendLayout();
            // 
            // Title
            // 
            this.Title.AutoSize = true;
            this.Title.Checked = true;
            this.Title.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Title.Enabled = false;
            this.Title.Location = new System.Drawing.Point(13, 13);
            this.Title.Name = "Title";
            this.Title.Size = new System.Drawing.Size(85, 17);
            this.Title.TabIndex = 0;
            this.Title.Text = "Track Name";
            this.Title.UseVisualStyleBackColor = true;
            // 
            // Album
            // 
            this.Album.AutoSize = true;
            this.Album.Checked = true;
            this.Album.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Album.Location = new System.Drawing.Point(13, 37);
            this.Album.Name = "Album";
            this.Album.Size = new System.Drawing.Size(86, 17);
            this.Album.TabIndex = 1;
            this.Album.Text = "Album Name";
            this.Album.UseVisualStyleBackColor = true;
            // 
            // Artist
            // 
            this.Artist.AutoSize = true;
            this.Artist.Checked = true;
            this.Artist.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Artist.Location = new System.Drawing.Point(13, 61);
            this.Artist.Name = "Artist";
            this.Artist.Size = new System.Drawing.Size(49, 17);
            this.Artist.TabIndex = 2;
            this.Artist.Text = "Artist";
            this.Artist.UseVisualStyleBackColor = true;
            // 
            // AlbumArtist
            // 
            this.AlbumArtist.AutoSize = true;
            this.AlbumArtist.Checked = true;
            this.AlbumArtist.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AlbumArtist.Location = new System.Drawing.Point(13, 85);
            this.AlbumArtist.Name = "AlbumArtist";
            this.AlbumArtist.Size = new System.Drawing.Size(81, 17);
            this.AlbumArtist.TabIndex = 3;
            this.AlbumArtist.Text = "Album Artist";
            this.AlbumArtist.UseVisualStyleBackColor = true;
            // 
            // Conductor
            // 
            this.Conductor.AutoSize = true;
            this.Conductor.Location = new System.Drawing.Point(13, 200);
            this.Conductor.Name = "Conductor";
            this.Conductor.Size = new System.Drawing.Size(75, 17);
            this.Conductor.TabIndex = 7;
            this.Conductor.Text = "Conductor";
            this.Conductor.UseVisualStyleBackColor = true;
            // 
            // Soloist
            // 
            this.Soloist.AutoSize = true;
            this.Soloist.Location = new System.Drawing.Point(13, 176);
            this.Soloist.Name = "Soloist";
            this.Soloist.Size = new System.Drawing.Size(82, 17);
            this.Soloist.TabIndex = 6;
            this.Soloist.Text = "Performer(s)";
            this.Soloist.UseVisualStyleBackColor = true;
            // 
            // Band
            // 
            this.Band.AutoSize = true;
            this.Band.Location = new System.Drawing.Point(13, 152);
            this.Band.Name = "Band";
            this.Band.Size = new System.Drawing.Size(108, 17);
            this.Band.TabIndex = 5;
            this.Band.Text = "Band / Ensemble";
            this.Band.UseVisualStyleBackColor = true;
            // 
            // Composer
            // 
            this.Composer.AutoSize = true;
            this.Composer.Checked = true;
            this.Composer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Composer.Location = new System.Drawing.Point(12, 129);
            this.Composer.Name = "Composer";
            this.Composer.Size = new System.Drawing.Size(73, 17);
            this.Composer.TabIndex = 4;
            this.Composer.Text = "Composer";
            this.Composer.UseVisualStyleBackColor = true;
            // 
            // TrackNumber
            // 
            this.TrackNumber.AutoSize = true;
            this.TrackNumber.Checked = true;
            this.TrackNumber.CheckState = System.Windows.Forms.CheckState.Checked;
            this.TrackNumber.Location = new System.Drawing.Point(149, 14);
            this.TrackNumber.Name = "TrackNumber";
            this.TrackNumber.Size = new System.Drawing.Size(94, 17);
            this.TrackNumber.TabIndex = 8;
            this.TrackNumber.Text = "Track Number";
            this.TrackNumber.UseVisualStyleBackColor = true;
            // 
            // TotalDisks
            // 
            this.TotalDisks.AutoSize = true;
            this.TotalDisks.Location = new System.Drawing.Point(149, 85);
            this.TotalDisks.Name = "TotalDisks";
            this.TotalDisks.Size = new System.Drawing.Size(79, 17);
            this.TotalDisks.TabIndex = 11;
            this.TotalDisks.Text = "Total Discs";
            this.TotalDisks.UseVisualStyleBackColor = true;
            // 
            // DiskNumber
            // 
            this.DiskNumber.AutoSize = true;
            this.DiskNumber.Checked = true;
            this.DiskNumber.CheckState = System.Windows.Forms.CheckState.Checked;
            this.DiskNumber.Location = new System.Drawing.Point(149, 61);
            this.DiskNumber.Name = "DiskNumber";
            this.DiskNumber.Size = new System.Drawing.Size(87, 17);
            this.DiskNumber.TabIndex = 10;
            this.DiskNumber.Text = "Disc Number";
            this.DiskNumber.UseVisualStyleBackColor = true;
            // 
            // TotalTracks
            // 
            this.TotalTracks.AutoSize = true;
            this.TotalTracks.Checked = true;
            this.TotalTracks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.TotalTracks.Location = new System.Drawing.Point(149, 37);
            this.TotalTracks.Name = "TotalTracks";
            this.TotalTracks.Size = new System.Drawing.Size(86, 17);
            this.TotalTracks.TabIndex = 9;
            this.TotalTracks.Text = "Total Tracks";
            this.TotalTracks.UseVisualStyleBackColor = true;
            // 
            // Year
            // 
            this.Year.AutoSize = true;
            this.Year.Checked = true;
            this.Year.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Year.Location = new System.Drawing.Point(149, 200);
            this.Year.Name = "Year";
            this.Year.Size = new System.Drawing.Size(48, 17);
            this.Year.TabIndex = 15;
            this.Year.Text = "Year";
            this.Year.UseVisualStyleBackColor = true;
            // 
            // Compilation
            // 
            this.Compilation.AutoSize = true;
            this.Compilation.Location = new System.Drawing.Point(149, 152);
            this.Compilation.Name = "Compilation";
            this.Compilation.Size = new System.Drawing.Size(103, 17);
            this.Compilation.TabIndex = 13;
            this.Compilation.Text = "Compilation Flag";
            this.Compilation.UseVisualStyleBackColor = true;
            // 
            // Genre
            // 
            this.Genre.AutoSize = true;
            this.Genre.Checked = true;
            this.Genre.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Genre.Location = new System.Drawing.Point(149, 176);
            this.Genre.Name = "Genre";
            this.Genre.Size = new System.Drawing.Size(55, 17);
            this.Genre.TabIndex = 14;
            this.Genre.Text = "Genre";
            this.Genre.UseVisualStyleBackColor = true;
            // 
            // Selected
            // 
            this.Selected.AutoSize = true;
            this.Selected.Location = new System.Drawing.Point(149, 129);
            this.Selected.Name = "Selected";
            this.Selected.Size = new System.Drawing.Size(84, 17);
            this.Selected.TabIndex = 12;
            this.Selected.Text = "Include Flag";
            this.Selected.UseVisualStyleBackColor = true;
            // 
            // Lyrics
            // 
            this.Lyrics.AutoSize = true;
            this.Lyrics.Location = new System.Drawing.Point(295, 85);
            this.Lyrics.Name = "Lyrics";
            this.Lyrics.Size = new System.Drawing.Size(123, 17);
            this.Lyrics.TabIndex = 19;
            this.Lyrics.Text = "Track Notes / Lyrics";
            this.Lyrics.UseVisualStyleBackColor = true;
            // 
            // Comment
            // 
            this.Comment.AutoSize = true;
            this.Comment.Location = new System.Drawing.Point(295, 61);
            this.Comment.Name = "Comment";
            this.Comment.Size = new System.Drawing.Size(70, 17);
            this.Comment.TabIndex = 18;
            this.Comment.Text = "Comment";
            this.Comment.UseVisualStyleBackColor = true;
            // 
            // GroupHeader
            // 
            this.GroupHeader.AutoSize = true;
            this.GroupHeader.Location = new System.Drawing.Point(295, 37);
            this.GroupHeader.Name = "GroupHeader";
            this.GroupHeader.Size = new System.Drawing.Size(124, 17);
            this.GroupHeader.TabIndex = 17;
            this.GroupHeader.Text = "Track Group Header";
            this.GroupHeader.UseVisualStyleBackColor = true;
            // 
            // Rating
            // 
            this.Rating.AutoSize = true;
            this.Rating.Checked = true;
            this.Rating.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Rating.Location = new System.Drawing.Point(295, 14);
            this.Rating.Name = "Rating";
            this.Rating.Size = new System.Drawing.Size(57, 17);
            this.Rating.TabIndex = 16;
            this.Rating.Text = "Rating";
            this.Rating.UseVisualStyleBackColor = true;
            // 
            // Updated
            // 
            this.Updated.AutoSize = true;
            this.Updated.Location = new System.Drawing.Point(295, 200);
            this.Updated.Name = "Updated";
            this.Updated.Size = new System.Drawing.Size(93, 17);
            this.Updated.TabIndex = 23;
            this.Updated.Text = "Date Updated";
            this.Updated.UseVisualStyleBackColor = true;
            // 
            // DateAdded
            // 
            this.DateAdded.AutoSize = true;
            this.DateAdded.Checked = true;
            this.DateAdded.CheckState = System.Windows.Forms.CheckState.Checked;
            this.DateAdded.Location = new System.Drawing.Point(295, 176);
            this.DateAdded.Name = "DateAdded";
            this.DateAdded.Size = new System.Drawing.Size(83, 17);
            this.DateAdded.TabIndex = 22;
            this.DateAdded.Text = "Date Added";
            this.DateAdded.UseVisualStyleBackColor = true;
            // 
            // FullPath
            // 
            this.FullPath.AutoSize = true;
            this.FullPath.Location = new System.Drawing.Point(295, 152);
            this.FullPath.Name = "FullPath";
            this.FullPath.Size = new System.Drawing.Size(67, 17);
            this.FullPath.TabIndex = 21;
            this.FullPath.Text = "File Path";
            this.FullPath.UseVisualStyleBackColor = true;
            // 
            // Duration
            // 
            this.Duration.AutoSize = true;
            this.Duration.Checked = true;
            this.Duration.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Duration.Location = new System.Drawing.Point(295, 129);
            this.Duration.Name = "Duration";
            this.Duration.Size = new System.Drawing.Size(66, 17);
            this.Duration.TabIndex = 20;
            this.Duration.Text = "Duration";
            this.Duration.UseVisualStyleBackColor = true;
            // 
            // LastPlayed
            // 
            this.LastPlayed.AutoSize = true;
            this.LastPlayed.Location = new System.Drawing.Point(449, 37);
            this.LastPlayed.Name = "LastPlayed";
            this.LastPlayed.Size = new System.Drawing.Size(81, 17);
            this.LastPlayed.TabIndex = 25;
            this.LastPlayed.Text = "Last Played";
            this.LastPlayed.UseVisualStyleBackColor = true;
            // 
            // PlayCount
            // 
            this.PlayCount.AutoSize = true;
            this.PlayCount.Location = new System.Drawing.Point(449, 13);
            this.PlayCount.Name = "PlayCount";
            this.PlayCount.Size = new System.Drawing.Size(77, 17);
            this.PlayCount.TabIndex = 24;
            this.PlayCount.Text = "Play Count";
            this.PlayCount.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(376, 229);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(94, 23);
            this.btnOK.TabIndex = 100;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(479, 229);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(94, 23);
            this.btnCancel.TabIndex = 101;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button1.AutoSize = true;
            this.button1.Location = new System.Drawing.Point(12, 229);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(142, 23);
            this.button1.TabIndex = 102;
            this.button1.Text = "Restore Default Layout ...";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // Label
            // 
            this.Label.AutoSize = true;
            this.Label.Location = new System.Drawing.Point(449, 61);
            this.Label.Name = "Label";
            this.Label.Size = new System.Drawing.Size(52, 17);
            this.Label.TabIndex = 26;
            this.Label.Text = "Label";
            this.Label.UseVisualStyleBackColor = true;
            // 
            // CollateType
            // 
            this.CollateType.AutoSize = true;
            this.CollateType.Location = new System.Drawing.Point(450, 85);
            this.CollateType.Name = "CollateType";
            this.CollateType.Size = new System.Drawing.Size(117, 17);
            this.CollateType.TabIndex = 27;
            this.CollateType.Text = "Album Organisation";
            this.CollateType.UseVisualStyleBackColor = true;
            // 
            // Bonus
            // 
            this.Bonus.AutoSize = true;
            this.Bonus.Location = new System.Drawing.Point(449, 129);
            this.Bonus.Name = "Bonus";
            this.Bonus.Size = new System.Drawing.Size(110, 17);
            this.Bonus.TabIndex = 28;
            this.Bonus.Text = "Bonus Track Flag";
            this.Bonus.UseVisualStyleBackColor = true;
            // 
            // AlbumSubheader
            // 
            this.AlbumSubheader.AutoSize = true;
            this.AlbumSubheader.Location = new System.Drawing.Point(449, 152);
            this.AlbumSubheader.Name = "AlbumSubheader";
            this.AlbumSubheader.Size = new System.Drawing.Size(115, 17);
            this.AlbumSubheader.TabIndex = 103;
            this.AlbumSubheader.Text = "Album Sub-Header";
            this.AlbumSubheader.UseVisualStyleBackColor = true;
            // 
            // DiskSubheader
            // 
            this.DiskSubheader.AutoSize = true;
            this.DiskSubheader.Location = new System.Drawing.Point(449, 176);
            this.DiskSubheader.Name = "DiskSubheader";
            this.DiskSubheader.Size = new System.Drawing.Size(107, 17);
            this.DiskSubheader.TabIndex = 104;
            this.DiskSubheader.Text = "Disc Sub-Header";
            this.DiskSubheader.UseVisualStyleBackColor = true;
            // 
            // Tags1
            // 
            this.Tags1.AutoSize = true;
            this.Tags1.Location = new System.Drawing.Point(449, 200);
            this.Tags1.Name = "Tags1";
            this.Tags1.Size = new System.Drawing.Size(50, 17);
            this.Tags1.TabIndex = 105;
            this.Tags1.Text = "Tags";
            this.Tags1.UseVisualStyleBackColor = true;
            // 
            // ChooseDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(587, 263);
            this.ControlBox = false;
            this.Controls.Add(this.Tags1);
            this.Controls.Add(this.DiskSubheader);
            this.Controls.Add(this.AlbumSubheader);
            this.Controls.Add(this.Bonus);
            this.Controls.Add(this.CollateType);
            this.Controls.Add(this.Label);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.LastPlayed);
            this.Controls.Add(this.PlayCount);
            this.Controls.Add(this.Updated);
            this.Controls.Add(this.DateAdded);
            this.Controls.Add(this.FullPath);
            this.Controls.Add(this.Duration);
            this.Controls.Add(this.Lyrics);
            this.Controls.Add(this.Comment);
            this.Controls.Add(this.GroupHeader);
            this.Controls.Add(this.Rating);
            this.Controls.Add(this.Year);
            this.Controls.Add(this.Compilation);
            this.Controls.Add(this.Genre);
            this.Controls.Add(this.Selected);
            this.Controls.Add(this.TotalDisks);
            this.Controls.Add(this.DiskNumber);
            this.Controls.Add(this.TotalTracks);
            this.Controls.Add(this.TrackNumber);
            this.Controls.Add(this.Conductor);
            this.Controls.Add(this.Soloist);
            this.Controls.Add(this.Band);
            this.Controls.Add(this.Composer);
            this.Controls.Add(this.AlbumArtist);
            this.Controls.Add(this.Artist);
            this.Controls.Add(this.Album);
            this.Controls.Add(this.Title);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ChooseDetails";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Choose Details";
            this.Load += new System.EventHandler(this.ChooseDetails_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
