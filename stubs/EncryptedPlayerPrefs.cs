// Stand-in for the EncryptedPlayerPrefs plug-in, which is not on these machines: the player's
// saved ints, kept in memory for the run and stored plain. Not the plug-in.
using System.Collections.Generic;

public static class EncryptedPlayerPrefs
{
    static Dictionary<string, int> values = new Dictionary<string, int>();

    // The stand-in stores the values plain, so it has no key to make.
    public static void CreateKey()
    {
    }

    public static int GetInt(string key)
    {
        int value;
        values.TryGetValue(key, out value);
        return value;
    }

    public static void SetInt(string key, int value)
    {
        values[key] = value;
    }
}
