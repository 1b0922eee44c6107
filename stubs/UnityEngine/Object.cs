// Stand-in for the Unity engine (UnityEngine): not the real package. Object: null-on-destroy equality, Instantiate (deep clone with remapped references), Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get => objectName; set => objectName = value; }

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj, float t = 0f)
		{
			if (!Dead(obj))
			{
				Engine.destroys.Add((obj, Time.time + t));
			}
		}


		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				// A child here marks the root of its hierarchy, so the whole tree survives
				// loading; Unity applies this only to root objects and warns for a child.
				go.transform.root.gameObject.keep = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Engine.Walk())
			{
				if (go.activeInHierarchy)
				{
					list.AddRange(go.GetComponents<T>());
				}
			}
			return list.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return Clone(original, parent, worldPositionStays ? Source(original).transform.position : null);
		}
		/// <summary>
		/// The rotation argument is ignored in this stub, unlike Unity, which gives the clone that
		/// rotation.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, position);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, parent, position);

		static GameObject Source(Object o) => o as GameObject ?? ((Component)o).gameObject;

		static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
		{
			if (Dead(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = CloneTree(Source(original), parent, map, made);
			root.name += "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					CopyFields(from, pair.Value, from.GetType(), map, 0);
				}
			}
			if (position.HasValue)
			{
				root.transform.position = position.Value;
			}
			foreach (GameObject go in made)
			{
				Engine.objects.Add(go);
			}
			Engine.Activate(made);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject from, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject go = new GameObject(from.name, false);
			made.Add(go);
			map[from] = go;
			go.tag = from.tag;
			go.activeSelf = from.activeSelf;
			Transform t = from.transform is RectTransform fr ? new RectTransform { sizeDelta = fr.sizeDelta } : new Transform();
			t.localPosition = from.transform.localPosition;
			t.localScale = from.transform.localScale;
			t.gameObject = go;
			go.components[0] = go.transform = t;
			map[from.transform] = t;
			if (parent != null)
			{
				t.parentT = parent;
				parent.children.Add(t);
			}
			foreach (Component c in from.components)
			{
				if (!(c is Transform))
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.gameObject = go;
					go.components.Add(copy);
					map[c] = copy;
				}
			}
			foreach (Transform child in from.transform.children)
			{
				CloneTree(child.gameObject, t, map, made);
			}
			return go;
		}

		// Copies what Unity serializes: public and [SerializeField] fields of serializable types, declared below Component.
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (; type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType))
					{
						f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
					}
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				return Serializable(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]);
			}
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Events.UnityAction) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine") || (t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System."));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsValueType)
			{
				return v;
			}
			if (v is Object o)
			{
				return map.TryGetValue(o, out Object m) ? m : o;
			}
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++)
				{
					copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				}
				return copy;
			}
			Type type = v.GetType();
			if (v is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map, depth));
				}
				return copy;
			}
			if (depth < 10 && !type.IsGenericType)
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(v, copy, type, map, depth + 1);
				return copy;
			}
			return v;
		}
	}
}
