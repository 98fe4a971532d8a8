/*
 * Adds a Localize extension that looks a string key up through LanguageManager.
 */
using SmartLocalization;

public static class StringExtensions
{
    public static string Localize(this string key)
    {
        return LanguageManager.Instance.GetTextValue(key);
    }
}
