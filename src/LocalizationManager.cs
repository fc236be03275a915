using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using TMPro;

#region JSON Classes
[System.Serializable]
public class LocalizationData
{
    public LocalizationItem[] items;
}
[System.Serializable]
public class LocalizationItem
{
    public string key;
    public string value;
}
#endregion

public class LocalizationManager : MonoBehaviour
{
    //SINGLETON
    public static LocalizationManager Instance;
    //STORES THE DICTIONARY THAT HOLDS THE WORDS IN THE CURRENT LANGUAGE SELECTED
    private Dictionary<string, string> localizedText;
    //BOOLEAN TO CHECK IF THE CURRENT LANGUAGE IS LOADED
    private bool isReady;
    //BUTTONMANAGER HANDLES THE LANGUAGE BUTTONS IN THE LANGUAGE SELECTION SCREEN AND CHANGES THE LANGUAGE WHEN PRESSED
    public LanguageButtonsManager ButtonManager;
    //LIST OF ALL THE TEXT TO BE UPDATED ONCE LANGUAGE SWITCHES
    public List<LocalizedText> myLocalizedText;
    //ENUM FOR SELECTED LANGUAGED, EASIER TO MANAGE WHEN SWITCHING LANGUAGES
    public SelectedLanguage GLanguage;
    //MISSING TEXT CONSTANT
    private string missingTextString = "Localized Text Not Found";
    //FONTS STORED TO CHANGE THEM WHILE SWITCHING LANGUAGES SO EVERY LANGUAGE IS VISIBLE
    [System.Serializable]
    public struct Fonts
    {
        public TMP_FontAsset ENGSPA;
        public TMP_FontAsset CHINESE;
        public TMP_FontAsset KOREAN;
    }
    public Fonts GameFonts;

    [System.Serializable]
    public struct RulesMaterials
    {
        public Material EngSpa;
        public Material Korean;
        public Material Chinese;
    }
    public RulesMaterials RMaterials;
    /// <summary>
    /// Called from buttons to set the language to the player's PlayerPrefs
    /// </summary>
    public void SetLanguage(int Value)
    {
        if (PlayerPrefs.GetInt("SetLanguage") == 0)
            PlayerPrefs.SetInt("SetLanguage", 1);   
        PlayerPrefs.SetInt("LanguageSet", Value);
    }

    private void Awake()
    {
        //SINGLETON
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        if (!ButtonManager)
        {
            ButtonManager = LanguageButtonsManager.Instance;
        }
        //IF DICTIONARY IS NULL, IF IT HAS NOT BEEN UPDATED, DO IT
        if (localizedText == null)
        {
            //IF PLAYER PREFS SET LANGUAGE IS EQUAL TO 0, THIS IS WHEN THE GAME HAS BEEN FRESHLY DOWNLOADED, EVERYTHING IN 0
            //SO WE GET THE SYSTEM DEFAULT LANGUAGE OF THE PHONE
            if (PlayerPrefs.GetInt("SetLanguage") == 0)
            {
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Spanish:
                        LoadLocalizedText("localizedText_es.json");
                        break;
                    case SystemLanguage.Korean:
                        LoadLocalizedText("localizedText_ko.json");
                        break;
                    case SystemLanguage.Chinese:
                    case SystemLanguage.ChineseSimplified:
                    case SystemLanguage.ChineseTraditional:
                        LoadLocalizedText("localizedText_cn.json");
                        break;
                    default:
                        LoadLocalizedText("localizedText_en.json");
                        break;
                }

            }
            //OTHERWISE THE LANGUAGE SET BY THE PLAYER, LANGUAGE SET IS ZERO USE DEFAULT ENGLISH
            else
            {
                switch (PlayerPrefs.GetInt("LanguageSet"))
                {
                    case 0:
                        LoadLocalizedText("localizedText_en.json");
                        break;
                    case 1:
                        LoadLocalizedText("localizedText_es.json");
                        break;
                    case 2:
                        LoadLocalizedText("localizedText_cn.json");
                        break;
                    case 3:
                        LoadLocalizedText("localizedText_ko.json");
                        break;
                }
            }
        }
        myLocalizedText = new List<LocalizedText>();
    }
    /// <summary>
    /// Called to reload a language, on Android the file is read with a coroutine, on iOS and any other platform we use LoadText
    /// </summary>
    public void LoadLocalizedText(string fileName)
    {
        if (!ButtonManager)
            ButtonManager = LanguageButtonsManager.Instance;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                StartCoroutine(LoadLocalizedTextOnAndroid(fileName));
                break;
            case RuntimePlatform.IPhonePlayer:
                LoadText(fileName);
                break;
            //MAC and anyother PLATFORM
            default:
                LoadText(fileName);
                break;
        }
    }
    //READS A JSON FILE, FROM A FILENAME. THIS IS AN ASYNC WAY TO GET THE FILE
    IEnumerator LoadLocalizedTextOnAndroid(string fileName)
    {
        if (!ButtonManager)
            ButtonManager = LanguageButtonsManager.Instance;
        isReady = false;
        localizedText = new Dictionary<string, string>();
        string filePath = Path.Combine(Application.streamingAssetsPath + "/", fileName);
        string dataAsJson;
        if (filePath.Contains("://") || filePath.Contains(":///"))
        {
            UnityWebRequest www = UnityWebRequest.Get(filePath);
            yield return www.SendWebRequest();
            dataAsJson = www.downloadHandler.text;
            www.Dispose();
        }
        else
        {
            dataAsJson = File.ReadAllText(filePath);
        }

        LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);
        //ITERATE THROUGH ALL ELEMENTS SO WE GET DIFFERENT WORDS IN EVERY KEY FOUND
        for (int i = 0; i < loadedData.items.Length; i++)
        {
            localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
        }

        switch (fileName)
        {
            case "localizedText_es.json":
                GLanguage = SelectedLanguage.SPANISH;
                break;
            case "localizedText_ko.json":
                GLanguage = SelectedLanguage.KOREAN;
                break;
            case "localizedText_cn.json":
                GLanguage = SelectedLanguage.CHINESE;
                break;
            default:
                GLanguage = SelectedLanguage.ENGLISH;
                break;
        }

        ButtonManager.ActivateButton();
        if (myLocalizedText != null)
            if (myLocalizedText.Count > 0)
            {
                foreach (LocalizedText Obj in myLocalizedText)
                {
                    Obj.UpdateContent();
                }
            }    
        isReady = true;
    }
    /// <summary>
    /// Used only for iOS and Other builds
    /// </summary>
    public void LoadText(string fileName)
    {
        localizedText = new Dictionary<string, string>();
        string filePath = Path.Combine(Application.streamingAssetsPath, fileName);
        //CHECK IF FILE DIRECTORY EXISTS
        if (File.Exists(filePath))
        {
            string dataAsJson = File.ReadAllText(filePath);
            LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);
            //ITERATE THROUGH ALL ELEMENTS SO WE GET DIFFERENT WORDS IN EVERY KEY FOUND
            for (int i = 0; i < loadedData.items.Length; i++)
            {
                localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
            }
            switch (fileName)
            {           
                case "localizedText_es.json":
                    GLanguage = SelectedLanguage.SPANISH;
                    break;
                case "localizedText_ko.json":
                    GLanguage = SelectedLanguage.KOREAN;
                    break;
                case "localizedText_cn.json":
                    GLanguage = SelectedLanguage.CHINESE;
                    break;
                default:
                    GLanguage = SelectedLanguage.ENGLISH;
                    break;
            }

            ButtonManager.ActivateButton();
            if (myLocalizedText != null)
                if (myLocalizedText.Count > 0)
                {
                    foreach (LocalizedText Obj in myLocalizedText)
                    {
                        Obj.UpdateContent();
                    }
                }
        }
        else
        {
            Debug.LogError("Cannot find File!");
            return;
        }
        isReady = true;
    }
    /// <summary>
    /// Updates the content for every Onscreen TextObject that is "active" in the scene
    /// </summary>
    public void UpdateAllTextOnScreen()
    {
        foreach (LocalizedText Obj in myLocalizedText)
        {
            Obj.UpdateContent();
        }
        myLocalizedText.Clear();
    }
    /// <summary>
    /// Checks if the new language has been fully loaded
    /// </summary>
    public bool GetIsReady()
    {
        return isReady;
    }
    /// <summary>
    /// Gets localized value for a specific key, this is used to get simple key-value pairs, used mainly for buttons
    /// </summary>
    public string GetLocalizedValue(string key)
    {
        string result = missingTextString;
        if (localizedText.ContainsKey(key))
        {
            result = localizedText[key];
        }
        return result;
    }
    /// <summary>
    /// Gets Localized value with the TextObject component, this allows use to switch TMP_FontAsset files to make all of the languages visible
    /// </summary>
    public string GetLocalizedValue(string key, TextMeshProUGUI Display)
    {
        string result = missingTextString;
        if (localizedText.ContainsKey(key))
        {
            result = localizedText[key];
        }
        switch (GLanguage)
        {
            case SelectedLanguage.SPANISH:
                if (GameFonts.ENGSPA)
                    Display.font = GameFonts.ENGSPA;
                break;
            case SelectedLanguage.ENGLISH:
                if (GameFonts.ENGSPA)
                    Display.font = GameFonts.ENGSPA;
                break;
            case SelectedLanguage.KOREAN:
                if (GameFonts.KOREAN)
                    Display.font = GameFonts.KOREAN;
                break;
            case SelectedLanguage.CHINESE:
                if (GameFonts.CHINESE)
                    Display.font = GameFonts.CHINESE;
                break;
            case SelectedLanguage.NOTSELECTED:
                break;
            default:
                break;
        }
        return result;
    }
    /// <summary>
    /// Gets Localized value for rule objects, this allows use to switch TMP_FontAsset files to make all of the languages visible, and, Material properties to give it the correct IOR
    /// </summary>
    public string GetLocalizedValueRules(string key, TextMeshProUGUI Display)
    {
        string result = missingTextString;
        if (localizedText.ContainsKey(key))
        {
            result = localizedText[key];
        }
        switch (GLanguage)
        {
            case SelectedLanguage.SPANISH:
                if (GameFonts.ENGSPA)
                {
                    Display.font = GameFonts.ENGSPA;
                    Display.fontMaterial = RMaterials.EngSpa;
                }
                break;
            case SelectedLanguage.ENGLISH:
                if (GameFonts.ENGSPA)
                {
                    Display.font = GameFonts.ENGSPA;
                    Display.fontMaterial = RMaterials.EngSpa;
                }
                break;
            case SelectedLanguage.KOREAN:
                if (GameFonts.KOREAN)
                {
                    Display.font = GameFonts.KOREAN;
                    Display.fontMaterial = RMaterials.Korean;
                }
                break;
            case SelectedLanguage.CHINESE:
                if (GameFonts.CHINESE)
                {
                    Display.font = GameFonts.CHINESE;
                    Display.fontMaterial = RMaterials.Chinese;
                }
                    
                break;
            case SelectedLanguage.NOTSELECTED:
                break;
            default:
                break;
        }
        return result;
    }
    /// <summary>
    /// Only switches the TMP_FontAsset and Material of the TextObject to the ones of the current language
    /// </summary>
    public void GetLocalizedValue(TextMeshProUGUI Display)
    {
        switch (GLanguage)
        {
            case SelectedLanguage.SPANISH:
                if (GameFonts.ENGSPA)
                {
                    Display.font = GameFonts.ENGSPA;
                    Display.fontMaterial = RMaterials.EngSpa;
                }
                break;
            case SelectedLanguage.ENGLISH:
                if (GameFonts.ENGSPA)
                {
                    Display.font = GameFonts.ENGSPA;
                    Display.fontMaterial = RMaterials.EngSpa;
                }
                break;
            case SelectedLanguage.KOREAN:
                if (GameFonts.KOREAN)
                {
                    Display.font = GameFonts.KOREAN;
                    Display.fontMaterial = RMaterials.Korean;
                }
                break;
            case SelectedLanguage.CHINESE:
                if (GameFonts.CHINESE)
                {
                    Display.font = GameFonts.CHINESE;
                    Display.fontMaterial = RMaterials.Chinese;
                }
                break;
            case SelectedLanguage.NOTSELECTED:
                break;
            default:
                break;
        }
    }
}
