using System.Collections.Generic;

/// <summary>
/// Values that a game's views read by key.
/// </summary>
public class ViewModel
{
    public Dictionary<string, int> Ints = new Dictionary<string, int>();

    public void SetInt(string key, int value)
    {
        Ints[key] = value;
    }
}
