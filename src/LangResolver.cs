using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Loads a language's key=value file from Resources and writes its texts into the LangText labels.
/// </summary>
public class LangResolver : MonoBehaviour
{
    private Dictionary<string, string> m_Texts = new Dictionary<string, string>();

    private void Awake()
    {
        ReadProperties(FindObjectOfType<GameWrapperHelper>().GetLanguage());
    }

    public void ReadProperties(string lang)
    {
        m_Texts.Clear();
        foreach (string line in Resources.Load<TextAsset>(lang).text.Split('\n'))
        {
            int i = line.IndexOf('=');
            if (i > 0)
            {
                m_Texts[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
        }
    }

    /// <summary>
    /// Hidden labels included; a label whose Identifier has no text keeps its own.
    /// </summary>
    public void ResolveTexts()
    {
        foreach (LangText label in FindObjectsOfType<LangText>(true))
        {
            string text;
            if (m_Texts.TryGetValue(label.Identifier, out text))
            {
                label.GetComponent<TextMeshProUGUI>().text = text;
            }
        }
    }
}
