/*
 * Returns the object to its pool once its AudioSource clip has played for the clip's full length,
 * or right away if no clip is set. It runs whenever init is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishSound : MonoBehaviour {

    private AudioSource audioSource;
    public void init()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        if (audioSource.clip != null)
        {
            float _time = audioSource.clip.length;
            StartCoroutine(waitRecycle(_time));
        }
        else
        {
            gameObject.Recycle();
        }
    }

    IEnumerator waitRecycle(float _time)
    {
        yield return new WaitForSeconds(_time);
        gameObject.Recycle();

        audioSource.clip = null;    
    }
}
