/*
 * A Button that swaps its Image as the mouse moves over it and presses it. Entering saves the
 * current Image in bimage and shows Image2. Pressing shows Image3, releasing shows Image2 again,
 * and leaving puts the saved image back. BackgroundImage2 and BackgroundImage3 are plain designer
 * properties that store an image each.
 */
using System.Windows.Forms;
	
namespace CustomControlLibrary {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

    public class MouseButton : System.Windows.Forms.Button
	{
        /// <summary>
        /// bimage holds the image saved on mouse enter so that mouse leave can restore it; the
        /// other four back the public properties.
        /// </summary>
        private Image image2, image3, bimage2, bimage3, bimage;
        private System.ComponentModel.IContainer components;

		public MouseButton()
		{
			InitializeComponent();
		}

        [Bindable(true), 
		Category("Appearance"),
		Localizable(true), 
		DisplayName("Image2"),
		DefaultValue(null),
		Description("Mouse Over Image")]
        public Image Image2 
		{
            get { return image2;}
            set { image2 = value;} 
        }
		
		[Bindable(true), 
		Category("Appearance"),
		Localizable(true), 
		DisplayName("Image3"),
		DefaultValue(null),
		Description("Mouse Down Image")]
        public Image Image3 
		{
            get { return image3;}
            set { image3 = value;} 
        }
		
		[Bindable(true), 
		Category("Appearance"),
		Localizable(true), 
		DisplayName("BackgroundImage2"),
		DefaultValue(null),
		Description("Additional Image")]
        public Image BackgroundImage2 
		{
            get { return bimage2;}
            set { bimage2 = value;} 
        }
		
		[Bindable(true), 
		Category("Appearance"),
		Localizable(true), 
		DisplayName("BackgroundImage3"),
		DefaultValue(null),
		Description("Additional Image")]
        public Image BackgroundImage3 
		{
            get { return bimage3;}
            set { bimage3 = value;} 
        }
        
		protected override void OnMouseEnter(EventArgs e) 
		{
			// The order matters: the shown image must be saved before it is replaced, or leaving
			// would restore Image2. Each enter overwrites bimage with whatever Image is showing at
			// that moment.
			bimage = this.Image;
			this.Image = image2;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			this.Image = bimage;
		}

		protected override void OnMouseDown(MouseEventArgs e) 
		{
			this.Image = image3;
			// The base handler still runs after the swap, so the Button keeps its own pressed
			// handling and MouseDown subscribers are notified.
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e) 
		{
			// Releasing goes back to the hover image; the image saved on enter returns only on
			// mouse leave.
			this.Image = image2;
			base.OnMouseUp(e);
		}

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
