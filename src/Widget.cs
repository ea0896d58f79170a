/*
 * Base for pop-up widgets loaded from the Widgets bundle: Awake pushes each onto LayerSorter and
 * wires an optional BtnClose child to Close, which pops the widget and destroys its object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
public class Widget : MonoBehaviour
{
    protected static T Open<T>(string prefab) where T : Widget
    {
        return BundleLoader.Instance.InstantiatePrefab("Widgets", prefab).GetComponent<T>();
    }

    protected static GameObject AddRow(GameObject template, int index)
    {
        GameObject row = Instantiate(template);
        row.name = template.name + index;
        // False keeps the template's local layout for the copy; for a template named Option, index
        // 2 yields Option2.
        row.transform.SetParent(template.transform.parent, false);
        return row;
    }

    protected virtual void Awake()
    {
        // A subclass that overrides Awake must call this base method, or the widget is neither
        // pushed onto LayerSorter nor closed by BtnClose.
        LayerSorter.Push(this);
        Transform btnClose = transform.Find("BtnClose");
        if (btnClose != null)
        {
            btnClose.GetComponent<Button>().onClick.AddListener(Close);
        }
    }

    public void Close()
    {
        LayerSorter.Pop(gameObject);
        Destroy(gameObject);
    }
}
