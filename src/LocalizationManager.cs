using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Strings of the current language, read from Resources/Localization/&lt;language&gt; as key=value lines.
/// </summary>
public class LocalizationManager : SingletonBase<LocalizationManager>
{
    public string language = "English";
    public string fontName = "MainFont";

    private Dictionary<string, string> _strings = new Dictionary<string, string>();

    void Awake()
    {
        foreach (string line in Resources.Load<TextAsset>("Localization/" + language).text.Split('\n'))
        {
            int separator = line.IndexOf('=');
            if (separator > 0)
                _strings[line.Substring(0, separator)] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
        }
    }

    /// <summary>
    /// A key with no string shows as the key itself.
    /// </summary>
    public string GetString(string key)
    {
        string value;
        return _strings.TryGetValue(key, out value) ? value : key;
    }

    public Font GetCurrentFontFamily()
    {
        return Resources.Load<Font>(fontName);
    }

    public string GetCurrentLanguage()
    {
        return language;
    }

    public int GetUtcOffset()
    {
        return (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours;
    }
}
