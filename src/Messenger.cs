/*
 * Opens a message box for user uid whose send button posts the input text to that user; an empty
 * input sends nothing, and only a successful post closes the box.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using MyExtension;

public class Messenger : Widget
{
    public static void Show(int uid)
    {
        Messenger box = Open<Messenger>("Messenger");
        InputField input = box.transform.Find("Input").GetComponent<InputField>();
        box.gameObject.SetButton("BtnSend", () =>
        {
            if (string.IsNullOrEmpty(input.text)) { return; }
            Dictionary<string, string> data = new Dictionary<string, string> { { "to", uid.ToString() }, { "content", input.text } };
            AppData.Post("messages", data, (answer) => { box.Close(); }, ErrorHandler.Show);
        });
    }
}
