/*
 * Holds one album's identifier, name, artist text, cover image path and rating as public fields
 * that any caller can change.
 */
namespace ServerControl
{
    public class Album
    {
        public string Id;
        public string Name = "";
        public string Artists = "";
        public string Sec = "";
        public string CoverPath = "";
        public float Rating;

        /// <summary>
        /// Copies each argument into its field unchanged; _secondaryArtists goes into Sec.
        /// </summary>
        public Album(string _id, string _name, string _artists, string _secondaryArtists, string _coverPath, float _rating)
        {
            Id = _id;
            Name = _name;
            Artists = _artists;
            Sec = _secondaryArtists;
            CoverPath = _coverPath;
            Rating = _rating;
        }
    }
}
