/*
 * Groups albums under a shared key such as an artist, genre, year or month added, and keeps a
 * sortable collection of those groups. Each Group holds three album lists (its own albums, other
 * albums and ones it also contributed to) and derives a display title, a sort title, a track
 * count, a latest added date and a tapered average rating from them. GroupCollection stores each
 * group twice, in the ordered list and in a hashtable by key, so lookups by key and sorting by
 * position both work. The sort comparers read the static ReverseOrder flag, so it must be set
 * before calling a Sort method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace MP3db {
	public class Group {
		/// <summary>
		/// Decides how the sort title, the average rating and the track count are worked out for
		/// this group.
		/// </summary>
		public GroupCollection.GroupField _groupType;
		Hashtable titles = new Hashtable();
		// this table contains all the titles based on different spellings of this artist
		// the key is the title and the value is the "weight" - ie the number of tracks using that title
		private AlbumCollection _albums;
		/// <summary>
		/// Filled and read by callers; inside this class only ModeCount, Copy and the album count
		/// comparer use it.
		/// </summary>
		private AlbumCollection _otherAlbums;
		private AlbumCollection _alsoContributedTo;
		private string _title;
		private object _key;
		/// <summary>
		/// Cached sort title; an empty string means it has not been worked out yet.
		/// </summary>
		string sgt = "";
		/// <summary>
		/// Cached average rating; -1 means it has not been worked out yet.
		/// </summary>
		private double _avgeRating = -1;

		public Group(GroupCollection.GroupField gtype, string groupTitle, object key) {
			_albums = new AlbumCollection();
			_otherAlbums = new AlbumCollection();
			_alsoContributedTo = new AlbumCollection();
			_title = groupTitle;
			_groupType = gtype;
			_key = key;
		}
		/// <summary>
		/// Adds weight to this spelling of the title. The display title switches to it when it
		/// differs from the current title other than in case and now outweighs it. For example,
		/// with "ABBA" at 5, registering "A.B.B.A" with 6 switches the title, while "Abba" never
		/// does. The current title must already be in the table. Any exception is caught, so
		/// Register never throws to its caller.
		/// </summary>
		public void Register(string groupTitle, int weight) {
			try {
				if (titles.ContainsKey(groupTitle)) {
					titles[groupTitle] = (int)titles[groupTitle] + weight;
				} else {
					titles.Add(groupTitle, weight);
				}
				if (groupTitle.ToLower() != GroupTitle.ToLower() && titles.ContainsKey(GroupTitle) && (int)titles[groupTitle] > (int)titles[GroupTitle]) {
					GroupTitle = groupTitle;
				}
			} catch (Exception) {
				;
			}
		}
		public string GroupTitle {
			get { return _title; }
			set { _title = value; }
		}
		/// <summary>
		/// Worked out on the first read from the title at that moment and then kept. Composer,
		/// conductor and soloist groups pass true to getNameSort, and all other groups use its
		/// default.
		/// </summary>
		public string SortedGroupTitle {
			get {
				if (sgt == "") {
					if (_groupType == GroupCollection.GroupField.GroupByComposer ||
						_groupType == GroupCollection.GroupField.GroupByConductor ||
						_groupType == GroupCollection.GroupField.GroupBySoloist) {
						sgt = AlbumCollection.getNameSort(_title, true);
					} else {
						sgt = AlbumCollection.getNameSort(_title);
					}
				}
				return sgt;
			}
		}
		public object Key {
			get { return _key; }
			set { _key = value; }
		}
		public AlbumCollection Albums {
			get { return _albums; }
			set { _albums = value; }
		}
		public AlbumCollection OtherAlbums {
			get { return _otherAlbums; }
			set { _otherAlbums = value; }
		}
		public AlbumCollection AlsoContributedTo {
			get { return _alsoContributedTo; }
			set { _alsoContributedTo = value; }
		}
		/// <summary>
		/// Counts only the albums matching the current mode flags; an album counts when any flag
		/// that is on has its matching property set.
		/// </summary>
		public void ModeCount(out int acount, out int ocount, out int ccount) {
			acount = 0;
			ocount = 0;
			ccount = 0;
			foreach (Album a in _albums) {
				if ((MyMusic.ModeC && a.IsClassical) || (MyMusic.ModeJ && a.IsJazz) || (MyMusic.ModeA && a.IsAudiobook) || (MyMusic.ModeR && a.IsRockPop)) {
					acount++;
				}
			}
			foreach (Album a in _otherAlbums) {
				if ((MyMusic.ModeC && a.IsClassical) || (MyMusic.ModeJ && a.IsJazz) || (MyMusic.ModeA && a.IsAudiobook) || (MyMusic.ModeR && a.IsRockPop)) {
					ocount++;
				}
			}
			foreach (Album a in _alsoContributedTo) {
				if ((MyMusic.ModeC && a.IsClassical) || (MyMusic.ModeJ && a.IsJazz) || (MyMusic.ModeA && a.IsAudiobook) || (MyMusic.ModeR && a.IsRockPop)) {
					ccount++;
				}
			}
		}
		/// <summary>
		/// Only the group's own albums count here. With no albums the result is DateTime.MinValue,
		/// so in the descending LastAdded sort such a group falls to the end.
		/// </summary>
		public DateTime LastAdded {
			get {
				DateTime retVal = DateTime.MinValue;
				foreach (Album alb in _albums) {
					if (alb.Added > retVal) {
						retVal = alb.Added;
					}
				}
				return retVal;
			}
		}
		/// <summary>
		/// Computed once and then returned from the cache; a result of 0 is cached too, because 0
		/// &gt; -1.
		/// </summary>
		public double AvgeRating {
			get {
				if (_avgeRating > -1) {
					return _avgeRating;
				}
				double sum = 0;
				int cnt = 0;
				// Only albums rated above 0 count. Genre, year and month groups take every rated
				// album; other groups take only albums whose titled artists match this title.
				foreach (Album alb in _albums) {
					if (alb.Rating > 0) {
						if (_groupType == GroupCollection.GroupField.GroupbyGenre ||
							_groupType == GroupCollection.GroupField.GroupbyYear ||
							_groupType == GroupCollection.GroupField.GroupbyMonthAdded ||
							MyMusic.ArtistMatch(alb.TitledArtists, GroupTitle, true, false)) {
							// Artist and composer groups average the rated tracks whose primary or
							// secondary attribute matches the title; all other groups average
							// whole album ratings.
							if (_groupType == GroupCollection.GroupField.GroupByComposer ||
								_groupType == GroupCollection.GroupField.GroupbyArtist) {
								foreach (Track trk in alb.UnsortedTracks) {
									if (trk.Rating > 0) {
										if (MyMusic.ArtistMatch(trk.PrimaryAttribute, GroupTitle, true, false) ||
											MyMusic.ArtistMatch(trk.SecondaryAttribute, GroupTitle, true, false)) {
											sum += trk.Rating;
											cnt++;
										}
									}
								}
							} else {
								sum += alb.Rating;
								cnt++;
							}
						}
					}
				}
				// taper the AvgeRating for artists or composers with fewer than 30 rated songs, and for other groups with fewer than 7 rated albums
				if (_groupType == GroupCollection.GroupField.GroupByComposer || _groupType == GroupCollection.GroupField.GroupbyArtist) {
					if (cnt < 30) {
						sum -= 8;
						if (sum <= 0)
							sum = 1;
					}
				} else if (cnt < 7) {
					sum -= 2;
					if (sum <= 0)
						sum = 1;
				}
				// With nothing rated, cnt is 0 and the result is 0, whatever the taper did to sum.
				if (cnt > 0) {
					_avgeRating = sum / cnt;
				} else {
					_avgeRating = 0;
				}
				return _avgeRating;
			}
		}
		/// <summary>
		/// Genre, month and year groups count the tracks of every album. Other groups count only
		/// albums whose titled artists, other contributors or main genre match the title.
		/// </summary>
		public int NumTracks {
			get {
				int numTracks = 0;
				foreach (Album alb in _albums) {
					if ((this._groupType == GroupCollection.GroupField.GroupbyGenre ||
						this._groupType == GroupCollection.GroupField.GroupbyMonthAdded ||
						this._groupType == GroupCollection.GroupField.GroupbyYear ||
						MyMusic.ArtistMatch(alb.TitledArtists, GroupTitle, true, false) ||
						MyMusic.ArtistMatch(alb.OtherContributors, GroupTitle, false) ||
						MyMusic.ArtistMatch(alb.MainGenre, GroupTitle, false, false))
						) {
						numTracks += alb.TrackCount;
					}
				}
				return numTracks;
			}
		}
		/// <summary>
		/// The new group starts with an empty title weight table and empty caches. Its three album
		/// collections are filled through MergeInto from this group's collections.
		/// </summary>
		public Group Copy() {
			// a safer way to copy a group than direct reference, allowing the collection to grow unimpeded
			Group g2 = new Group(_groupType, _title, _key);
			g2.Albums.MergeInto(this.Albums);
			g2.OtherAlbums.MergeInto(this.OtherAlbums);
			g2.AlsoContributedTo.MergeInto(this.AlsoContributedTo);
			return g2;
		}
	}
	/// <summary>
	/// Keeps the base list and the _groups hashtable in step: Add and Remove update both, keyed by
	/// Group.Key.
	/// </summary>
	public class GroupCollection : System.Collections.CollectionBase {
		/// <summary>
		/// Shared by every comparer in every collection. Each flips its result when this is set,
		/// except for the "[" rule in GroupKeyComparer.
		/// </summary>
		public static bool ReverseOrder;
		public enum GroupField {
			NoGrouping, GroupbyArtist, GroupbyGenre, Free, GroupbyYear, GroupbyMonthAdded,
			GroupByComposer, GroupByBand, GroupByConductor, GroupBySoloist, Hierarchical,
			NoGroupingFull, NoGroupingUnrated, NoGroupingPartiallyRated, NoGroupingFullyRated,
			NoGroupingCompilations, NoGroupingPartialAlbums, NoGroupingNonAlbums, NoGroupingAll,
			// names of the newer callers (006, 007)
			NoGroupingAlbums, NoGroupingGallery, NoGroupingSortedByNewestAdded, NoGroupingSortedByPopular,
			DatePurchased, LastPlayed,
			Label, RecordLabel, Rating, Search, Source, Type, AlbumGrp, TRACK,
			GroupCount, GroupDate, GroupTitle, IntKey, Key, SortIndex,
			// the same groupings under the newer callers' names
			Artist = GroupbyArtist, AlbumArtist = GroupbyArtist, Genre = GroupbyGenre, Year = GroupbyYear, MonthAdded = GroupbyMonthAdded,
			Composer = GroupByComposer, Band = GroupByBand, Conductor = GroupByConductor, Soloist = GroupBySoloist,
			// a value with several names prints as one of them, chosen by their order here; the callers
			// read a name starting with NoGrouping as a list without grouping, and in this order value
			// 10 prints as a hierarchy name
			NoGroupingHierarchy = Hierarchical, Hierarchy = Hierarchical, HIERARCHICAL = Hierarchical,
			// the view before any grouping is chosen: the GroupBy setting's -1 (never saved), and
			// below Hierarchical, as the groupings whose filter panel is enabled
			Popular = -1
		}
		private GroupField _groupField;
		private Hashtable _groups;
		private class ArtistComparer : IComparer {
			// comparer for group title
			public int Compare(object x, object y) {
				Group a = (Group)x;
				Group b = (Group)y;
				// Uses the cached SortedGroupTitle, so the names that GroupCollection.Sort routes
				// here sort by getNameSort's form rather than by the displayed title.
				return a.SortedGroupTitle.CompareTo(b.SortedGroupTitle) * (ReverseOrder ? -1 : 1);
			}
		}
		private class GenreComparer : IComparer {
			// comparer for group title
			public int Compare(object x, object y) {
				Group a = (Group)x;
				Group b = (Group)y;
				return a.GroupTitle.CompareTo(b.GroupTitle) * (ReverseOrder ? -1 : 1);
			}
		}
		/// <summary>
		/// Compares b to a, so the newest key comes first by default. Only a's key type is checked,
		/// and both keys are cast to that type.
		/// </summary>
		private class MonthComparer : IComparer {
			// comparer for group key
			public int Compare(object x, object y) {
				Group a = (Group)x;
				Group b = (Group)y;
				if (a.Key is string) {
					return ((string)b.Key).CompareTo((string)a.Key) * (ReverseOrder ? -1 : 1);
				} else {
					return ((int)b.Key).CompareTo((int)a.Key) * (ReverseOrder ? -1 : 1);
				}
			}
		}
		private class YearComparer : IComparer {
			// comparer for group key
			public int Compare(object x, object y) {
				Group a = (Group)x;
				Group b = (Group)y;
				if (a.Key is string) {
					return ((string)b.Key).CompareTo((string)a.Key) * (ReverseOrder ? -1 : 1);
				} else {
					return ((int)b.Key).CompareTo((int)a.Key) * (ReverseOrder ? -1 : 1);
				}
			}
		}
		/// <summary>
		/// Compares b to a, so the group with the most recent addition comes first by default.
		/// </summary>
		private class LastAddedComparer : IComparer {
			// comparer for group LastAdded
			public int Compare(object x, object y) {
				Group a = (Group)x;
				Group b = (Group)y;
				return b.LastAdded.CompareTo(a.LastAdded) * (ReverseOrder ? -1 : 1);
			}
		}
		/// <summary>
		/// Compares b to a, so the highest rated group comes first by default. Reading AvgeRating
		/// here fills each group's cache.
		/// </summary>
		private class AvgeRatingComparer : IComparer {
			// comparer for group AvgeRating
			public int Compare(object x, object y) {
				Group a = (Group)x;
				Group b = (Group)y;
				return b.AvgeRating.CompareTo(a.AvgeRating) * (ReverseOrder ? -1 : 1);
			}
		}
		private class NumTracksComparer : IComparer {
			// comparer for group NumTracks
			public int Compare(object x, object y) {
				Group a = (Group)x;
				Group b = (Group)y;
				return b.NumTracks.CompareTo(a.NumTracks) * (ReverseOrder ? -1 : 1);
			}
		}
		/// <summary>
		/// Orders groups from the most albums to the fewest. Counts start with a group's own
		/// albums, and the flags add other albums and contributed-to albums. Ties fall back to
		/// GroupKeyComparer.
		/// </summary>
		private class AlbumCountComparer : IComparer {
			bool inclOther = false;
			bool inclAlso = false;
			public AlbumCountComparer(bool includeOtherAlbums, bool includeAlsoContributedTo) :
				base() {
				inclOther = includeOtherAlbums;
				inclAlso = includeAlsoContributedTo;
			}
			public AlbumCountComparer() {
			}
			public int Compare(object x, object y) {
				// comparer for group AlbumCount
				Group a1 = (Group)x;
				Group a2 = (Group)y;
				int ac1, ac2;
				// Outside ModeM and the pre-filter mode, only albums matching the active mode
				// flags count, through ModeCount. Otherwise the plain list sizes are used.
				if (!MyMusic.ModeM && !MyMusic.preFilterMode) {
					a1.ModeCount(out int a1ac, out int a1oc, out int a1cc);
					ac1 = a1ac + (inclOther ? a1oc : 0) + (inclAlso ? a1cc : 0);
					a2.ModeCount(out int a2ac, out int a2oc, out int a2cc);
					ac2 = a2ac + (inclOther ? a2oc : 0) + (inclAlso ? a2cc : 0);
				} else {
					ac1 = a1.Albums.Count + (inclOther ? a1.OtherAlbums.Count : 0) + (inclAlso ? a1.AlsoContributedTo.Count : 0);
					ac2 = a2.Albums.Count + (inclOther ? a2.OtherAlbums.Count : 0) + (inclAlso ? a2.AlsoContributedTo.Count : 0);
				}
				if (ac1 == ac2) {
					return new GroupKeyComparer().Compare(x, y);
				}
				return ac2.CompareTo(ac1) * (ReverseOrder ? -1 : 1);
			}
		}
		private class GroupTitleComparer : IComparer {
			// comparer for group title
			public int Compare(object x, object y) {
				Group a = (Group)x;
				Group b = (Group)y;
				return a.GroupTitle.CompareTo(b.GroupTitle) * (ReverseOrder ? -1 : 1);
			}
		}
		/// <summary>
		/// Keys whose text starts with "[" always sort after all other keys, whatever ReverseOrder
		/// is. The remaining keys compare as strings.
		/// </summary>
		private class GroupKeyComparer : IComparer {
			// comparer for group key
			public int Compare(object x, object y) {
				Group a = (Group)x;
				Group b = (Group)y;
				if (a.Key.ToString().StartsWith("[") && !b.Key.ToString().StartsWith("[")) {
					return 1;
				} else if (!a.Key.ToString().StartsWith("[") && b.Key.ToString().StartsWith("[")) {
					return -1;
				}
				return a.Key.ToString().CompareTo(b.Key.ToString()) * (ReverseOrder ? -1 : 1);
			}
		}
		public GroupCollection(GroupField gf) : base() {
			_groupField = gf;
			_groups = new Hashtable();
		}

		/// <summary>
		/// Hashtable.Add throws on a duplicate key, so each group key must be unique within a
		/// collection.
		/// </summary>
		public void Add(Group g) {
			List.Add(g);
			_groups.Add(g.Key, g);
		}
		public void Remove(Group g) {
			List.Remove(g);
			_groups.Remove(g.Key);
		}
		public Group this[int index] {
			get { return (Group)List[index]; }
			set { List[index] = value; }
		}
		/// <summary>
		/// Each group is copied through Group.Copy, so growing the copy's album lists leaves this
		/// collection's groups untouched.
		/// </summary>
		public GroupCollection Copy() {
			GroupCollection n = new GroupCollection(_groupField);
			foreach (Group g in this.List) {
				n.Add(g.Copy());
			}
			return n;
		}
		/// <summary>
		/// Looks up the hashtable, so the key must equal the one the group was added with,
		/// including its type.
		/// </summary>
		public bool HasGroup(object sortKey) {
			return _groups.ContainsKey(sortKey);
		}
		public Group FindGroup(object sortKey) {
			if (_groups.ContainsKey(sortKey)) {
				return (Group)_groups[sortKey];
			}
			return null;
		}
		/// <summary>
		/// Maps a grouping to a comparer. Artist, composer, conductor, band, soloist and SortIndex
		/// use the sort title; year and IntKey sort by key, newest first, and so do month and
		/// GroupDate.
		/// </summary>
		public void Sort(GroupField groupField) {
			IComparer myComparer = null;
			switch (groupField) {
				case GroupField.GroupbyArtist:
				case GroupField.SortIndex:
					myComparer = new ArtistComparer();
					break;
				case GroupField.GroupbyGenre:
					myComparer = new GenreComparer();
					break;
				case GroupField.GroupbyYear:
				case GroupField.IntKey:
					myComparer = new YearComparer();
					break;
				case GroupField.GroupbyMonthAdded:
				case GroupField.GroupDate:
					myComparer = new MonthComparer();
					break;
				case GroupField.GroupByComposer:
					myComparer = new ArtistComparer();
					break;
				case GroupField.GroupByConductor:
					myComparer = new ArtistComparer();
					break;
				case GroupField.GroupByBand:
					myComparer = new ArtistComparer();
					break;
				case GroupField.GroupBySoloist:
					myComparer = new ArtistComparer();
					break;
				case GroupField.GroupTitle:
					myComparer = new GroupTitleComparer();
					break;
				case GroupField.GroupCount:
					myComparer = new AlbumCountComparer();
					break;
			}
			this.InnerList.Sort(myComparer);
		}
		/// <summary>
		/// For SortbyVolume, passing fullOnly = false also counts each group's other albums;
		/// contributed-to albums are never counted here.
		/// </summary>
		public void Sort(AlbumCollection.SortField sortField, bool fullOnly = true) {
			IComparer myComparer = null;
			switch (sortField) {
				case AlbumCollection.SortField.SortbyDateAdded:
					myComparer = new LastAddedComparer();
					break;
				case AlbumCollection.SortField.SortbyRating:
					myComparer = new AvgeRatingComparer();
					break;
				case AlbumCollection.SortField.SortbyVolume:
					myComparer = new AlbumCountComparer(!fullOnly, false);
					break;

			}
			this.InnerList.Sort(myComparer);
		}
		public void SortByAlbumCount(bool includeOther, bool includeContributedTo) {
			IComparer myComparer = new AlbumCountComparer(includeOther, includeContributedTo);
			this.InnerList.Sort(myComparer);
		}
		public void SortByName() {
			IComparer myComparer = new GroupTitleComparer();
			this.InnerList.Sort(myComparer);
		}
		public void SortByKey() {
			IComparer myComparer = new GroupKeyComparer();
			this.InnerList.Sort(myComparer);
		}
	}
}
