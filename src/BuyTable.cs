/*
 * Opens the store table for one kind of item and lists the store entries of that kind from the
 * server settings. A row's buy button purchases through the platform store and then tells the
 * server.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using I2.Loc;
using LitJson;
using MyExtension;

namespace Stores
{
    public class BuyTable : Widget
    {
        public static void Show(string kind)
        {
            BuyTable table = Open<BuyTable>("BuyTable");
            table.gameObject.SetText("Title", ScriptLocalization.Get("store_" + kind));
            GameObject template = table.transform.Find("Items/Item").gameObject;
            JsonData items = AppData.SettingsData["store"];
            // Entries of other kinds are skipped, but AddRow still gets each entry's index in the
            // full store list, not a row count.
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i]["kind"].ToString() != kind) { continue; }
                string productID = items[i]["id"].ToString();
                GameObject item = AddRow(template, i);
                item.SetText("Text", items[i]["amount"].ToString() + " " + kind + " $" + items[i]["price"].ToString());
                item.SetButton("BtnBuy", () => { Buy(productID); });
            }
            // The template row is hidden once the real rows are added.
            template.SetActive(false);
        }

        static void Buy(string productID)
        {
            StoreBilling.Purchase(productID, (paid) =>
            {
                // An unpaid purchase only shows a notice and never reaches the server.
                if (!paid)
                {
                    Notice.Show(ScriptLocalization.Get("purchase_unpaid"));
                    return;
                }
                // Once the server confirms, LocalData.Load refreshes coin and free spins from the
                // account that the answer stored.
                AppData.Post("purchase", new Dictionary<string, string> { { "item", productID } }, (answer) => { LocalData.Load(); }, ErrorHandler.Show);
            });
        }
    }
}
