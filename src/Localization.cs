using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts are written in Russian. In English, tr looks each one up in the table
/// Resources/translation.json and keeps the Russian text when the table has no line for it.
/// The choice is kept in PlayerPrefs as "language": 0 (or unset) Russian, 1 English.
/// </summary>
public static class Localization
{
    [Serializable]
    class Line
    {
        public string ru;
        public string en;
    }

    [Serializable]
    class Table
    {
        public Line[] lines = new Line[0];
    }

    const string language_key = "language";
    static Dictionary<string, string> english;

    public static bool isRus()
    {
        return PlayerPrefs.GetInt(language_key) == 0;
    }

    public static void setRus(bool rus)
    {
        PlayerPrefs.SetInt(language_key, rus ? 0 : 1);
    }

    public static string tr(string text)
    {
        if (text == null || isRus())
        {
            return text;
        }
        if (english == null)
        {
            english = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>("translation");
            if (asset != null)
            {
                foreach (Line line in JsonUtility.FromJson<Table>(asset.text).lines)
                {
                    english[line.ru] = line.en;
                }
            }
        }
        string translated;
        return english.TryGetValue(text, out translated) ? translated : text;
    }
}
