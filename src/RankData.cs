/*
 * Caches each game's ranking JSON under the game name; only the post's success callback writes it,
 * replacing any earlier list.
 */
using System.Collections.Generic;
using LitJson;

public static class RankData
{
    public static Dictionary<string, JsonData> Ranks = new Dictionary<string, JsonData>();

    public static void Fetch(string game)
    {
        AppData.Post("ranks", new Dictionary<string, string> { { "game", game } }, (answer) => { Ranks[game] = answer["ranks"]; });
    }
}
