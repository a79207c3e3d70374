using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MP3db {
	/// <summary>
	/// A list of albums that sorts itself by any SortField; ReverseOrder flips every sort.
	/// </summary>
	public class AlbumCollection : System.Collections.CollectionBase, IEnumerable<Album> {
		/// <summary>
		/// Static, so it flips the order of every comparer in every collection at once.
		/// </summary>
		public static bool ReverseOrder;
		public enum SortField {
			SortbyDateAdded, SortbyRating, SortbyVolume, SortbyArtist, SortbyAlbumName, SortbyYear, SortbyPlays, SortbySize, Free,
			Artist, Album, Year, Popular, NewestAdded, Played, Plays, Length, Size, TotalSize, AlbumName, AlbumArtist, Added,
			AlbumScore, Genre, TitledArtist
		}
		private static readonly string[] prefixes = { "The ", "A ", "An " };

		/// <summary>
		/// A name without its leading article, e.g. "The Who" gives "Who".
		/// </summary>
		public static string stripPrefixes(string name) {
			if (name == null)
				return null;
			foreach (string prefix in prefixes) {
				if (name.Length > prefix.Length && name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
					return name.Substring(prefix.Length);
			}
			return name;
		}
		/// <summary>
		/// A person's name surname first, e.g. "Johann Sebastian Bach" gives "Bach, Johann Sebastian";
		/// a name already holding a comma, or a single word, is left as it is.
		/// </summary>
		public static string PersonName(string name) {
			if (string.IsNullOrEmpty(name) || name.Contains(","))
				return name;
			string n = Regex.Replace(name.Trim(), @"\s+", " ");
			int last = n.LastIndexOf(' ');
			if (last < 0)
				return n;
			return n.Substring(last + 1) + ", " + n.Substring(0, last);
		}
		public static string getNameSort(string name) {
			return getNameSort(name, false);
		}
		/// <summary>
		/// The sort form of a name: people (composers, conductors, soloists) surname first,
		/// anything else without its leading article.
		/// </summary>
		public static string getNameSort(string name, bool person) {
			if (string.IsNullOrEmpty(name))
				return "";
			return person ? PersonName(name) : stripPrefixes(name.Trim());
		}

		private class AlbumComparer : IComparer {
			private SortField _field;
			public AlbumComparer(SortField field) {
				_field = field;
			}
			private static int ByArtist(Album a, Album b) {
				int c = string.Compare(a.ArtistSortKey, b.ArtistSortKey, true);
				return c != 0 ? c : string.Compare(getNameSort(a.Name), getNameSort(b.Name), true);
			}
			public int Compare(object x, object y) {
				Album a = (Album)x;
				Album b = (Album)y;
				int c = 0;
				switch (_field) {
					case SortField.SortbyDateAdded:
					case SortField.NewestAdded:
					case SortField.Added:
						c = b.Added.CompareTo(a.Added);
						break;
					case SortField.SortbyRating:
					case SortField.Popular:
					case SortField.AlbumScore:
						c = b.Rating.CompareTo(a.Rating);
						break;
					case SortField.SortbyVolume:
						c = b.TrackCount.CompareTo(a.TrackCount);
						break;
					case SortField.SortbyPlays:
					case SortField.Plays:
						c = b.AlbumPlayCount.CompareTo(a.AlbumPlayCount);
						break;
					case SortField.Played:
						c = LastPlayed(b).CompareTo(LastPlayed(a));
						break;
					case SortField.SortbySize:
					case SortField.Size:
					case SortField.TotalSize:
						c = b.TotalSize.CompareTo(a.TotalSize);
						break;
					case SortField.Length:
						c = b.TotalTime.CompareTo(a.TotalTime);
						break;
					case SortField.SortbyYear:
					case SortField.Year:
						c = b.Year.CompareTo(a.Year);
						break;
					case SortField.SortbyAlbumName:
					case SortField.Album:
					case SortField.AlbumName:
						c = string.Compare(getNameSort(a.Name), getNameSort(b.Name), true);
						break;
					case SortField.Genre:
						c = string.Compare(a.MainGenre, b.MainGenre, true);
						break;
				}
				// ties, and the artist sorts themselves, fall back to artist then album name
				if (c == 0)
					c = ByArtist(a, b);
				return c * (ReverseOrder ? -1 : 1);
			}
			private static DateTime LastPlayed(Album a) {
				DateTime last = DateTime.MinValue;
				foreach (Track t in a.UnsortedTracks) {
					if (t.LastPlayed.HasValue && t.LastPlayed.Value > last)
						last = t.LastPlayed.Value;
				}
				return last;
			}
		}

		public void Add(Album a) {
			List.Add(a);
		}
		public void Remove(Album a) {
			List.Remove(a);
		}
		public Album this[int index] {
			get { return (Album)List[index]; }
			set { List[index] = value; }
		}
		public bool HasAlbum(Album a) {
			return List.Contains(a);
		}
		/// <summary>
		/// The qualifying albums: full albums and compilations.
		/// </summary>
		public int FullAlbumCount() {
			int n = 0;
			foreach (Album a in List) {
				if (a._albumCategory == Album.AlbumCategory.FullAlbum || a._albumCategory == Album.AlbumCategory.Compilation)
					n++;
			}
			return n;
		}
		/// <summary>
		/// A new collection holding the albums of both, each once; neither is changed.
		/// </summary>
		public AlbumCollection Merge(AlbumCollection other) {
			AlbumCollection merged = new AlbumCollection();
			merged.MergeInto(this);
			merged.MergeInto(other);
			return merged;
		}
		/// <summary>
		/// Adds to this collection the albums of source that it does not hold yet.
		/// </summary>
		public void MergeInto(AlbumCollection source) {
			foreach (Album a in source.List) {
				if (!List.Contains(a))
					List.Add(a);
			}
		}
		/// <summary>
		/// Free keeps the order the albums were added in.
		/// </summary>
		public void Sort(SortField sortField) {
			if (sortField == SortField.Free)
				return;
			this.InnerList.Sort(new AlbumComparer(sortField));
		}
		public new IEnumerator<Album> GetEnumerator() {
			foreach (Album a in InnerList)
				yield return a;
		}
	}
}
