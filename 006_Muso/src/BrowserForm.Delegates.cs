/*
 * Declares private delegate types inside the partial BrowserForm: two take no arguments, and three
 * take a sender with player, playlist-track or playlist event arguments. It also declares an enum
 * of album, artist and stats page kinds, and defines StatusHistory, which pairs a status text with
 * the time it was created.
 */
using System;
using System.Web;
using System.Windows.Forms;
using WMPLib;

using MP3db;
using Ookii.Dialogs.WinForms;
using System.Diagnostics.Eventing.Reader;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using CustomFunctions;
using AxWMPLib;
using System.Drawing.Drawing2D;
using System.Timers; // timer is also defined in Windows.Forms and must disambiguate
using System.Windows.Forms.Integration;
using MySecurity;
using System.Diagnostics.Tracing;
using Microsoft.Web.WebView2.Core;
using System.Runtime.CompilerServices;


namespace Muso {
	[System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name="FullTrust")]
	public partial class BrowserForm : Form {
		private delegate void Dummy_UpdateEventHandler();
		private delegate void UI_UpdateEventHandler(object sender, PlayerEventArgs e);
		private delegate void UI_UpdateEventHandler2(object sender, PlaylistTrackEventArgs e);
		private delegate void UI_UpdateEventHandler3();
		private delegate void UI_UpdateEventHandler4(object sender, PlaylistEventArgs e);
		private enum b2pageType { albumPage, artistPage, statsPage };
	}


    public class StatusHistory {

        /// <summary>
        /// The timestamp comes from the local clock (DateTime.Now) when the object is built. Both
        /// properties stay settable afterwards.
        /// </summary>
        public StatusHistory(string text) {
            this.text = text;
            this.timestamp = DateTime.Now;
        }
        public string text { get; set; }

        public DateTime timestamp { get; set; }
    }


}
