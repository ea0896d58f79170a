/*
 * Wraps one JSON object and reads its fields by key as text or numbers.
 */
using LitJson;
using MyExtension;

public class Record
{
    protected JsonData data;

    public Record(JsonData data)
    {
        this.data = data;
    }

    public int ID { get { return GetInteger("id"); } }

    public string GetString(string key)
    {
        return data[key].ToString();
    }

    public long GetLong(string key)
    {
        return data[key].ToLong();
    }

    public int GetInteger(string key)
    {
        // The cast keeps the low 32 bits in the default unchecked context, so 4294967297 becomes
        // 1.
        return (int)GetLong(key);
    }
}
