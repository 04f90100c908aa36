/*
 * Forwards this object's 2D trigger entries to TriggerEnter subscribers, passing its own
 * GameObject and the other collider.
 */
using UnityEngine;


public class Game_TriggerCollider : MonoBehaviour {

	public delegate void TriggerHandler(GameObject e, Collider2D other);
	
	public event TriggerHandler TriggerEnter;
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		if(TriggerEnter != null)
		{
			TriggerEnter(this.gameObject, other);
		}
	}


}
