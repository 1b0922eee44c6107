using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of copies of one prefab: an inactive copy is free, an active one is out.
/// </summary>
public class GOStack<T> where T : Component
{
	private readonly List<T> _items = new List<T>();
	private GameObject _prefab;
	private Transform _parent;

	public void Init(GameObject prefab, Transform parent, int count)
	{
		_prefab = prefab;
		_parent = parent;
		for (var i = 0; i < count; i++)
		{
			Make().gameObject.SetActive(false);
		}
	}

	public T Get()
	{
		foreach (var item in _items)
		{
			if (!item.gameObject.activeSelf)
			{
				item.gameObject.SetActive(true);
				return item;
			}
		}
		return Make();
	}

	public void Reset()
	{
		foreach (var item in _items)
		{
			item.gameObject.SetActive(false);
		}
	}

	private T Make()
	{
		var item = Object.Instantiate(_prefab, _parent).GetComponent<T>();
		_items.Add(item);
		return item;
	}
}
