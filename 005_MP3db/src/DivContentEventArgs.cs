/*
 * Two event argument types that carry an HTML tag and its content; one also carries a track id and
 * an album id.
 */
using System;

namespace MP3db {
	public class DivContentEventArgs : EventArgs {
		public string htmlTag;
		public string htmContent;
		public int trackId;
		public string albumId;
		public DivContentEventArgs() : base() {
		}
	}
	public class ArtistDivContentEventArgs : EventArgs {
		public string htmlTag;
		public string htmContent;
		public ArtistDivContentEventArgs() : base() {
		}
	}
}
