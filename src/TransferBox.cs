/*
 * Opens a transfer box showing the receiver's name and avatar; sending posts the receiver id and
 * the typed amount, and on success it reloads LocalData, closes the box and shows a localized
 * success notice.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using I2.Loc;
using MyExtension;

public class TransferBox : Widget
{
    public static void Show(string receiverID, string name, string avatar)
    {
        TransferBox box = Open<TransferBox>("TransferBox");
        box.gameObject.SetText("Name", name);
        box.gameObject.SetAvatar("Avatar", avatar);
        InputField amount = box.transform.Find("Amount").GetComponent<InputField>();
        box.gameObject.SetButton("BtnSend", () =>
        {
            // The amount goes out as the field's raw text, read when the button is clicked.
            Dictionary<string, string> data = new Dictionary<string, string> { { "receiver", receiverID }, { "amount", amount.text } };
            AppData.Post("transfer", data, (answer) =>
            {
                LocalData.Load();
                box.Close();
                Notice.Show(ScriptLocalization.Get("transfer_success"));
            }, ErrorHandler.Show);
        });
    }
}
