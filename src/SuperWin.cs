/*
 * Opens the SuperWin window with a localized big or mega win heading followed by the comma-grouped
 * amount and returns its tween; ShowBig(1500000) shows the big_win text, then "1,500,000".
 */
using DG.Tweening;
using I2.Loc;
using NumberExtension;

public static class SuperWin
{
    public static Tween ShowBig(long win)
    {
        return LastWinWindow.Open("SuperWin", ScriptLocalization.Get("big_win") + " " + win.ToThousandFormatString());
    }

    public static Tween ShowMega(long win)
    {
        return LastWinWindow.Open("SuperWin", ScriptLocalization.Get("mega_win") + " " + win.ToThousandFormatString());
    }
}
