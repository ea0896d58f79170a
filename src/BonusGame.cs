/*
 * Adds a bonus pick step to a tween sequence. The sequence pauses while the BonusGame window is
 * shown. A pick shows the win, disables every pick and resumes the sequence, and after two more
 * seconds the window is removed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using LitJson;
using MyExtension;
using NumberExtension;

public static class BonusGame
{
    public static Sequence Select_And_Render(Sequence sequence, JsonData theEvent)
    {
        // Shared by the callbacks: set when the window opens and read when it is removed.
        GameObject window = null;
        sequence.AppendCallbackAndPause(() =>
        {
            window = BundleLoader.Instance.InstantiatePrefab("Widgets", "BonusGame");
            LayerSorter.Push(window.GetComponent<Canvas>());
            window.SetText("Text", ScriptLocalization.Get("bonus_pick"));
            Button[] picks = window.transform.GetComponentsInChildren<Button>();
            foreach (Button pick in picks)
            {
                pick.onClick.AddListener(() =>
                {
                    window.SetText("Text", ScriptLocalization.Get("bonus_win").Replace("{AMOUNT}", theEvent["win"].ToLong().ToThousandFormatString()));
                    foreach (Button box in picks) { box.interactable = false; }
                    // Play resumes the sequence that AppendCallbackAndPause paused, so the
                    // interval and the cleanup run only after a pick.
                    sequence.Play();
                });
            }
        });
        sequence.AppendInterval(2);
        sequence.AppendCallback(() =>
        {
            LayerSorter.Pop(window);
            Object.Destroy(window);
        });
        return sequence;
    }
}
