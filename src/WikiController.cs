using Dordevel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The creature book: one entry per creature level; the opened ones show sprite and name.
/// </summary>
public class WikiController : MonoBehaviour
{
	public bool ButtonsInit;
	public GameController Game;
	public GameObject EntryPrefab;
	public Transform Content;
	private GameObject[] _entries;

	public void Init()
	{
		if (!ButtonsInit)
		{
			_entries = new GameObject[Game.CatSprites.Length];
			for (var i = 0; i < _entries.Length; i++)
			{
				var position = Content.position + new Vector3(i % 5 * 200 - 400, -(i / 5) * 250, 0);
				_entries[i] = Instantiate(EntryPrefab, position, Quaternion.identity, Content);
				_entries[i].name = "WikiEntry" + (i + 1);
			}
			ButtonsInit = true;
		}
		ReSpawn(BaseProfile.instance.catsOpened);
	}

	/// <summary>
	/// Refreshes the entries after a new level (or a new universe); catsOpened decides what shows.
	/// </summary>
	public void ReSpawn(int level)
	{
		var catsOpened = BaseProfile.instance.catsOpened;
		for (var i = 0; i < _entries.Length; i++)
		{
			var opened = i <= catsOpened;
			var sprite = Game.CatSprites[i];
			_entries[i].GetComponent<Image>().sprite = opened ? sprite : null;
			_entries[i].transform.GetChild(0).GetComponent<Text>().text = opened ? Localizator.s(sprite.name) : Localizator.s("locked");
		}
	}
}
