/*
 * Returns to the test scene by name when Escape is pressed, which Unity also reports for the
 * Android back button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Dordevel.Example
{
    public class BackPressed : MonoBehaviour
    {
        void Update()
        {
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                SceneManager.LoadScene("DordevelAdsTestScene");
            }
        }
    }
}
