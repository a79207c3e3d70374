using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Web;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Data.SqlClient;

using Microsoft.Win32;
using AxWMPLib;
using WMPLib;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;

using MP3db;
using MetroFramework.Forms;
using MySecurity;
using SlimServerAPI;
using CustomFunctions;
using PivotView;
using CustomControls;
using System.Security.Policy;
using static MP3db.GroupCollection;

namespace Muso {
	[
		PermissionSet(SecurityAction.Demand, Name = "FullTrust"),
		ComVisible(true)
	]
	public partial class BrowserForm : Form {
	}
}
