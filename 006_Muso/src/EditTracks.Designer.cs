using System;
using System.Drawing;
using System.Windows.Forms;

namespace Muso
{
    partial class EditTracks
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

        private System.Windows.Forms.Label countLabel;
        private System.Windows.Forms.CheckBox cbArtist;
        private System.Windows.Forms.TextBox tbArtist;
        private System.Windows.Forms.CheckBox cbAlbumArtist;
        private System.Windows.Forms.TextBox tbAlbumArtist;
        private System.Windows.Forms.CheckBox cbAlbum;
        private System.Windows.Forms.TextBox tbAlbum;
        private System.Windows.Forms.CheckBox cbGenre;
        private System.Windows.Forms.TextBox tbGenre;
        private System.Windows.Forms.CheckBox cbComposer;
        private System.Windows.Forms.TextBox tbComposer;
        private System.Windows.Forms.CheckBox cbConductor;
        private System.Windows.Forms.TextBox tbConductor;
        private System.Windows.Forms.CheckBox cbBand;
        private System.Windows.Forms.TextBox tbBand;
        private System.Windows.Forms.CheckBox cbSoloist;
        private System.Windows.Forms.TextBox tbSoloist;
        private System.Windows.Forms.CheckBox cbLabel;
        private System.Windows.Forms.TextBox tbLabel;
        private System.Windows.Forms.CheckBox cbYear;
        private System.Windows.Forms.TextBox tbYear;
        private System.Windows.Forms.CheckBox cbDiskNumber;
        private System.Windows.Forms.TextBox tbDiskNumber;
        private System.Windows.Forms.CheckBox cbTotalDisks;
        private System.Windows.Forms.TextBox tbTotalDisks;
        private System.Windows.Forms.CheckBox cbTotalTracks;
        private System.Windows.Forms.TextBox tbTotalTracks;
        private System.Windows.Forms.CheckBox cbGroupHeader;
        private System.Windows.Forms.TextBox tbGroupHeader;
        private System.Windows.Forms.CheckBox cbAlbumSubheader;
        private System.Windows.Forms.TextBox tbAlbumSubheader;
        private System.Windows.Forms.CheckBox cbDiskSubheader;
        private System.Windows.Forms.TextBox tbDiskSubheader;
        private System.Windows.Forms.CheckBox cbComment;
        private System.Windows.Forms.TextBox tbComment;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.countLabel = new System.Windows.Forms.Label();
            this.cbArtist = new System.Windows.Forms.CheckBox();
            this.tbArtist = new System.Windows.Forms.TextBox();
            this.cbAlbumArtist = new System.Windows.Forms.CheckBox();
            this.tbAlbumArtist = new System.Windows.Forms.TextBox();
            this.cbAlbum = new System.Windows.Forms.CheckBox();
            this.tbAlbum = new System.Windows.Forms.TextBox();
            this.cbGenre = new System.Windows.Forms.CheckBox();
            this.tbGenre = new System.Windows.Forms.TextBox();
            this.cbComposer = new System.Windows.Forms.CheckBox();
            this.tbComposer = new System.Windows.Forms.TextBox();
            this.cbConductor = new System.Windows.Forms.CheckBox();
            this.tbConductor = new System.Windows.Forms.TextBox();
            this.cbBand = new System.Windows.Forms.CheckBox();
            this.tbBand = new System.Windows.Forms.TextBox();
            this.cbSoloist = new System.Windows.Forms.CheckBox();
            this.tbSoloist = new System.Windows.Forms.TextBox();
            this.cbLabel = new System.Windows.Forms.CheckBox();
            this.tbLabel = new System.Windows.Forms.TextBox();
            this.cbYear = new System.Windows.Forms.CheckBox();
            this.tbYear = new System.Windows.Forms.TextBox();
            this.cbDiskNumber = new System.Windows.Forms.CheckBox();
            this.tbDiskNumber = new System.Windows.Forms.TextBox();
            this.cbTotalDisks = new System.Windows.Forms.CheckBox();
            this.tbTotalDisks = new System.Windows.Forms.TextBox();
            this.cbTotalTracks = new System.Windows.Forms.CheckBox();
            this.tbTotalTracks = new System.Windows.Forms.TextBox();
            this.cbGroupHeader = new System.Windows.Forms.CheckBox();
            this.tbGroupHeader = new System.Windows.Forms.TextBox();
            this.cbAlbumSubheader = new System.Windows.Forms.CheckBox();
            this.tbAlbumSubheader = new System.Windows.Forms.TextBox();
            this.cbDiskSubheader = new System.Windows.Forms.CheckBox();
            this.tbDiskSubheader = new System.Windows.Forms.TextBox();
            this.cbComment = new System.Windows.Forms.CheckBox();
            this.tbComment = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // countLabel
            // 
            this.countLabel.AutoSize = true;
            this.countLabel.Location = new System.Drawing.Point(12, 12);
            this.countLabel.Name = "countLabel";
            this.countLabel.Size = new System.Drawing.Size(100, 13);
            // 
            // cbArtist
            // 
            this.cbArtist.AutoSize = true;
            this.cbArtist.Location = new System.Drawing.Point(12, 38);
            this.cbArtist.Name = "cbArtist";
            this.cbArtist.Size = new System.Drawing.Size(120, 17);
            this.cbArtist.TabIndex = 1;
            this.cbArtist.Text = "Artist";
            this.cbArtist.UseVisualStyleBackColor = true;
            // 
            // tbArtist
            // 
            this.tbArtist.Location = new System.Drawing.Point(140, 36);
            this.tbArtist.Name = "tbArtist";
            this.tbArtist.Size = new System.Drawing.Size(300, 20);
            this.tbArtist.TabIndex = 2;
            this.tbArtist.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbAlbumArtist
            // 
            this.cbAlbumArtist.AutoSize = true;
            this.cbAlbumArtist.Location = new System.Drawing.Point(12, 64);
            this.cbAlbumArtist.Name = "cbAlbumArtist";
            this.cbAlbumArtist.Size = new System.Drawing.Size(120, 17);
            this.cbAlbumArtist.TabIndex = 3;
            this.cbAlbumArtist.Text = "Album Artist";
            this.cbAlbumArtist.UseVisualStyleBackColor = true;
            // 
            // tbAlbumArtist
            // 
            this.tbAlbumArtist.Location = new System.Drawing.Point(140, 62);
            this.tbAlbumArtist.Name = "tbAlbumArtist";
            this.tbAlbumArtist.Size = new System.Drawing.Size(300, 20);
            this.tbAlbumArtist.TabIndex = 4;
            this.tbAlbumArtist.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbAlbum
            // 
            this.cbAlbum.AutoSize = true;
            this.cbAlbum.Location = new System.Drawing.Point(12, 90);
            this.cbAlbum.Name = "cbAlbum";
            this.cbAlbum.Size = new System.Drawing.Size(120, 17);
            this.cbAlbum.TabIndex = 5;
            this.cbAlbum.Text = "Album";
            this.cbAlbum.UseVisualStyleBackColor = true;
            // 
            // tbAlbum
            // 
            this.tbAlbum.Location = new System.Drawing.Point(140, 88);
            this.tbAlbum.Name = "tbAlbum";
            this.tbAlbum.Size = new System.Drawing.Size(300, 20);
            this.tbAlbum.TabIndex = 6;
            this.tbAlbum.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbGenre
            // 
            this.cbGenre.AutoSize = true;
            this.cbGenre.Location = new System.Drawing.Point(12, 116);
            this.cbGenre.Name = "cbGenre";
            this.cbGenre.Size = new System.Drawing.Size(120, 17);
            this.cbGenre.TabIndex = 7;
            this.cbGenre.Text = "Genre";
            this.cbGenre.UseVisualStyleBackColor = true;
            // 
            // tbGenre
            // 
            this.tbGenre.Location = new System.Drawing.Point(140, 114);
            this.tbGenre.Name = "tbGenre";
            this.tbGenre.Size = new System.Drawing.Size(300, 20);
            this.tbGenre.TabIndex = 8;
            this.tbGenre.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbComposer
            // 
            this.cbComposer.AutoSize = true;
            this.cbComposer.Location = new System.Drawing.Point(12, 142);
            this.cbComposer.Name = "cbComposer";
            this.cbComposer.Size = new System.Drawing.Size(120, 17);
            this.cbComposer.TabIndex = 9;
            this.cbComposer.Text = "Composer";
            this.cbComposer.UseVisualStyleBackColor = true;
            // 
            // tbComposer
            // 
            this.tbComposer.Location = new System.Drawing.Point(140, 140);
            this.tbComposer.Name = "tbComposer";
            this.tbComposer.Size = new System.Drawing.Size(300, 20);
            this.tbComposer.TabIndex = 10;
            this.tbComposer.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbConductor
            // 
            this.cbConductor.AutoSize = true;
            this.cbConductor.Location = new System.Drawing.Point(12, 168);
            this.cbConductor.Name = "cbConductor";
            this.cbConductor.Size = new System.Drawing.Size(120, 17);
            this.cbConductor.TabIndex = 11;
            this.cbConductor.Text = "Conductor";
            this.cbConductor.UseVisualStyleBackColor = true;
            // 
            // tbConductor
            // 
            this.tbConductor.Location = new System.Drawing.Point(140, 166);
            this.tbConductor.Name = "tbConductor";
            this.tbConductor.Size = new System.Drawing.Size(300, 20);
            this.tbConductor.TabIndex = 12;
            this.tbConductor.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbBand
            // 
            this.cbBand.AutoSize = true;
            this.cbBand.Location = new System.Drawing.Point(12, 194);
            this.cbBand.Name = "cbBand";
            this.cbBand.Size = new System.Drawing.Size(120, 17);
            this.cbBand.TabIndex = 13;
            this.cbBand.Text = "Band";
            this.cbBand.UseVisualStyleBackColor = true;
            // 
            // tbBand
            // 
            this.tbBand.Location = new System.Drawing.Point(140, 192);
            this.tbBand.Name = "tbBand";
            this.tbBand.Size = new System.Drawing.Size(300, 20);
            this.tbBand.TabIndex = 14;
            this.tbBand.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbSoloist
            // 
            this.cbSoloist.AutoSize = true;
            this.cbSoloist.Location = new System.Drawing.Point(12, 220);
            this.cbSoloist.Name = "cbSoloist";
            this.cbSoloist.Size = new System.Drawing.Size(120, 17);
            this.cbSoloist.TabIndex = 15;
            this.cbSoloist.Text = "Soloist";
            this.cbSoloist.UseVisualStyleBackColor = true;
            // 
            // tbSoloist
            // 
            this.tbSoloist.Location = new System.Drawing.Point(140, 218);
            this.tbSoloist.Name = "tbSoloist";
            this.tbSoloist.Size = new System.Drawing.Size(300, 20);
            this.tbSoloist.TabIndex = 16;
            this.tbSoloist.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbLabel
            // 
            this.cbLabel.AutoSize = true;
            this.cbLabel.Location = new System.Drawing.Point(12, 246);
            this.cbLabel.Name = "cbLabel";
            this.cbLabel.Size = new System.Drawing.Size(120, 17);
            this.cbLabel.TabIndex = 17;
            this.cbLabel.Text = "Label";
            this.cbLabel.UseVisualStyleBackColor = true;
            // 
            // tbLabel
            // 
            this.tbLabel.Location = new System.Drawing.Point(140, 244);
            this.tbLabel.Name = "tbLabel";
            this.tbLabel.Size = new System.Drawing.Size(300, 20);
            this.tbLabel.TabIndex = 18;
            this.tbLabel.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbYear
            // 
            this.cbYear.AutoSize = true;
            this.cbYear.Location = new System.Drawing.Point(12, 272);
            this.cbYear.Name = "cbYear";
            this.cbYear.Size = new System.Drawing.Size(120, 17);
            this.cbYear.TabIndex = 19;
            this.cbYear.Text = "Year";
            this.cbYear.UseVisualStyleBackColor = true;
            // 
            // tbYear
            // 
            this.tbYear.Location = new System.Drawing.Point(140, 270);
            this.tbYear.Name = "tbYear";
            this.tbYear.Size = new System.Drawing.Size(300, 20);
            this.tbYear.TabIndex = 20;
            this.tbYear.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbDiskNumber
            // 
            this.cbDiskNumber.AutoSize = true;
            this.cbDiskNumber.Location = new System.Drawing.Point(12, 298);
            this.cbDiskNumber.Name = "cbDiskNumber";
            this.cbDiskNumber.Size = new System.Drawing.Size(120, 17);
            this.cbDiskNumber.TabIndex = 21;
            this.cbDiskNumber.Text = "Disc Number";
            this.cbDiskNumber.UseVisualStyleBackColor = true;
            // 
            // tbDiskNumber
            // 
            this.tbDiskNumber.Location = new System.Drawing.Point(140, 296);
            this.tbDiskNumber.Name = "tbDiskNumber";
            this.tbDiskNumber.Size = new System.Drawing.Size(300, 20);
            this.tbDiskNumber.TabIndex = 22;
            this.tbDiskNumber.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbTotalDisks
            // 
            this.cbTotalDisks.AutoSize = true;
            this.cbTotalDisks.Location = new System.Drawing.Point(12, 324);
            this.cbTotalDisks.Name = "cbTotalDisks";
            this.cbTotalDisks.Size = new System.Drawing.Size(120, 17);
            this.cbTotalDisks.TabIndex = 23;
            this.cbTotalDisks.Text = "Total Discs";
            this.cbTotalDisks.UseVisualStyleBackColor = true;
            // 
            // tbTotalDisks
            // 
            this.tbTotalDisks.Location = new System.Drawing.Point(140, 322);
            this.tbTotalDisks.Name = "tbTotalDisks";
            this.tbTotalDisks.Size = new System.Drawing.Size(300, 20);
            this.tbTotalDisks.TabIndex = 24;
            this.tbTotalDisks.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbTotalTracks
            // 
            this.cbTotalTracks.AutoSize = true;
            this.cbTotalTracks.Location = new System.Drawing.Point(12, 350);
            this.cbTotalTracks.Name = "cbTotalTracks";
            this.cbTotalTracks.Size = new System.Drawing.Size(120, 17);
            this.cbTotalTracks.TabIndex = 25;
            this.cbTotalTracks.Text = "Total Tracks";
            this.cbTotalTracks.UseVisualStyleBackColor = true;
            // 
            // tbTotalTracks
            // 
            this.tbTotalTracks.Location = new System.Drawing.Point(140, 348);
            this.tbTotalTracks.Name = "tbTotalTracks";
            this.tbTotalTracks.Size = new System.Drawing.Size(300, 20);
            this.tbTotalTracks.TabIndex = 26;
            this.tbTotalTracks.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbGroupHeader
            // 
            this.cbGroupHeader.AutoSize = true;
            this.cbGroupHeader.Location = new System.Drawing.Point(12, 376);
            this.cbGroupHeader.Name = "cbGroupHeader";
            this.cbGroupHeader.Size = new System.Drawing.Size(120, 17);
            this.cbGroupHeader.TabIndex = 27;
            this.cbGroupHeader.Text = "Group Heading";
            this.cbGroupHeader.UseVisualStyleBackColor = true;
            // 
            // tbGroupHeader
            // 
            this.tbGroupHeader.Location = new System.Drawing.Point(140, 374);
            this.tbGroupHeader.Name = "tbGroupHeader";
            this.tbGroupHeader.Size = new System.Drawing.Size(300, 20);
            this.tbGroupHeader.TabIndex = 28;
            this.tbGroupHeader.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbAlbumSubheader
            // 
            this.cbAlbumSubheader.AutoSize = true;
            this.cbAlbumSubheader.Location = new System.Drawing.Point(12, 402);
            this.cbAlbumSubheader.Name = "cbAlbumSubheader";
            this.cbAlbumSubheader.Size = new System.Drawing.Size(120, 17);
            this.cbAlbumSubheader.TabIndex = 29;
            this.cbAlbumSubheader.Text = "Album Subheading";
            this.cbAlbumSubheader.UseVisualStyleBackColor = true;
            // 
            // tbAlbumSubheader
            // 
            this.tbAlbumSubheader.Location = new System.Drawing.Point(140, 400);
            this.tbAlbumSubheader.Name = "tbAlbumSubheader";
            this.tbAlbumSubheader.Size = new System.Drawing.Size(300, 20);
            this.tbAlbumSubheader.TabIndex = 30;
            this.tbAlbumSubheader.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbDiskSubheader
            // 
            this.cbDiskSubheader.AutoSize = true;
            this.cbDiskSubheader.Location = new System.Drawing.Point(12, 428);
            this.cbDiskSubheader.Name = "cbDiskSubheader";
            this.cbDiskSubheader.Size = new System.Drawing.Size(120, 17);
            this.cbDiskSubheader.TabIndex = 31;
            this.cbDiskSubheader.Text = "Disc Subheading";
            this.cbDiskSubheader.UseVisualStyleBackColor = true;
            // 
            // tbDiskSubheader
            // 
            this.tbDiskSubheader.Location = new System.Drawing.Point(140, 426);
            this.tbDiskSubheader.Name = "tbDiskSubheader";
            this.tbDiskSubheader.Size = new System.Drawing.Size(300, 20);
            this.tbDiskSubheader.TabIndex = 32;
            this.tbDiskSubheader.TextChanged += new System.EventHandler(this.field_TextChanged);
            // 
            // cbComment
            // 
            this.cbComment.AutoSize = true;
            this.cbComment.Location = new System.Drawing.Point(12, 454);
            this.cbComment.Name = "cbComment";
            this.cbComment.Size = new System.Drawing.Size(120, 17);
            this.cbComment.TabIndex = 33;
            this.cbComment.Text = "Comment";
            this.cbComment.UseVisualStyleBackColor = true;
            // 
            // tbComment
            // 
            this.tbComment.Location = new System.Drawing.Point(140, 452);
            this.tbComment.Name = "tbComment";
            this.tbComment.Size = new System.Drawing.Size(300, 20);
            this.tbComment.TabIndex = 34;
            this.tbComment.TextChanged += new System.EventHandler(this.field_TextChanged);
            this.tbComposer.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.tbComposer.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(284, 486);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 40;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(365, 486);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 41;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // EditTracks
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(452, 521);
            this.Controls.Add(this.countLabel);
            this.Controls.Add(this.cbArtist);
            this.Controls.Add(this.tbArtist);
            this.Controls.Add(this.cbAlbumArtist);
            this.Controls.Add(this.tbAlbumArtist);
            this.Controls.Add(this.cbAlbum);
            this.Controls.Add(this.tbAlbum);
            this.Controls.Add(this.cbGenre);
            this.Controls.Add(this.tbGenre);
            this.Controls.Add(this.cbComposer);
            this.Controls.Add(this.tbComposer);
            this.Controls.Add(this.cbConductor);
            this.Controls.Add(this.tbConductor);
            this.Controls.Add(this.cbBand);
            this.Controls.Add(this.tbBand);
            this.Controls.Add(this.cbSoloist);
            this.Controls.Add(this.tbSoloist);
            this.Controls.Add(this.cbLabel);
            this.Controls.Add(this.tbLabel);
            this.Controls.Add(this.cbYear);
            this.Controls.Add(this.tbYear);
            this.Controls.Add(this.cbDiskNumber);
            this.Controls.Add(this.tbDiskNumber);
            this.Controls.Add(this.cbTotalDisks);
            this.Controls.Add(this.tbTotalDisks);
            this.Controls.Add(this.cbTotalTracks);
            this.Controls.Add(this.tbTotalTracks);
            this.Controls.Add(this.cbGroupHeader);
            this.Controls.Add(this.tbGroupHeader);
            this.Controls.Add(this.cbAlbumSubheader);
            this.Controls.Add(this.tbAlbumSubheader);
            this.Controls.Add(this.cbDiskSubheader);
            this.Controls.Add(this.tbDiskSubheader);
            this.Controls.Add(this.cbComment);
            this.Controls.Add(this.tbComment);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditTracks";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Tracks";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
