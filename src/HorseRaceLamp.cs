/*
 * Makes a set of lamps blink in alternation: init sorts each child's "2" object into an even group
 * and an odd group, and the run coroutine started from Start swaps which group is lit every
 * interval seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HorseRaceLamp : MonoBehaviour {

    public int num;
    public float interval;
    private int showIndex;
    private int hideIndex;
    private List<GameObject> lightList1_2 = new List<GameObject>();
    private List<GameObject> lightList2_2 = new List<GameObject>();

    void Start()
    {
        // The lists are filled here before run starts, so both groups are ready when the first
        // tick reads them.
        init();
        StartCoroutine("run");
    }

    IEnumerator run()
    {
        int i = 0;
        while (true)
        {
            yield return new WaitForSeconds(interval);

            // Even ticks light the even-indexed children and turn off the odd ones, and odd ticks
            // swap them. With interval 0.5, each group is lit for 0.5 s out of every 1 s.
            if(i%2==0)
            {
                foreach(GameObject go in lightList1_2)
                {
                    go.SetActive(true);
                }
                foreach(GameObject go in lightList2_2)
                {
                    go.SetActive(false);
                }
            }
            else
            {
                foreach (GameObject go in lightList1_2)
                {
                    go.SetActive(false);
                }
                foreach (GameObject go in lightList2_2)
                {
                    go.SetActive(true);
                }
            }
            i++;
        }
    }

    Color getbrightColor()
    {
        int rand = UnityEngine.Random.Range(0, 3);
        Color color = new Color(rand == 0 ? 1 : UnityEngine.Random.value, rand == 1 ? 1 : UnityEngine.Random.value, rand == 2 ? 1 : UnityEngine.Random.value);
        return color;
    }

    void init()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject go = transform.GetChild(i).FindChild("2").gameObject;
            if (i % 2 == 0)
            {
                lightList1_2.Add(go);
            }
            else
            {
                // Odd children start hidden, so the two groups are already out of phase before the
                // first tick.
                go.SetActive(false);
                lightList2_2.Add(go);
            }
        }
    }
}
