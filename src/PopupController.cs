using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message popup with an OK button (runs the given action) and a close button.
/// </summary>
public class PopupController : MonoBehaviour
{
	public Text MessageText;
	private Action _onOk;

	public void Show(string text)
	{
		Show(text, null);
	}

	public void Show(string text, Action onOk)
	{
		MessageText.text = text;
		_onOk = onOk;
		gameObject.SetActive(true);
	}

	public void OnOkClick()
	{
		// Closed before the action runs, so an action that shows this popup again keeps it open.
		var onOk = _onOk;
		Close();
		if (onOk != null)
		{
			onOk();
		}
	}

	public void Close()
	{
		_onOk = null;
		gameObject.SetActive(false);
	}
}
