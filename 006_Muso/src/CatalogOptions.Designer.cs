namespace Muso
{
    partial class CatalogOptions
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.Label filterLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox catalogTitle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox theme;
        private System.Windows.Forms.CheckBox classicalMode;
        private System.Windows.Forms.CheckBox includeCovers;
        private System.Windows.Forms.CheckBox copyLocalImages;
        private System.Windows.Forms.CheckBox copyWebImages;
        private System.Windows.Forms.CheckBox includeArtistImage;
        private System.Windows.Forms.CheckBox includeAlbumInfo;
        private System.Windows.Forms.CheckBox shorterInfo;
        private System.Windows.Forms.CheckBox includeTracks;
        private System.Windows.Forms.CheckBox oneTrackPerLine;
        private System.Windows.Forms.CheckBox includeRatings;
        private System.Windows.Forms.CheckBox jsIndex;
        private System.Windows.Forms.CheckBox optimiseForWeb;
        private System.Windows.Forms.CheckBox deleteXml;
        private System.Windows.Forms.CheckBox openCatalog;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label status;
        private System.Windows.Forms.Button btnGenerate;
        private System.Windows.Forms.Button btnClose;

        private void InitializeComponent()
        {
            this.filterLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.catalogTitle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.theme = new System.Windows.Forms.ComboBox();
            this.classicalMode = new System.Windows.Forms.CheckBox();
            this.includeCovers = new System.Windows.Forms.CheckBox();
            this.copyLocalImages = new System.Windows.Forms.CheckBox();
            this.copyWebImages = new System.Windows.Forms.CheckBox();
            this.includeArtistImage = new System.Windows.Forms.CheckBox();
            this.includeAlbumInfo = new System.Windows.Forms.CheckBox();
            this.shorterInfo = new System.Windows.Forms.CheckBox();
            this.includeTracks = new System.Windows.Forms.CheckBox();
            this.oneTrackPerLine = new System.Windows.Forms.CheckBox();
            this.includeRatings = new System.Windows.Forms.CheckBox();
            this.jsIndex = new System.Windows.Forms.CheckBox();
            this.optimiseForWeb = new System.Windows.Forms.CheckBox();
            this.deleteXml = new System.Windows.Forms.CheckBox();
            this.openCatalog = new System.Windows.Forms.CheckBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.status = new System.Windows.Forms.Label();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // filterLabel
            // 
            this.filterLabel.AutoSize = true;
            this.filterLabel.Location = new System.Drawing.Point(12, 12);
            this.filterLabel.Name = "filterLabel";
            this.filterLabel.Size = new System.Drawing.Size(60, 13);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 13);
            this.label1.Text = "Title:";
            // 
            // catalogTitle
            // 
            this.catalogTitle.Location = new System.Drawing.Point(80, 36);
            this.catalogTitle.Name = "catalogTitle";
            this.catalogTitle.Size = new System.Drawing.Size(300, 20);
            this.catalogTitle.TabIndex = 0;
            this.catalogTitle.Text = "Music Catalog";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.Text = "Theme:";
            // 
            // theme
            // 
            this.theme.FormattingEnabled = true;
            this.theme.Items.AddRange(new object[] { "Default" });
            this.theme.Location = new System.Drawing.Point(80, 62);
            this.theme.Name = "theme";
            this.theme.Size = new System.Drawing.Size(200, 21);
            this.theme.TabIndex = 1;
            this.theme.Text = "Default";
            // 
            // classicalMode
            // 
            this.classicalMode.AutoSize = true;
            this.classicalMode.Location = new System.Drawing.Point(12, 94);
            this.classicalMode.Name = "classicalMode";
            this.classicalMode.Size = new System.Drawing.Size(180, 17);
            this.classicalMode.TabIndex = 2;
            this.classicalMode.Text = "Classical mode (index by composer)";
            this.classicalMode.UseVisualStyleBackColor = true;
            // 
            // includeCovers
            // 
            this.includeCovers.AutoSize = true;
            this.includeCovers.Checked = true;
            this.includeCovers.Location = new System.Drawing.Point(212, 94);
            this.includeCovers.Name = "includeCovers";
            this.includeCovers.Size = new System.Drawing.Size(180, 17);
            this.includeCovers.TabIndex = 3;
            this.includeCovers.Text = "Album covers";
            this.includeCovers.UseVisualStyleBackColor = true;
            // 
            // copyLocalImages
            // 
            this.copyLocalImages.AutoSize = true;
            this.copyLocalImages.Checked = true;
            this.copyLocalImages.Location = new System.Drawing.Point(12, 118);
            this.copyLocalImages.Name = "copyLocalImages";
            this.copyLocalImages.Size = new System.Drawing.Size(180, 17);
            this.copyLocalImages.TabIndex = 4;
            this.copyLocalImages.Text = "Copy local covers into the catalog";
            this.copyLocalImages.UseVisualStyleBackColor = true;
            // 
            // copyWebImages
            // 
            this.copyWebImages.AutoSize = true;
            this.copyWebImages.Location = new System.Drawing.Point(212, 118);
            this.copyWebImages.Name = "copyWebImages";
            this.copyWebImages.Size = new System.Drawing.Size(180, 17);
            this.copyWebImages.TabIndex = 5;
            this.copyWebImages.Text = "Copy web images into the catalog";
            this.copyWebImages.UseVisualStyleBackColor = true;
            // 
            // includeArtistImage
            // 
            this.includeArtistImage.AutoSize = true;
            this.includeArtistImage.Location = new System.Drawing.Point(12, 142);
            this.includeArtistImage.Name = "includeArtistImage";
            this.includeArtistImage.Size = new System.Drawing.Size(180, 17);
            this.includeArtistImage.TabIndex = 6;
            this.includeArtistImage.Text = "Artist images";
            this.includeArtistImage.UseVisualStyleBackColor = true;
            // 
            // includeAlbumInfo
            // 
            this.includeAlbumInfo.AutoSize = true;
            this.includeAlbumInfo.Checked = true;
            this.includeAlbumInfo.Location = new System.Drawing.Point(212, 142);
            this.includeAlbumInfo.Name = "includeAlbumInfo";
            this.includeAlbumInfo.Size = new System.Drawing.Size(180, 17);
            this.includeAlbumInfo.TabIndex = 7;
            this.includeAlbumInfo.Text = "Album information";
            this.includeAlbumInfo.UseVisualStyleBackColor = true;
            // 
            // shorterInfo
            // 
            this.shorterInfo.AutoSize = true;
            this.shorterInfo.Checked = true;
            this.shorterInfo.Location = new System.Drawing.Point(12, 166);
            this.shorterInfo.Name = "shorterInfo";
            this.shorterInfo.Size = new System.Drawing.Size(180, 17);
            this.shorterInfo.TabIndex = 8;
            this.shorterInfo.Text = "Shorter information";
            this.shorterInfo.UseVisualStyleBackColor = true;
            // 
            // includeTracks
            // 
            this.includeTracks.AutoSize = true;
            this.includeTracks.Checked = true;
            this.includeTracks.Location = new System.Drawing.Point(212, 166);
            this.includeTracks.Name = "includeTracks";
            this.includeTracks.Size = new System.Drawing.Size(180, 17);
            this.includeTracks.TabIndex = 9;
            this.includeTracks.Text = "Tracks";
            this.includeTracks.UseVisualStyleBackColor = true;
            // 
            // oneTrackPerLine
            // 
            this.oneTrackPerLine.AutoSize = true;
            this.oneTrackPerLine.Location = new System.Drawing.Point(12, 190);
            this.oneTrackPerLine.Name = "oneTrackPerLine";
            this.oneTrackPerLine.Size = new System.Drawing.Size(180, 17);
            this.oneTrackPerLine.TabIndex = 10;
            this.oneTrackPerLine.Text = "One track a line";
            this.oneTrackPerLine.UseVisualStyleBackColor = true;
            // 
            // includeRatings
            // 
            this.includeRatings.AutoSize = true;
            this.includeRatings.Checked = true;
            this.includeRatings.Location = new System.Drawing.Point(212, 190);
            this.includeRatings.Name = "includeRatings";
            this.includeRatings.Size = new System.Drawing.Size(180, 17);
            this.includeRatings.TabIndex = 11;
            this.includeRatings.Text = "Ratings";
            this.includeRatings.UseVisualStyleBackColor = true;
            // 
            // jsIndex
            // 
            this.jsIndex.AutoSize = true;
            this.jsIndex.Checked = true;
            this.jsIndex.Location = new System.Drawing.Point(12, 214);
            this.jsIndex.Name = "jsIndex";
            this.jsIndex.Size = new System.Drawing.Size(180, 17);
            this.jsIndex.TabIndex = 12;
            this.jsIndex.Text = "Script index";
            this.jsIndex.UseVisualStyleBackColor = true;
            // 
            // optimiseForWeb
            // 
            this.optimiseForWeb.AutoSize = true;
            this.optimiseForWeb.Location = new System.Drawing.Point(212, 214);
            this.optimiseForWeb.Name = "optimiseForWeb";
            this.optimiseForWeb.Size = new System.Drawing.Size(180, 17);
            this.optimiseForWeb.TabIndex = 13;
            this.optimiseForWeb.Text = "Optimise for a web server";
            this.optimiseForWeb.UseVisualStyleBackColor = true;
            // 
            // deleteXml
            // 
            this.deleteXml.AutoSize = true;
            this.deleteXml.Location = new System.Drawing.Point(12, 238);
            this.deleteXml.Name = "deleteXml";
            this.deleteXml.Size = new System.Drawing.Size(180, 17);
            this.deleteXml.TabIndex = 14;
            this.deleteXml.Text = "Delete the XML and XSLT afterwards";
            this.deleteXml.UseVisualStyleBackColor = true;
            // 
            // openCatalog
            // 
            this.openCatalog.AutoSize = true;
            this.openCatalog.Checked = true;
            this.openCatalog.Location = new System.Drawing.Point(212, 238);
            this.openCatalog.Name = "openCatalog";
            this.openCatalog.Size = new System.Drawing.Size(180, 17);
            this.openCatalog.TabIndex = 15;
            this.openCatalog.Text = "Open the catalog when done";
            this.openCatalog.UseVisualStyleBackColor = true;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 270);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(388, 16);
            // 
            // status
            // 
            this.status.Location = new System.Drawing.Point(12, 292);
            this.status.Name = "status";
            this.status.Size = new System.Drawing.Size(388, 30);
            // 
            // btnGenerate
            // 
            this.btnGenerate.Location = new System.Drawing.Point(244, 326);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(75, 23);
            this.btnGenerate.TabIndex = 30;
            this.btnGenerate.Text = "Generate";
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(325, 326);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 31;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // CatalogOptions
            // 
            this.AcceptButton = this.btnGenerate;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(412, 361);
            this.Controls.Add(this.filterLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.catalogTitle);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.theme);
            this.Controls.Add(this.classicalMode);
            this.Controls.Add(this.includeCovers);
            this.Controls.Add(this.copyLocalImages);
            this.Controls.Add(this.copyWebImages);
            this.Controls.Add(this.includeArtistImage);
            this.Controls.Add(this.includeAlbumInfo);
            this.Controls.Add(this.shorterInfo);
            this.Controls.Add(this.includeTracks);
            this.Controls.Add(this.oneTrackPerLine);
            this.Controls.Add(this.includeRatings);
            this.Controls.Add(this.jsIndex);
            this.Controls.Add(this.optimiseForWeb);
            this.Controls.Add(this.deleteXml);
            this.Controls.Add(this.openCatalog);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.status);
            this.Controls.Add(this.btnGenerate);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CatalogOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "XML Catalog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
