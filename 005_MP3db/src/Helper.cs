using System;
using CustomFunctions;

namespace MP3db
{
    /// <summary>
    /// Finds the collated track of a file path or database id.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// The track stored under the path's folder and file name, or null.
        /// </summary>
        public static Track GetTrackFromPath(string path)
        {
            string[] keys = path.GetKeysFromPath();
            MusicDB.TrackRow row = MyMusic.MusicDatabase.Track.FindByLastFolderFileName(keys[0], keys[1]);
            if (row == null)
                return null;
            return GetTrackFromID(row.TrackID);
        }

        public static Track GetTrackFromID(int trackId)
        {
            Track t;
            if (MyMusic._tracks != null && MyMusic._tracks.TryGetValue(trackId, out t))
                return t;
            return null;
        }
    }
}
