// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): not the real package. The host side: frame loop, messages, input, time, scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string pendingScene, sceneName = "";
		internal static int frame;
		static bool pressPending, releasePending;
		static Vector2 pointer;
		static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
		static GameObject mouseTarget;

		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float at, repeat;
		}

		public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent == null).ToArray();

		// Every object in hierarchy order (roots in creation order, then depth first); a snapshot.
		internal static List<GameObject> Walk()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Roots)
			{
				Add(go.transform, list);
			}
			return list;
		}

		static void Add(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			t.children.ForEach(c => Add(c, list));
		}

		public static void Reset()
		{
			foreach (GameObject go in Roots)
			{
				DestroyNow(go);
			}
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			keysPending.Clear();
			pressPending = releasePending = false;
			Input.ClearFrame();
			Input.held = false;
			mouseTarget = null;
			pendingScene = null;
			frame = 0;
			Time.time = Time.deltaTime = 0f;
			Time.timeScale = 1f;
		}

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in Roots)
			{
				if (!go.keep)
				{
					DestroyNow(go);
				}
			}
			sceneName = name;
			build();
		}

		public static void Run(float seconds)
		{
			for (int i = Mathf.CeilToInt(seconds / FrameTime); i > 0; i--)
			{
				Step();
			}
		}

		public static void Step(float dt = FrameTime)
		{
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			DoInput();
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour mb in all)
			{
				if (!mb.started && mb.awake && mb.isActiveAndEnabled)
				{
					mb.started = true;
					MethodInfo m = Method(mb.GetType(), "Start");
					if (m != null && Run(mb, m, null) is System.Collections.IEnumerator routine)
					{
						mb.StartCoroutine(routine);
					}
				}
			}
			foreach (MonoBehaviour mb in all)
			{
				if (mb.started && mb.isActiveAndEnabled)
				{
					Call(mb, "Update");
				}
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && c.frame != frame && Time.time >= c.wakeAt && (c.waitFor == null || c.waitFor.done))
				{
					c.Advance();
				}
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.target == null)
				{
					invokes.Remove(i);
				}
				else if (Time.time >= i.at && invokes.Contains(i))
				{
					if (i.repeat > 0f)
					{
						i.at += i.repeat;
					}
					else
					{
						invokes.Remove(i);
					}
					Call(i.target, i.method);
				}
			}
			foreach ((Object obj, float at) d in destroys.ToArray())
			{
				if (d.at <= Time.time)
				{
					destroys.Remove(d);
					DestroyNow(d.obj);
				}
			}
			Input.ClearFrame();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		static List<MonoBehaviour> Behaviours() => Walk().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();

		public static void PointerDown(Vector2 screenPos)
		{
			pointer = screenPos;
			pressPending = true;
		}

		public static void PointerMove(Vector2 screenPos) => pointer = screenPos;
		public static void PointerUp() => releasePending = true;
		public static void KeyDown(KeyCode key) => keysPending.Add(key);

		static void DoInput()
		{
			Input.mousePosition = pointer;
			Input.keys.UnionWith(keysPending);
			keysPending.Clear();
			if (pressPending)
			{
				pressPending = false;
				Input.down = Input.held = true;
				Camera cam = Camera.main;
				Vector2 at = cam != null ? (Vector2)cam.ScreenToWorldPoint(pointer) : pointer;
				RaycastHit2D[] hits = Physics2D.RaycastAll(at, Vector2.zero);
				mouseTarget = hits.OrderBy(h => (h.point - (Vector2)h.transform.position).sqrMagnitude).Select(h => h.collider.gameObject).FirstOrDefault();
				Send(mouseTarget, "OnMouseDown");
			}
			else if (releasePending)
			{
				releasePending = false;
				Input.held = false;
				Input.up = true;
				Send(mouseTarget, "OnMouseUp");
				mouseTarget = null;
			}
			else if (Input.held)
			{
				Send(mouseTarget, "OnMouseDrag");
			}
		}

		static void Send(GameObject go, string message)
		{
			if (go != null && go.activeInHierarchy)
			{
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				{
					Call(mb, message);
				}
			}
		}

		public static void Focus(bool focus) => Broadcast("OnApplicationFocus", focus);
		public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);

		static void Broadcast(string message, bool value)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.isActiveAndEnabled)
				{
					Call(mb, message, value);
				}
			}
		}

		// Calls a message method (public or private, also of a base class) if the type has one.
		internal static bool Call(MonoBehaviour mb, string message, object arg = null)
		{
			MethodInfo m = Method(mb.GetType(), message);
			if (m != null)
			{
				Run(mb, m, arg);
			}
			return m != null;
		}

		static MethodInfo Method(Type type, string message)
		{
			if (!methods.TryGetValue((type, message), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
				{
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
				}
				methods[(type, message)] = m;
			}
			return m;
		}

		static object Run(MonoBehaviour mb, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awake)
			{
				mb.awake = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				Call(mb, "OnEnable");
			}
		}

		// Awake (once) and OnEnable to the newly active objects of a fresh hierarchy.
		internal static void Activate(List<GameObject> made)
		{
			foreach (GameObject go in made)
			{
				if (go.activeInHierarchy)
				{
					go.GetComponents<MonoBehaviour>().ToList().ForEach(Wake);
				}
			}
		}

		// Applies a change to activity (SetActive, SetParent) and sends OnEnable/OnDisable where it changed.
		internal static void ChangeActive(GameObject go, Action change)
		{
			List<GameObject> tree = new List<GameObject>();
			Add(go.transform, tree);
			bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
			change();
			List<GameObject> woke = new List<GameObject>();
			for (int i = 0; i < tree.Count; i++)
			{
				if (before[i] && !tree[i].activeInHierarchy)
				{
					Disable(tree[i]);
				}
				else if (!before[i] && tree[i].activeInHierarchy)
				{
					woke.Add(tree[i]);
				}
			}
			Activate(woke);
		}

		static void Disable(GameObject go)
		{
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				coroutines.ForEach(c => c.done |= c.owner == mb);
				if (mb.enabled && mb.awake)
				{
					Call(mb, "OnDisable");
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null || obj is Transform)
			{
				return;
			}
			if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					coroutines.ForEach(co => co.done |= co.owner == mb);
					if (mb.isActiveAndEnabled && mb.awake)
					{
						Call(mb, "OnDisable");
					}
					if (mb.awake)
					{
						Call(mb, "OnDestroy");
					}
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			if (!(obj is GameObject go))
			{
				obj.destroyed = true;
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			Add(go.transform, tree);
			tree.Where(g => g.activeInHierarchy).ToList().ForEach(Disable);
			foreach (GameObject g in tree)
			{
				foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
				{
					if (mb.awake)
					{
						Call(mb, "OnDestroy");
					}
				}
			}
			go.transform.parent?.children.Remove(go.transform);
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				g.components.ForEach(x => x.destroyed = true);
				objects.Remove(g);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount => Engine.frame;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1080 by 1920 in this stub; Unity gives the actual screen or window size in
		/// pixels.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
	}

	public static class Input
	{
		internal static bool down, held, up;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 is tracked, so buttons 1 and 2 always read false, while Unity reports the
		/// right and middle buttons too.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key) || (key == KeyCode.Mouse0 && down);

		internal static void ClearFrame()
		{
			down = up = false;
			keys.Clear();
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Mouse0 = 323
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		/// <summary>
		/// Reads whatever scene is loaded now, so a Scene kept across a load reports the new name,
		/// unlike Unity, where each Scene stays tied to its own scene.
		/// </summary>
		public string name => Engine.sceneName;
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
		public static Scene GetActiveScene() => new Scene();
	}
}
