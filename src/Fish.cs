using UnityEngine;

/// <summary>
/// A coin that rises from a creature for a second, then goes back to its stack (inactive).
/// </summary>
public class Fish : MonoBehaviour
{
	private const float Duration = 1f;
	private float _time;

	public void Rise(Vector3 from)
	{
		transform.position = from;
		_time = 0f;
	}

	protected void Update()
	{
		_time += Time.deltaTime;
		transform.position += new Vector3(0f, Time.deltaTime, 0f);
		if (_time >= Duration)
		{
			gameObject.SetActive(false);
		}
	}
}
