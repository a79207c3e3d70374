/*
 * Holds grouping strategies, a property-based comparer, static colour helpers and two WinForms
 * controls. A caller gets a GroupingInfo either from a PropertyDescriptor, which converts
 * implicitly to a PropertyGrouper, or from a DelegateGrouper. It calls GetGroupValue on each row
 * to get the key, then SetDisplayValues to fill the header text for that key. ColourFunctions
 * holds no state, and each call works only from its arguments. PanelBorder keeps its appearance in
 * private fields. Every property setter invalidates the control, and OnPaintBackground reads all
 * of those fields again on each repaint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;


namespace CustomControlLibrary
{
    #region Sorting

    /// <summary>
    /// Base for grouping strategies. Subclasses must supply GetGroupValue, and they override
    /// ToString so that the name-based IsProperty match uses the grouping's own name.
    /// </summary>
    public abstract class GroupingInfo
    {
        /// <summary>
        /// By default a grouping is tied to no property descriptor. Only PropertyGrouper overrides
        /// this to match its own descriptor.
        /// </summary>
        public virtual bool IsProperty(PropertyDescriptor p)
        {
            return false;
        }


        /// <summary>
        /// Matches against ToString, so the result depends on the subclass. DelegateGrouper matches
        /// its Name, and PropertyGrouper matches the property name.
        /// </summary>
        public virtual bool IsProperty(string Name)
        {
            return (Name == this.ToString());
        }

        /// <summary>
        /// Implicitly converts a PropertyDescriptor to a PropertyGrouper
        /// </summary>
        /// <param name="p">PropertyDescriptor</param>
        /// <returns>New PropertyGrouper</returns>
        public static implicit operator GroupingInfo(PropertyDescriptor p)
        {
            // Lets a PropertyDescriptor be passed wherever a GroupingInfo is expected. Each
            // conversion wraps the descriptor in a new PropertyGrouper.
            return new PropertyGrouper(p);
        }

        /// <summary>
        /// Returns a value that GroupBy will used to group objects
        /// </summary>
        /// <param name="Row">Object</param>
        /// <returns>Value to group by</returns>
        public abstract object GetGroupValue(object Row);

        /// <summary>
        /// Sets the value that will appear on the group header
        /// </summary>
        /// <param name="e">GroupDisplayEventArgs</param>
        /// <remarks>GroupingInfo returns e.Value.ToString as display value if Value is not null otherwise &lt;Null&gt;</remarks>
        public virtual void SetDisplayValues(GroupDisplayEventArgs e)
        {
            // A null group value gets the literal header text <Null>. Any other value uses its own
            // ToString result.
            object o = e.Value;
            e.DisplayValue = (o == null) ? "<Null>" : o.ToString();
        }
    }

    /// <summary>
    /// Grouping whose key comes from a caller-supplied delegate applied to each row.
    /// </summary>
    public class DelegateGrouper : GroupingInfo
    {
        public readonly string Name;	// name to display for grouping 
        public readonly GroupingDelegate GroupingDelegate;	// delegate used to retrieve group value

        /// <param name="Delegate">Delegate to invoke to retrieve group value</param>
        /// <param name="Name">Optional. Name that will be used to refer to this grouping</param>
        /// <remarks>If no Name is supplied will use Delegate.ToString()</remarks>
        public DelegateGrouper(GroupingDelegate Delegate, string Name)
        {
            // A null delegate is rejected here, so GetGroupValue never has to check for one.
            if (Delegate == null) throw new ArgumentNullException();
            this.Name = Name;
            // When no name is given, the delegate's own ToString result is used as the name. This
            // keeps Name non-null for ToString and IsProperty(string).
            if (Name == null) this.Name = Delegate.ToString();
            this.GroupingDelegate = Delegate;
        }

        public override string ToString()
        {
            return Name;
        }

        public override object GetGroupValue(object Row)
        {
            // Each call invokes the delegate once for the given row and returns its result
            // unchanged, including null.
            return this.GroupingDelegate(Row);
        }
    }

    /// <summary>
    /// A PropertyDescriptor based comparer
    /// </summary>
    public class PropertyDescriptorComparer : GenericComparer
    {
        public readonly PropertyDescriptor Prop;

        /// <summary>
        /// Defaults Descending to true, so this overload gives a descending comparer.
        /// </summary>
        public PropertyDescriptorComparer(PropertyDescriptor Prop)
            : this(Prop, true)
        {

        }

        /// <summary>
        /// The base comparer is built from the property's type. Prop must not be null, because
        /// PropertyType is read before the body runs.
        /// </summary>
        public PropertyDescriptorComparer(PropertyDescriptor Prop, bool Descending)
            : base(Prop.PropertyType)
        {
            this.Prop = Prop;
            this.Descending = Descending;
        }
    }

    #endregion

    #region Functions

    public class ColourFunctions
    {
        /// <summary>
        /// Bit flags, one per corner, so corners can be combined with bitwise OR. All sets every
        /// corner bit.
        /// </summary>
        public enum CornerFilter
        {
            None = 0x00,
            TopLeft = 0x01,
            TopRight = 0x02,
            BottomLeft = 0x04,
            BottomRight = 0x08,
            All = TopLeft | TopRight | BottomLeft | BottomRight
        }

        /// <summary>
        /// A "3d" style border colour (127, 157, 185) used commonly in Windows.
        /// </summary>
        static public Color BorderColor3d()
        {
            return Color.FromArgb(127, 157, 185);
        }

        /// <summary>
        /// A standard highlighted row colour (LemonChiffon)
        /// </summary>
        static public Color GenericHiliteColor()
        {
            return Color.LemonChiffon;
        }

        /// <summary>
        /// A standard grid header colour (255, 221, 102)
        /// </summary>
        static public Color GenericHeaderColor()
        {
            return Color.FromArgb(255, 221, 102);
        }

        /// <summary>
        /// A standard stripe colour (235, 235, 235)
        /// </summary>
        static public Color GenericStripeColor()
        {
            return Color.FromArgb(235, 235, 235);
        }

        /// <summary>
        /// Darkens the given colour by a specified number of shades, 0-255.
        /// </summary>
        static public Color Darken(Color orig, int shades)
        {
            // Subtracts the same amount from each channel and clamps at 0. For example, (10, 100,
            // 200) darkened by 50 gives (0, 50, 150). The three-argument FromArgb makes the result
            // fully opaque whatever the original alpha was.
            return Color.FromArgb(orig.R - shades < 0 ? 0 : orig.R - shades, orig.G - shades < 0 ? 0 : orig.G - shades, orig.B - shades < 0 ? 0 : orig.B - shades);
        }

        /// <summary>
        /// Lightens the given colour by a specified number of shades, 0-255.
        /// </summary>
        static public Color Lighten(Color orig, int shades)
        {
            // Adds to each channel and clamps at 255. For example, (200, 100, 10) lightened by 100
            // gives (255, 200, 110). The result is always fully opaque.
            return Color.FromArgb(orig.R + shades > 255 ? 255 : orig.R + shades, orig.G + shades > 255 ? 255 : orig.G + shades, orig.B + shades > 255 ? 255 : orig.B + shades);
        }

        /// <summary>
        /// Returns the ideal text colour (black or white) to contrast the given background.
        /// </summary>
        static public Color IdealTextColor(Color bg)
        {
            //Counting the perceptive luminance - human eye favors green color...
            double luminance = Convert.ToInt32(bg.R * 0.299 + bg.G * 0.587 + bg.B * 0.114);

            // White is chosen when the rounded luminance is 130 or less. Pure red (255, 0, 0)
            // gives 76, so 255 - 76 = 179 and the text is white. Yellow (255, 255, 0) gives 226,
            // so 255 - 226 = 29 and the text is black.
            if (255 - luminance >= 125)
                return Color.White;
            else
                return Color.Black;
        }

        /// <summary>
        /// Fills a right-angled triangle with legs of size pixels in each corner whose flag is set
        /// in filter. Each flag is tested on its own, so any mix of corners is drawn in one call.
        /// </summary>
        static public void PaintColouredCorner(Graphics g, Rectangle rect, Color col, int size, CornerFilter filter)
        {
            if ((CornerFilter.TopRight & filter) == CornerFilter.TopRight)
            {
                // The triangle's right angle sits on the rectangle's corner point. Its other two
                // vertices lie size pixels along the top edge and down the right edge.
                g.FillPolygon(new SolidBrush(col),
                            new Point[]{
                        new Point( rect.Right, rect.Top),
                        new Point( rect.Right - size, rect.Top),
                        new Point( rect.Right, rect.Top + size)});
            }
            if ((CornerFilter.BottomRight & filter) == CornerFilter.BottomRight)
            {
                g.FillPolygon(new SolidBrush(col),
                            new Point[]{
                        new Point( rect.Right, rect.Bottom),
                        new Point( rect.Right - size, rect.Bottom),
                        new Point( rect.Right, rect.Bottom - size)});
            }
            if ((CornerFilter.TopLeft & filter) == CornerFilter.TopLeft)
            {
                g.FillPolygon(new SolidBrush(col),
                            new Point[]{
                        new Point( rect.Left, rect.Top),
                        new Point( rect.Left + size, rect.Top),
                        new Point( rect.Left, rect.Top + size)});
            }
            if ((CornerFilter.BottomLeft & filter) == CornerFilter.BottomLeft)
            {
                g.FillPolygon(new SolidBrush(col),
                            new Point[]{
                        new Point( rect.Left, rect.Bottom),
                        new Point( rect.Left + size, rect.Bottom),
                        new Point( rect.Left, rect.Bottom - size)});
            }
        }

    }

    #endregion

	#region CustomControls
    /// <summary>
    /// Custom LinkLabel which always has an arrow.
    /// </summary>
    public class MyLinkLabel : LinkLabel
    {
        /// <summary>
        /// LinkLabel sets its own cursor while the pointer is over a link. Setting OverrideCursor
        /// here gives the arrow from the start.
        /// </summary>
        public MyLinkLabel()
        {
            OverrideCursor = Cursors.Arrow;

        }
        //On mouse over, override the cursor to arrow.
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Runs after the base handler so that any cursor the LinkLabel set while the pointer
            // moved is replaced with the arrow again.
            OverrideCursor = Cursors.Arrow;
        }
    }

    /// <summary>
    /// Custom Panel object with a border.
    /// Allows you to set border and background colour, and gradient effects.
    /// </summary>
    public class PanelBorder : Panel
    {
        /// <summary>
        /// Height of the top transition band in pixels. Zero or less means the band height is
        /// worked out from the client area, as the painting code shows.
        /// </summary>
        int _h;
        Color _borderColor = Color.Gold;
        int _borderWidth = 1;
        /// <summary>
        /// AnchorStyles is reused as a set of side flags saying which edges get a border line. By
        /// default all four sides are drawn.
        /// </summary>
        AnchorStyles _borders = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        Color _topColor = Color.Gray;
        Color _bottomColor = Color.FromArgb(55, 55, 55);
        bool _smooth = true;

        public PanelBorder()
        {
            // Double buffering, with all painting done in WM_PAINT, avoids flicker. ResizeRedraw
            // repaints the whole panel when its size changes, because both the gradient and the
            // borders depend on it.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            //Enables the control to have transparent background.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        protected override void OnPaintBackground(PaintEventArgs pea)
        {

            try
            {
                //Paint graphics canvas of the control.
                Graphics g = pea.Graphics;
                // One pixel narrower and shorter than the client area, so the right and bottom
                // border lines fall on the last visible pixel rather than just outside it.
                Rectangle rect = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1);

                Brush br;
                Pen pen;

                // A transparent top or bottom colour is replaced by the panel's BackColor, so the
                // gradient blends into it.
                Color tc = _topColor == Color.Transparent ? this.BackColor : _topColor;
                Color bc = _bottomColor == Color.Transparent ? this.BackColor : _bottomColor;

                // With a smooth fade and no band height, one vertical gradient (angle 90) runs
                // from the top colour to the bottom colour over the whole client area.
                if (this._smooth && _h <= 0)
                {
                    br = new System.Drawing.Drawing2D.LinearGradientBrush(ClientRectangle, tc, bc, 90.0f);
                    g.FillRectangle(br, ClientRectangle);
                }
                else if (this._smooth && _h > 0)
                {
                    // With a smooth fade and a band height, the panel is first filled with the
                    // bottom colour. Then only the top _h pixels get the gradient, so the fade
                    // ends at the bottom colour where the band ends.
                    br = new SolidBrush(bc);
                    g.FillRectangle(br, ClientRectangle);

                    Rectangle topRect = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, _h);

                    br = new System.Drawing.Drawing2D.LinearGradientBrush(topRect, tc, bc, 90.0f);
                    g.FillRectangle(br, topRect);

                }
                else
                {
                    br = new SolidBrush(bc);
                    g.FillRectangle(br, ClientRectangle);

                    // Without a smooth fade, the highlight band is _h pixels tall, or half the
                    // height minus 1 when _h is not positive. For example, a 40-pixel panel gets a
                    // 19-pixel band. The band fades from the top colour to the same colour at
                    // alpha 100 over the solid bottom fill.
                    Rectangle upper = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, _h <= 0 ? ClientRectangle.Height / 2 - 1 : _h);
                    br = new System.Drawing.Drawing2D.LinearGradientBrush(upper, tc, Color.FromArgb(100, tc), 90.0f);
                    g.FillRectangle(br, upper);
                }
                pen = new Pen(_borderColor, _borderWidth);

                // Each side is drawn only when its flag is present in Borders, using the inset
                // rectangle so all four lines meet at its corners.
                if ((this._borders & AnchorStyles.Top) == AnchorStyles.Top)
                    g.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Top);
                if ((this._borders & AnchorStyles.Left) == AnchorStyles.Left)
                    g.DrawLine(pen, rect.Left, rect.Top, rect.Left, rect.Bottom);
                if ((this._borders & AnchorStyles.Bottom) == AnchorStyles.Bottom)
                    g.DrawLine(pen, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
                if ((this._borders & AnchorStyles.Right) == AnchorStyles.Right)
                    g.DrawLine(pen, rect.Right, rect.Top, rect.Right, rect.Bottom);

                br.Dispose();
                pen.Dispose();
            }
            catch { }
        }

        #region Public Properties

        [
        Browsable(true),
        Category("Appearance"),
        DefaultValue(typeof(Color), "Gold"),
        DisplayName("BorderColour")
        ]
        public Color BorderColor
        {
            // Every setter in this region stores the value and then calls Invalidate, so the panel
            // repaints with the new look. None of them checks the value.
            set { this._borderColor = value; Invalidate(); }
            get { return this._borderColor; }
        }

        [
        Browsable(true),
        Category("Appearance"),
        DefaultValue(1),
        DisplayName("BorderWidth")
        ]
        public int BorderWidth
        {
            // Used as the pen width for every border line.
            set { this._borderWidth = value; Invalidate(); }
            get { return this._borderWidth; }
        }

        [
        Browsable(true),
        Category("Appearance"),
        DisplayName("Borders")
        ]
        public AnchorStyles Borders
        {
            // Any combination of Top, Bottom, Left and Right is honoured. Other AnchorStyles
            // values have no effect on painting.
            set { this._borders = value; Invalidate(); }
            get { return this._borders; }
        }

        [
        Browsable(true),
        Category("Appearance"),
        DefaultValue(typeof(Color), "Gray"),
        DisplayName("BackgroundTopColour"),
        Description("Background Top Colour")
        ]
        public Color TopColor
        {
            // Color.Transparent here makes painting use BackColor for the top of the gradient.
            set { this._topColor = value; Invalidate(); }
            get { return this._topColor; }
        }

        [
        Browsable(true),
        Category("Appearance"),
        DefaultValue(typeof(Color), "55,55,55"),
        DisplayName("BackgroundBottomColour"),
        Description("Background Bottom Colour")
        ]
        public Color BottomColor
        {
            set { this._bottomColor = value; Invalidate(); }
            get { return this._bottomColor; }
        }

        [
        Browsable(true),
        Category("Appearance"),
        DefaultValue(true),
        DisplayName("BackgroundSmoothTransition"),
        Description("Background Smooth Transition between top and bottom colours? If false will show upper highlight.")
        ]
        public bool SmoothFade
        {
            // Switches between the two smooth-fade paths and the highlight-band path in
            // OnPaintBackground.
            set { this._smooth = value; Invalidate(); }
            get { return this._smooth; }
        }

        [
        Browsable(true),
        Category("Appearance"),
        DefaultValue(0),
        DisplayName("BackgroundTransitionHeight"),
        Description("Background Transition height (0 default).")
        ]
        public int BGHeight
        {
            // Zero or a negative value leaves the band height to the painting code: none for a
            // smooth fade, and about half the panel for the highlight.
            set { this._h = value; Invalidate(); }
            get { return this._h; }
        }

        #endregion
    }

    #endregion

    #region CommonStyle

    #region Common code

    /// <summary>
    /// Grouping that uses one property's value, read through its PropertyDescriptor, as each row's
    /// group key.
    /// </summary>
    public class PropertyGrouper : GroupingInfo
    {

        public readonly PropertyDescriptor Prop;

        public PropertyGrouper(PropertyDescriptor Prop)
        {
            this.Prop = Prop;
        }


        public override string ToString()
        {
            // The grouping's name is the property name, which is what the base IsProperty(string)
            // compares against.
            return this.Prop.Name;
        }

        public override bool IsProperty(PropertyDescriptor p)
        {
            // Matches only when the given descriptor is this grouping's own descriptor, compared
            // with == rather than by name.
            return p == this.Prop;
        }

        public override object GetGroupValue(object Row)
        {
            // Reads the property from the row through the descriptor. The row must be an instance
            // that the descriptor can read from.
            return this.Prop.GetValue(Row);
        }
    }
    #endregion
    #endregion
}
