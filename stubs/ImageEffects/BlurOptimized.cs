// Stand-in for Unity Standard Assets image effects: not the real package. A behaviour to switch on and off; no blur is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
	}
}
