// Stand-in for NGUI (UI toolkit): Localization, reading the game's table Resources/Localization.csv
// (header KEY,ENGLISH,POLSKI; standard CSV quoting; the two characters \n in a text mean a newline).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

public static class Localization
{
    private static readonly object sync = new object();
    private static Dictionary<string, string[]> table;
    private static List<string> languages;
    private static int column;

    // The current language (a column name of the table); setting an unknown name changes nothing.
    public static string language
    {
        get { Load(); return languages.Count > 0 ? languages[column] : null; }
        set
        {
            Load();
            int i = value == null ? -1 : languages.IndexOf(value);
            if (i >= 0) column = i;
        }
    }

    // The text of key in the current language, or the key itself when the table lacks it.
    public static string Get(string key)
    {
        Load();
        string[] row;
        if (key != null && table.TryGetValue(key, out row) && column < row.Length) return row[column];
        return key;
    }

    private static void Load()
    {
        lock (sync)
        {
            if (table != null) return;
            var t = new Dictionary<string, string[]>();
            var langs = new List<string>();
            string path = FindFile();
            if (path == null) UnityEngine.Debug.Log("Localization: Resources/Localization.csv not found");
            else
            {
                List<List<string>> rows = ParseCsv(File.ReadAllText(path));
                if (rows.Count > 0) for (int i = 1; i < rows[0].Count; i++) langs.Add(rows[0][i].Trim());
                for (int r = 1; r < rows.Count; r++)
                {
                    List<string> row = rows[r];
                    if (row.Count == 0 || row[0].Length == 0) continue;
                    var texts = new string[row.Count - 1];
                    for (int i = 1; i < row.Count; i++) texts[i - 1] = row[i].Replace("\\n", "\n");
                    t[row[0]] = texts;
                }
            }
            languages = langs;
            column = 0;
            table = t;
        }
    }

    private static string FindFile()
    {
        // The table is read straight from disk, first beside the built program and then from a
        // src/Resources folder found by walking up from the working directory, whereas NGUI loads
        // its localization file through Unity's Resources.
        string p = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.csv");
        if (File.Exists(p)) return p;
        for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
        {
            p = Path.Combine(dir.FullName, "src", "Resources", "Localization.csv");
            if (File.Exists(p)) return p;
        }
        return null;
    }

    // Rows of fields; quoted fields may hold commas, newlines and doubled quotes.
    private static List<List<string>> ParseCsv(string s)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var field = new StringBuilder();
        bool quoted = false, any = false;
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            if (quoted)
            {
                if (c != '"') field.Append(c);
                else if (i + 1 < s.Length && s[i + 1] == '"') { field.Append('"'); i++; }
                else quoted = false;
            }
            else if (c == '"') { quoted = true; any = true; }
            else if (c == ',') { row.Add(field.ToString()); field.Clear(); any = true; }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < s.Length && s[i + 1] == '\n') i++;
                if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
                row = new List<string>(); field.Clear(); any = false;
            }
            else { field.Append(c); any = true; }
        }
        if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
        return rows;
    }
}
