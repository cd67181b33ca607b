using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// StringSanitiser: Support the insertion of arbitrary strings from localisation dictionaries OR using tags to insert @input customisations.
/// </summary>
public class StringSanitiser : MonoBehaviour
{
    public bool useElementText = true;
    public string inputString = "";

    /// <summary>
    /// OnEnable: Sanitise upon enabling a string element's parent
    /// </summary>
    void OnEnable()
    {
        Sanitize();
    }

    /// <summary>
    /// Sanitize: Input in method using a string
    /// </summary>
    public void Sanitize()
    {
        if (useElementText)
        {
            inputString = GetComponent<Text>().text;
        }
        List<string> original = new List<string>();
        List<string> final = new List<string>();

        for (int i = 0; i < GameSettings.main.keyBindings.Length; i++)
        {
            string sup = GameSettings.main.keyBindings[i].key;
            original.Add("[input:" + sup + "]");
            Debug.Log(((KeyCode)GameSettings.main.GetBinding(sup)).ToString());
            final.Add("<color=yellow>(" + GameSettings.main.GetBindAsString(sup) + ")</color>");
        }

        for (int i = 0; i < original.Count; i++)
        {
            inputString = inputString.Replace(original[i], final[i]);
        }

        Debug.Log(inputString);

        GetComponent<Text>().text = inputString;
    }
}
