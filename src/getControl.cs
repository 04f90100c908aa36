/*
 * Animates a newly drawn tile into its sorted slot in the hand. The tile is lifted to paths[1],
 * tilted and moved to paths[2], then straightened, after which the hand is re-sorted. The target
 * slot is added as paths[3] and removed at the end. The moving flag holds back later inserts until
 * the current one finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class getControl : MonoBehaviour
{
    public List<Transform> paths;
    GameObject a;
    GameObject b;
    GameObject c;

    public GameObject playerGUI;

    public bool moving;
    public int cardName;

    #region
    public void get(GameObject a1, int name)
    {
        a = a1;
        cardName = name;
        a.transform.position = paths[0].transform.position;
    }

    /// <summary>
    /// The drawn tile starts at paths[1] and slides down to paths[0].
    /// </summary>
    public void MoCard(GameObject a1, int name)
    {
        a = a1;
        cardName = name;
        a.transform.position = paths[1].transform.position;
        a.transform.DOMove(paths[0].transform.position, 0.2f);
    }

    public void nullOfNew()
    {
        a = null;
    }

    #endregion

    public void CardInsert()
    {
        StartCoroutine(InsertDo());
    }

    IEnumerator InsertDo()
    {
        if (a == null)
        {
            moving = false;
			playerhandpoints.instance.sorePAIDing(1);
            yield break;
        }
        while (moving)
        {
            Debug.LogError("On moving");
            yield return new WaitForFixedUpdate();
        }
        // The held tile is checked again after the wait, because the tile may have been cleared
        // while the earlier insert was running.
        if (a == null)
        {
            playerhandpoints.instance.sorePAIDing(1);
            yield break;
        }
        moving = true;
        playerhandpoints handpoint = playerhandpoints.instance;
        int soreNo = handpoint.getPoint(a);

        yield return new WaitForSeconds(0.02f);

        b = mainViewControl.Instance.playerPoints[soreNo];
        c = this.gameObject;
        // This expects exactly three path entries beforehand, so the slot becomes index 3. Reset
        // and AnimationEnd both remove index 3.
        paths.Add(b.transform);
        // Slot 12 skips the animation: the tile is reparented and the hand is re-sorted straight
        // away.
        if (soreNo == 12)
        {
            Reset();
            yield break;
        }
        // Only x is taken from the slot, so the tile drops in directly above its final column.
        paths[2].transform.position = new Vector3(mainViewControl.Instance.playerPoints[soreNo].transform.position.x, paths[2].transform.position.y, paths[2].transform.position.z);
        a.transform.DOMove(paths[1].transform.position, 0.1f).SetEase(Ease.OutCirc).OnComplete(FirstStep);

    }

    void FirstStep()
    {
        a.transform.DORotate(new Vector3(0, 0, -15), 0.2f);
        a.GetComponent<newMa>().changeMaj(2);
        a.transform.DOMove(paths[2].transform.position, 0.2f).SetEase(Ease.OutCirc).OnComplete(ReUp);
    }

    void Reset()
    {
        a.transform.parent = playerGUI.transform;
        paths[3] = null;
        paths.RemoveAt(3);
        a = null;
        playerhandpoints.instance.sorePAIDing(1);
        moving = false;
    }

    void ReUp()
    {
        a.transform.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(AnimationEnd);
        // Sorting starts while the straightening tween is still running. AnimationEnd then clears
        // the tile and the moving flag.
        playerhandpoints.instance.sorePAIDing(1);
    }

    void AnimationEnd()
    {
        a.transform.parent = playerGUI.transform;
        paths[3] = null;
        paths.RemoveAt(3);
        a = null;
        moving = false;
    }
}
