/*
 * Unity component that describes itself by looking up its configured key in the localization
 * table, whoever the actor is.
 */
using UnityEngine;
using SmartLocalization;

public class SimpleDescribableObject : MonoBehaviour, IDescribable {

	public string i18n;

	public string Describe(Entity actor)
    {
        return LanguageManager.Instance.GetTextValue(i18n);
    }
}
