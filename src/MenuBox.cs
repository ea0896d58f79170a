/*
 * Opens a menu with one button per label, cloned from a template row; a click closes the menu,
 * then runs the action at that index.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MyExtension;

public class MenuBox : Widget
{
    public static void Show(string[] labels, UnityAction[] actions)
    {
        MenuBox box = Open<MenuBox>("MenuBox");
        GameObject template = box.transform.Find("Options/Option").gameObject;
        for (int i = 0; i < labels.Length; i++)
        {
            GameObject option = AddRow(template, i);
            option.SetText("Text", labels[i]);
            // A per-iteration copy, because the lambda would otherwise share i and read
            // actions[labels.Length] at click time.
            UnityAction action = actions[i];
            option.GetComponent<Button>().onClick.AddListener(() =>
            {
                box.Close();
                action();
            });
        }
        template.SetActive(false);
    }
}
