/*
 * Places meld markers for each of four players. NewGangPoint picks the player's anchor array from
 * mainViewControl, and newHelp clones a prefab under the next free anchor. The clone is recorded
 * in player_ed and that player's count advances. Reset destroys every recorded clone and zeroes
 * the counts, so anchors are reused from the first slot.
 */
using System.Collections.Generic;
using UnityEngine;
public class pengPoint : MonoBehaviour
{
    public static pengPoint instance;
    /// <summary>
    /// One four-slot array per player, created in Awake, holding the clones so Reset can destroy
    /// them.
    /// </summary>
    public List<GameObject[]> player_ed = new List<GameObject[]>();
    [HideInInspector]
    public int[] player_number = new int[4];
    const int max = 4;

    private void Awake()
    {
        for (int i = 0; i < 4; i++)
        {
            player_ed.Add(new GameObject[4]);
        }
        pengPoint.instance = this;
        player_number = new int[4];
    }
    public void Reset()
    {
        for (int i = 0; i < 4; i++)
        {
            GameObject[] a = player_ed[i];
            for (int j = 0; j < a.Length; j++)
            {
                if (a[j] != null)
                {
                    Destroy(a[j]);
                    a[j] = null;
                }
            }
        }
        player_number = new int[4];
    }
    public GameObject NewGangPoint(int playID, int pointType)
    {
        GameObject go = null;
        GameObject[] gos = null;
        if (playID == 0)
        {
            gos = mainViewControl.Instance.pengPoint0;
        }
        else if (playID == 1)
        {
            gos = mainViewControl.Instance.pengPoint1;
        }
        else if (playID == 2)
        {
            gos = mainViewControl.Instance.pengPoint2;
        }
        else if (playID == 3)
        {
            gos = mainViewControl.Instance.pengPoint3;
        }
        // When the count is above max, an error is logged and null is returned without creating
        // anything.
        if (player_number[playID] > max)
        {
            Debug.LogError(playID + ", peng point is out.");
            return null;
        }
        go = newHelp(gos[player_number[playID]], pointType);
        player_ed[playID][player_number[playID]] = go;
        player_number[playID]++;
        return go;
    }
    public GameObject newHelp(GameObject point, int pointType)
    {
        //0:暗杠  1:明杠  2:碰
        GameObject go = null;
        // Type 0 clones AGang, types 1 and 2 both clone Gang, and any other type returns null.
        // Each clone takes the anchor's position and rotation and becomes its child at unit local
        // scale.
        if (pointType == 0)
        {
            go = PAIAllLoad.Instance.AGang as GameObject;
            go = (Instantiate(go, point.transform.position, point.transform.rotation) as GameObject);
            go.transform.parent = point.transform;
            go.transform.localScale = Vector3.one;
        }
        if (pointType == 1)
        {
            go = PAIAllLoad.Instance.Gang as GameObject;
            go = (Instantiate(go, point.transform.position, point.transform.rotation) as GameObject);
            go.transform.parent = point.transform;
            go.transform.localScale = Vector3.one;
        }
        if (pointType == 2)
        {
            go = PAIAllLoad.Instance.Gang as GameObject;
            go = (Instantiate(go, point.transform.position, point.transform.rotation) as GameObject);
            go.transform.parent = point.transform;
            go.transform.localScale = Vector3.one;
        }
        return go;
    }
}
