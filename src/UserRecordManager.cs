/*
 * Caches fetched user records by numeric id; Fetch stores the answer's user before calling
 * onSuccess, so the callback can already Find it, and Find gives null for a user not fetched yet.
 */
using System;
using System.Collections.Generic;
using LitJson;

public static class UserRecordManager
{
    static Dictionary<int, Record> _records = new Dictionary<int, Record>();

    public static Record Find(int uid)
    {
        Record record;
        return _records.TryGetValue(uid, out record) ? record : null;
    }

    public static void Fetch(string uid, Action<JsonData> onSuccess, Action<string, JsonData> onError)
    {
        AppData.Post("users", new Dictionary<string, string> { { "id", uid } }, (answer) =>
        {
            Record record = new Record(answer["user"]);
            // Keyed by the id inside the answer rather than the uid text sent; a repeat fetch
            // replaces the entry.
            _records[record.ID] = record;
            onSuccess(answer);
        }, onError);
    }
}
