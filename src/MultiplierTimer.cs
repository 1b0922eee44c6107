using UnityEngine;

/// <summary>
/// The coin multiplier's remaining time, shown by GameController.MultiTimerClick.
/// </summary>
public class MultiplierTimer : MonoBehaviour
{
	public int CurrentTime;
}
