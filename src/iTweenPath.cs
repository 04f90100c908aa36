/*
 * Holds a speed and a list of Transforms for the inspector.
 */
using UnityEngine;
using System.Collections;

public class iTweenPath : MonoBehaviour {
    public float speed;
    public Transform[] paths;
	// Use this for initialization
    void Start()
    {
        Hashtable OutParams = new Hashtable();
    }
	
    void OnDrawGizmos()
    {

    }
}
