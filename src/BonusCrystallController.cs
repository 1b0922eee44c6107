using UnityEngine;

/// <summary>
/// The crystal a merge can give: it rises from the merge point, then hides.
/// </summary>
public class BonusCrystallController : Fish
{
	public void ShowAt(Vector3 position)
	{
		gameObject.SetActive(true);
		Rise(position);
	}
}
