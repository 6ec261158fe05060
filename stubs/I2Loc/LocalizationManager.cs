// Stand-in for I2 Localization (Inter Illusion's localisation plug-in): LocalizationManager, the old
// static ScriptLocalization.Get helper and the Localize component.
//
// Data: the terms are read once, on first use, through
//     UnityEngine.Resources.Load<UnityEngine.TextAsset>("I2Languages")
// i.e. the file Resources/I2Languages.json, shaped
//     { "languages": ["Chinese", "English"],
//       "terms": { "Term/Name": ["中文", "English"], ... } }
// where each term's array holds one translation per language, in the order of "languages" (a
// shorter array leaves the missing languages empty). LocalizationManager.UpdateSources() reads the
// file again.
//
// The current language is the first one listed unless CurrentLanguage was set to another listed
// language; like I2, the choice is kept in PlayerPrefs ("I2 Language"). A missing term translates
// to string.Empty (as I2's GetTermTranslation does), and is reported once through Debug.LogWarning.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();

        /// <summary>Raised after every Localize component has been refreshed (on a language change or LocalizeAll).</summary>
        public static event OnLocalizeCallback OnLocalizeEvent;

        const string LanguagePrefsKey = "I2 Language";

        static bool s_loaded;
        static List<string> s_languages = new List<string>();
        static Dictionary<string, string[]> s_terms = new Dictionary<string, string[]>(StringComparer.Ordinal);
        static readonly HashSet<string> s_reportedMissing = new HashSet<string>(StringComparer.Ordinal);

        /// <summary>The language translations are given in (the first listed one by default).</summary>
        public static string CurrentLanguage
        {
            get
            {
                EnsureLoaded();
                var saved = PlayerPrefs.GetString(LanguagePrefsKey, "");
                if (!string.IsNullOrEmpty(saved) && s_languages.Contains(saved)) return saved;
                return s_languages.Count > 0 ? s_languages[0] : "";
            }
            set
            {
                EnsureLoaded();
                if (string.IsNullOrEmpty(value) || !s_languages.Contains(value))
                {
                    Debug.LogWarning("I2 Localization: unknown language '" + value + "'");
                    return;
                }
                if (value == CurrentLanguage) return;
                PlayerPrefs.SetString(LanguagePrefsKey, value);
                LocalizeAll(true);
            }
        }

        /// <summary>The translation of Term in the current language; string.Empty when the term is missing.</summary>
        public static string GetTranslation(string Term)
        {
            string t;
            return TryGetTranslation(Term, out t) ? t : string.Empty;
        }

        public static bool TryGetTranslation(string Term, out string Translation)
        {
            Translation = string.Empty;
            if (string.IsNullOrEmpty(Term)) return false;
            EnsureLoaded();
            string[] values;
            if (!s_terms.TryGetValue(Term, out values))
            {
                if (s_reportedMissing.Add(Term)) Debug.LogWarning("I2 Localization: missing term '" + Term + "'");
                return false;
            }
            int i = s_languages.IndexOf(CurrentLanguage);
            if (i < 0 || values == null || i >= values.Length || values[i] == null) return false;
            Translation = values[i];
            return true;
        }

        /// <summary>Refreshes every active Localize component, then raises OnLocalizeEvent.</summary>
        public static void LocalizeAll(bool Force = false)
        {
            foreach (var loc in UnityEngine.Object.FindObjectsOfType<Localize>())
            {
                if (loc != null && loc.isActiveAndEnabled) loc.OnLocalize(Force);
            }
            var e = OnLocalizeEvent;
            if (e != null) e();
        }

        static void EnsureLoaded()
        {
            if (s_loaded) return;
            s_loaded = true;
            s_languages = new List<string>();
            s_terms = new Dictionary<string, string[]>(StringComparer.Ordinal);
            s_reportedMissing.Clear();

            var asset = Resources.Load<TextAsset>("I2Languages");
            if (asset == null)
            {
                Debug.LogWarning("I2 Localization: Resources/I2Languages not found; every term is missing");
                return;
            }
            try
            {
                using (var doc = JsonDocument.Parse(asset.text, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                {
                    var root = doc.RootElement;
                    JsonElement langs, terms;
                    if (root.TryGetProperty("languages", out langs) && langs.ValueKind == JsonValueKind.Array)
                        foreach (var l in langs.EnumerateArray()) s_languages.Add(l.GetString() ?? "");
                    if (root.TryGetProperty("terms", out terms) && terms.ValueKind == JsonValueKind.Object)
                        foreach (var p in terms.EnumerateObject())
                        {
                            var list = new List<string>();
                            if (p.Value.ValueKind == JsonValueKind.Array)
                                foreach (var v in p.Value.EnumerateArray()) list.Add(v.ValueKind == JsonValueKind.String ? v.GetString() : null);
                            else if (p.Value.ValueKind == JsonValueKind.String)
                                list.Add(p.Value.GetString());
                            s_terms[p.Name] = list.ToArray();
                        }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("I2 Localization: cannot read Resources/I2Languages: " + e.Message);
            }
        }
    }

    /// <summary>The old static helper: ScriptLocalization.Get(term).</summary>
    public static class ScriptLocalization
    {
        /// <summary>The translation of Term in the current language; string.Empty when the term is missing.</summary>
        public static string Get(string Term)
        {
            return LocalizationManager.GetTranslation(Term);
        }
    }
}
