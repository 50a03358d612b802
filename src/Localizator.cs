using SmartLocalization;

/// <summary>
/// Texts of the current language, read through SmartLocalization's LanguageManager.
/// </summary>
public class Localizator
{
    private static Localizator _instance;

    public static Localizator instance
    {
        get
        {
            if (_instance == null)
                _instance = new Localizator();
            return _instance;
        }
    }

    public string GetText(string key)
    {
        return LanguageManager.Instance.GetTextValue(key);
    }
}
