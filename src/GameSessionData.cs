/// <summary>
/// Holds the current game's name and bet list, which Game.Awake fills.
/// </summary>
public static class GameSessionData
{
    public static string gameName;
    public static long[] bets;
}
