namespace MP3db
{
    /// <summary>
    /// What a player reports from PlayStatus.
    /// </summary>
    public enum PlayerState
    {
        PlayerState_Stopped,
        PlayerState_Paused,
        PlayerState_PlayingEnabled
    }
}
