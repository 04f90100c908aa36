/*
 * Holds coroutines that fade this object's AudioSource in or out at 0.5 volume per second, so a
 * full fade takes about two seconds; the public volume methods do nothing.
 */
using UnityEngine;
using System.Collections;
using System;

public class MusicSound : MonoBehaviour {
	
	public void MusicVolumeUp() {
	}
	
	public void MusicVolumeDown() {
	}

    IEnumerator DoMusicVolumeUp()
    {
        AudioSource audio = GetComponent<AudioSource>();
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (audio.volume < 1f)
            {
                audio.volume += Time.deltaTime * 0.5f;
            }
            else
            {
                break;
            }
        }
    }
	
	IEnumerator DoMusicVolumeDown() {
		AudioSource audio = GetComponent <AudioSource>();
		while (true) {
            yield return new WaitForEndOfFrame();
            if (audio.volume > 0)
            {
                audio.volume -= Time.deltaTime * 0.5f;
            }
            else
            {
                // At silence, the object named global is only paused and keeps its source; any
                // other object has its AudioSource stopped and the component destroyed.
                if (!name.Equals("global"))
                {
                    audio.Stop();
                    GameObject.Destroy(audio);
                }
                else
                {
                    audio.Pause();
                }
                break;
            }
		}
	}
}
