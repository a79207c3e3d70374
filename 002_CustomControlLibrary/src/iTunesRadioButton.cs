/*
 * Draws a radio button as an image strip cut from templates held by its parent iTunesRadioGroup,
 * instead of the standard circle and label. On each paint it copies three 8x22 slices (left edge,
 * middle, right edge) from each of the group's three templates, then draws the set that matches
 * its state. The left slice goes at the start, the middle is tiled across the width and the right
 * slice goes at the end. Centred text with a one-pixel shadow is drawn over the strip. Mouse enter
 * and leave set mouseOver and repaint at once, and every size property pins the height at 22.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using CustomFunctions;
using CustomControlLibrary.Properties;

namespace CustomControlLibrary
{
	/// <summary>
	/// Summary description for RadioButton.
	/// </summary>
	public class iTunesRadioButton : System.Windows.Forms.RadioButton
	{
		/// <summary>
		/// Unselected-state slices, cut from the group's Image; each is 8x22, one third of a
		/// 24-pixel-wide template.
		/// </summary>
		private Image rbbL = new Bitmap(8,22);
		private Image rbbM = new Bitmap(8,22);
		private Image rbbR = new Bitmap(8,22);

		/// <summary>
		/// Checked-state slices, cut from the group's BackgroundImage2.
		/// </summary>
		private Image rbL = new Bitmap(8,22);
		private Image rbM = new Bitmap(8,22);
		private Image rbR = new Bitmap(8,22);

		/// <summary>
		/// Mouse-over slices, cut from the group's BackgroundImage3.
		/// </summary>
		private Image rbmM = new Bitmap(8,22);
		private Image rbmL = new Bitmap(8,22);
		private Image rbmR = new Bitmap(8,22);

		/// <summary>
		/// Set by OnMouseEnter and OnMouseLeave; OnPaint reads it only when the button is not
		/// Checked.
		/// </summary>
		private bool mouseOver;

		private Font selectedFont;
		private Font unselectedFont;

		private System.ComponentModel.IContainer components = null;

		public iTunesRadioButton() :base()
		{
			InitializeComponent();			
			this.Cursor = Cursors.Hand;			
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pea)
		{			
			//create corner images
			if (rbbL!=null)
			{
				// Slices are refreshed only when the parent is an iTunesRadioGroup with a non-null
				// BackgroundImage2; otherwise the bitmaps keep what an earlier paint put in them,
				// or stay blank if no paint has filled them.
				iTunesRadioGroup grp = Parent as iTunesRadioGroup;
				if (grp!=null && grp.BackgroundImage2!=null)
				{
					//corner images
					Graphics g = Graphics.FromImage(rbL);					
					g.DrawImage(grp.BackgroundImage2, new Rectangle(0,0,rbL.Width,rbL.Height), 0,0, rbL.Width, rbL.Height, GraphicsUnit.Pixel);
					g.Dispose();

					Graphics g2 = Graphics.FromImage(rbM);					
					// Source x offsets 0, 8 and 16 cut the 24-pixel template into left edge,
					// middle and right edge.
					g2.DrawImage(grp.BackgroundImage2, new Rectangle(0,0,rbM.Width,rbM.Height), 8,0, rbM.Width, rbM.Height, GraphicsUnit.Pixel);
					g2.Dispose();

					Graphics g3 = Graphics.FromImage(rbR);					
					g3.DrawImage(grp.BackgroundImage2, new Rectangle(0,0,rbR.Width,rbR.Height), 16,0, rbR.Width, rbR.Height, GraphicsUnit.Pixel);
					g3.Dispose();

					//mouse over corner images
					if (grp.BackgroundImage3!=null)
					{
						Graphics g4 = Graphics.FromImage(rbmL);					
						g4.DrawImage(grp.BackgroundImage3, new Rectangle(0,0,rbmL.Width,rbmL.Height), 0,0, rbmL.Width, rbmL.Height, GraphicsUnit.Pixel);
						g4.Dispose();

						Graphics g5 = Graphics.FromImage(rbmM);					
						g5.DrawImage(grp.BackgroundImage3, new Rectangle(0,0,rbmM.Width,rbmM.Height), 8,0, rbmM.Width, rbmM.Height, GraphicsUnit.Pixel);						
						g5.Dispose();

						Graphics g6 = Graphics.FromImage(rbmR);					
						g6.DrawImage(grp.BackgroundImage3, new Rectangle(0,0,rbmR.Width,rbmR.Height), 16,0, rbmR.Width, rbmR.Height, GraphicsUnit.Pixel);
						g6.Dispose();
					}

					//background images
					if (grp.Image!=null)
					{
						Graphics g7 = Graphics.FromImage(rbbL);					
						g7.DrawImage(grp.Image, new Rectangle(0,0,rbbL.Width,rbbL.Height), 0,0, rbbL.Width, rbbL.Height, GraphicsUnit.Pixel);
						g7.Dispose();

						Graphics g8 = Graphics.FromImage(rbbM);					
						g8.DrawImage(grp.Image, new Rectangle(0,0,rbbM.Width,rbbM.Height), 8,0, rbbM.Width, rbbM.Height, GraphicsUnit.Pixel);						
						g8.Dispose();

						Graphics g9 = Graphics.FromImage(rbbR);					
						g9.DrawImage(grp.Image, new Rectangle(0,0,rbbR.Width,rbbR.Height), 16,0, rbbR.Width, rbbR.Height, GraphicsUnit.Pixel);
						g9.Dispose();
					}
				}
			}

			//fonts
			selectedFont = new Font(Font.FontFamily,Font.Size,FontStyle.Bold);
			unselectedFont = new Font(Font.FontFamily,Font.Size);

			Font f = unselectedFont;

			Graphics graph = pea.Graphics;
			
			// Middle span between the two 8-pixel edges: for a width of 100 it covers x 8..92, the
			// left slice sits at 0..8 and the right at repair.Right = 92..100.
			Rectangle repair = new Rectangle(8,0,ClientRectangle.Width-16,22);

			//select the images based on states of control
			Color foreGround;
			Color shadowC;
			// Checked is tested before mouseOver, so hovering a selected button keeps the selected
			// look; only the plain unselected state uses the lighter shadow.
			if (Checked)
			{	
				foreGround = ForeColor;
				shadowC = Color.DarkGray;

				Imaging.DrawImage(graph, rbL, 0,0);
				Imaging.DrawTiledImage(graph, rbM, repair);
				Imaging.DrawImage(graph, rbR, repair.Right,0);
				
				f = selectedFont;
			}
			else if (mouseOver)
			{
				foreGround = ForeColor;
				shadowC = Color.DarkGray;
				Imaging.DrawImage(graph, rbmL, 0,0);
				Imaging.DrawTiledImage(graph, rbmM, repair);
				Imaging.DrawImage(graph, rbmR, repair.Right,0);
			}
			else
			{
				foreGround = ForeColor;
				shadowC = Color.LightGray;
				Imaging.DrawImage(graph, rbbL, 0,0);
				Imaging.DrawTiledImage(graph, rbbM, repair);
				Imaging.DrawImage(graph, rbbR, repair.Right,0);
			}

			// Being disabled only greys the text; the slice choice above ignores Enabled, so the
			// hover strip still appears.
			if (!Enabled)
			{
				foreGround = Color.Gray;
			}
			
			// Text box inset 4 pixels on each side: a width of 100 gives x 4..96.
			Rectangle rectangle = new Rectangle(4,0,ClientRectangle.Width-8,22);
			
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;

			//draw back shadow of text
			Rectangle r2 = rectangle;
			// The shadow is drawn first, shifted one pixel right and down, so the main text drawn
			// next covers most of it and leaves an offset edge showing.
			r2.Offset(1,1);
			using (SolidBrush shadow = new SolidBrush(shadowC))
			{
				graph.DrawString(Text,f,shadow,r2,sf);
			}

			//draw main text
			using (SolidBrush foreground = new SolidBrush(foreGround))
			{
				graph.DrawString(Text,f,foreground,rectangle,sf);
			}				
		}

		#region Properties

		protected override Size DefaultSize
		{
			get 
			{
				// Width is the bold text width plus 40, so the button fits its text once selected.
				// selectedFont is only set during OnPaint, so this is read with whatever font the
				// last paint left, or a bold copy of Font before the first paint.
				return new Size((int)(CreateGraphics().MeasureString(Text, selectedFont ?? new Font(Font, FontStyle.Bold)).Width+40),22);
			}
		}

		protected override Size DefaultMinimumSize
		{
			get
			{
				return new Size(12,22);
			}
		}

		protected override Size DefaultMaximumSize
		{
			get
			{
				return new Size(1000,22);
			}
		}

		/// <summary>
		/// The getter reports 12x22 whatever is assigned, and MaximumSize below reports 1000x22, so
		/// the reported height is always 22.
		/// </summary>
		public override Size MinimumSize
		{
			get 
			{
				return new Size(12,22);
			}
		
		}

		public override Size MaximumSize
		{
			get 
			{
				return new Size(1000,22);
			}
		}

		protected override Padding DefaultMargin
		{
			get 
			{
				return new Padding(0);
			}
		}
		#endregion

		#region Events

		protected override void OnMouseEnter(EventArgs ea)
		{
			// Refresh repaints at once, so the hover slices appear as soon as the pointer enters.
			mouseOver = true;
			Refresh();		
		}

		protected override void OnMouseLeave(EventArgs ea)
		{
			mouseOver = false;
			Refresh();		
		}

		#endregion
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
