using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{	
	/// <summary>
	/// Localizes UnityEngine.UI Text. Localized font supported.
	/// </summary>
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
		/// <summary>
		/// Key that will be used for localization
		/// </summary>
        public string localizedKey = "INSERT_KEY_HERE";

        private Text textObject;

        void Start()
        {
            this.textObject = this.GetComponent<Text>();
			LanguageManager lManager = LanguageManager.Instance;
			// OnDestroy removes this handler, so the manager never calls back into a destroyed
			// component.
			lManager.OnChangeLanguage += OnChangeLanguage;

			// Updates with current text value
			OnChangeLanguage(lManager);
        }

       	void OnDestroy()
       	{
			// HasInstance is checked so teardown does not go through Instance when no manager
			// exists.
			if(LanguageManager.HasInstance)
       			LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
       	}
		
		/// <summary>
		/// Changes the language.
		/// </summary>
		/// <param name="languageManager">
		/// Language manager that was used of language change
		/// <see cref="SmartCultureInfo"/>
		/// </param>
		void OnChangeLanguage(LanguageManager languageManager)
		{
			// Reads from LanguageManager.Instance rather than the argument, and replaces the whole
			// text each time.
			textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
    }
}
