using UnityEngine;
using DG.Tweening;
using MyExtension;

/// <summary>
/// A window that shows a text for 2 s; it opens when its tween is reached.
/// </summary>
public static class LastWinWindow
{
    public static Tween Show(string text)
    {
        return Open("LastWinWindow", text);
    }

    public static Tween Open(string prefab, string text)
    {
        GameObject window = null;
        return DOTween.Sequence()
            .AppendCallback(() =>
            {
                window = BundleLoader.Instance.InstantiatePrefab("Widgets", prefab);
                window.SetText("Text", text);
                LayerSorter.Push(window.GetComponent<Canvas>());
            })
            .AppendInterval(2)
            .AppendCallback(() =>
            {
                LayerSorter.Pop(window);
                Object.Destroy(window);
            });
    }
}
