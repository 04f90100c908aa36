/*
 * Start is empty, so this component does nothing at runtime.
 */
using UnityEngine;
using DG.Tweening;

public class LoadingGame : MonoBehaviour
{
	void Start(){
	}
}
