/*
 * Sets a 1136×640 windowed resolution once, when Start runs.
 */
using UnityEngine;

public class SetSize : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

		// 屏幕5s/4
		Screen.SetResolution (1136, 640, false);
	}
}
