namespace CustomFunctions
{
    /// <summary>
    /// Log files with a default place, for LogDebug.TraceFileOn.
    /// </summary>
    public enum LogDebugFileType
    {
        RekeyLog
    }
}
