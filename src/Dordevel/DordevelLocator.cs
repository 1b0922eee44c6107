using UnityEngine;

namespace Dordevel
{
    public static class DordevelLocator
    {
        private static DordevelPlugin plugin;

        /// <summary>
        /// The one plugin, made on first use on an object kept across scene loads, and made again
        /// once that object is destroyed.
        /// </summary>
        public static DordevelPlugin getPlugin()
        {
            if (plugin == null)
            {
                // Added while inactive, so the plugin is known here before its Awake, where the
                // wrappers ask for it.
                GameObject go = new GameObject("UnityDordevelSDKPlugin");
                go.SetActive(false);
                Object.DontDestroyOnLoad(go);
                plugin = go.AddComponent<DordevelPlugin>();
                go.SetActive(true);
            }
            return plugin;
        }
    }
}
