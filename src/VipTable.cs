/*
 * Builds the VIP table popup from AppData.SettingsData["vip_table"]. Awake registers the layer,
 * wires the close button and renders. Render clears old rows, sets the status text and six header
 * icons, and then adds one row per entry in "all". Each added row grows the scroll content by a
 * fixed height. OnDestroy pops the layer however the popup is destroyed.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using MyExtension;

public class VipTable : MonoBehaviour
{


    [SerializeField]
    GameObject itemTemplate;

    [SerializeField]
    RectTransform contentArea;

    [SerializeField]
    TextAsset testData;

    /// <summary>
    /// Fixed row height in content units; for example, four rows make the content 304 tall.
    /// </summary>
    static int ItemHeight = 76;
    public static void Show()
    {
        BundleLoader.Instance.InstantiatePrefab("Widgets", "[VipTable]");
    }

    void Awake()
    {
        LayerSorter.Push(this);
        gameObject.SetButton("btnClose", Close);
        Render();
    }

    void Render()
    {

        Debug.Log("vip_table: " + AppData.SettingsData["vip_table"].ToJson());

        JsonData vipTable = AppData.SettingsData["vip_table"];
        // Old rows are destroyed and the height is reset to zero, so the height counts only the
        // rows added below.
        foreach (Transform child in contentArea.transform)
        {
            Destroy(child.gameObject);
        }
        contentArea.sizeDelta = new Vector2(contentArea.sizeDelta.x, 0);

        gameObject.SetText("Table/Status/Text", vipTable["status"].ToString());
     

        // Header icons run from vip_0 through vip_5 inclusive, which makes six columns.
        for (int j = 0; j <= 5; j++)
        {
            string vipIconPath = string.Format("Table/Header/Vip_{0}/Image", j);
            gameObject.SetSprite(vipIconPath, "vip_" + j);
        }

        for (int i = 0; i < vipTable["all"].Count; i++)
        {
            RenderListItem(vipTable["all"][i]);
        }
    }

    void RenderListItem(JsonData itemData)
    {
        GameObject item = Instantiate(itemTemplate);
        // Cell i of the entry is written to the row's child named "Text (i)".
        for (int i = 0; i < itemData.Count; i++)
        {
            item.SetText(string.Format("Text ({0})",i), itemData[i].ToString());
        }
        // Passing false keeps the template's local layout instead of its world position.
        item.transform.SetParent(contentArea, false);
        UpdateLayout();
    }


    /// <summary>
    /// Adds one ItemHeight to the content for each row, keeping its width.
    /// </summary>
    void UpdateLayout()
    {
        float width = contentArea.sizeDelta.x;
        float height = contentArea.sizeDelta.y;
        float newHeight = height + ItemHeight;
        contentArea.sizeDelta = new Vector2(width, newHeight);
    }

    void Close()
    {
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        LayerSorter.Pop(this);
    }
}
