/*
 * Small shortcuts: run an action after a delay through a tween sequence, hook a click to a button
 * found by object name in the scene, and look up a localized term.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public static class Helper
{
    public static void Delay(float seconds, TweenCallback action)
    {
        DOTween.Sequence().AppendInterval(seconds).AppendCallback(action);
    }

    public static void FindButton(string name, UnityAction action)
    {
        GameObject.Find(name).GetComponent<Button>().onClick.AddListener(action);
    }

    public static string Text(string term)
    {
        return ScriptLocalization.Get(term);
    }
}
