/*
 * Cycles a character between its base "idle1" clip and extra idle clips. After a random wait
 * between minTime and maxTime, it cross-fades to the next clip listed in randoms. It waits for
 * that clip's length, then returns to idle1 and starts the wait again. PlayIdle2 and PlayIdle1
 * call each other to form the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeskCharacterAnim : MonoBehaviour {//播放影片用

    public Animation anim;
    public int[] randoms;
    int r;
    public float minTime = 5;
    public float maxTime = 10;

    void Start () {
        if(anim == null)
        {
            anim = GetComponent<Animation>();
        }
        StartCoroutine(PlayIdle2());
    }

    IEnumerator PlayIdle2()
    {
        
        yield return new WaitForSeconds(UnityEngine.Random.Range(minTime, maxTime));
        // r is advanced before use, so playback starts at randoms[1]. With randoms {2, 3}, the
        // clips play in the order idle3, idle2, idle3 and so on.
        r++;
        if (r == randoms.Length)
        {
            r = 0;
        }
        anim.CrossFade("idle" + randoms[r]);
        yield return new WaitForSeconds(anim["idle" + randoms[r]].length);
        // Stops every coroutine on this behaviour, so only the one PlayIdle1 starts next keeps the
        // loop going.
        StopAllCoroutines();
        PlayIdle1();
    }

    void PlayIdle1()
    {
        anim.CrossFade("idle1");
        StartCoroutine(PlayIdle2());
    }

    public void SetRandoms(int[] _randoms)
    {
        // A null array is ignored and the current list is kept.
        if(_randoms!= null)
        {
            randoms = _randoms;
        }
    }
}
