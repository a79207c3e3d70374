/*
 * A ListView that applies the Explorer visual theme when its window handle is created, unless
 * Styling is Standard; Styling defaults to Modern, so the theme is on unless turned off before the
 * handle exists.
 */
using CustomFunctions;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace CustomControlLibrary
{
	/// <summary>
	/// Header/item-less ListView derivation
	///  Use it for icons, with WinListView.ListAppearance defaulting to Modern (ListView was an ugly mess!)
	/// </summary>
	public class WinListView : ListView
    {
        #region ' Handles Themes '
        [System.Runtime.InteropServices.DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        private static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

        /// <summary>
        /// SetWindowTheme needs the handle, so it runs right after the base creates one.
        /// </summary>
        protected override void CreateHandle()
        {
            base.CreateHandle();
            if (Styling != ListAppearance.Standard)
                SetWindowTheme(Handle, "explorer", null);
        }
        #endregion

        #region ' Styling '


        #region ' Enum '

        public enum ListAppearance
		{
			Standard,
			Modern,
		}
		#endregion

		#region ' Configure '
		/// <summary>
		/// List styling
		/// </summary>
		[Browsable(true)]
		[Category("Appearance")]
		[DefaultValue(ListAppearance.Modern)]
		[DisplayName("Styling")]
		[Description("Display the list with styling")]
		public ListAppearance Styling
		{
			// The setter only stores the value; it is read once, in CreateHandle.
			get { return _style; }
			set
			{
				_style = value;

			}
		}
		ListAppearance _style = ListAppearance.Modern;
		#endregion

		#endregion
	}
}
