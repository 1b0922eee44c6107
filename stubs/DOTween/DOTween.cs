// Stand-in for DOTween (DG.Tweening): not the real package. Tweens and sequences advanced each frame by a hidden updater; ease is linear.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InExpo, OutExpo, InOutExpo, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce }

	public enum LoopType { Restart, Yoyo, Incremental }

	public abstract class Tween
	{
		internal float duration, time;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenCallback onComplete;
		internal bool paused, dead, nested, started;

		internal Tween()
		{
			DOTween.Add(this);
		}

		// Position inside one loop.
		internal abstract void At(float p);

		// Goes to total time t; true once the last loop is over.
		internal bool Goto(float t)
		{
			time = t;
			bool end = duration <= 0 || loops >= 0 && t >= duration * loops;
			int loop = end ? Math.Max(loops, 1) - 1 : (int)(t / duration);
			float p = end ? duration : t - loop * duration;
			// Incremental is treated like Restart here; in DOTween each Incremental loop instead
			// continues from the end value of the one before.
			At(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - p : p);
			return end;
		}

		internal void Step(float dt)
		{
			if (Goto(time + dt) && !dead)
			{
				dead = true;
				onComplete?.Invoke();
			}
		}

		/// <summary>
		/// includeDelay is ignored, as these tweens have no delay; in DOTween it decides whether a
		/// delay set on the tween is rewound too.
		/// </summary>
		public void Rewind(bool includeDelay = true)
		{
			Goto(0);
			paused = true;
		}

		public void Kill(bool complete = false)
		{
			if (complete && !dead)
			{
				Goto(duration * Math.Max(loops, 1));
				onComplete?.Invoke();
			}
			dead = true;
		}
	}

	public class Tweener : Tween
	{
		UnityEngine.Object target;
		Action begin;
		Action<float> set;

		internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> set)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
			this.set = set;
		}

		internal override void At(float p)
		{
			if (target == null)
			{
				dead = true;
				return;
			}
			if (!started)
			{
				started = true;
				begin();
			}
			set(duration > 0 ? p / duration : 1);
		}
	}

	public class Sequence : Tween
	{
		List<(float start, Tween t)> items = new List<(float, Tween)>();
		float last;

		public Sequence Append(Tween t)
		{
			return Insert(duration, t);
		}

		public Sequence Join(Tween t)
		{
			return Insert(items.Count > 0 ? items[items.Count - 1].start : 0, t);
		}

		Sequence Insert(float start, Tween t)
		{
			t.nested = true;
			items.Add((start, t));
			duration = Math.Max(duration, start + t.duration * Math.Max(t.loops, 1));
			return this;
		}

		// Only members whose span the move from the last position crosses are set: forward in order,
		// backward (yoyo, restart, rewind) in reverse, so the member holding the position is set last.
		internal override void At(float p)
		{
			bool back = p < last;
			float lo = Math.Min(p, last), hi = Math.Max(p, last);
			last = p;
			for (int i = 0; i < items.Count; i++)
			{
				var (start, t) = items[back ? items.Count - 1 - i : i];
				float full = t.duration * Math.Max(t.loops, 1);
				if ((p >= start || t.started) && start <= hi && start + full >= lo)
				{
					t.Goto(Math.Clamp(p - start, 0, full));
				}
			}
			started = true;
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence()
		{
			return new Sequence();
		}

		internal static void Add(Tween t)
		{
			if (DOTweenUpdater.live == null)
			{
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				DOTweenUpdater.live = go.AddComponent<DOTweenUpdater>();
			}
			DOTweenUpdater.live.tweens.Add(t);
		}

		internal static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, Func<T, T, float, T> lerp, float duration)
		{
			T from = default;
			return new Tweener(target, duration, () => from = get(), t => set(lerp(from, end, t)));
		}
	}

	// The hidden object DOTween keeps across scene loads; its tweens go with it.
	class DOTweenUpdater : MonoBehaviour
	{
		internal static DOTweenUpdater live;
		internal List<Tween> tweens = new List<Tween>();

		void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.dead && !t.paused && !t.nested)
				{
					t.Step(Time.deltaTime);
				}
			}
			tweens.RemoveAll(t => t.dead || t.nested);
		}
	}

	public static class TweenSettingsExtensions
	{
		/// <summary>
		/// The ease is dropped, even where left unset, whereas real DOTween uses OutQuad by
		/// default.
		/// </summary>
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			t.paused = false;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		static Vector3 V3(Vector3 a, Vector3 b, float t) => Vector3.Lerp(a, b, t);
		static float F(float a, float b, float t) => a + (b - a) * t;
		static Color C(Color a, Color b, float t) => new Color(F(a.r, b.r, t), F(a.g, b.g, t), F(a.b, b.b, t), F(a.a, b.a, t));

		public static Tweener DOScale(this Transform tr, Vector3 end, float duration) => DOTween.To(tr, () => tr.localScale, v => tr.localScale = v, end, V3, duration);
		public static Tweener DOScale(this Transform tr, float end, float duration) => tr.DOScale(new Vector3(end, end, end), duration);
		public static Tweener DOMove(this Transform tr, Vector3 end, float duration) => DOTween.To(tr, () => tr.position, v => tr.position = v, end, V3, duration);
		public static Tweener DOLocalMove(this Transform tr, Vector3 end, float duration) => DOTween.To(tr, () => tr.localPosition, v => tr.localPosition = v, end, V3, duration);
		public static Tweener DOAnchorPos(this RectTransform tr, Vector2 end, float duration) => DOTween.To(tr, () => tr.anchoredPosition, v => tr.anchoredPosition = v, end, (a, b, t) => (Vector2)Vector3.Lerp(a, b, t), duration);
		public static Tweener DOColor(this SpriteRenderer r, Color end, float duration) => DOTween.To(r, () => r.color, c => r.color = c, end, C, duration);
		public static Tweener DOColor(this Image i, Color end, float duration) => DOTween.To(i, () => i.color, c => i.color = c, end, C, duration);
		public static Tweener DOFade(this SpriteRenderer r, float end, float duration) => DOTween.To(r, () => r.color.a, a => r.color = new Color(r.color.r, r.color.g, r.color.b, a), end, F, duration);
		public static Tweener DOFade(this Image i, float end, float duration) => DOTween.To(i, () => i.color.a, a => i.color = new Color(i.color.r, i.color.g, i.color.b, a), end, F, duration);
	}
}
