// Stand-in for I2 Localization: terms are looked up in the current language's table (the host loads the
// game's English terms); an unknown term is returned as it is.
using System.Collections.Generic;

namespace I2.Loc {
    public static class LocalizationManager {
        public static string CurrentLanguageCode = "en";
        public static Dictionary<string, Dictionary<string, string>> Sources = new Dictionary<string, Dictionary<string, string>>();
    }

    public static class ScriptLocalization {
        public static string Get(string Term) =>
            LocalizationManager.Sources.TryGetValue(LocalizationManager.CurrentLanguageCode, out var table) && table.TryGetValue(Term, out string text) ? text : Term;
    }
}
