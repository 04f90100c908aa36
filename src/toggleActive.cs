/*
 * Each toggle call flips temp between active and inactive.
 */
using UnityEngine;

public class toggleActive : MonoBehaviour {
	
	public GameObject temp;

	public void toggle(){

		temp.SetActive(!temp.activeSelf);
	}
}
