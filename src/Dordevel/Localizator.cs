using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// The game's texts, read once from Resources/Strings (key=value lines).
    /// </summary>
    public static class Localizator
    {
        private static Dictionary<string, string> _strings;

        /// <summary>
        /// The text for a key; an unknown key returns the key itself.
        /// </summary>
        public static string s(string key)
        {
            if (_strings == null)
            {
                _strings = new Dictionary<string, string>();
                var asset = Resources.Load<TextAsset>("Strings");
                if (asset != null)
                {
                    foreach (var line in asset.text.Split('\n'))
                    {
                        var separator = line.IndexOf('=');
                        if (separator > 0)
                        {
                            _strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r');
                        }
                    }
                }
            }
            string text;
            return _strings.TryGetValue(key, out text) ? text : key;
        }
    }
}
