// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events): not the real package. UI components as plain data; events as listener lists.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		[SerializeField] List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void RemoveListener(UnityAction call) => listeners.Remove(call);
		public void RemoveAllListeners() => listeners.Clear();
		public void Invoke()
		{
			foreach (UnityAction l in listeners.ToArray())
			{
				l();
			}
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		/// <summary>
		/// Nothing in this stub invokes onClick on input, unlike Unity's Button, which fires it on
		/// a click or submit; callers must Invoke it themselves.
		/// </summary>
		public Button.ButtonClickedEvent onClick = new Button.ButtonClickedEvent();

		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : MonoBehaviour
	{
		public bool vertical = true, horizontal = true;
	}
}
