using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	/// <summary>
	/// Localized text <code>MonoBehavior</code>..
	/// Automatically translates any <code>Text</code> object it is attached to.
	/// </summary>
	[RequireComponent(typeof(UnityEngine.UI.Text))]
	public class LocalizedText : MonoBehaviour
	{
		Text textObject;		// the reference to the behaviors <code>Text</code> component
		
		public string localizedKey = "INSERT_KEY_HERE";		// the localized key for lookup of the translated text
		
		// called at start
		void Start()
		{			
			// get text reference
			textObject = GetComponent<Text>();
			
			// register for event to update the text if the language is changed at runtime
			LanguageManager languageManager = LanguageManager.Instance;
			// The handler is added in Start and removed in OnDestroy, so a destroyed label never
			// gets language change events.
			languageManager.OnChangeLanguage += OnChangeLanguage;
			
			// call localization function first time at start
			OnChangeLanguage(languageManager);
		}
		
		// called when behavior is destroyed
		void OnDestroy()
		{
			// clean up events
			if (LanguageManager.HasInstance)
			{
				// HasInstance is checked first so teardown does not go through Instance once the
				// manager is already gone.
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
			}
		}
		
		/// <summary>
		/// Fires of every time the langauge is changed. Used to update the text.
		/// </summary>
		/// <param name="languageManager"><c>LanguageManager</c> reference.</param>
		void OnChangeLanguage(LanguageManager languageManager)
		{
			// The key is read again on every change, so setting localizedKey takes effect at the
			// next language switch.
			textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
	}
}
