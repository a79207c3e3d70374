using System;
using System.Drawing;

namespace CustomControlLibrary
{
	/// <summary>
	/// Drawing helper functions
	/// </summary>
	public class DrawHelp
	{
		/// <summary>
		/// Return a middle aligned string format
		/// </summary>
		public static StringFormat StringFormatCentre
		{
			get
			{
				// This is created once and shared by every caller, so callers must not modify or
				// dispose the returned format. The same holds for the formats below.
				if (_cen == null)
				{
					// NoWrap keeps the text on one line. FitBlackBox lets glyph overhangs extend
					// past the layout box instead of being cut.
					_cen = new StringFormat(StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap);
					_cen.Alignment = StringAlignment.Center;
					_cen.LineAlignment = StringAlignment.Center;
				}
				return _cen;
			}
		}
		static StringFormat _cen = null;

		/// <summary>
		/// Return a middle, right aligned string format
		/// </summary>
		public static StringFormat StringFormatMiddleRight
		{
			get
			{
				if (_mr == null)
				{
					_mr = new StringFormat(StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap);
					_mr.Alignment = StringAlignment.Far;
					_mr.LineAlignment = StringAlignment.Center;
				}
				return _mr;
			}
		}
		static StringFormat _mr = null;

		/// <summary>
		/// Return a middle, left aligned string format
		/// </summary>
		public static StringFormat StringFormatMiddleLeft
		{
			get
			{
				if (_ml == null)
				{
					_ml = new StringFormat(StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap);
					_ml.Alignment = StringAlignment.Near;
					_ml.LineAlignment = StringAlignment.Center;
				}
				return _ml;
			}
		}
		static StringFormat _ml = null;

		/// <summary>
		/// Return a top, left aligned string format
		/// </summary>
		public static StringFormat StringFormatTopLeft
		{
			get
			{
				if (_tl == null)
				{
					_tl = new StringFormat(StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap);
					_tl.Alignment = StringAlignment.Near;
					_tl.LineAlignment = StringAlignment.Near;
				}
				return _tl;
			}
		}
		static StringFormat _tl = null;

		/// <summary>
		/// Return a bottom, left aligned string format
		/// </summary>
		public static StringFormat StringFormatBottomLeft
		{
			get
			{
				if (_bl == null)
				{
					_bl = new StringFormat(StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap);
					_bl.Alignment = StringAlignment.Near;
					_bl.LineAlignment = StringAlignment.Far;
				}
				return _bl;
			}
		}
		static StringFormat _bl = null;

		/// <summary>
		/// Return a top, right aligned string format
		/// </summary>
		public static StringFormat StringFormatTopRight
		{
			get
			{
				if (_tr == null)
				{
					_tr = new StringFormat(StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap);
					_tr.Alignment = StringAlignment.Far;
					_tr.LineAlignment = StringAlignment.Near;
				}
				return _tr;
			}
		}
		static StringFormat _tr = null;

		/// <summary>
		/// Return a bottom, right aligned string format
		/// </summary>
		public static StringFormat StringFormatBottomRight
		{
			get
			{
				if (_br == null)
				{
					_br = new StringFormat(StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap);
					_br.Alignment = StringAlignment.Far;
					_br.LineAlignment = StringAlignment.Far;
				}
				return _br;
			}
		}
		static StringFormat _br = null;

		/// <summary>
		/// Measure a string, accurately (true - used for viz etc, not janky labels) or not
		/// </summary>
		public static SizeF MeasureString(Graphics g, string text, Font f, bool accurateAsPossible)
		{
			// The typographic format avoids the extra padding of the default format. Assigning
			// FormatFlags replaces its flags rather than adding MeasureTrailingSpaces to them.
			StringFormat sf = StringFormat.GenericTypographic;
			sf.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;

			SizeF size;

			// Check not accurate (antialaising works better 'as it is' then switching renderers mid-way)
			if (accurateAsPossible)
			{
				// The hint is switched to AntiAlias only for the measurement and restored, so the
				// caller's Graphics is left as it was.
				System.Drawing.Text.TextRenderingHint oldRenderer = g.TextRenderingHint;
				if (oldRenderer != System.Drawing.Text.TextRenderingHint.AntiAlias)
					g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

				size = g.MeasureString(text, f, -1, sf);

				// back
				if (g.TextRenderingHint != oldRenderer) g.TextRenderingHint = oldRenderer;
			}
			else
			{
				size = g.MeasureString(text, f, -1, sf);
			}

			// clear resources
			sf.Dispose();
			
			return size;
		}

		/// <summary>
		/// Translate an html colour to Gdi+ Colour
		/// </summary>
		public static Color TranslateColorFromHTML(string htmlColour)
		{
			Color c;
			// The prefix test is case-sensitive. Example: "rgb(255, 128, 0)" splits into "255", "
			// 128" and " 0", and int.Parse accepts the surrounding spaces. A component outside
			// 0..255 makes FromArgb throw.
			if (htmlColour.StartsWith("rgb("))
			{
				string[] parts = htmlColour.Replace("rgb(","").Replace(")","").Split(',');

				c = Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]));
				return c;
			}
			else
			{
				// Hex and named colours go to ColorTranslator, which throws on text it cannot
				// parse.
				c = System.Drawing.ColorTranslator.FromHtml(htmlColour);
				return c;
			}
		}
	}
}
