using I2.Loc;
using LitJson;

/// <summary>
/// The server's error code is a localization term.
/// </summary>
public static class ErrorHandler
{
    public static void Show(string error, JsonData errorInfo)
    {
        DialogBox.Show(ScriptLocalization.Get("error"), ScriptLocalization.Get(error), ScriptLocalization.Get("ok"), null);
    }
}
