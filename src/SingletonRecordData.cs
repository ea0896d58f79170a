/// <summary>
/// Holds one shared record per type T, since each closed generic type has its own static field;
/// every member except Ready reads record and needs it set first.
/// </summary>
public static class SingletonRecordData<T> where T : Record
{
    public static T record;

    public static bool Ready { get { return record != null; } }

    public static int ID { get { return record.ID; } }

    public static int GetInteger(string key)
    {
        return record.GetInteger(key);
    }

    public static string GetString(string key)
    {
        return record.GetString(key);
    }
}
