/*
 * A TreeView that either applies the "explorer" window theme when its handle is created or, in
 * OwnerDrawn mode, paints each node itself. The Styling setter switches the control into owner
 * drawing: rows become 20 pixels high, the native plus/minus and root lines are hidden, and a draw
 * handler and a click handler are attached. Both handlers read the shared indent field, so the
 * click zone that toggles expansion lines up with the drawn plus/minus image. NoHorizontalScroll
 * only takes effect when the window parameters are built. AutoOpen attaches an AfterSelect handler
 * that makes the selected top-level node the only expanded root.
 */
using CustomControlLibrary.Properties;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace CustomControlLibrary
{
    public class WinTreeView : TreeView
    {
        /// <summary>
        /// Backing field for AutoOpen; the property setter, not this field, attaches the
        /// AfterSelect handler, so the initial false matches having no handler attached.
        /// </summary>
        private bool _autoOpen = false;
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        private static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);
        private const int TVS_NOHSCROLL = 0x8000;
        /// <summary>
        /// Pixels of horizontal offset per node level, used by both DrawNode and the click hit
        /// test; a level-2 node is shifted 20 px.
        /// </summary>
        private int indent = 10;
        /// <summary>
        /// Read only when CreateParams is built, so a change made after the handle exists takes
        /// effect only when the handle is recreated.
        /// </summary>
        private bool _nohoriz = true;
        private bool _darkLevel1 = true;
        /// <summary>
        /// Starts as Modern without running the Styling setter, so a new control keeps native
        /// drawing and only picks up the explorer theme in CreateHandle.
        /// </summary>
        private TreeAppearance _style = TreeAppearance.Modern;

        public WinTreeView()
        {
            // Double buffering, with all painting done in WM_PAINT, reduces flicker when nodes are
            // owner-drawn.
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Builds rectangle r from the node bounds, shifted right and narrowed by indent*Level; for
        /// example bounds X=0, Width=200 at level 2 give x=20, w=179. Only level 0 fills r; deeper
        /// levels fill the full bounds, so for them the offset moves only the plus/minus image and
        /// the text.
        /// </summary>
        private void WinTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            int h = e.Bounds.Height;
            int w = e.Bounds.Width - 1;
            int x = e.Bounds.X;
            int y = e.Bounds.Y;
            if (e.Node.Level > 0)
            {
                x += (indent * e.Node.Level);
                w -= (indent * e.Node.Level);
            }
            Rectangle r = new Rectangle(x, y, w, h);
            // Nothing is drawn when the indent uses up the whole width, for example deep nodes in
            // a narrow tree.
            if (r.Width > 0 && r.Height > 0)
            {
                // The gradient brushes span r at 90 degrees, so the colour runs from top to bottom
                // of the row.
                Brush backcolor;
                if (e.Node.IsSelected)
                {
                    if (e.Node.Level == 0)
                        backcolor = new LinearGradientBrush(r, Color.FromArgb(255, 244, 180), Color.FromArgb(251, 221, 83), 90f); // Selected Lvl 1
                    else
                        backcolor = Brushes.LemonChiffon; // Selected Lvl 2 or greater
                }
                else if ((e.Node.Level == 0) && _darkLevel1)
                    backcolor = new LinearGradientBrush(r, Color.FromArgb(93, 154, 195), Color.FromArgb(59, 110, 160), 90f); // Level 1
                else
                    backcolor = new LinearGradientBrush(r, Color.FromArgb(241, 241, 241), Color.White, 90f); // Level 2
                // Every level below the top gets the grey border whether or not it is selected;
                // only level 0 changes its border colour on selection.
                Pen borderPen;
                if (e.Node.Level > 0)
                    borderPen = new Pen(Color.FromArgb(204, 204, 204)); // Level 2
                else if (e.Node.IsSelected)
                    borderPen = new Pen(Color.FromArgb(244, 198, 63)); // Selected level 1
                else
                    borderPen = new Pen(Color.FromArgb(0, 65, 94)); // Level 1
                // Text is white only on an unselected top-level row with the dark background;
                // every other case uses black.
                var forecolor = e.Node.IsSelected ? Brushes.Black : ((e.Node.Level == 0) && _darkLevel1 ? Brushes.White : Brushes.Black);
                if (e.Node.Level == 0) // Level 1
                {
                    e.Graphics.FillRectangle(backcolor, r);
                    e.Graphics.DrawRectangle(borderPen, r);
                }
                else if (e.Node.Level == 1) // Level2                
                {
                    e.Graphics.FillRectangle(backcolor, e.Bounds);
                    // Drawing Width-1 keeps the right edge inside the bounds, because
                    // DrawRectangle covers one pixel more than the width it is given.
                    e.Graphics.DrawRectangle(borderPen, e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height);
                }
                else // Level 3+
                {
                    // Unselected rows at level 3 and deeper are plain white, with only side and
                    // bottom lines drawn, so stacked rows look like one bordered column.
                    e.Graphics.FillRectangle(e.Node.IsSelected ? backcolor : Brushes.White, e.Bounds);
                    e.Graphics.DrawLine(borderPen, e.Bounds.X, e.Bounds.Y, e.Bounds.X, e.Bounds.Bottom);
                    e.Graphics.DrawLine(borderPen, e.Bounds.Right - 1, e.Bounds.Y, e.Bounds.Right - 1, e.Bounds.Bottom);
                    e.Graphics.DrawLine(borderPen, e.Bounds.X, e.Bounds.Bottom + 1, e.Bounds.Right - 1, e.Bounds.Bottom + 1);
                }
                if (e.Node.Level == 0)
                {
                    // A white line at alpha 50, one pixel below the top edge, gives top-level rows
                    // a highlight.
                    Pen shining = new Pen(Color.FromArgb(50, Color.White));
                    e.Graphics.DrawLine(shining, r.X, r.Y + 1, r.X + r.Width, r.Y + 1);
                }
                // The text starts 4 px after the offset, plus 10 px more when the node has
                // children, so it clears the plus/minus image drawn at x+3.
                int textIndent = x + 4;
                if (e.Node.Nodes.Count > 0)
                {
                    if (e.Node.IsExpanded)
                        Imaging.DrawImage(e.Graphics, Resources.minus, x + 3, y + 6);
                    else
                        Imaging.DrawImage(e.Graphics, Resources.plus, x + 3, y + 6);
                    textIndent += 10;
                }
                // A text of the form "label (count)" gets the last bracketed part drawn as a
                // right-aligned badge; for "Orders (12)", p1=7 and p2=10, so rowCnt is "12" and
                // the label Substring(0,6) is "Orders", which also drops the space before "(".
                if (e.Node.Text.Trim().EndsWith(")") && !e.Node.Text.Trim().StartsWith("(") && e.Node.Text.Contains("("))
                {
                    int p2 = e.Node.Text.LastIndexOf(")");
                    int p1 = e.Node.Text.LastIndexOf("(");
                    var rowCnt = e.Node.Text.Substring(p1 + 1, (p2 - p1) - 1);
                    Font f = new Font("Arial", 7f);
                    var sz = DrawHelp.MeasureString(e.Graphics, rowCnt, f, true);
                    var wid = sz.Width;
                    // The badge right edge works out to Width-6 (Width-wid-14 plus wid+8), and its
                    // text starts 4 px inside the left edge, at Width-wid-10.
                    Imaging3.FillRoundedRectangle(e.Graphics, e.Node.Level == 0 ? Brushes.White : Brushes.LightGray, e.Bounds.Width - wid - 14, e.Bounds.Y + 3, wid + 8, 14, 8);
                    Imaging3.DrawRoundedRectangle(e.Graphics, e.Node.Level == 0 ? Pens.DimGray : Pens.SteelBlue, e.Bounds.Width - wid - 14, e.Bounds.Y + 3, wid + 8, 14, 8);
                    e.Graphics.DrawString(rowCnt, f, e.Node.Level == 0 ? Brushes.DimGray : Brushes.Black, e.Bounds.Width - wid - 10, y + 5);
                    // The label is clipped 22 px short of the right edge so it cannot run under
                    // the badge.
                    e.Graphics.SetClip(new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 22, e.Bounds.Height));
                    e.Graphics.DrawString(e.Node.Text.Substring(0, p1 - 1), this.Font, forecolor, textIndent, y + 3);
                }
                else
                {
                    e.Graphics.DrawString(e.Node.Text, this.Font, forecolor, textIndent, y + 3);
                }
            }
        }

        protected override void CreateHandle()
        {
            // Base creation has to happen first, because SetWindowTheme needs the native handle;
            // the theme is applied in both Modern and OwnerDrawn mode.
            base.CreateHandle();
            if (Styling != TreeAppearance.Standard)
            {
                try { SetWindowTheme(this.Handle, "explorer", null); }
                catch (DllNotFoundException) { } // no uxtheme outside Windows: the plain look stays
            }
        }
        protected override CreateParams CreateParams // to remove the horizontal scrollbar
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // This ORs the TVS_NOHSCROLL bit into the window style when NoHorizontalScroll is
                // true.
                if (NoHorizontalScroll)
                    cp.Style |= TVS_NOHSCROLL;
                return cp;
            }
        }

        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(true)]
        [DisplayName("No Horizontal Scrollbar")]
        [Description("Suppress the horizontal scrollbar")]
        public bool NoHorizontalScroll { get { return _nohoriz; } set { _nohoriz = value; } }

        /// <summary>
        /// Standard keeps the native look; Modern adds the explorer theme; OwnerDrawn adds the
        /// theme plus custom node painting and click handling.
        /// </summary>
        public enum TreeAppearance
        {
            Standard, Modern, OwnerDrawn
        }

        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(TreeAppearance.Modern)]
        [DisplayName("Styling")]
        [Description("Display the tree with styling")]
        public TreeAppearance Styling
        {
            get
            {
                return _style;
            }
            set
            {
                _style = value;
                if (_style == TreeAppearance.OwnerDrawn)
                {
                    DrawMode = TreeViewDrawMode.OwnerDrawAll;
                    // 20 px matches the fixed offsets in DrawNode: the image at y+6, the text at
                    // y+3, and the 14 px badge at y+3.
                    ItemHeight = 20;
                    // Each handler is removed before it is added, so setting OwnerDrawn more than
                    // once still leaves exactly one subscription.
                    DrawNode -= WinTreeView_DrawNode;
                    DrawNode += WinTreeView_DrawNode;
                    NodeMouseClick -= WinTreeView_NodeMouseClick;
                    NodeMouseClick += WinTreeView_NodeMouseClick;
                    // The native expander is hidden because DrawNode paints its own and
                    // WinTreeView_NodeMouseClick performs the toggle.
                    ShowPlusMinus = false;
                    ShowRootLines = false;
                }
                else
                {
                    // Leaving OwnerDrawn restores normal drawing and detaches both handlers;
                    // ItemHeight, ShowPlusMinus and ShowRootLines keep whatever values they last
                    // had.
                    DrawMode = TreeViewDrawMode.Normal;
                    DrawNode -= WinTreeView_DrawNode;
                    NodeMouseClick -= WinTreeView_NodeMouseClick;
                }
            }
        }
        /// <summary>
        /// The toggle zone runs from 3+indent*Level to 12 px further right, covering the image
        /// drawn at x+3; at level 1 that is X 13 to 25. A click outside the zone on a node with
        /// children does not toggle it.
        /// </summary>
        private void WinTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.Nodes.Count > 0)
            {
                int x = 3;
                if (e.Node.Level > 0)
                    x += indent * e.Node.Level;
                if ((e.X >= x) && (e.X <= x + 12))
                {
                    if (e.Node.IsExpanded)
                        e.Node.Collapse();
                    else
                        e.Node.Expand();
                }
            }
            // Any click anywhere on the row selects the node if it is not already selected.
            if (!e.Node.IsSelected)
                e.Node.TreeView.SelectedNode = e.Node;
        }

        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(false)]
        [DisplayName("Auto-open Level 1")]
        [Description("Auto-open Level 1 on selection (close others)")]
        public bool AutoOpen
        {
            get { return _autoOpen; }
            set
            {
                _autoOpen = value;
                if (_autoOpen)
                {
                    // Removing before adding keeps a single subscription when AutoOpen is set to
                    // true repeatedly.
                    AfterSelect -= WinTreeView_AfterSelect;
                    AfterSelect += WinTreeView_AfterSelect;
                }
                else
                {
                    AfterSelect -= WinTreeView_AfterSelect;
                }
            }
        }

        /// <summary>
        /// Acts only on top-level selections: it collapses every expanded root, including the
        /// selected one, and then expands the selected node. Selecting a child node changes
        /// nothing.
        /// </summary>
        private void WinTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Level == 0)
            {
                // Collapse all top-level nodes
                foreach (TreeNode nod in e.Node.TreeView.Nodes)
                {
                    if (nod.IsExpanded)
                        nod.Collapse();
                }
                e.Node.Expand();
            }
        }
    }

}
