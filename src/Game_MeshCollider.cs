/*
 * Forwards this object's 3D trigger entries to subscribers, passing its own GameObject and the
 * other collider.
 */
using UnityEngine;

public class Game_MeshCollider : MonoBehaviour
{
	
	public delegate void TriggerHandler(GameObject e, Collider other);

	public event TriggerHandler TriggerEnter;

	private void OnTriggerEnter(Collider other)
	{
		if(TriggerEnter != null)
		{
			TriggerEnter(this.gameObject, other);
		}
	}
}
