/*
 * Looks up a label by turning the system language's name into a code and reading that language's
 * table, falling back to the English table. Both tables hold the same seven keys.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's labels in each language it speaks, English where a language or a label is missing.
/// </summary>
public static class ContentData
{
    /// <summary>
    /// Keyed first by two-letter language code, then by label key.
    /// </summary>
    static Dictionary<string, Dictionary<string, string>> labels = new Dictionary<string, Dictionary<string, string>>
    {
        { "en", new Dictionary<string, string>
            {
                { "more", "More Apps" },
                { "purchaseHeadline", "Unlock all puzzles" },
                { "purchaseSubline", "One purchase opens every puzzle in the game." },
                { "purchase", "Buy" },
                { "restore", "Restore" },
                { "close", "Close" },
                { "parentalGate", "For grown-ups: how much is" },
            }
        },
        { "de", new Dictionary<string, string>
            {
                { "more", "Mehr Apps" },
                { "purchaseHeadline", "Alle Puzzles freischalten" },
                { "purchaseSubline", "Ein Kauf öffnet alle Puzzles im Spiel." },
                { "purchase", "Kaufen" },
                { "restore", "Wiederherstellen" },
                { "close", "Schließen" },
                { "parentalGate", "Für Erwachsene: Wie viel ist" },
            }
        },
    };

    public static string getLabelText(string key)
    {
        // For example, SystemLanguage.German gives "german", then "de". A language the converter
        // lacks comes back as "en".
        string lan = LanguageConverter.convertLan(Application.systemLanguage.ToString().ToLower());
        string text;
        if (labels.ContainsKey(lan) && labels[lan].TryGetValue(key, out text))
        {
            return text;
        }
        // Reached when the language has no table or the key is missing from it. A key absent from
        // English too makes the indexer throw KeyNotFoundException.
        return labels["en"][key];
    }
}
