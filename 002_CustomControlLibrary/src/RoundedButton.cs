/*
 * A Button drawn entirely by its own code as a rounded rectangle with a two-colour fill, two
 * borders and shadowed text or a small image. The constructor turns on user painting and double
 * buffering and hooks MouseDown and MouseUp. Those handlers and the enter and leave overrides set
 * the BeingPressed and mouseOver flags and call Refresh. OnPaint reads both flags to choose the
 * fill direction, the highlight and the inner border colour. Each appearance property calls
 * Invalidate, so a change in the designer or in code repaints the button. Imaging3 supplies the
 * rounded fill and outline drawing.
 */
namespace CustomControlLibrary
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class RoundedButton : System.Windows.Forms.Button
    {
        public RoundedButton()
        {
            InitializeComponent();

            // UserPaint sends all drawing to OnPaint, AllPaintingInWmPaint skips the separate
            // erase message, and DoubleBuffer draws off-screen so the repaint on every mouse event
            // does not flicker; ResizeRedraw repaints the whole button on resize.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            this.Cursor = Cursors.Hand;
            this.ForeColor = Color.White;
            // These events drive BeingPressed; the handlers call Refresh, which repaints at once
            // instead of waiting for a queued invalidate.
            this.MouseDown += new MouseEventHandler(RoundedButton_MouseDown);
            this.MouseUp += new MouseEventHandler(RoundedButton_MouseUp);

        }

        private int _roundCornerRadius = 6;
        private Color _focusBorderColor = Color.Gold;
        private Color _topColor = Color.Gray;
        private Color _bottomColor = Color.FromArgb(55, 55, 55);
        private bool _smooth = true;
        private bool mouseOver = false;
        private Font useFont;
        private bool BeingPressed = false;
        private System.ComponentModel.IContainer components;

        [Browsable(true), Category("Appearance"), DefaultValue(6)]
        public int RoundCornerRadius
        {
            get { return _roundCornerRadius; }
            // A negative radius is stored as its absolute value, so -4 becomes 4, while zero is
            // kept as is.
            set { _roundCornerRadius = Math.Abs(value); this.Invalidate(); }
        }

        [Browsable(true), Category("Appearance"),
        DefaultValue(typeof(Color), "Gold"),
        DisplayName("MouseOverBorderColour")]
        public Color FocusBorderColor
        {
            get { return _focusBorderColor; }
            set { _focusBorderColor = value; this.Invalidate(); }
        }

        [Browsable(true), Category("Appearance"),
        DefaultValue(typeof(Color), "Gray"),
        DisplayName("BackgroundTopColour"),
        Description("Background Top Colour")]
        public Color TopColor
        {
            get { return _topColor; }
            set { _topColor = value; this.Invalidate(); }
        }

        /// <summary>
        /// The ColorConverter reads "55,55,55" as RGB, matching _bottomColor, so the designer
        /// treats an unchanged colour as the default.
        /// </summary>
        [Browsable(true), Category("Appearance"),
        DefaultValue(typeof(Color), "55,55,55"),
        DisplayName("BackgroundBottomColour"),
        Description("Background Bottom Colour")]
        public Color BottomColor
        {
            get { return _bottomColor; }
            set { _bottomColor = value; this.Invalidate(); }
        }

        [Browsable(true), Category("Appearance"),
        DefaultValue(true), 
        DisplayName("BackgroundSmoothTransition"),
        Description("Background Smooth Transition between top and bottom colours? If false will show upper highlight.")]
        public bool SmoothFade
        {
            get { return _smooth; }
            set { _smooth = value; this.Invalidate(); }
        }

        /// <summary>
        /// Left empty so that no background is drawn outside OnPaint; OnPaint calls the base
        /// background painter itself before drawing the shape.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent) { }

        protected override void OnPaint(PaintEventArgs pea)
        {
            Rectangle borderRectangle = new Rectangle(this.Location, this.Size);
            // Painting the ordinary background first fills the area outside the rounded corners
            // before the shape is drawn over it.
            base.OnPaintBackground(pea);
            int diameter = this.Height - 2;
            Graphics graphics = pea.Graphics;
            Rectangle outsideBorderRect = new Rectangle(diameter / 2, 1, this.ClientRectangle.Width - diameter, diameter);
            // The shape is one pixel narrower and shorter than the client area so that the right
            // and bottom outline pixels fall inside it; a 100x22 button gives 0,0,99,21, and the
            // inner border is 1,1,97,19.
            Rectangle newRectangle = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
            Rectangle innerBorderRectangle = new Rectangle(newRectangle.X + 1, newRectangle.Y + 1, newRectangle.Width - 2, newRectangle.Height - 2);
            Brush drawBrush;
            Pen drawPen;

            if (this._smooth)
            {
                // Pressing swaps the gradient's start and end colours so that the fill looks
                // inverted; the 88 degree angle makes it run almost straight from top to bottom.
                if (BeingPressed)
                    //color flipped
                    drawBrush = new LinearGradientBrush(this.ClientRectangle, _bottomColor, _topColor, 88);
                else
                    drawBrush = new LinearGradientBrush(this.ClientRectangle, _topColor, _bottomColor, 88);
                
                Imaging3.FillRoundedRectangle(graphics, drawBrush, newRectangle, _roundCornerRadius);
            }
            else
            {
                // Without the smooth fade the whole shape is the bottom colour, and when the
                // button is not pressed its top half gets a highlight that fades from the opaque
                // top colour to alpha 100.
                drawBrush = new SolidBrush(_bottomColor);
                Imaging3.FillRoundedRectangle(graphics, drawBrush, newRectangle, _roundCornerRadius);

                //draw our background highlight    
                if (!this.BeingPressed)
                {
                    // The highlight covers the top half less one pixel; for a 22-pixel-high button
                    // that is 22/2-1 = 10 pixels.
                    Rectangle clipRect = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width, this.ClientRectangle.Height / 2 - 1);
                    drawBrush = new LinearGradientBrush(clipRect, _topColor, Color.FromArgb(100, _topColor), 90);
                    Imaging3.FillRoundedRectangle(graphics, drawBrush, clipRect, _roundCornerRadius);
                }
            }

            //draw out big border
            Imaging3.DrawRoundedRectangle(graphics, new Pen(Color.FromArgb(100, Color.Black)), newRectangle, this._roundCornerRadius);

            //determine what to draw on the inside border
            if (this.BeingPressed)
                drawPen = new Pen(Color.FromArgb(225, Color.White));
            else if (this.mouseOver)
                drawPen = new Pen(Color.FromArgb(175, this._focusBorderColor));
            else
                drawPen = new Pen(Color.FromArgb(150, Color.White));


            //draw our inside border
            Imaging3.DrawRoundedRectangle(graphics, drawPen, innerBorderRectangle, _roundCornerRadius - 1);
            // The dotted focus rectangle is inset 4 pixels on each side of the paint clip
            // rectangle, so a 100x22 clip gives 4,4,92,14.
            if (this.Focused)
            {
                ControlPaint.DrawFocusRectangle(pea.Graphics, new Rectangle((pea.ClipRectangle.X + 4), pea.ClipRectangle.Y + 4, pea.ClipRectangle.Width - 8, pea.ClipRectangle.Height - 8), this.ForeColor, this.BottomColor);
            }

            drawBrush.Dispose();
            drawPen.Dispose();

            // Text takes priority over the image: the image is drawn only when Text is empty.
            if (this.Text != "")
            {

                Color textColor = this.ForeColor;
                Color textShadowColor = Color.FromArgb(100, Color.Black);

                if (!this.Enabled)
                    textColor = Color.FromArgb(150, Color.DimGray);

                // The text area is the control's bounds minus its Padding on each side.
                Rectangle textRect = new Rectangle(this.Padding.Left, this.Padding.Top, this.Width - this.Padding.Left - this.Padding.Right, this.Height - this.Padding.Top - this.Padding.Bottom);


                StringFormat drawFormat = new StringFormat();

                // TextAlign is a ContentAlignment such as MiddleCenter, so the suffix of its name
                // gives the horizontal alignment and the prefix the vertical one; TopRight gives
                // Far and Near.
                if (this.TextAlign.ToString().EndsWith("Center"))
                    drawFormat.Alignment = StringAlignment.Center;
                else if (this.TextAlign.ToString().EndsWith("Right"))
                    drawFormat.Alignment = StringAlignment.Far;
                else if (this.TextAlign.ToString().EndsWith("Left"))
                    drawFormat.Alignment = StringAlignment.Near;

                if (this.TextAlign.ToString().StartsWith("Middle"))
                    drawFormat.LineAlignment = StringAlignment.Center;

                else if (this.TextAlign.ToString().StartsWith("Bottom"))
                    drawFormat.LineAlignment = StringAlignment.Far;

                else if (this.TextAlign.ToString().StartsWith("Top"))
                    drawFormat.LineAlignment = StringAlignment.Near;

                // Rectangle is a struct, so offsetting this copy moves only the shadow one pixel
                // right and down, and the real text is then drawn over it.
                Rectangle shadowRectangle = textRect;
                shadowRectangle.Offset(1, 1);

                using (SolidBrush textShadow = new SolidBrush(textShadowColor))
                    graphics.DrawString(this.Text, this.Font, textShadow, shadowRectangle, drawFormat);

                using (SolidBrush text = new SolidBrush(textColor))
                    pea.Graphics.DrawString(this.Text, this.Font, text, textRect, drawFormat);

            }

            else if (this.Image != null)
                graphics.DrawImageUnscaled(this.Image, 4, 4, 16, 16);
        }

        void RoundedButton_MouseDown(object sender, MouseEventArgs mea)
        {
            // Refresh repaints synchronously, so the pressed look shows while the button is held.
            this.BeingPressed = true;
            this.Refresh();
        }

        void RoundedButton_MouseUp(object sender, MouseEventArgs mea)
        {
            this.BeingPressed = false;
            this.Refresh();
        }

        protected override Size DefaultSize
        {
            get
            {
                // Width is measured caption width plus 30, height fixed at 22; useFont is never
                // assigned here, so the default control font is measured in its place.
                return new Size((int)this.CreateGraphics().MeasureString(this.Text, useFont ?? Control.DefaultFont).Width + 30, 22);
            }
        }

        protected override System.Windows.Forms.Padding DefaultMargin
        {
            get
            {
                // A zero default margin lets layout containers place these buttons edge to edge.
                return new Padding(0);
            }
        }

        protected override void OnMouseEnter(EventArgs ea)
        {
            // Hover alone changes only the inner border, to FocusBorderColor at alpha 175; in
            // OnPaint the pressed white border takes precedence over it.
            this.mouseOver = true;
            this.Refresh();
        }

        protected override void OnMouseLeave(EventArgs ea)
        {
            this.mouseOver = false;
            this.Refresh();
        }        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
