/*
 * Lays out radio buttons in a single row on a 22-pixel strip and holds the image templates they
 * paint from. The constructor loads default templates from resources, and the setters only store
 * them. Each iTunesRadioButton child reads Image, BackgroundImage2 and BackgroundImage3 from this
 * panel during its own paint and cuts them into edge and middle slices. The panel's own paint
 * tiles BackgroundImage over its client area and draws Image2 at the left edge when ShowSeparator
 * is on. A template change therefore shows in a child only when that child next repaints.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using CustomFunctions;
using CustomControlLibrary.Properties;

namespace CustomControlLibrary
{
	/// <summary>
	/// Summary description for RadioButtonGroup.
	/// </summary>
	public class iTunesRadioGroup : System.Windows.Forms.FlowLayoutPanel
	{
		private bool showSeparator;
		private Image image;
		private Image image2;
		private Image image3;
		/// <summary>
		/// BackgroundImage is kept in this field rather than passed to the base panel; OnPaint
		/// reads it back through the override.
		/// </summary>
		private Image bimage;
		private Image bimage2;
		private Image bimage3;

		private System.ComponentModel.IContainer components = null;

		public iTunesRadioGroup() :base()
		{
			InitializeComponent();
			BackColor = Color.Transparent;
			
			// With wrapping off, every child stays on one row, which fits the fixed 22-pixel
			// height.
			WrapContents = false;

			// Templates are set here so that buttons added later find non-null templates on their
			// first paint.
			Image = Resources.rbBB;
			BackgroundImage = Resources.rbB;
			BackgroundImage2 = Resources.rb_s;
			BackgroundImage3 = Resources.rb_m;
			Image2 = Resources.rbS;
			Font = new Font("Arial",8);
		}
		

		/// <summary>
		/// The tiled background goes down first and the separator is drawn on top of it at the
		/// origin.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pea)
		{
			Graphics graph = pea.Graphics;
			
			Rectangle rectangle = new Rectangle(0,0,ClientRectangle.Width, ClientRectangle.Height);
			Imaging.DrawTiledImage(graph, BackgroundImage, rectangle);
						
			// The setter does not invalidate, so toggling ShowSeparator changes the picture only
			// at the panel's next paint.
			if (showSeparator)
			{
				Imaging.DrawImage(graph,Image2,0,0);
			}
		}
		

		#region Properties


		[Bindable(true), 		
		 Category("Appearance"),
		 Localizable(true), 
		 DisplayName("Show Separator"), 
		 DefaultValue(false),		 
		 Description("This attribute determines whether or not a separator image is to be displayed at the left hand side of the group panel.")]
		public bool ShowSeparator
		{
			get
			{
				return showSeparator;
			}

			set
			{
				showSeparator = value;
			}
		}

		protected override Size DefaultSize
		{
			get 
			{
				return new Size(600,22);
			}
		}

		protected override Size DefaultMinimumSize
		{
			get
			{
				return new Size(50,22);
			}
		}

		protected override Size DefaultMaximumSize
		{
			get
			{
				return new Size(2000,22);
			}
		}

		/// <summary>
		/// The getter reports 100x22 whatever is assigned, which differs from the 50x22
		/// DefaultMinimumSize; callers reading MinimumSize see 100.
		/// </summary>
		public override Size MinimumSize
		{
			get 
			{
				return new Size(100,22);
			}
		
		}

		public override Size MaximumSize
		{
			get 
			{
				return new Size(2000,22);
			}
		}

		/// <summary>
		/// Four pixels of padding on the left and bottom and none on the top or right, so the first
		/// button starts 4 pixels in from the left edge.
		/// </summary>
		protected override Padding DefaultPadding
		{
			get 
			{
				return  new Padding(4,0,0,4);
			}
		}

		[Bindable(true), 
		 Category("Appearance"),
		 Localizable(true), 
		 DisplayName("Image"), 
		 DefaultValue(default(Image)),		 
		 Description("This is the image template for UNSELECTED buttons within the group. Must be 24 pixels wide and 22 pixels high.")]		 
		public Image Image
		{
			get
			{
				return image;
			}

			// The setter stores the image without repainting; buttons pick it up as the unselected
			// template on their next paint.
			set
			{
				image = value;
			}				 
		}

		[Bindable(true), 
		 Category("Appearance"),
		 Localizable(true), 
		 DisplayName("Image2"), 
		 DefaultValue(default(Image)), 
		 Description("This is the separator image that will be displayed if the ShowSeparator attribute is set. Must be 8 pixels wide and 22 pixels high.")]		
		public Image Image2
		{
			get
			{
				return image2;
			}

			set
			{
				image2 = value;
			}				 
		}	

		[Bindable(true), 
		 Category("Appearance"),		
		 Localizable(true), 
		 DisplayName("Image3"), 
		 DefaultValue(default(Image)),		
		 Description("Not used currently.")]
		public Image Image3
		{
			get
			{
				return image3;
			}

			set
			{
				image3 = value;
			}				 
		}


		[Bindable(true), 
		 Category("Appearance"),		
		 Localizable(true), 
		 DisplayName("BackgroundImage"), 
		 DefaultValue(default(Image)),		 
		 Description("This is the background image for the group panel itself - will be tiled.")]
		public override Image BackgroundImage
		{
			get
			{
				return bimage;
			}

			set
			{
				bimage = value;
			}				 
		}


		[Bindable(true), 
		 Category("Appearance"),		
		 Localizable(true), 
		 DisplayName("BackgroundImage2"), 
		 DefaultValue(default(Image)),		 
		 Description("This is the image template for SELECTED buttons in the panel. Must be 24 pixels wide and 22 pixels high.")]
		public Image BackgroundImage2
		{
			get
			{
				return bimage2;
			}

			// Buttons copy their checked-state slices from this image on each paint; while it is
			// null they skip refreshing all three slice sets.
			set
			{
				bimage2 = value;
			}				 
		}


		[Bindable(true), 
		 Category("Appearance"),		
		 Localizable(true), 
		 DisplayName("BackgroundImage3"), 
		 DefaultValue(default(Image)), 		 
		 Description("This is the image template for ARMING an unselected button in the panel (when the mouse moves over it, if it is enabled). Must be 24 pixels wide and 22 pixels high.")]
		public Image BackgroundImage3
		{
			get
			{
				return bimage3;
			}

			set
			{
				bimage3 = value;
			}				 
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
