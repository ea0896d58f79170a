using System.Collections.Generic;
using LitJson;

/// <summary>
/// The last ranking fetched for each game.
/// </summary>
public static class RankData
{
    public static Dictionary<string, JsonData> Ranks = new Dictionary<string, JsonData>();

    public static void Fetch(string game)
    {
        AppData.Post("ranks", new Dictionary<string, string> { { "game", game } }, (answer) => { Ranks[game] = answer["ranks"]; });
    }
}
