/*
 * Opens a ranking window titled with the localized titleTerm and adds one row per cached RankData
 * entry for game; with nothing cached, no rows are added and only the hidden template is left.
 */
using UnityEngine;
using I2.Loc;
using LitJson;
using MyExtension;
using NumberExtension;

public class RankWindow : Widget
{
    public static void Show(string game, string titleTerm)
    {
        RankWindow window = Open<RankWindow>("RankWindow");
        window.gameObject.SetText("Title", ScriptLocalization.Get(titleTerm));
        GameObject template = window.transform.Find("List/Row").gameObject;
        JsonData ranks;
        if (RankData.Ranks.TryGetValue(game, out ranks))
        {
            for (int i = 0; i < ranks.Count; i++)
            {
                GameObject row = AddRow(template, i);
                // Ranks are shown 1-based, so the first entry reads "1. " followed by its
                // nickname.
                row.SetText("Name", (i + 1) + ". " + ranks[i]["nickname"].ToString());
                row.SetText("Coin", ranks[i]["coin"].ToLong().ToThousandFormatString());
                row.SetAvatarButton("Avatar", ranks[i]["avatar"].ToString(), ranks[i]["id"].ToString());
            }
        }
        template.SetActive(false);
    }
}
