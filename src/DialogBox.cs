/*
 * Shows a one-button dialog with a title, a text and an OK label. OK closes the box first and then
 * runs the given action, if there is one.
 */
using UnityEngine.Events;
using MyExtension;

public class DialogBox : Widget
{
    public static void Show(string title, string description, string okLabel, UnityAction onOk)
    {
        DialogBox box = Open<DialogBox>("DialogBox");
        box.gameObject.SetText("Title", title);
        box.gameObject.SetText("Description", description);
        box.gameObject.SetText("BtnOk/Text", okLabel);
        box.gameObject.SetButton("BtnOk", () =>
        {
            box.Close();
            if (onOk != null) { onOk(); }
        });
    }
}
