/// <summary>
/// The game being played, from its data file.
/// </summary>
public static class GameSessionData
{
    public static string gameName;
    public static long[] bets;
}
