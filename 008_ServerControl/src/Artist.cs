/*
 * A settable record holding a name, a key, a count and a letter.
 */
namespace ServerControl
{
    public class Artist
    {
        public string Name { get; set; }
        public string Key { get; set; }
        public int Count { get; set; }

        public string Letter { get; set; }
    }
}
