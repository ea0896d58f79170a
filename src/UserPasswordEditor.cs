/*
 * Opens a form whose OK button posts the typed email and password as an email binding; the fields
 * are read at click time, and only a successful answer closes the form.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using MyExtension;

public class UserPasswordEditor : Widget
{
    public static void Show()
    {
        UserPasswordEditor editor = Open<UserPasswordEditor>("UserPasswordEditor");
        InputField email = editor.transform.Find("Email").GetComponent<InputField>();
        InputField password = editor.transform.Find("Password").GetComponent<InputField>();
        editor.gameObject.SetButton("BtnOk", () =>
        {
            Dictionary<string, string> data = new Dictionary<string, string> { { "type", "email" }, { "email", email.text }, { "password", password.text } };
            AppData.Post("bind", data, (answer) => { editor.Close(); }, ErrorHandler.Show);
        });
    }
}
