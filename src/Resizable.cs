/*
 * Keeps a windowed player at the game's 1280:738 shape: when the window's width changes the
 * height follows, and when only its height changes the width follows. Full screen is left alone.
 */
using UnityEngine;

public class Resizable : MonoBehaviour
{
	// 1280/738, the shape the UI is laid out for.
	private const float ratio = 1.7344173f;

	private int lastWidth;
	private int lastHeight;

	void Start ()
	{
		lastWidth = Screen.width;
		lastHeight = Screen.height;
	}

	void Update ()
	{
		if (Screen.fullScreen)
		{
			return;
		}
		if (Screen.width != lastWidth)
		{
			Screen.SetResolution (Screen.width, Mathf.RoundToInt (Screen.width / ratio), false);
		}
		else if (Screen.height != lastHeight)
		{
			Screen.SetResolution (Mathf.RoundToInt (Screen.height * ratio), Screen.height, false);
		}
		lastWidth = Screen.width;
		lastHeight = Screen.height;
	}
}
