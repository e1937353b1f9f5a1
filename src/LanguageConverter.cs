using System.Collections.Generic;

/// <summary>
/// Turns a lower-case system language name into its two-letter code, "en" for one it doesn't know.
/// </summary>
public static class LanguageConverter
{
    static Dictionary<string, string> codes = new Dictionary<string, string>
    {
        { "chinese", "zh" }, { "danish", "da" }, { "dutch", "nl" }, { "english", "en" }, { "finnish", "fi" },
        { "french", "fr" }, { "german", "de" }, { "italian", "it" }, { "japanese", "ja" }, { "korean", "ko" },
        { "norwegian", "no" }, { "polish", "pl" }, { "portuguese", "pt" }, { "russian", "ru" }, { "spanish", "es" },
        { "swedish", "sv" }, { "turkish", "tr" },
    };

    public static string convertLan(string language)
    {
        string code;
        return codes.TryGetValue(language, out code) ? code : "en";
    }
}
