// Stand-in for the Unity engine (UnityEngine): not the real package. GameObject: components, activation, messages, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		public Transform transform { get; internal set; }
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (register)
			{
				Engine.objects.Add(this);
			}
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (value != activeSelf)
			{
				Engine.ChangeActive(this, () => activeSelf = value);
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
				{
					if (need != null && GetComponent(need) == null)
					{
						AddComponent(need);
					}
				}
			}
			if (type == typeof(RectTransform))
			{
				return transform as RectTransform ?? Transform.MakeRect(this);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy && c is MonoBehaviour mb)
			{
				Engine.Wake(mb);
			}
			return c;
		}

		public T GetComponent<T>() => Array.Find(GetComponents<T>(), c => true);
		public Component GetComponent(Type type) => components.Find(c => !c.destroyed && type.IsInstanceOfType(c));
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T t)
				{
					list.Add(t);
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (includeInactive || go.activeInHierarchy)
			{
				list.AddRange(go.GetComponents<T>());
				foreach (Transform child in go.transform.children.ToArray())
				{
					Collect(child.gameObject, list, includeInactive);
				}
			}
		}

		/// <summary>
		/// Searches inactive objects too; Unity's form without arguments returns components on
		/// active objects only.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			bool received = false;
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
			{
				received |= Engine.Call(mb, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Walk())
			{
				// Compares the whole name only; Unity's Find also takes a path with slashes and
				// walks the hierarchy along it.
				if (go.activeInHierarchy && go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// An unknown tag just gives an empty array here; Unity throws for a tag that is not
		/// defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.Walk())
			{
				if (go.activeInHierarchy && go.tag == tag)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}

	}
}
