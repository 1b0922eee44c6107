using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel
{
    /// <summary>
    /// The debug panel: a column of buttons, each running the action it was added with.
    /// </summary>
    public class DordevelTestSuite : MonoBehaviour
    {
        private static DordevelTestSuite _instance;

        public static DordevelTestSuite Instance
        {
            get
            {
                // Made on first use, and again after a scene load destroyed the old panel.
                if (_instance == null)
                {
                    _instance = new GameObject("DordevelTestSuite").AddComponent<DordevelTestSuite>();
                }
                return _instance;
            }
        }

        public void AddButton(string label, Action action)
        {
            var go = new GameObject(label);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(transform);
            go.transform.position = new Vector3(980, 1400 - transform.childCount * 90, 0);
            go.AddComponent<Image>();
            go.AddComponent<Button>().onClick.AddListener(() => action());
        }
    }
}
