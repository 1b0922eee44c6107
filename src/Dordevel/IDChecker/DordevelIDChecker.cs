using UnityEngine;

namespace Dordevel.IDChecker
{
    public static class DordevelIDChecker
    {
        /// <summary>
        /// The value of the "TokenType=value" line in Resources/DordevelTokens, read on each call;
        /// an empty string when the line is missing.
        /// </summary>
        public static string GetTokenByType(TokenType type)
        {
            foreach (string line in Resources.Load<TextAsset>("DordevelTokens").text.Split('\n'))
            {
                int separator = line.IndexOf('=');
                if (separator > 0 && line.Substring(0, separator).Trim() == type.ToString())
                    return line.Substring(separator + 1).Trim();
            }
            return "";
        }
    }
}
