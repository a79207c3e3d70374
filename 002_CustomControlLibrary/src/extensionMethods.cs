using System;
using System.Drawing;
using System.Windows.Forms;

///
/// styling
///       control.DoubleBuffered()
///       datagridview.DoubleBuffered()
namespace CustomControlLibrary
{
	/// <summary>
	/// These helpers reach the protected DoubleBuffered property through reflection, because it
	/// cannot be set from outside the control.
	/// </summary>
	public static class ExtensionMethods
	{
		/// <summary>
		/// datagridview.DoubleBuffered(true) to stop white-out scrolling/resizing
		/// doublebuffered is generally slower but built into .net
		/// 
		///       current public protected issues
		///       https://stackoverflow.com/questions/6830124/why-is-doublebuffered-of-datagridview-protected
		/// </summary>
		public static void DoubleBuffered(this DataGridView dgv, bool setting)
		{
			Type dgvType = dgv.GetType();
			// NonPublic is needed because DoubleBuffered is protected. Looking it up on the
			// runtime type also finds it when inherited from Control.
			System.Reflection.PropertyInfo pi = dgvType.GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			pi.SetValue(dgv, setting, null);
		}

		/// <summary>
		/// control.DoubleBuffered(true) to stop white-out scrolling/resizing
		///
		/// https://stackoverflow.com/questions/1901128/double-buffering-in-net
		/// 
		/// this is the most universal way (it might be faster to copy the code for custom controls)
		/// </summary>
		public static void DoubleBuffered(this Control ctl, bool setting)
		{
			Type ctlType = ctl.GetType();
			// Every Control has this protected property, so the lookup resolves for any derived
			// type.
			System.Reflection.PropertyInfo pi = ctlType.GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			pi.SetValue(ctl, setting, null);
		}

		/// <summary>
		/// colour.Darken(shades): see ColourFunctions.Darken
		/// </summary>
		public static Color Darken(this Color orig, int shades)
		{
			return ColourFunctions.Darken(orig, shades);
		}

		/// <summary>
		/// colour.Lighten(shades): see ColourFunctions.Lighten
		/// </summary>
		public static Color Lighten(this Color orig, int shades)
		{
			return ColourFunctions.Lighten(orig, shades);
		}

		/// <summary>
		/// Removes trailing bracketed parts, e.g. "Title (Remastered) [Live]" gives "Title".
		/// </summary>
		public static string StripTrailingBrackets(string s)
		{
			s = s.Trim();
			while (s.EndsWith(")") || s.EndsWith("]"))
			{
				int open = s.LastIndexOf(s.EndsWith(")") ? '(' : '[');
				if (open <= 0) break;
				s = s.Substring(0, open).Trim();
			}
			return s;
		}
	}
}
