/*
 * Translates a UI Text each time it is enabled: Awake keeps the authored text, and OnEnable waits
 * 0.1 s, restores that text and replaces it with LanguageLocalization's lookup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LocalizedTextSetter : MonoBehaviour
{
    public Text thisText;
    string originalText;
    void Awake()
    {
        thisText = GetComponent<Text>();
        originalText = thisText.text;
    }
    void OnEnable()
    {
        StartCoroutine(ConvertText());
    }
    public IEnumerator ConvertText()
    {
        yield return new WaitForSeconds(.1f);
        if(thisText != null)
        {
            // Restoring first keeps the authored text as the key, never an already translated one.
            thisText.text = originalText;
            thisText.text = LanguageLocalization.Instance.ConvertText(thisText.text);
        } 
    }
}
