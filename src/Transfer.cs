/*
 * Claims the incoming transfer with the given id and reloads LocalData once the post succeeds.
 */
using System.Collections.Generic;

public static class Transfer
{
    public static void Receive(string id)
    {
        AppData.Post("transfer/receive", new Dictionary<string, string> { { "id", id } }, (answer) => { LocalData.Load(); }, ErrorHandler.Show);
    }
}
