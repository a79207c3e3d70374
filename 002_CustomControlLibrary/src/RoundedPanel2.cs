/*
 * A WinForms panel that paints its whole look in the background pass: a drop shadow, a rounded
 * gradient body, a translucent rounded-top header strip, a border, an optional image and header
 * text. Every appearance property stores its value and calls Invalidate, so any change leads to a
 * repaint through OnPaintBackground. Two static helpers build the rounded outlines that the paint
 * step fills and strokes. A container is created at construction and disposed with the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CustomFunctions;

namespace CustomControlLibrary {
    public class RoundedPanel2 : Panel {

        private int _borderWidth = 1;
        private int _shadowOffSet = 6;
        private int _roundCornerRadius = 6;
        private Image _image;
        private Point _imageLocation = new Point(6, 38);
        private Color _borderColor = Color.FromKnownColor(KnownColor.Gray);
        private Color _gradientStartColor = Color.FromKnownColor(KnownColor.Red);
        private Color _gradientEndColor = Color.FromKnownColor(KnownColor.Orange);
        private Color _hdrColor = Color.FromArgb(150, 255, 255, 255);
        private int _hh = 28;
        private string _ht = "Rounded Panel";
        private Font _hf = new Font("Arial", 12);
        /// <summary>
        /// Left unset, this is StringAlignment.Near, so header text starts at the left.
        /// </summary>
        private StringAlignment _ha;

        System.ComponentModel.IContainer components = null;

        [Category("Appearance"), Browsable(true), DefaultValue(1)]
        public int BorderWidth {
            get { return _borderWidth; }
            set { _borderWidth = value; Invalidate(); }
        }

        [Category("Appearance"), Browsable(true), DefaultValue(6)]
        public int ShadowOffSet {
            get { return _shadowOffSet; }
            // Math.Abs turns a negative offset into a positive one, so the shadow always falls
            // down and to the right.
            set { _shadowOffSet = Math.Abs(value); Invalidate(); }
        }

        [Category("Appearance"), Browsable(true), DefaultValue(6)]
        public int RoundCornerRadius {
            get { return _roundCornerRadius; }
            // The value is used as the width and height of each corner arc's bounding square, not
            // as a true radius.
            set { _roundCornerRadius = Math.Abs(value); Invalidate(); }
        }

        [Category("Appearance"), Browsable(true)]
        public Image Image {
            get { return _image; }
            set { _image = value; Invalidate(); }
        }

        [Category("Appearance"), Browsable(true), DefaultValue("6,38")]
        public Point ImageLocation {
            get { return _imageLocation; }
            set { _imageLocation = value; Invalidate(); }
        }

        [Category("Appearance"), Browsable(true), DefaultValue(typeof(Color), "Gray")]
        public Color BorderColor {
            get { return _borderColor; }
            set { _borderColor = value; Invalidate(); }
        }

        [Category("Appearance"), Browsable(true), DefaultValue(typeof(Color), "Red")]
        public Color GradientStartColor {
            get { return _gradientStartColor; }
            set { _gradientStartColor = value; Invalidate(); }
        }

        [Category("Appearance"), Browsable(true), DefaultValue(typeof(Color), "Orange")]
        public Color GradientEndColor {
            get { return _gradientEndColor; }
            set { _gradientEndColor = value; Invalidate(); }
        }

        [Category("Appearance"), Browsable(true), DefaultValue(typeof(Color), "150,255,255,255")]
        public Color HeaderColor {
            get { return _hdrColor; }
            set { _hdrColor = value; Invalidate(); }
        }

        [Category("Appearance"), Browsable(true), DefaultValue(28)]
        public int HeaderHeight {
            get { return _hh; }
            set { _hh = Math.Abs(value); Invalidate(); }
        }

        [Category("Appearance"), Browsable(true), DefaultValue("Rounded Panel")]
        public string HeaderText {
            get { return _ht; }
            set { _ht = value; Invalidate(); }
        }

        [Category("Appearance"), Browsable(true)]
        public Font HeaderFont {
            get { return _hf; }
            set { _hf = value; Invalidate(); }
        }

        [Category("Appearance"), Browsable(true)]
        public StringAlignment HeaderAlignment {
            get { return _ha; }
            set { _ha = value; Invalidate(); }
        }

        public RoundedPanel2() {
            InitializeComponent();
            // Double buffering, together with painting the background inside WM_PAINT, lets the
            // layered fills reach the screen in one pass; ResizeRedraw is needed because every
            // shape is computed from the current Width and Height.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// The outline is built from four corner arcs, which GraphicsPath joins with straight
        /// edges, then a line up the left side; when depth is zero or less, it is a plain
        /// rectangle.
        /// </summary>
        public static GraphicsPath GetRoundPath(Rectangle r, int depth) {
            GraphicsPath gp = new GraphicsPath();
            if (depth > 0) {
                // allow rounded corners that disappear, allowing border to join up with header and image
                gp.AddArc(r.X, r.Y, depth, depth, 180, 90);
                gp.AddArc(r.X + r.Width - depth, r.Y, depth, depth, 270, 90);
                gp.AddArc(r.X + r.Width - depth, r.Y + r.Height - depth, depth, depth, 0, 90);
                gp.AddArc(r.X, r.Y + r.Height - depth, depth, depth, 90, 90);
                gp.AddLine(r.X, r.Y + r.Height - depth, r.X, r.Y + depth / 2);
            }
            else
                gp.AddRectangle(r);
            return gp;
        }

        /// <summary>
        /// Only the two top corners are arcs; the path then runs along the bottom edge from right
        /// to left and back up the left side, so the bottom corners stay square.
        /// </summary>
        public static GraphicsPath GetRoundTopPath(Rectangle r, int depth) {
            GraphicsPath gp = new GraphicsPath();
            if (depth > 0) {
                // Don't allow rounded corners to disappear, 
                // to add contrast between panel + header border
                gp.AddArc(r.X, r.Y, depth, depth, 180, 90);
                gp.AddArc(r.X + r.Width - depth, r.Y, depth, depth, 270, 90);
                gp.AddLine(r.X + r.Width, r.Y + r.Height, r.X, r.Y + r.Height);
                gp.AddLine(r.X, r.Y + r.Height - depth, r.X, r.Y + depth / 2);
            }
            else
                gp.AddRectangle(r);
            return gp;
        }

        protected override void OnPaintBackground(PaintEventArgs e) {
            base.OnPaintBackground(e);

            // Both values are capped at Width - 2 and Height - 2 so the shapes never get negative
            // sizes; for a 100x50 panel with offset 6, shadow stays 6, the body is 0,0,93,43 and
            // the shadow copy sits at 6,6 with the same size.
            int shadow = Math.Min(Math.Min(_shadowOffSet, Width - 2), Height - 2);
            int crnr = Math.Min(Math.Min(_roundCornerRadius, Width - 2), Height - 2);
            // On a 1-pixel control the caps above go negative, so nothing is drawn.
            if (Width > 1 && Height > 1) {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                Rectangle rr = new Rectangle(0, 0, Width - shadow - 1, Height - shadow - 1);
                GraphicsPath rs = GetRoundPath(new Rectangle(shadow, shadow, Width - shadow - 1, Height - shadow - 1), crnr);
                GraphicsPath rg = GetRoundPath(rr, crnr);
                //draw panel shadow
                if (shadow > 0) {
                    using (PathGradientBrush sb = new PathGradientBrush(rs)) {
                        sb.WrapMode = WrapMode.Clamp;
                        ColorBlend cb = new ColorBlend(3);
                        cb.Colors = new Color[] { Color.Transparent,
                                                  Color.FromArgb(180, Color.FromKnownColor(KnownColor.DimGray)),
                                                  Color.FromArgb(180, Color.FromKnownColor(KnownColor.DimGray)) };
                        // For a path gradient, position 0 is the outline and 1.0 is the centre, so
                        // the shadow fades from transparent at its edge to 180-alpha dim gray over
                        // the outer tenth and stays solid inside.
                        cb.Positions = new float[] { 0.0f, 0.1f, 1.0f };
                        sb.InterpolationColors = cb;
                        e.Graphics.FillPath(sb, rs);
                    }
                }

                //draw image panel
                LinearGradientBrush pb = new LinearGradientBrush(rr, _gradientStartColor, _gradientEndColor, LinearGradientMode.BackwardDiagonal);
                // The shadow is filled first, so the body covers all of it except the strip
                // exposed by the offset.
                e.Graphics.FillPath(pb, rg);

                //draw header panel
                if (_hh > 0) {
                    // The header shares the body's width and corner size but has HeaderHeight as
                    // its height; the default semi-transparent white lightens the gradient beneath
                    // it.
                    GraphicsPath rt = GetRoundTopPath(new Rectangle(0, 0, Width - shadow - 1, _hh), crnr);
                    e.Graphics.FillPath(new SolidBrush(_hdrColor), rt);
                }

                //draw border
                if (_borderWidth > 0) {
                    // The border strokes the body outline in the border colour at alpha 180; a
                    // width of zero or less skips it.
                    e.Graphics.DrawPath(new Pen(Color.FromArgb(180, _borderColor), _borderWidth), rg);
                }
                //draw image
                if (_image != null) {
                    // The image is drawn at its native size at ImageLocation and is not clipped to
                    // the rounded outline.
                    e.Graphics.DrawImageUnscaled(_image, _imageLocation);
                }
                //draw text
                if (_ht != "") {
                    StringFormat sf = new StringFormat();
                    sf.Alignment = _ha;
                    sf.LineAlignment = StringAlignment.Center;
                    using (SolidBrush tb = new SolidBrush(ForeColor)) {
                        // The text box starts 4 pixels in and is 3 pixels taller than the header,
                        // with vertical centring; its width subtracts the unclamped ShadowOffSet,
                        // e.g. 100 - 8 - 6 = 86.
                        e.Graphics.DrawString(_ht, _hf, tb, new RectangleF(4, 0, Width - 8 - _shadowOffSet, _hh + 3), sf);
                    }
                }

                if (!Enabled) {
                    // A disabled panel gets a 99-alpha white wash over the body outline, painted
                    // last so it also dims the header, image and text.
                    e.Graphics.FillPath(new SolidBrush(Color.FromArgb(99, Color.FromKnownColor(KnownColor.White))), rg);
                }
            }
        }

        protected override void Dispose(bool disposing) {
            // The container from InitializeComponent is released only on an explicit dispose, not
            // during finalization.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
    }
}
