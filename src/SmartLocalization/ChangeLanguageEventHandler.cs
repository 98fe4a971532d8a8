/*
 * Defines a void callback type that is passed a LanguageManager instance.
 */
namespace SmartLocalization
{
	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);
}
