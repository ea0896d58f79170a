/*
 * Wraps account JSON, and its GetInteger reads from the shared singleton record.
 */
using LitJson;

public class AccountRecord : Record
{
    public AccountRecord(JsonData data) : base(data)
    {
    }

    public new static int GetInteger(string key)
    {
        return SingletonRecordData<AccountRecord>.GetInteger(key);
    }
}
