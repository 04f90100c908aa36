/*
 * Scales the camera field of view by 1 + (height/width − 2/3); 960×640 keeps it unchanged, while
 * 1136×640 gives about 0.897.
 */
using UnityEngine;

public class ScreenUnit : MonoBehaviour {
	
	
	float rate2;
	float rate1 = 0.6666667f;
	float height = 640;
	float width = 960;
	void Start( )
	{
		rate2 = (float)Screen.height/(float)Screen.width;
		this.gameObject.GetComponent<Camera>().fieldOfView *=(1 + (rate2 - rate1 ) );
	}
}
