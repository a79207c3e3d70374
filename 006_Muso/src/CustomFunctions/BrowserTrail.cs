/*
 * Keeps a browser-style history of visited pages as a list with a cursor, so callers can navigate
 * back and forward. Go drops any entries past the cursor, appends the new page and moves the
 * cursor onto it. Back and Forward move the cursor and return the entry there, or null at either
 * end. When Diag is active, each move writes a snapshot of the whole trail to trail.log, showing
 * bookmark rows as short page-type tags.
 */
using System;
using System.Collections;
using System.IO;

using MP3db;
using Muso;

namespace CustomFunctions {
	public class BrowserTrail {
		
		public void dolog(string msg) {
			if (!Muso.Diag.Active) {
				return;
			}
			string logDir=System.IO.Path.Combine(MyMusic.SharedMusoFolder,"logs\\");
            string logfile = System.IO.Path.Combine(logDir, "trail.log");
			// The first write by each instance recreates the log file and later writes append;
			// firstlog is cleared only after that write succeeds.
			using(StreamWriter sw = (firstlog)?File.CreateText(logfile):File.AppendText(logfile)) 
			{
				sw.WriteLine(msg);
			}
			firstlog = false;
		}
		

		public void LogTrail(string label) {
			dolog("-----------------------------------------");
			dolog(label + "  @ " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			dolog("-----------------------------------------");

			for (int i=0; i<trail.Count;i++) {
				// The arrow marks the entry the cursor is on.
				dolog(String.Format("{0} [{1}] {2}", ((ptr == i) ? "-->" : "   "), i, dump(trail[i])));
			}
		}

		public string dump(object o) {
			if (o == null) {
				return "(null)";
			}
			if (o is BookmarkDB.BookmarkRow) {
				BookmarkDB.BookmarkRow data = (BookmarkDB.BookmarkRow)o;
				string s = 
					(data.IsPageTypeNull() ? "----" : 
						data.PageType==1 ? "MAIN" : 
						data.PageType==2 ? "SECO" : 
						data.PageType==3 ? "EXTL" : 
						data.PageType==4 ? "TRCK" : "??? ");
				// Type 1 pages show their grouping: 10 as HIER, 0 as GALLERY, any other value as a
				// number.
				if (data.PageType == 1) {
					s += data.Isp1GroupByNull() ? " (?)" : (data.p1GroupBy == 10) ? " (HIER)" : (data.p1GroupBy == 0) ? " (GALLERY)" : " GROUPBY " + data.p1GroupBy.ToString();
				} else if (data.PageType == 2) {
					s += data.Isp2TypeNull() ? " (?)" : (data.p2Type == 0) ? " (ALBUM " + data.p2Id + ")" : (data.p2Type == 1) ? " (ARTIST " + data.p2Id + ")" : (data.p2Type == 2) ? " (STATS)" : "("+data.p2Type.ToString()+")";
				} else if (data.PageType == 3) {
					s += data.Isp3UrlNull() ? " (?)" : " (" + data.p3Url + ")";
				} else if (data.PageType == 4) {
					s += data.Isp4TrackIdNull() ? " (?)" : " (" + data.p4TrackId + ")";
				} 
				return s;
			}
			return o.ToString();
		}

		public void Go(object o) {
			// Visiting a new page after going back discards the forward entries; with five entries
			// and ptr 1, RemoveRange(2, 3) leaves two before the append.
			if (ptr < LastPagePtr) {
				trail.RemoveRange(ptr+1, LastPagePtr-ptr);
			}
			trail.Add(o);
			ptr++;
			if (Muso.Diag.Active) {
				LogTrail(String.Format("Go {0}",dump(o)));
			}

		}

		public Object Forward() {
			if (!CanGoForward()) {
				return null;
			}
			ptr++;
			if (Muso.Diag.Active) {
				LogTrail(String.Format("Forward to {0}",dump(trail[ptr])));
			}
			return trail[ptr];
		}

		/// <summary>
		/// Moves one page at a time; if pages overshoots the end, the last step returns null, and
		/// zero pages also gives null.
		/// </summary>
		public Object Forward(int pages) {
			Object o = null;
			for (int i=0;i<pages;i++) {
				o = Forward();
			}
			if (Muso.Diag.Active) {
				LogTrail(String.Format("Forward {0} to {1}", pages, dump(o)));
			}

			return o;
		}

		public Object Back() {
			if (!CanGoBack()) {
				return null;
			}
			ptr--;
			if (Muso.Diag.Active) {
				LogTrail(String.Format("Back to {0}",dump(trail[ptr])));
			}
			return trail[ptr];
		}

		/// <summary>
		/// Like Forward(int), an overshoot past the first entry yields null.
		/// </summary>
		public Object Back(int pages) {
			Object o = null;
			for (int i=0;i<pages;i++) {
				o = Back();
			}
			if (Muso.Diag.Active) {
				LogTrail(String.Format("Back {0} to {1}", pages, dump(o)));
			}
			return o;
		}

		/// <summary>
		/// Returns the entry offset steps from the cursor without moving it, or null outside the
		/// trail.
		/// </summary>
		public Object Peek(int offset) {
			try {
				if (ptr + offset < 0) {
					return null;
				}
				if (ptr + offset > LastPagePtr) {
					return null;
				}
				if (Muso.Diag.Active) {
					LogTrail(String.Format("Peek {0} to {1}",offset,dump(trail[ptr+offset])));
				}
				return trail[ptr+offset];
			} catch {
				return null;
			}
		}


		public bool CanGoBack() {
			return (ptr > 0);
		}

		public bool CanGoForward() {
			return (ptr < LastPagePtr);
		}

		#region Variables
		ArrayList trail = new ArrayList();
		/// <summary>
		/// -1 marks an empty trail; the first Go moves it to 0.
		/// </summary>
		int ptr = -1;

		private int LastPagePtr {
			get {
				return trail.Count-1;
			}
		}

		public bool firstlog=true;

		#endregion

	}
}
