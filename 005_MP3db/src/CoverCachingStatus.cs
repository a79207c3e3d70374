namespace MP3db
{
    /// <summary>
    /// Values returned by AlbumDataManager.CoverCached (an int).
    /// </summary>
    public static class CoverCachingStatus
    {
        public const int NotCached = 0;
    }
}
