/*
 * Hides its GameObject once every listed particle is gone or finished; a listed object without a
 * ParticleSystem keeps it visible.
 */
using UnityEngine;

public class ParticleItem : MonoBehaviour {
	
	public GameObject[] particleList;
	
	void LateUpdate (){
		bool destory = true;
		foreach(GameObject go in particleList){
			if(go != null){
				if(go.GetComponent<ParticleSystem>() == null || go.GetComponent<ParticleSystem>().IsAlive()){
					destory = false;
				}
			}
		}
		if(destory){
			gameObject.SetActive(false);
		}
	}
	
}
