// Replacement for the ES2 save-game library, not the library itself: keys and values kept in one
// plain text file, a "key=value" line each (arrays comma-separated), for int, bool and int[].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public static class ES2
{
    /// <summary>The save file; the working directory's unless the host or a test points it elsewhere.</summary>
    public static string FilePath = "progress.save";

    public static bool Exists(string key)
    {
        return Read().ContainsKey(key);
    }

    public static void Save<T>(T value, string key)
    {
        Dictionary<string, string> entries = Read();
        entries[key] = value is int[] array ? string.Join(",", array) : Convert.ToString(value, CultureInfo.InvariantCulture);
        File.WriteAllLines(FilePath, entries.Select(e => e.Key + "=" + e.Value));
    }

    public static T Load<T>(string key)
    {
        return Parse<T>(Read()[key]);
    }

    public static T[] LoadArray<T>(string key)
    {
        return Read()[key].Split(',', StringSplitOptions.RemoveEmptyEntries).Select(Parse<T>).ToArray();
    }

    static T Parse<T>(string text)
    {
        return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
    }

    static Dictionary<string, string> Read()
    {
        Dictionary<string, string> entries = new Dictionary<string, string>();
        if (File.Exists(FilePath))
        {
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int split = line.IndexOf('=');
                entries[line.Substring(0, split)] = line.Substring(split + 1);
            }
        }
        return entries;
    }
}
