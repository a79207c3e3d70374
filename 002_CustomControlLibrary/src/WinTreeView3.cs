/*
 * A TreeView subclass that can draw its own nodes and keep a list of several selected nodes.
 * Setting Styling to OwnerDrawn turns on full owner drawing and hooks WinTreeView_DrawNode and
 * WinTreeView_NodeMouseClick. Any other Styling value goes back to normal drawing and unhooks both
 * handlers. The click handler and the AfterSelect handler both update SelectedNodes, and the draw
 * handler reads that list to decide which nodes get the highlight colours when MultiSelect is on.
 * Node text ending in a bracketed value is drawn with a rating badge, and nodes named "Album
 * Score: n" get a row of star images.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System;
using System.Diagnostics.Eventing.Reader;
using EventLogEntryType = System.Diagnostics.EventLogEntryType;
using Timer = System.Windows.Forms.Timer;
using TreeNode = System.Windows.Forms.TreeNode;
using TreeView = System.Windows.Forms.TreeView;
using System.Linq;
using System.ComponentModel;
using CustomControlLibrary.Properties;
using CustomFunctions;

namespace CustomControlLibrary
{
    /// <summary>
    /// The paint handler and the click handler share indent and SelectedNodes, so their layout
    /// arithmetic has to stay in step.
    /// </summary>
    public class WinTreeView3 : TreeView
    {
        public enum TreeAppearance
        {
            Standard,
            Modern,
            OwnerDrawn
        }
        /// <summary>
        /// This window style bit is ORed into CreateParams when the handle is created, and it stops
        /// the native control from showing a horizontal scrollbar.
        /// </summary>
        private const int TVS_NOHSCROLL = 0x8000;

        /// <summary>
        /// This is the number of pixels per tree level. DrawNode uses it to shift node rectangles
        /// and NodeMouseClick uses it to find the plus/minus glyph, so changing it here moves both.
        /// </summary>
        int indent = 10;
        private bool _nohoriz = true;
        private bool _multiSelect = true;
        /// <summary>
        /// This list is public and mutable. NodeMouseClick and WinTreeView3_AfterSelect rewrite it,
        /// and DrawNode checks it for highlighting when MultiSelect is true.
        /// </summary>
        public List<TreeNode> SelectedNodes = new List<TreeNode>();
        /// <summary>
        /// The field initializer does not run the Styling setter. Until Styling is assigned, the
        /// draw mode stays at the base TreeView default and the custom handlers are not attached.
        /// </summary>
        private TreeAppearance _style = TreeAppearance.Modern;

        // Custom Drawing
        private Color _level1Color = Color.DimGray;
        private Color _level1Hilite = Color.Gold;
        private Color _level2Color = Color.WhiteSmoke;
        private Color _level2Hilite = Color.LemonChiffon;

        public WinTreeView3() : base()
        {
            // Turn on Double Buffering
            SetStyle(ControlStyles.DoubleBuffer, true);
            // Together with DoubleBuffer, this style makes all painting happen in WM_PAINT, which
            // reduces flicker from the per-node gradient fills.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // AfterSelect is attached in every styling mode, so SelectedNodes follows keyboard and
            // programmatic selection even without owner drawing.
            AfterSelect += new TreeViewEventHandler(WinTreeView3_AfterSelect);
        }


        // This is where the drawing magic takes place
        void WinTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // The width is reduced by one pixel so that DrawRectangle, which paints one pixel past
            // the width, stays inside the node bounds.
            int nodeHeight = e.Bounds.Height;
            int nodeWidth = e.Bounds.Width - 1;
            int nodeX = e.Bounds.X;
            int nodeY = e.Bounds.Y;

            if (e.Node.Level > 0)
            {
                // For example, a level-2 node is shifted right by 20 pixels and loses 20 pixels of
                // width. Root nodes keep the full bounds.
                nodeX = nodeX + (indent * e.Node.Level);
                nodeWidth -= (indent * e.Node.Level);
            }

            Rectangle nodeRectangle = new Rectangle(nodeX, nodeY, nodeWidth, nodeHeight);


            // Deep nodes in a narrow control can end up with zero or negative width after
            // indenting, and the gradient brush cannot be built from an empty rectangle, so such
            // nodes are skipped.
            if (nodeRectangle.Height < 1 || nodeRectangle.Width < 1) return;

            Brush background;
            bool selected = false;

            // In single-select mode the native selection decides the highlight. In multi-select
            // mode membership in SelectedNodes decides it, so several nodes can be highlighted at
            // once.
            if (!MultiSelect)
            {
                selected = e.Node.IsSelected;
            }
            else
            {
                selected = SelectedNodes.Contains(e.Node);
            }

            if (selected)
            {
                if (e.Node.Level == 0)
                {
                    // The 90-degree angle makes a vertical gradient. It starts at the colour
                    // passed through Lighten by 30 and ends at the colour passed through Darken by
                    // 0. Root nodes use the Level1 colours and all deeper nodes use the Level2
                    // colours.
                    background = new System.Drawing.Drawing2D.LinearGradientBrush(nodeRectangle,
                        ColourFunctions.Lighten(_level1Hilite, 30), ColourFunctions.Darken(_level1Hilite, 0), 90);
                }
                else
                {
                    background = new System.Drawing.Drawing2D.LinearGradientBrush(nodeRectangle,
                        ColourFunctions.Lighten(_level2Hilite, 30), ColourFunctions.Darken(_level2Hilite, 0), 90);
                }
            }
            else
            {
                if (e.Node.Level == 0)
                {
                    background = new System.Drawing.Drawing2D.LinearGradientBrush(nodeRectangle,
                        ColourFunctions.Lighten(_level1Color, 30), ColourFunctions.Darken(_level1Color, 0), 90);
                }
                else
                {
                    background = new System.Drawing.Drawing2D.LinearGradientBrush(nodeRectangle,
                        ColourFunctions.Lighten(_level2Color, 30), ColourFunctions.Darken(_level2Color, 0), 90);
                }
            }

            // Border colour for child nodes comes from Level2Color whether or not they are
            // selected. Only root nodes switch to a border derived from the highlight colour.
            Pen borderPen;
            if (e.Node.Level > 0)
            {
                borderPen = new Pen(ColourFunctions.Darken(_level2Color, 30));
            }
            else
            {
                if (selected)
                {
                    borderPen = new Pen(ColourFunctions.Darken(_level1Hilite, 30));
                }
                else
                {
                    borderPen = new Pen(ColourFunctions.Darken(_level1Color, 30));
                }
            }

            // The text colour is chosen from the gradient's end colour. The cast holds because
            // every branch above assigns a LinearGradientBrush to background.
            Brush fontcolor = new SolidBrush(ColourFunctions.IdealTextColor(((System.Drawing.Drawing2D.LinearGradientBrush)background).LinearColors[1]));
            // Root nodes fill and outline the indented rectangle. Level-1 nodes fill the full
            // unindented bounds. Deeper nodes get the gradient only when selected, otherwise a
            // solid Level2Color, and they are drawn with side and bottom lines instead of a full
            // outline.
            if (e.Node.Level == 0)
            {
                e.Graphics.FillRectangle(background, nodeRectangle);
                e.Graphics.DrawRectangle(borderPen, nodeRectangle);
            }
            else if (e.Node.Level == 1)
            {
                e.Graphics.FillRectangle(background, e.Bounds);
                e.Graphics.DrawRectangle(borderPen, e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height);
            }
            else
            {
                e.Graphics.FillRectangle(selected ? background : new SolidBrush(_level2Color), e.Bounds);
                e.Graphics.DrawLine(borderPen, e.Bounds.X, e.Bounds.Y, e.Bounds.X, e.Bounds.Bottom);
                e.Graphics.DrawLine(borderPen, e.Bounds.Right - 1, e.Bounds.Y, e.Bounds.Right - 1, e.Bounds.Bottom);
                e.Graphics.DrawLine(borderPen, e.Bounds.X, e.Bounds.Bottom + 1, e.Bounds.Right - 1, e.Bounds.Bottom + 1);
            }

            // Main tree highlight
            if (e.Node.Level == 0)
            {
                // A white line with alpha 50 is drawn one pixel below the top edge of root nodes.
                Pen p = new Pen(Color.FromArgb(50, Color.White));
                e.Graphics.DrawLine(p, nodeRectangle.X, nodeRectangle.Y + 1, nodeRectangle.X + nodeRectangle.Width, nodeRectangle.Y + 1);
            }

            // Text starts 4 pixels inside the indented left edge. Nodes tagged TITLE drop that
            // padding, and nodes with children move it a further 10 pixels to clear the plus/minus
            // glyph.
            int textOffset = nodeX + 4;
            if (e.Node.Tag != null && e.Node.Tag.ToString() == "TITLE")
            {
                textOffset = textOffset - 4;
            }
            if (e.Node.Nodes.Count > 0)
            {
                // Draw expand/collapse button
                if (e.Node.IsExpanded)
                    Imaging.DrawImage(e.Graphics, Properties.Resources.minus, nodeX + 3, nodeY + 6);
                else
                    Imaging.DrawImage(e.Graphics, Properties.Resources.plus, nodeX + 3, nodeY + 6);
                // The glyph is drawn at nodeX + 3. NodeMouseClick treats the 12 pixels from that
                // point as the toggle area.
                textOffset = textOffset + 10;
            }

            // Star Ratings. Node text will read "Song Title (Rating)"
            if (e.Node.Text.Trim().EndsWith(")") && !e.Node.Text.Trim().StartsWith("(") && e.Node.Text.Contains("("))
            {
                // For "Song (8)", openParen = 5, closeParen = 7, and the rating is "8".
                int closeParen = e.Node.Text.LastIndexOf(")");
                // The last pair of parentheses is used, so "Song (Live) (8)" still yields the
                // rating "8".
                int openParen = e.Node.Text.LastIndexOf("(");
                string stringRating = e.Node.Text.Substring(openParen + 1, closeParen - openParen - 1);

                // Measure Rating text
                Font smallfont = new Font("Arial", 7.0f);
                // The badge is anchored to the right edge. Its left side is width + 14 pixels in
                // from Bounds.Width, it is width + 8 wide and 14 high, and its text sits 4 pixels
                // inside it.
                float width = DrawHelp.MeasureString(e.Graphics, stringRating, smallfont, true).Width;
                Imaging3.FillRoundedRectangle(e.Graphics, e.Node.Level == 0 ? Brushes.White : Brushes.LightGray, (e.Bounds.Width - width - 14), nodeY + 3, width + 8, 14, 8);
                Imaging3.DrawRoundedRectangle(e.Graphics, e.Node.Level == 0 ? Pens.DimGray : Pens.SteelBlue, (e.Bounds.Width - width - 14), nodeY + 3, width + 8, 14, 8);
                e.Graphics.DrawString(stringRating, smallfont, e.Node.Level == 0 ? Brushes.DimGray : Brushes.Black, (e.Bounds.Width - width - 10), nodeY + 5);

                // Isolate text draw area in treeview - otherwise it writes on my fancy rating star :)
                e.Graphics.SetClip(new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 22, e.Bounds.Height));

                // Nodes named "Album Score: n" show stars instead of their text; int.Parse throws
                // if the remainder is not an integer. All other rating nodes draw the text up to
                // openParen - 1, which drops the space before the bracket, so "Song (8)" is drawn
                // as "Song".
                if(e.Node.Name.StartsWith("Album Score: "))
                {
                    var result = int.Parse(e.Node.Name.Replace("Album Score: ", ""));
                    // Each full star stands for 2 points. For result 7 the code draws 3 full
                    // stars, then a half star because 6 < 7, then the empty-star loop runs from
                    // (7+1)/2 = 4 to 4, giving five icons. For result 8 it draws 4 full stars, no
                    // half star, and one empty star.
                    var stars = result / 2;
                    textOffset += 3;
                    for (int i = 0; i < stars; i++)
                    {
                        e.Graphics.DrawImage(Properties.Resources.full_star, textOffset, nodeY + 4, 12, 12);
                        textOffset += 12;
                    }
                    if (stars * 2 < result)
                    {
                        e.Graphics.DrawImage(Properties.Resources.half_star, textOffset, nodeY + 4, 12, 12);
                        textOffset += 12;
                    }
                    // Starting at (result+1)/2 counts a half star as a used slot, so for scores
                    // from 0 to 10 the row always totals five icons.
                    for (int i = (result+1) / 2; i < 5; i++)
                    {
                        e.Graphics.DrawImage(Properties.Resources.empty_star, textOffset, nodeY + 4, 12, 12);
                        textOffset += 12;
                    }
                }
                else
                {
                    // Need to remove rating from text before writing to label again
                    e.Graphics.DrawString(e.Node.Text.Substring(0, openParen - 1), e.Node.NodeFont ?? this.Font, fontcolor, textOffset, nodeY + 3);
                }
            }
            else
            e.Graphics.DrawString(e.Node.Text, e.Node.NodeFont ?? this.Font, fontcolor, textOffset, nodeY + 3);
        }




        // Properties 
        protected override CreateParams CreateParams
        {
            get
            {
                // The base parameters are taken first so that only the scrollbar bit is added.
                CreateParams cp = base.CreateParams;

                if (NoHorizontalScroll)
                {
                    // CreateParams is read when the window handle is built. The NoHorizontalScroll
                    // setter only stores the field, so changing it later has no effect until the
                    // handle is recreated.
                    cp.Style |= TVS_NOHSCROLL;
                }

                return cp;
            }
        }
        [Browsable(true), Category("Appearance"), DefaultValue(true), DisplayName("No Horizontal Scrollbar"), Description("Suppress the horizontal scrollbar")]
        public bool NoHorizontalScroll
        {
            get { return _nohoriz; }
            set { _nohoriz = value; }

        }
        /// <summary>
        /// When this is false, clicks and AfterSelect keep SelectedNodes at a single node.
        /// </summary>
        [Browsable(true), Category("Behaviour"), DefaultValue(true), DisplayName("Multi-node selection")]
        public bool MultiSelect
        {
            get { return _multiSelect; }
            set { _multiSelect = value; }

        }
        [Browsable(true), Category("Appearance"), DefaultValue(TreeAppearance.Modern), DisplayName("Styling"), Description("Display the tree with styling")]
        public TreeAppearance Styling
        {
            get { return _style; }
            // The handlers are removed before they are added, so setting OwnerDrawn more than once
            // never subscribes them twice.
            set
            {
                _style = value;
                if (_style == TreeAppearance.OwnerDrawn)
                {
                    DrawMode = TreeViewDrawMode.OwnerDrawAll;
                    // The fixed 20-pixel height matches the drawing offsets: the glyph at +6, the
                    // text at +3, the stars at +4 with a size of 12, and the 14-pixel badge at +3.
                    ItemHeight = 20;
                    DrawNode -= new DrawTreeNodeEventHandler(WinTreeView_DrawNode);
                    DrawNode += new DrawTreeNodeEventHandler(WinTreeView_DrawNode);
                    NodeMouseClick -= new TreeNodeMouseClickEventHandler(WinTreeView_NodeMouseClick);
                    NodeMouseClick += new TreeNodeMouseClickEventHandler(WinTreeView_NodeMouseClick);
                    // The native plus/minus and root lines are turned off because DrawNode draws
                    // its own glyph and NodeMouseClick handles expanding and collapsing.
                    ShowPlusMinus = false;
                    ShowRootLines = false;
                }
                else
                {
                    DrawMode = TreeViewDrawMode.Normal;
                    DrawNode -= new DrawTreeNodeEventHandler(WinTreeView_DrawNode);
                    NodeMouseClick -= new TreeNodeMouseClickEventHandler(WinTreeView_NodeMouseClick);
                }
            }

        }
        #region Multiselect
        /// <summary>
        /// This only runs in OwnerDrawn mode. It first handles clicks on the glyph, then updates
        /// SelectedNodes based on the Shift and Ctrl keys.
        /// </summary>
        public void WinTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.Nodes.Count > 0)
            {
                // The hit area mirrors the glyph position in DrawNode, taken relative to the
                // control's left edge. For a level-1 node, clicks from X = 13 to X = 25 toggle
                // expansion and do not select.
                int nodeX = 3;
                if (e.Node.Level > 0)
                    nodeX = nodeX + (indent * e.Node.Level);
                if (e.X >= nodeX && e.X <= nodeX + 12)
                {
                    // Node isn't selected, we must be on +/-
                    if (e.Node.IsExpanded)
                        e.Node.Collapse();
                    else
                        e.Node.Expand();
                    return;
                }
            }
            // A click on the only selected node changes nothing.
            if (SelectedNodes.Count == 1 && SelectedNodes[0] == e.Node)
            {
                return;
            }

            // A click on an already selected node in single-select mode falls through both
            // branches and leaves the list unchanged.
            if (!this.MultiSelect && !e.Node.IsSelected)
            {
                SelectedNodes.Clear();
                SelectedNodes.Add(e.Node);
                e.Node.TreeView.SelectedNode = e.Node;
            }
            else if (this.MultiSelect)
            {
                // A plain click without modifiers resets the selection to the clicked node before
                // the checks below run.
                if ((ModifierKeys & Keys.Shift) == 0 && (ModifierKeys & Keys.Control) == 0)
                {
                    SelectedNodes.Clear();
                    SelectedNodes.Add(e.Node);
                }

                // only support multiselect at the same level of the tree
                if (SelectedNodes.Count > 0 && SelectedNodes[0].Level != e.Node.Level && SelectedNodes[0].Parent != e.Node.Parent)
                {
                    SelectedNodes.Clear();
                }

                if ((ModifierKeys & Keys.Shift) == Keys.Shift && SelectedNodes.Count > 0)
                {
                    // have to get really crafty with Shift Key
                    int start = -1, end = -1;
                    // The clicked node is added first, so the index scan below always finds at
                    // least one selected sibling and start is never left at -1.
                    if (!SelectedNodes.Contains(e.Node))
                    {
                        SelectedNodes.Add(e.Node);
                    }
                    if (e.Node.Parent != null)
                    {
                        // Among the clicked node's siblings, this finds the first and last
                        // selected indices and fills every gap. For example, if siblings 1 and 4
                        // are selected, siblings 2 and 3 are added. Selected nodes under other
                        // parents are kept but ignored by the scan.
                        for (int i = 0; i < e.Node.Parent.Nodes.Count; i++)
                        {
                            if (SelectedNodes.Contains(e.Node.Parent.Nodes[i]))
                            {
                                if (start == -1)
                                {
                                    start = i;
                                }
                                end = i;
                            }
                        }
                        for (int j = start; j <= end; j++)
                        {
                            if (!SelectedNodes.Contains(e.Node.Parent.Nodes[j]))
                            {
                                SelectedNodes.Add(e.Node.Parent.Nodes[j]);
                            }
                        }
                    }
                    else
                    {
                        // Root nodes have no Parent, so the same range fill runs over the
                        // control's top-level Nodes.
                        for (int i = 0; i < this.Nodes.Count; i++)
                        {
                            if (SelectedNodes.Contains(this.Nodes[i]))
                            {
                                if (start == -1)
                                {
                                    start = i;
                                }
                                end = i;
                            }
                        }
                        for (int j = start; j <= end; j++)
                        {
                            if (!SelectedNodes.Contains(this.Nodes[j]))
                            {
                                SelectedNodes.Add(this.Nodes[j]);
                            }
                        }
                    }
                }
                else if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    // Ctrl-click toggles membership, but it never removes the last remaining node.
                    if (SelectedNodes.Contains(e.Node) && SelectedNodes.Count > 1)
                        SelectedNodes.Remove(e.Node);
                    else
                        SelectedNodes.Add(e.Node);
                }
                if (SelectedNodes.Count > 1)
                { // sort by name
                    // The nodes are re-added in key order by removing and appending, which leaves
                    // the list sorted by Text. For example, [B, A] becomes [B, A] after A is
                    // moved, then [A, B] after B is moved. A node whose Text duplicates an earlier
                    // node's Text is not in the SortedList, so it is never moved and ends up
                    // before the sorted ones.
                    System.Collections.SortedList sl = new System.Collections.SortedList();
                    foreach (TreeNode n in SelectedNodes)
                    {
                        if (!sl.ContainsKey(n.Text))
                        {
                            sl.Add(n.Text, n);
                        };
                    }
                    foreach (TreeNode node in sl.Values)
                    {
                        SelectedNodes.Remove(node);
                        SelectedNodes.Add(node);
                    }
                }

                // Setting SelectedNode raises AfterSelect when the selection changes. Because
                // Shift or Ctrl is still held during a modified click, that handler leaves the
                // list just built here untouched.
                e.Node.TreeView.SelectedNode = e.Node;
            }
        }

        private void WinTreeView3_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selection by keyboard, code, or an unmodified click collapses SelectedNodes to the
            // newly selected node.
            if (!MultiSelect || ((ModifierKeys & Keys.Shift) == 0 && (ModifierKeys & Keys.Control) == 0))
            {
                SelectedNodes.Clear();
                SelectedNodes.Add(e.Node);
            }
        }
        #endregion

        /// <summary>
        /// The colour setters only store the value and do not invalidate the control, so a change
        /// shows at the next repaint.
        /// </summary>
        [Browsable(true), Category("Appearance"), DefaultValue(typeof(Color), "DimGray"), DisplayName("Level1Colour")]
        public Color Level1Color
        {
            get { return _level1Color; }
            set { _level1Color = value; }
        }
        [Browsable(true), Category("Appearance"), DefaultValue(typeof(Color), "Gold"), DisplayName("Level1Hilite")]
        public Color Level1Hilite
        {
            get { return _level1Hilite; }
            set { _level1Hilite = value; }
        }
        [Browsable(true), Category("Appearance"), DefaultValue(typeof(Color), "WhiteSmoke"), DisplayName("Level2Colour")]
        public Color Level2Color
        {
            get { return _level2Color; }
            set { _level2Color = value; }
        }
        [Browsable(true), Category("Appearance"), DefaultValue(typeof(Color), "LemonChiffon"), DisplayName("Level2Hilite")]
        public Color Level2Hilite
        {
            get { return _level2Hilite; }
            set { _level2Hilite = value; }
        }




    }
}
