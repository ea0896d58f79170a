/// <summary>
/// Counts nested mute requests; EndMute stops at zero.
/// </summary>
public static class BroadcastManager
{
    public static int MuteCount;

    public static void BeginMute()
    {
        MuteCount++;
    }

    public static void EndMute()
    {
        if (MuteCount > 0) { MuteCount--; }
    }
}
