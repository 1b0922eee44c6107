using UnityEngine;

/// <summary>
/// Sits on the sale button; whether the special offer is on sale is kept in the profile.
/// </summary>
public class OfferTimer : MonoBehaviour
{
	public bool ActiveOffer
	{
		get { return BaseProfile.instance.OfferActive == 1; }
		set
		{
			BaseProfile.instance.OfferActive = value ? 1 : 0;
			// An offer that is over takes its sale button away.
			if (!value)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
