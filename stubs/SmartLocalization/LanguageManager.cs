// Replaces SmartLocalization's LanguageManager: one language (English), its texts read from Resources/Texts/en.json.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace SmartLocalization
{
    /// <summary>
    /// One lazily created manager holds a single English text table; it cannot switch language, so
    /// OnChangeLanguage never fires.
    /// </summary>
    public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

    public class LanguageManager
    {
        private static LanguageManager instance;

        private Dictionary<string, string> texts;

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new LanguageManager();
                return instance;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        private LanguageManager()
        {
            TextAsset asset = Resources.Load<TextAsset>("Texts/en");
            texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
        }

        // An unknown key is returned as it is.
        public string GetTextValue(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
