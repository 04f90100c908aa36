/*
 * Destroys the GameObject it sits on whenever del is called.
 */
using UnityEngine;

public class ObjectDel : MonoBehaviour
{
	public void del()
	{
		Destroy (gameObject);
	}
}
