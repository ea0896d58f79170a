/*
 * Holds named integers; SetInt adds a key or overwrites its value.
 */
using System.Collections.Generic;

public class ViewModel
{
    public Dictionary<string, int> Ints = new Dictionary<string, int>();

    public void SetInt(string key, int value)
    {
        Ints[key] = value;
    }
}
