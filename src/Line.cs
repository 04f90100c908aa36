/*
 * Animates one reel of five tiles spaced 90 units apart, scrolling them downward and recycling the
 * bottom tile to the top. indexArray maps slot order (0 at the top, 4 at the bottom) to entries of
 * items. UpdateMove shifts every tile by STEP per call; when the bottom tile reaches -90,
 * OnComplete moves it to y 360, gives it a random symbol and rotates the mapping. StartAct resets
 * positions and mapping, while LastRoll plants the chosen tile type and requests a stop. The stop
 * takes effect at the next wrap, after which GetResult reads slot 4.
 */
using UnityEngine;
using DG.Tweening;

public enum LineState
{
    Start,
    Stoping,
    Stoped
}

public class Line : MonoBehaviour
{

    /// <summary>
    /// Distance each tile moves per UpdateMove call; 90 / 15 gives six calls between wraps.
    /// </summary>
    const int STEP = 15;
    public int idx;
    public int currentIndex;
    public int Result;
    public Tile[] items;
    public int lastIndex = 4;

    /// <summary>
    /// indexArray[s] is the index into items of the tile currently in slot s.
    /// </summary>
    private int[] indexArray;
    public LineState lineState;

    private Vector3 pos0;
    private Vector3 pos1;
    private Vector3 pos2;
    private Vector3 pos3;
    private Vector3 pos4;

    private Tile lastTile;

    void Start()
    {
        indexArray = new int[] { 0, 1, 2, 3, 4 };

        items[0].transform.localPosition = new Vector3(0, 360, 0);
        items[1].transform.localPosition = new Vector3(0, 270, 0);
        items[2].transform.localPosition = new Vector3(0, 180, 0);
        items[3].transform.localPosition = new Vector3(0, 90, 0);
        items[4].transform.localPosition = new Vector3(0, 0, 0);


    }

    public void UpdateMove()
    {
        if (lineState == LineState.Stoped) return;

        // Cached before moving so the wrap test and OnComplete act on the tile that was at the
        // bottom for this step.
        lastIndex = indexArray[4];

        pos0 = items[indexArray[0]].transform.localPosition;
        pos1 = items[indexArray[1]].transform.localPosition;
        pos2 = items[indexArray[2]].transform.localPosition;
        pos3 = items[indexArray[3]].transform.localPosition;
        pos4 = items[indexArray[4]].transform.localPosition;

        pos0 = new Vector3(0, pos0.y - STEP, 0);
        pos1 = new Vector3(0, pos1.y - STEP, 0);
        pos2 = new Vector3(0, pos2.y - STEP, 0);
        pos3 = new Vector3(0, pos3.y - STEP, 0);
        pos4 = new Vector3(0, pos4.y - STEP, 0);

        items[indexArray[0]].transform.localPosition = pos0;
        items[indexArray[1]].transform.localPosition = pos1;
        items[indexArray[2]].transform.localPosition = pos2;
        items[indexArray[3]].transform.localPosition = pos3;
        items[indexArray[4]].transform.localPosition = pos4;

        // Moving in steps of 15 from y 0, the bottom tile reaches exactly -90 after six calls,
        // which leaves the slot above it at exactly 0.
        if (items[lastIndex].transform.localPosition.y <= -0 - 90)
        {
            // A stop requested by StopAct or LastRoll only lands here at a wrap, so the reel halts
            // with its tiles on the 90-unit grid.
            if (lineState == LineState.Stoping)
            {
                mainGameMusic.instance.stoproll();
                mainGameMusic.instance.endroll();
                lineState = LineState.Stoped;
            }
            OnComplete(-1);
        }
    }


    public void StartAct()
    {
        items[0].transform.localPosition = new Vector3(0, 360, 0);
        items[1].transform.localPosition = new Vector3(0, 270, 0);
        items[2].transform.localPosition = new Vector3(0, 180, 0);
        items[3].transform.localPosition = new Vector3(0, 90, 0);
        items[4].transform.localPosition = new Vector3(0, 0, 0);

        indexArray[0] = 0;
        indexArray[1] = 1;
        indexArray[2] = 2;
        indexArray[3] = 3;
        indexArray[4] = 4;

        lineState = LineState.Start;
        // After the reset this is item 1, the tile in slot 1.
        currentIndex = indexArray[1];
        lastIndex = indexArray[4];
        // Only the line whose idx is 0 starts the roll sound.
        if (idx == 0)
            mainGameMusic.instance.roll();
    }

    public void StopAct()
    {
        Debug.Log("StopAct");
        lineState = LineState.Stoping;
    }

    void OnComplete(int tileType)
    {
        Vector3 lastTilePos = items[lastIndex].transform.position;
        items[lastIndex].gameObject.SetActive(false);
        items[lastIndex].transform.localPosition = new Vector3(0, 360, 0);
        items[lastIndex].gameObject.SetActive(true);
        items[lastIndex].SetTileType(SlotMachine.RandomSymbols());

        // Decrementing every entry with wrap-around rotates the mapping: {0,1,2,3,4} becomes
        // {4,0,1,2,3}, putting the recycled tile in slot 0 and shifting each other tile down one
        // slot.
        for (int i = 0; i < indexArray.Length; i++)
        {
            indexArray[i] = indexArray[i] - 1;
            if (indexArray[i] < 0)
            {
                indexArray[i] = 4;
            } 
        }

        // After the final wrap, lastTile has just become slot 4 at y 0, and it is pushed down to
        // -20 and back up as a bounce.
        if (lineState == LineState.Stoped && lastTile != null)
        {
            TweenMove2Back2(lastTile.transform, new Vector3(0, -20, 0), new Vector3(0, 0, 0), null);
        }
    }

    public int GetResult()
    {
        // The tile a stopped reel shows is the one in slot 4, where LastRoll's tile ends up.
        return items[indexArray[4]].GetTileType();
    }

    public void LastRoll(int tileType)
    {
        // The tile in slot 3 moves into slot 4 at the next wrap, which is the wrap that halts the
        // reel, so this tile type is what GetResult returns.
        lastTile = items[indexArray[3]];
        items[indexArray[3]].SetTileType(tileType);
        lineState = LineState.Stoping;
    }

    void TweenMove2Back(int index, Transform tr, Vector3 pos1, float duration, TweenCallback action)
    {
        if (idx == 0)
        {
            Debug.LogFormat("{0}, {1}", index, pos1.y);
        }
        // Moves tr to the pos1 argument and then to the pos2 field, which holds the last position
        // UpdateMove computed for slot 2, taking 0.2 s for each move.
        Sequence seq = DOTween.Sequence();
        seq.Append(tr.DOLocalMove(pos1, 0.2f, false)).SetEase(Ease.Linear);
        seq.Append(tr.DOLocalMove(pos2, 0.2f, false)).SetEase(Ease.Linear);
        seq.OnComplete(action);
        seq.OnComplete(action);
    }

    void TweenMove2Back2(Transform tr, Vector3 pos1, Vector3 pos2, TweenCallback action)
    {
        Sequence seq = DOTween.Sequence();
        // Two 0.1 s moves run in sequence, with linear easing set on the sequence; action runs
        // when both have finished.
        seq.Append(tr.DOLocalMove(pos1, 0.1f, false)).SetEase(Ease.Linear);
        seq.Append(tr.DOLocalMove(pos2, 0.1f, false)).SetEase(Ease.Linear);
        seq.OnComplete(action);
    }
}
