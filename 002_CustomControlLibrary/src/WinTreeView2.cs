/*
 * Extends the WinForms TreeView with three looks chosen through Styling. Standard leaves the
 * native control alone, while Modern and OwnerDrawn apply the Explorer theme when the handle is
 * created. OwnerDrawn also turns on full owner drawing: WinTreeView_DrawNode paints each row as an
 * indented gradient bar with a plus/minus glyph, an optional count badge and star rating, and
 * WinTreeView_NodeMouseClick hit-tests that glyph using the same indent. The four colour
 * properties feed the painting, and AutoOpen hooks AfterSelect to keep a single root node open.
 */
using CustomFunctions;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CustomControlLibrary
{
	/// <summary>
	/// TreeView derivation with Explorer theming and an optional owner-drawn styling
	/// </summary>
	public class WinTreeView2 : TreeView
	{
		#region ' Class Variables '
		// For the AutoOpen event
		private bool _autoOpen;
		#endregion

		#region ' Handles Themes '
		[System.Runtime.InteropServices.DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
		private static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

		/// <summary>
		/// SetWindowTheme needs a live handle, so the theme goes on right after the base creates
		/// it, following the Styling value current at that moment.
		/// </summary>
		protected override void CreateHandle()
		{
			base.CreateHandle();
			if (Styling != TreeAppearance.Standard)
				SetWindowTheme(Handle, "explorer", null);
		}
		#endregion

		#region ' Constructor '
		/// <summary>
		/// Double buffering plus painting only in WM_PAINT cuts flicker when rows repaint.
		/// </summary>
		public WinTreeView2() : base()
		{
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		}
		#endregion

		#region ' Handles NO_HSCROLL'

		protected override CreateParams CreateParams
		{
			get
			{
				// Windows reads these styles when it creates the handle, so NoHorizontalScroll
				// takes effect at handle creation.
				const int TVS_NOHSCROLL = 0x8000;
				CreateParams baseParams = base.CreateParams;
				if (NoHorizontalScroll == true)
					baseParams.Style = baseParams.Style | TVS_NOHSCROLL;
				return baseParams;
			}
		}

		/// <summary>
		/// Set no horizontal scroll bar
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[DefaultValue(true)]
		[DisplayName("No Horizontal Scrollbar")]
		[Description("Suppress the horizontal scrollbar")]
		public bool NoHorizontalScroll
		{
			get { return _nohoriz; }
			set
			{
				_nohoriz = value;
			}
		}
		bool _nohoriz = true;

		#endregion

		#region ' Styling '

		#region ' Enum '
		/// <summary>
		/// Standard skips the Explorer theme in CreateHandle; Modern and OwnerDrawn both get it,
		/// and only OwnerDrawn paints its own rows.
		/// </summary>
		public enum TreeAppearance
		{
			Standard,
			Modern,
			OwnerDrawn,
		}
		#endregion

		#region ' Configure '
		/// <summary>
		/// Tree styling
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[DefaultValue(TreeAppearance.Modern)]
		[DisplayName("Styling")]
		[Description("Display the tree with styling")]
		public TreeAppearance Styling
		{
			get { return _style; }
			set
			{
				_style = value;

				// Handlers are detached before being attached, so setting OwnerDrawn twice never
				// subscribes twice; native plus/minus and root lines are hidden because
				// WinTreeView_DrawNode draws its own glyph.
				if (_style == TreeAppearance.OwnerDrawn)
				{
					DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
					// be neat
					ItemHeight = 20;
					// add draw
					this.DrawNode -= new DrawTreeNodeEventHandler(WinTreeView_DrawNode);
					this.DrawNode += new DrawTreeNodeEventHandler(WinTreeView_DrawNode);
					// add click handler
					this.NodeMouseClick -= new TreeNodeMouseClickEventHandler(WinTreeView_NodeMouseClick);
					this.NodeMouseClick += new TreeNodeMouseClickEventHandler(WinTreeView_NodeMouseClick);
					ShowPlusMinus = false;
					ShowRootLines = false;
				}
				else
				{
					DrawMode = System.Windows.Forms.TreeViewDrawMode.Normal;
					this.DrawNode -= new DrawTreeNodeEventHandler(WinTreeView_DrawNode);
					this.NodeMouseClick -= new TreeNodeMouseClickEventHandler(WinTreeView_NodeMouseClick);
				}
			}
		}
		TreeAppearance _style = TreeAppearance.Modern;
		#endregion

		#region ' Draw Image '
		/// <summary>
		/// Pixels of offset per level, shared by painting and by the glyph hit-test.
		/// </summary>
		int indent = 10;

		private void WinTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
		{
			int height = e.Bounds.Height;
			int width = e.Bounds.Width - 1;
			int left = e.Bounds.X;
			int top = e.Bounds.Y;

			if (e.Node.Level > 0)
			{
				// Example: a level-2 row with bounds X 0 and width 200 gives left 20 and width 199
				// - 20 = 179.
				left = left + e.Node.Level * indent;
				width = width - e.Node.Level * indent;
			}

			Rectangle r = new Rectangle(left, top, width, height);

			//
			if (r.Width > 0 && r.Height > 0)
			{
				Brush backBrush;

				// Make the background
				if (e.Node.IsSelected)
				{
					// The gradient runs top to bottom from 30 shades lighter to the colour itself,
					// using the hilite when selected; root rows and deeper rows each have their
					// own colour pair.
					if (e.Node.Level == 0)
						backBrush = new LinearGradientBrush(r, _level1Hilite.Lighten(30), _level1Hilite.Darken(0), 90.0f);
					else
						backBrush = new LinearGradientBrush(r, _level2Hilite.Lighten(30), _level2Hilite.Darken(0), 90.0f);
				}
				else
				{
					if (e.Node.Level == 0)
						backBrush = new LinearGradientBrush(r, _level1Color.Lighten(30), _level1Color.Darken(0), 90.0f);
					else
						backBrush = new LinearGradientBrush(r, _level2Color.Lighten(30), _level2Color.Darken(0), 90.0f);
				}

				Pen borderPen;
				// Deeper rows always take their border from Level2Color; only root rows switch
				// border with selection.
				if (e.Node.Level > 0)
					borderPen = new Pen(_level2Color.Darken(30));
				else
				{
					if (e.Node.IsSelected) borderPen = new Pen(_level1Hilite.Darken(30));
					else borderPen = new Pen(_level1Color.Darken(30));
				}

				// Text colour is chosen against the gradient's end colour.
				Brush t = new SolidBrush(ColourFunctions.IdealTextColor(((LinearGradientBrush)backBrush).LinearColors[1]));

				// Root rows fill the indented rectangle with a border and a faint white line under
				// the top; level 1 fills the whole row; deeper levels use the gradient only when
				// selected, else flat Level2Color, with side and bottom edges.
				if (e.Node.Level == 0)
				{
					// border + colour
					e.Graphics.FillRectangle(backBrush, r);
					e.Graphics.DrawRectangle(borderPen, r);
					// gloss
					Pen penShine = new Pen(Color.FromArgb(50, Color.White));
					e.Graphics.DrawLine(penShine, r.X, r.Y + 1, r.X + r.Width, r.Y + 1);
				}
				else if (e.Node.Level == 1)
				{
					e.Graphics.FillRectangle(backBrush, e.Bounds);
					e.Graphics.DrawRectangle(borderPen, e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height);

				}
				else
				{
					Brush b = e.Node.IsSelected ? backBrush : new SolidBrush(_level2Color);
					e.Graphics.FillRectangle(b, e.Bounds);
					e.Graphics.DrawLine(borderPen, e.Bounds.X, e.Bounds.Y, e.Bounds.X, e.Bounds.Bottom);
					e.Graphics.DrawLine(borderPen, e.Bounds.Right - 1, e.Bounds.Y, e.Bounds.Right - 1, e.Bounds.Bottom);
					e.Graphics.DrawLine(borderPen, e.Bounds.X, e.Bounds.Bottom + 1, e.Bounds.Right - 1, e.Bounds.Bottom + 1);
				}

				// The label moves another 10 px right when a glyph is drawn.
				int textLeft = left + 4;

				// Plus/Minus
				if (e.Node.Nodes.Count > 0)
				{
					if (e.Node.IsExpanded)
						Imaging.DrawImage(e.Graphics, Properties.Resources.minus, left + 3, top + 6);
					else
						Imaging.DrawImage(e.Graphics, Properties.Resources.plus, left + 3, top + 6);

					// update
					textLeft += 10;
				}



				// Note we match the last )
				if (e.Node.Text.Trim().EndsWith(")") && !e.Node.Text.Trim().StartsWith("(") && e.Node.Text.Contains("(")) // 'Grantchester (8)
				{
					// Bracket number
					int closeParen = e.Node.Text.LastIndexOf(")");
					// Example: "Grantchester (8)" gives closeParen 15, openParen 13 and badge text
					// "8". The label below cuts at openParen - 1, dropping the space, so it reads
					// "Grantchester".
					int openParen = e.Node.Text.LastIndexOf("(");
					string number = e.Node.Text.Substring(openParen + 1, closeParen - openParen - 1);
					Font f = new Font("Arial",7F);
					float lenT = DrawHelp.MeasureString(e.Graphics, number, f, true).Width;

					// The badge is lenT + 8 wide, ends 6 px short of the row width and insets its
					// text 4 px.
					Imaging3.FillRoundedRectangle(e.Graphics, e.Node.Level == 0 ? Brushes.White : Brushes.LightGray, e.Bounds.Width - lenT - 14, top + 3, lenT + 8, 14, 8);
					Imaging3.DrawRoundedRectangle(e.Graphics, e.Node.Level == 0 ? Pens.DimGray : Pens.SteelBlue, e.Bounds.Width - lenT - 14, top + 3, lenT + 8, 14, 8);
					e.Graphics.DrawString(number, f, e.Node.Level == 0 ? Brushes.DimGray : Brushes.Black, e.Bounds.Width - lenT - 10, top + 5);


					// Clipping keeps the label or stars out of the last 22 px, where the badge
					// sits.
					e.Graphics.SetClip(new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 22, e.Bounds.Height));

					if (e.Node.Name.StartsWith("Album Score: "))
					{
						// The rating comes from the node Name, not its Text, and replaces the
						// label.
						int score = int.Parse(e.Node.Name.Replace("Album Score: ", ""));

						// Example: score 7 gives 3 full stars, a half star since 6 < 7, then empty
						// stars from (7 + 1) / 2 = 4 to 4, five icons; score 10 gives five full
						// stars only.
						int stars = score / 2;

						textLeft += 3;

						for (int i = 0; i < stars; i++)
						{
							e.Graphics.DrawImage(Properties.Resources.full_star, textLeft, top + 4, 12, 12);
							textLeft += 12;
						}
						if (stars * 2 < score)
						{
							e.Graphics.DrawImage(Properties.Resources.half_star, textLeft, top + 4, 12, 12);
							textLeft += 12;
						}
						for (int i = (score + 1) / 2; i < 5; i++)
						{
							e.Graphics.DrawImage(Properties.Resources.empty_star, textLeft, top + 4, 12, 12);
							textLeft += 12;
						}
					}
					else
						e.Graphics.DrawString(e.Node.Text.Substring(0, openParen - 1), this.Font, t, textLeft, top + 3);

				}
				else
				{
					// Text without a trailing bracketed count is drawn whole, with no badge or
					// clip.
					e.Graphics.DrawString(e.Node.Text, this.Font, t, textLeft, top + 3);
				}
			}
		}
		#endregion

		#region ' Colouroptions '
		/// <summary>
		/// Each setter invalidates so rows repaint; Level1 colours serve root rows, Level2 colours
		/// all deeper rows.
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "DimGray")]
		[DisplayName("Level1Colour")]
		public Color Level1Color
		{
			get { return _level1Color; }
			set { _level1Color = value; Invalidate(); }
		}
		Color _level1Color = Color.DimGray;

		[Browsable(true)]
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "Gold")]
		[DisplayName("Level1Hilite")]
		public Color Level1Hilite
		{
			get { return _level1Hilite; }
			set { _level1Hilite = value; Invalidate(); }
		}
		Color _level1Hilite = Color.Gold;

		[Browsable(true)]
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "WhiteSmoke")]
		[DisplayName("Level2Colour")]
		public Color Level2Color
		{
			get { return _level2Color; }
			set { _level2Color = value; Invalidate(); }
		}
		Color _level2Color = Color.WhiteSmoke;

		[Browsable(true)]
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "LemonChiffon")]
		[DisplayName("Level2Hilite")]
		public Color Level2Hilite
		{
			get { return _level2Hilite; }
			set { _level2Hilite = value; Invalidate(); }
		}
		Color _level2Hilite = Color.LemonChiffon;

		#endregion

		#region ' Selected '
		/// <summary>
		/// Active only under OwnerDrawn. The glyph zone starts at 3 + Level * indent and is 12 px
		/// wide, e.g. X 13 to 25 for a level-1 node; any click also selects the node.
		/// </summary>
		private void WinTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// Check expand
			int left = 3;
			if (e.Node.Level > 0)
				left = left + e.Node.Level * indent;

			// Check for expand by clicking symbol
			if (e.Node.Nodes.Count > 0)
			{
				// highlight
				if (e.X >= left && e.X <= left + 12)
				{
					if (e.Node.IsExpanded)
						e.Node.Collapse();
					else
						e.Node.Expand();
				}
			}

			// Select
			if (e.Node.IsSelected == false)
				e.Node.TreeView.SelectedNode = e.Node;
		}
		#endregion

		#endregion

		#region ' Auto Open '

		// AutoOpen Level 1 (when selected)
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
				// Same detach-then-attach pattern as Styling, so AfterSelect is handled at most
				// once.
				if (_autoOpen)
				{
					this.AfterSelect -= new TreeViewEventHandler(WinTreeView_AfterSelect);
					this.AfterSelect += new TreeViewEventHandler(WinTreeView_AfterSelect);
				}
				else
				{
					this.AfterSelect -= new TreeViewEventHandler(WinTreeView_AfterSelect);
				}

			}
		}

		private void WinTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Only root selections act: every expanded root, the selected one included, is
			// collapsed, then the selected one is expanded.
			if (e.Node.Level == 0 && _autoOpen)
			{
				// Close all others
				foreach (TreeNode n in e.Node.TreeView.Nodes)
				{
					if ( n.IsExpanded) n.Collapse();
				}

				// Open this one
				e.Node.Expand();
			}
		}
		#endregion
	}
}
