/*
 * Destroys its GameObject 1.5 seconds after Start, then asks UIManager, if present, to close the
 * wait for chair.
 */
using UnityEngine;

public class destorytexiaoSCMJ : MonoBehaviour {
	
	public GameObject[] particleList;
	[HideInInspector]
	public int chair = -1;
	
	// Use this for initialization
	void Start ()
	{
		Invoke("destorys", 1.5f);
	}
	
	void destorys()
	{
		Destroy(gameObject);
		if(UIManager.instance){
			UIManager.instance.closeWait(chair);
		}
	}
}
