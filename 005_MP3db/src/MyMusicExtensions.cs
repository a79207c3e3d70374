/*
 * Extension helpers for artist lists and strings, where two artists count as equal when
 * MyMusic.ArtistKey gives the same key, not when their raw text matches. ToArtistList builds such
 * a list by splitting a multi-artist field with MyMusic.Split and trimming each part.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using CustomFunctions;
using System.Linq;

namespace MP3db
{
    /// <summary>
    /// Artist list used for multi-artist fields.
    /// Utilities that recognize when to use MyMusic.ArtistKey, etc
    /// </summary>
    public static class MyMusicExtensions
    {
        public static bool RemoveArtist(this List<string> artists, string artistToRemove)
        {
            // A blank or whitespace-only name matches nothing and returns false, and the argument
            // must not be null because Trim is called on it.
            if (String.IsNullOrEmpty(artistToRemove.Trim())) { return false; }
            foreach (string a in artists)
            {
                if (MyMusic.ArtistKey(a, false) == MyMusic.ArtistKey(artistToRemove, false))
                {
                    // Returning straight after Remove keeps the loop from going on over a changed
                    // list, so only the first entry with a matching key is removed.
                    return artists.Remove(a);
                }
            }
            return false;
        }
        public static bool ContainsArtist(this List<string> artists, string artistToFind, bool stripAttributesREDUNDANT = false)
        {
            if (String.IsNullOrEmpty(artistToFind.Trim())) { return false; }
            foreach (string s in artists)
            {
                // The same flag goes to both calls, so both names are reduced to keys the same
                // way.
                if (MyMusic.ArtistKey(s, stripAttributesREDUNDANT) == MyMusic.ArtistKey(artistToFind, stripAttributesREDUNDANT))
                {
                    return true;
                }
            }
            return false;
        }

        public static List<string> ToArtistList(this string multiArtistAttribute)
        {
            return MyMusic.Split(multiArtistAttribute, false).Select(p => p.Trim()).ToList();
        }

        public static bool ContainsIgnoreCase(this string text, string value)
        {
            // An empty value gives true, because IndexOf returns 0 for it.
            return text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
