// Stand-in for I2 Localization's LocalizationManager: looks terms up in the game's terms file, Resources "I2Languages" (JSON object term -> English text).
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public const string TermsResource = "I2Languages";

        static UnityEngine.TextAsset loadedAsset;
        static Dictionary<string, string> terms = new Dictionary<string, string>();

        /// <summary>
        /// The term's one text comes back whatever language is current, unlike I2 Localization,
        /// which translates the term into the current language.
        /// </summary>
        public static bool TryGetTermTranslation(string term, out string translation)
        {
            translation = null;
            if (term == null) return false;
            return Terms().TryGetValue(term, out translation) && translation != null;
        }

        static Dictionary<string, string> Terms()
        {
            var asset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(TermsResource);
            if (!ReferenceEquals(asset, loadedAsset))
            {
                loadedAsset = asset;
                terms = new Dictionary<string, string>();
                string text = ReferenceEquals(asset, null) ? null : asset.text;
                if (!string.IsNullOrEmpty(text))
                    foreach (var p in JObject.Parse(text).Properties())
                        if (p.Value.Type != JTokenType.Null)
                            terms[p.Name] = p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString();
            }
            return terms;
        }
    }
}
