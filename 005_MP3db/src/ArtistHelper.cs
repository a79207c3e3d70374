/*
 * Works out which artist names to show as leading names (prefixes) and which as trailing names
 * (suffixes) for an album, a group of tracks or a single track, so that names shown at a wider
 * level are dropped at narrower ones. GetArtists builds the album-level lists first. For group or
 * track requests it calls PseudoGroupAlbum to gather the tracks that share the track's group
 * header, then strips album-level names from that group's names. For a track it also strips group
 * and album names. PseudoGroupAlbum keeps a one-entry static cache in two fields, so repeated
 * calls for tracks of the same group reuse one album.
 */
using CustomFunctions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MP3db
{
    public static class ArtistHelper
    {
        public enum ArtistContext { Album, Group, Track }
        public class Artists
        {
            public List<string> prefixes { get; set; }
            public List<string> suffixes { get; set; }
        }

        private static string lastHeaderSearched = "";
        private static Album lastPseudoReturned = null;

        private static Album PseudoGroupAlbum(Album p, Track t)
        {
            string header = HTMLGenerator.GroupHeaderPrefix(t.GroupHeader);
            // The cache is keyed on the header text and on the cached pseudo album holding this
            // exact track, so a null album still gets a cached result for a track already in it.
            if (header == lastHeaderSearched && lastPseudoReturned != null
                && lastPseudoReturned.Tracks().Any(T => T == t))
            { return lastPseudoReturned; }
            if (p == null)
            { return null; }

            lastHeaderSearched = header;
            Album A = new Album(p.Name + " - " + header);
            // An empty header skips the scan, so the returned album has a name but no tracks.
            if (!string.IsNullOrEmpty(header))
            {
                bool found = false;
                List<Track> list = new List<Track>();
                string group_header_last = "";
                foreach (Track T in p.Tracks())
                {
                    string group_header = HTMLGenerator.GroupHeaderPrefix(T.GroupHeader);
                    if (group_header == header)
                    {
                        // A change of header from the previous track starts a new run, so only the
                        // latest run of matching tracks is kept. Once t has been seen, the first
                        // non-matching track ends the loop and the run holding t is returned. If t
                        // is not in p, the last matching run in p is used.
                        if (group_header != group_header_last)
                        {
                            found = false;
                            list = new List<Track>();
                        }
                        list.Add(T);
                    }
                    else if (found && list.Count > 0)
                    { break; }
                    if (T == t)
                    { found = true; }
                    group_header_last = group_header;
                }
                foreach (Track T in list)
                { A.AddTrack(T); }
            }
            lastPseudoReturned = A;
            return A;
        }
        

        public static Artists GetArtists(Album a, Track t, ArtistContext context)
        {
            List<String> trackPrefixes = new List<String>();
            List<String> trackSuffixes = new List<String>();

            if (a == null)
            {
                // With no album there is nothing to subtract, so the track's own primary and
                // secondary attributes are used directly, and a name in both is kept only as a
                // prefix.
                if (!string.IsNullOrEmpty(t.PrimaryAttribute))
                { trackPrefixes.Add(t.PrimaryAttribute); }
                if (!string.IsNullOrEmpty(t.SecondaryAttribute))
                { trackSuffixes.Add(t.SecondaryAttribute); }
                foreach (string artist in trackPrefixes)
                { trackSuffixes.Remove(artist); }
                return new Artists() { prefixes = trackPrefixes, suffixes = trackSuffixes };
            }


            // Album-level names are built before any context check because both the group and
            // track branches subtract them later.
            List<String> groupPrefixes = MyMusic.Split(a.TitledArtists, false).Select(p => p.Trim()).ToList();
            List<String> groupSuffixes = a.OtherContributors;

            if (context == ArtistContext.Album)
            {
                foreach (string artist in groupPrefixes)
                { groupSuffixes.Remove(artist); }
                return new Artists() { prefixes = groupPrefixes, suffixes = groupSuffixes };
            }


            // For classical albums the whole titled-artist string is one entry instead of the
            // split names, so later removals match only that full string.
            if (a.IsClassical)
            { groupPrefixes = new List<string>() { a.TitledArtists }; }

            Album A = PseudoGroupAlbum(a, t);
            List<String> performers = A.Performers();
            List<string> soloists = t.Soloist.ToArtistList();
            // Performers count as group-level only when they all match the track's soloists.
            // Otherwise performers is emptied, and the track branch adds the soloists to the
            // track's own suffixes.
            bool matchingSoloists = MyMusic.ArtistsAllMatch(performers, soloists, false);
            if (!matchingSoloists)
            { performers = new List<string>(); }
            List<String> groupPrefixes_tg = A.TitledArtists.ToArtistList();
            List<String> groupSuffixes_tg = a.IsClassical ? A.CommonAttributes(Album.AttributeType.Secondary) : new List<string>();
            groupSuffixes_tg = groupSuffixes_tg.Union(A.CommonAttributes(Album.AttributeType.Band)).ToList();
            groupSuffixes_tg = groupSuffixes_tg.Union(A.CommonAttributes(Album.AttributeType.Conductor)).ToList();
            if (matchingSoloists)
            { groupSuffixes_tg = groupSuffixes_tg.Union(performers).ToList(); }
            // Names already shown at album level are removed from the group lists. When the
            // soloists match, performers are kept as group suffixes even if the album also names
            // them.
            foreach (string artist in groupPrefixes.Union(groupSuffixes))
            {
                groupPrefixes_tg.RemoveArtist(artist);
                if (matchingSoloists && performers.ContainsArtist(artist, false))
                { LogDebug.WriteLine(". not removing performer {0} from group", artist); }
                else
                { groupSuffixes_tg.RemoveArtist(artist); }
            }
            if (context == ArtistContext.Group)
            {
                foreach (string artist in groupPrefixes_tg)
                { groupSuffixes_tg.Remove(artist); }
                return new Artists() { prefixes = groupPrefixes_tg, suffixes = groupSuffixes_tg };
            }


            trackPrefixes = t.PrimaryAttribute.ToArtistList();
            trackSuffixes = a.IsClassical ? t.SecondaryAttribute.ToArtistList() : new List<String>();
            trackSuffixes = trackSuffixes.Union(t.Band.ToArtistList()).ToList();
            trackSuffixes = trackSuffixes.Union(t.Conductor.ToArtistList()).ToList();
            if (!matchingSoloists)
            { trackSuffixes = trackSuffixes.Union(t.Soloist.ToArtistList()).ToList(); }

            foreach (string artist in groupPrefixes_tg.Union(groupSuffixes_tg).Union(groupSuffixes).Union(groupPrefixes))
            {
                // Track prefixes are trimmed only for classical albums, or when the track has no
                // more prefixes than the album. For example, with two album prefixes and three
                // track prefixes on a non-classical album, all three track names stay.
                if (a.IsClassical || trackPrefixes.Count <= groupPrefixes.Count)
                { trackPrefixes.RemoveArtist(artist); }
                if (!matchingSoloists && soloists.ContainsArtist(artist, false))
                { LogDebug.WriteLine(". not removing performer {0} from track", artist); }
                else
                { trackSuffixes.RemoveArtist(artist); }
            }

            // A name that ends up in both lists is shown only once, as a prefix.
            foreach (string artist in trackPrefixes)
            { trackSuffixes.Remove(artist); }

            return new Artists(){ prefixes = trackPrefixes, suffixes = trackSuffixes };
        }
    }
}
