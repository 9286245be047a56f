using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of the game in one language, read from Resources/Languages/&lt;Language&gt;, one key=value a line.
/// </summary>
public class LanguageManagement : MonoBehaviour
{
    public string Language = "English";

    Dictionary<string, string> texts = new Dictionary<string, string>();

    void Awake()
    {
        TextAsset asset = Resources.Load("Languages/" + Language) as TextAsset;
        foreach (string line in asset.text.Split('\n'))
        {
            int split = line.IndexOf('=');
            if (split > 0)
            {
                texts[line.Substring(0, split)] = line.Substring(split + 1).Trim();
            }
        }
    }

    public string GetChangableText(string key)
    {
        return texts[key];
    }
}
