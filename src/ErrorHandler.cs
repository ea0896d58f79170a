/*
 * Shows a server error as a dialog, using the error string as the localization term.
 */
using I2.Loc;
using LitJson;

public static class ErrorHandler
{
    public static void Show(string error, JsonData errorInfo)
    {
        DialogBox.Show(ScriptLocalization.Get("error"), ScriptLocalization.Get(error), ScriptLocalization.Get("ok"), null);
    }
}
