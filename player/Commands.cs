/*
 * Turns each typed line into simulated input or system events on the running scene, stepping the
 * engine after each action so the scene reacts before the next command. Execute splits the line on
 * spaces and dispatches on the first word. Taps and drags send pointer events at the screen point
 * of a tagged object. Clicks invoke a named button found by walking the active hierarchy, and show
 * prints that same walk as text. Bad arguments are reported rather than thrown, and only quit
 * makes Execute return false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's typed commands: what a user's fingers, keys and the system do to the running
/// scene.
/// </summary>
public static class Commands
{
	private const int DragFrames = 6;

	/// <summary>
	/// Runs one command line. Returns false on quit.
	/// </summary>
	public static bool Execute(string line)
	{
		// RemoveEmptyEntries keeps runs of spaces from making empty words, so a blank line has no
		// words and is skipped.
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		try
		{
			switch (words[0])
			{
				case "wait":
					// Invariant culture makes a dot decimal parse the same under any locale.
					Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "tap":
					Press(Find(words[1], int.Parse(words[2])).transform);
					Engine.PointerUp();
					Engine.Step();
					break;
				case "drag":
					// Both ends use the same tag, so "drag piece 0 2" drags from the first to the
					// third object tagged piece.
					Drag(Find(words[1], int.Parse(words[2])).transform, Find(words[1], int.Parse(words[3])).transform);
					break;
				case "click":
					// Skips "click " so the rest, spaces included, is the button name; a bare
					// "click" throws ArgumentOutOfRangeException, which is reported below.
					Click(line.Trim().Substring(6).Trim());
					break;
				case "key":
					// Case is ignored, so "key escape" matches KeyCode.Escape.
					Engine.KeyDown(Enum.Parse<KeyCode>(words[1], true));
					Engine.Step();
					break;
				case "focus":
					Engine.Focus(bool.Parse(words[1]));
					break;
				case "pause":
					Engine.Pause(bool.Parse(words[1]));
					break;
				case "show":
					Console.Write(Show());
					break;
				case "quit":
					Quit();
					return false;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			// Missing words raise IndexOutOfRangeException, bad numbers or bools FormatException,
			// and unknown keys or tag indexes ArgumentException.
			Console.WriteLine("bad command: " + line.Trim() + " (" + e.Message + ")");
		}
		return true;
	}

	/// <summary>
	/// The app leaves the screen, as a device sends it to the background before it ends it, and
	/// PlayerPrefs are saved.
	/// </summary>
	public static void Quit()
	{
		Engine.Focus(false);
		Engine.Pause(true);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The index-th active object with the tag, in the order the engine finds them.
	/// </summary>
	public static GameObject Find(string tag, int index)
	{
		var found = GameObject.FindGameObjectsWithTag(tag);
		// Thrown as ArgumentException so Execute reports it and keeps reading.
		if (index < 0 || index >= found.Length)
		{
			throw new ArgumentException("there are " + found.Length + " active objects tagged " + tag);
		}
		return found[index];
	}

	private static Vector2 ScreenPoint(Transform target)
	{
		return Camera.main.WorldToScreenPoint(target.position);
	}

	private static void Press(Transform target)
	{
		Engine.PointerDown(ScreenPoint(target));
		Engine.Step();
	}

	private static void Drag(Transform from, Transform to)
	{
		var start = ScreenPoint(from);
		Press(from);
		for (var i = 1; i <= DragFrames; i++)
		{
			// The target's point is recomputed each frame, and i runs from 1 to 6, so the last
			// move lands on the target.
			Engine.PointerMove(Vector2.Lerp(start, ScreenPoint(to), (float)i / DragFrames));
			Engine.Step();
		}
		Engine.PointerUp();
		Engine.Step();
	}

	private static void Click(string name)
	{
		foreach (var go in Active())
		{
			var button = go.GetComponent<Button>();
			if (go.name == name && button != null)
			{
				// The search stops at the first active object with this name and a Button, even
				// when that button cannot be clicked.
				if (button.enabled && button.interactable)
				{
					button.onClick.Invoke();
					Engine.Step();
				}
				else
				{
					Console.WriteLine(name + " is disabled");
				}
				return;
			}
		}
		Console.WriteLine("no active button " + name);
	}

	private static IEnumerable<GameObject> Active()
	{
		var stack = new Stack<Transform>();
		// Roots and children are pushed in reverse so they pop in forward order, giving a
		// depth-first walk in hierarchy order.
		var roots = new List<GameObject>(Engine.Roots);
		for (var i = roots.Count - 1; i >= 0; i--)
		{
			stack.Push(roots[i].transform);
		}
		while (stack.Count > 0)
		{
			var tr = stack.Pop();
			// An inactive object's children are never pushed, so its whole subtree is skipped.
			if (tr == null || !tr.gameObject.activeSelf)
			{
				continue;
			}
			yield return tr.gameObject;
			for (var i = tr.childCount - 1; i >= 0; i--)
			{
				stack.Push(tr.GetChild(i));
			}
		}
	}

	/// <summary>
	/// The screen as text: every active object, indented by depth, with its position and what it
	/// shows.
	/// </summary>
	public static string Show()
	{
		var sb = new StringBuilder();
		foreach (var go in Active())
		{
			var depth = 0;
			for (var p = go.transform.parent; p != null; p = p.parent)
			{
				depth++;
			}
			var pos = go.transform.position;
			sb.Append(' ', depth * 2).Append(go.name).AppendFormat(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", pos.x, pos.y);
			var text = go.GetComponent<Text>();
			if (text != null)
			{
				sb.Append(" \"").Append(text.text).Append('"');
			}
			var image = go.GetComponent<Image>();
			// Fill is printed only below 1, so full images show none.
			if (image != null && image.fillAmount < 1f)
			{
				sb.AppendFormat(CultureInfo.InvariantCulture, " fill {0:0.##}", image.fillAmount);
			}
			// An Image's sprite wins; a SpriteRenderer is checked only when there is no Image.
			var sprite = image != null ? image.sprite : go.GetComponent<SpriteRenderer>() != null ? go.GetComponent<SpriteRenderer>().sprite : null;
			if (sprite != null)
			{
				sb.Append(" [").Append(sprite.name).Append(']');
			}
			sb.Append('\n');
		}
		return sb.ToString();
	}
}
