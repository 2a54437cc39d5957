/*
 * Loads a language file of "key;value" lines from Resources into a dictionary and serves lookups
 * from it through a static Instance. Awake keeps the first instance and destroys the game object
 * of any later one. The parameterless Initialize chooses the language from a saved PlayerPrefs
 * string, or else from the system language; the overload takes an enum value. Both fall back to
 * ENG. Either call rebuilds langDictionary from scratch, after which ConvertText maps a string or
 * hands it back unchanged.
 */
using UnityEngine;
using System.Collections.Generic;


public class LanguageLocalization : MonoBehaviour
{
    public static LanguageLocalization Instance;
    [HideInInspector]
    public string PlayerPrefsLanguageTag = "LANGUAGE";

    public LANGUAGES currentLanguage;
    private TextAsset langFolder;

    private string[] fileLines;
    private string[] singleLineElements;
    public Dictionary<string, string> langDictionary = new Dictionary<string, string>();

    void Awake()
    {
        // Only the first copy sets Instance and loads a file; later copies remove their whole
        // object, so Instance stays on the first.
        if (Instance == null)
        {
            Instance = this;
            Initialize();
        }
        else
            Destroy(this.gameObject);
    }

    /// <summary>
    /// A missing key returns the input itself, so text with no entry shows untranslated; keys must
    /// match exactly, spaces included.
    /// </summary>
    public string ConvertText(string text)
    {
        string convertedText;
        if (langDictionary.TryGetValue(text, out convertedText))
        {
            return convertedText;
        }
        else
            return text;
    }
    public void Initialize()
    {
        // Needed because Add throws on an existing key, so a second call to Initialize would fail
        // on the first line without it.
        langDictionary.Clear();
        if (PlayerPrefs.HasKey(PlayerPrefsLanguageTag))
        {
            switch (PlayerPrefs.GetString(PlayerPrefsLanguageTag))
            {
                case "ENG":
                    currentLanguage = LANGUAGES.ENG;
                    langFolder = Resources.Load("Languages/ENG") as TextAsset;
                    break;
                case "TR":
                    currentLanguage = LANGUAGES.TR;
                    langFolder = Resources.Load("Languages/TR") as TextAsset;
                    break;
                default:
                    currentLanguage = LANGUAGES.ENG;
                    langFolder = Resources.Load("Languages/ENG") as TextAsset;
                    break;
            }
        }
        else
        {
            // The SystemLanguage enum's name is matched, so only English and Turkish are mapped
            // and every other system language loads ENG.
            switch (Application.systemLanguage.ToString())
            {
                case "English":
                    Debug.Log("System Language English");
                    currentLanguage = LANGUAGES.ENG;
                    langFolder = Resources.Load("Languages/ENG") as TextAsset;
                    break;
                case "Turkish":
                    currentLanguage = LANGUAGES.TR;
                    Debug.Log("System Language Turkish");

                    langFolder = Resources.Load("Languages/TR") as TextAsset;
                    break;
                default:
                    currentLanguage = LANGUAGES.ENG;
                    Debug.Log("System Language Default");
                    langFolder = Resources.Load("Languages/ENG") as TextAsset;
                    break;
            }
        }

        // "\n"[0] is the newline char; lines are not trimmed, so a file with CRLF endings leaves
        // '\r' at the end of each value.
        fileLines = langFolder.text.Split("\n"[0]);
        foreach (var item in fileLines)
        {
            singleLineElements = item.Split(";"[0]);
            // Blank lines and lines with no semicolon or several are skipped, e.g. "a;b;c" gives 3
            // parts, so a value cannot contain ';'.
            if (singleLineElements.Length == 2)
            {
                langDictionary.Add(singleLineElements[0], singleLineElements[1]);
            }

        }

    }
    public void Initialize(LANGUAGES currentLang)
    {
        langDictionary.Clear();

        switch (currentLang)
        {
            case LANGUAGES.ENG:
                currentLanguage = LANGUAGES.ENG;
                Debug.Log("System Language English");
                langFolder = Resources.Load("Languages/ENG") as TextAsset;
                break;
            case LANGUAGES.TR:
                currentLanguage = LANGUAGES.TR;
                Debug.Log("System Language Turkish");

                langFolder = Resources.Load("Languages/TR") as TextAsset;
                break;
            default:
                currentLanguage = LANGUAGES.ENG;
                Debug.Log("System Language Default");
                langFolder = Resources.Load("Languages/ENG") as TextAsset;
                break;
        }


        fileLines = langFolder.text.Split("\n"[0]);
        foreach (var item in fileLines)
        {
            singleLineElements = item.Split(";"[0]);
            if (singleLineElements.Length == 2)
            {
                langDictionary.Add(singleLineElements[0], singleLineElements[1]);
            }
        }
    }
}
