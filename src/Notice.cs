/*
 * Shows text in a Notice widget and closes it through Helper.Delay with a delay of 3.
 */
using MyExtension;

public class Notice : Widget
{
    public static void Show(string text)
    {
        Notice notice = Open<Notice>("Notice");
        notice.gameObject.SetText("Text", text);
        Helper.Delay(3, notice.Close);
    }
}
