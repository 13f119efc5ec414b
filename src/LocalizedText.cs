using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the Text beside it to its key's string from Resources/strings (key=value lines)
/// </summary>
public class LocalizedText : MonoBehaviour
{
    public string key;
    public event Action onLoadedLocalization;

    private void Start()
    {
        foreach (string line in Resources.Load<TextAsset>("strings").text.Split('\n'))
        {
            string[] pair = line.Split(new[] { '=' }, 2);
            if (pair.Length == 2 && pair[0].Trim() == key)
                GetComponent<Text>().text = pair[1].Trim();
        }

        if (onLoadedLocalization != null)
            onLoadedLocalization();
    }
}
