/*
 * Lays out chair 0's hand tiles over the slots in mainViewControl.playerPoints and tracks them in
 * player_stand. After sorting, tiles are right-aligned so the last one sits in slot 12: n tiles
 * occupy slots 13-n to 12. SortByName orders by the numeric object name and pushes que tiles to
 * the end through playerControl.IfQue, so playerControl.instance must exist before any sort.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class playerhandpoints : MonoBehaviour
{
    public static playerhandpoints instance;

    public List<GameObject> player_stand;
	
    private void Awake()
    {
        instance = this;
        player_stand = new List<GameObject>();
    }

    // 返回牌将要抽到位置点的下标
    public int getPoint(GameObject re)
    {
        player_stand.Add(re);
        player_stand.Sort(SortByName);
        int index = 0;
        for (int i = 0; i < player_stand.Count; i++)
        {
            if (player_stand[i] == re)
            {
                index = i;
                break;
            }
        }
        // Example: with 5 tiles after the add and re at sorted index 2, the slot is 13 - 5 + 2 =
        // 10.
        return 13 - player_stand.Count + index;
    }

    public GameObject addChild(GameObject prefab)
    {
        GameObject go = (GameObject)Instantiate(prefab);
        player_stand.Add(go);
        int idx = player_stand.Count - 1;
        Transform t = go.transform;
        // New tiles go to slot Count-1, left-aligned, until sorePAIDing moves them into the
        // right-aligned layout.
        GameObject p = mainViewControl.Instance.playerPoints[idx];
        t.parent = p.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = p.layer;
        return go;
    }

    public void DestoryChild(GameObject destory)
    {
        player_stand.Remove(destory);
        Destroy(destory);
    }

    public void sorePAIDing(int model)
    {
        // model :1 mo
        if (model == 0)
        {
            // Model 0 snaps tiles into place, any other model moves them with a 0.2 s DOTween.
            // Sorting comes before detaching because ties compare parent names.
            player_stand.Sort(SortByName);
            for (int i = 0; i < player_stand.Count; i++)
            {
                player_stand[i].transform.parent = null;
            }
            var move = 13 - player_stand.Count;
            for (int i = 0; i < player_stand.Count; i++)
            {
                player_stand[i].transform.parent = mainViewControl.Instance.playerPoints[move].transform;
                player_stand[i].transform.position = mainViewControl.Instance.playerPoints[move].transform.position;
                move++;
            }
        }
        else
        {
            player_stand.Sort(SortByName);
			for (int i = 0; i < player_stand.Count; i++)
			{
				player_stand[i].transform.parent = null;
			}
			var move = 13 - player_stand.Count;
			for (int i = 0; i < player_stand.Count; i++)
			{
				player_stand[i].transform.parent = mainViewControl.Instance.playerPoints[move].transform;
				player_stand[i].transform.DOMove(
                    mainViewControl.Instance.playerPoints[move].transform.position, 0.2f);
				move++;
			}
        }
    }

    public int SortByName(GameObject a, GameObject b)
    {
        int A = int.Parse(a.name);
        int B = int.Parse(b.name);
        if (playerControl.instance.IfQue(A, 0))
        {
            // Adding 40 lifts que tiles above every card in 11-39, so 25 becomes 65 and sorts
            // after 39.
            A += 40;
        }
        if (playerControl.instance.IfQue(B, 0))
        {
            B += 40;
        }
        if (A < B)
        {
            return -1;
        }
        if (A > B)
        {
            return 1;
        }
        // Equal values fall back to comparing parent object names, so both tiles need a parent
        // whenever the list is sorted.
        var longA = a.transform.parent.name;
        var longB = b.transform.parent.name;
        return string.Compare(longA, longB);
    }
}
