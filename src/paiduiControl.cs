/*
 * Builds, animates and consumes the tile wall. NewPAI lowers CONTROL, then PaiStart clones two
 * tiles per stack on four sides and tweens the sides to fixed positions. The AllEnd coroutine
 * waits for all four completion callbacks before raising CONTROL and calling StartGame. destoryPAI
 * then removes tiles one at a time from a random starting stack, and destoryALL clears what
 * remains. Reset restores the sides and the start flag for the next round.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
public class paiduiControl : MonoBehaviour
{
    /// <summary>
    /// Each stack slot gets a two-element array, index 0 for the lower tile and 1 for the upper.
    /// The side start positions and dong's parent are captured so Reset can put the sides back.
    /// </summary>
    private void Awake()
    {
        paiduiControl.Instance = this;
        for (int i = 0; i < 72; i++)
        {
            this.plist[i] = new GameObject[2];
        }
        this.fenStartPoints = new Vector3[4];
        this.fenTrans = this.dong.transform.parent;
        this.fenStartPoints[0] = this.dong.transform.localPosition;
        this.fenStartPoints[1] = this.nan.transform.localPosition;
        this.fenStartPoints[2] = this.xi.transform.localPosition;
        this.fenStartPoints[3] = this.bei.transform.localPosition;
        this.fenEndPoints = new Vector3[4];
        this.fenEndPoints[0] = new Vector3(-3.27f, -4.57f, 0.22f);
        this.fenEndPoints[1] = new Vector3(5.01f, -3.049f, 0.153f);
        this.fenEndPoints[2] = new Vector3(3.22f, 4.79f, -0.1f);
        this.fenEndPoints[3] = new Vector3(-5.05f, 3.07f, 0f);
    }

    public void Reset()
    {
        // Clearing the flags, start and the wall position lets PaiStart run again and makes
        // CheckALL wait for fresh callbacks.
        this.end[0] = (this.end[1] = (this.end[2] = (this.end[3] = false)));
        this.open = 0;
        this.upORdown = 2;
        this.start = false;
        this.dong.transform.parent = this.fenTrans;
        this.dong.transform.localPosition = this.fenStartPoints[0];
        this.nan.transform.parent = this.fenTrans;
        this.nan.transform.localPosition = this.fenStartPoints[1];
        this.xi.transform.parent = this.fenTrans;
        this.xi.transform.localPosition = this.fenStartPoints[2];
        this.bei.transform.parent = this.fenTrans;
        this.bei.transform.localPosition = this.fenStartPoints[3];
        // Only the first 54 slots are filled by PaiStart; the rest stay null.
        for (int i = 0; i < 72; i++)
        {
            UnityEngine.Object.Destroy(this.plist[i][0]);
            UnityEngine.Object.Destroy(this.plist[i][1]);
        }
    }

    public void PaiStart()
    {
        // Ignores repeated calls until Reset clears the flag, so a second NewPAI in one round
        // builds no second wall.
        if (this.start)
        {
            return;
        }
        this.start = true;
        HeadControl.instance.WashCard();
        // dong and xi get 14 stacks each, at slots 0–13 and 27–40; nan and bei get 13 each, at
        // 14–26 and 41–53. That gives 54 stacks and 108 tiles. Stack i sits w·i along the tile's
        // own x axis, with its upper tile h higher, and every tile is cloned from list entry 11.
        for (int i = 0; i < 14; i++)
        {
            GameObject pai = (PAIAllLoad.Instance.PAIALLList[11] as GameObject);
            pai = (UnityEngine.Object.Instantiate(pai, this.dong.transform.position, this.dong.transform.rotation) as GameObject);
            this.plist[i][0] = pai;
            pai.transform.parent = this.dong.transform;
            pai.transform.localScale = Vector3.one;
            pai.transform.Translate(this.w * i, 0f, 0f);
            pai = (PAIAllLoad.Instance.PAIALLList[11] as GameObject);
            pai = (UnityEngine.Object.Instantiate(pai, this.dong.transform.position, this.dong.transform.rotation) as GameObject);
            this.plist[i][1] = pai;
            pai.transform.parent = this.dong.transform;
            pai.transform.localScale = Vector3.one;
            pai.transform.Translate(this.w * i, this.h, 0f);
            pai = (PAIAllLoad.Instance.PAIALLList[11] as GameObject);
            pai = (UnityEngine.Object.Instantiate(pai, this.xi.transform.position, this.xi.transform.rotation) as GameObject);
            this.plist[i + 27][0] = pai;
            pai.transform.parent = this.xi.transform;
            pai.transform.localScale = Vector3.one;
            pai.transform.Translate(this.w * i, 0f, 0f);
            pai = (PAIAllLoad.Instance.PAIALLList[11] as GameObject);
            pai = (UnityEngine.Object.Instantiate(pai, this.xi.transform.position, this.xi.transform.rotation) as GameObject);
            this.plist[i + 27][1] = pai;
            pai.transform.parent = this.xi.transform;
            pai.transform.localScale = Vector3.one;
            pai.transform.Translate(this.w * i, this.h, 0f);
        }
        for (int j = 0; j < 13; j++)
        {
            GameObject pai = (PAIAllLoad.Instance.PAIALLList[11] as GameObject);
            pai = (UnityEngine.Object.Instantiate(pai, this.nan.transform.position, this.nan.transform.rotation) as GameObject);
            this.plist[j + 14][0] = pai;
            pai.transform.parent = this.nan.transform;
            pai.transform.localScale = Vector3.one;
            pai.transform.Translate(this.w * j, 0f, 0f);
            pai = (PAIAllLoad.Instance.PAIALLList[11] as GameObject);
            pai = (UnityEngine.Object.Instantiate(pai, this.nan.transform.position, this.nan.transform.rotation) as GameObject);
            this.plist[j + 14][1] = pai;
            pai.transform.parent = this.nan.transform;
            pai.transform.localScale = Vector3.one;
            pai.transform.Translate(this.w * j, this.h, 0f);
            pai = (PAIAllLoad.Instance.PAIALLList[11] as GameObject);
            pai = (UnityEngine.Object.Instantiate(pai, this.bei.transform.position, this.bei.transform.rotation) as GameObject);
            this.plist[j + 41][0] = pai;
            pai.transform.parent = this.bei.transform;
            pai.transform.localScale = Vector3.one;
            pai.transform.Translate(this.w * j, 0f, 0f);
            pai = (PAIAllLoad.Instance.PAIALLList[11] as GameObject);
            pai = (UnityEngine.Object.Instantiate(pai, this.bei.transform.position, this.bei.transform.rotation) as GameObject);
            this.plist[j + 41][1] = pai;
            pai.transform.parent = this.bei.transform;
            pai.transform.localScale = Vector3.one;
            pai.transform.Translate(this.w * j, this.h, 0f);
        }
        // Random.Range with int bounds excludes the upper bound, so the starting stack is 0–53,
        // inside the filled slots.
        this.open = Random.Range(0, 54);
        // Each callback reparents its side under CONTROL, so the later raise of CONTROL carries
        // the wall with it.
        this.dong.transform.DOLocalMove(this.fenEndPoints[0], 0.5f).OnComplete(delegate ()
        {
            this.dongON();
        });
        this.nan.transform.DOLocalMove(this.fenEndPoints[1], 0.5f).OnComplete(delegate ()
        {
            this.nanON();
        });
        this.xi.transform.DOLocalMove(this.fenEndPoints[2], 0.5f).OnComplete(delegate ()
        {
            this.xiON();
        });
        this.bei.transform.DOLocalMove(this.fenEndPoints[3], 0.5f).OnComplete(delegate ()
        {
            this.beiON();
        });
        base.StartCoroutine(this.AllEnd());
    }

    /// <summary>
    /// Polls once per frame; StartGame runs only after all four side tweens complete, followed by
    /// the 0.5 s raise.
    /// </summary>
    private IEnumerator AllEnd()
    {
        while (!this.CheckALL())
        {
            yield return new WaitForEndOfFrame();
        }
        mainGameMusic.instance.machine_down();
        this.CONTROL.transform.DOLocalMoveY(0.41f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        BoardControl.Instance.StartGame();
        yield break;
    }

    /// <summary>
    /// Returns false at the first unfinished side, and true once all four flags are set.
    /// </summary>
    private bool CheckALL()
    {
        for (int i = 0; i < 4; i++)
        {
            if (!this.end[i])
            {
                return this.end[i];
            }
        }
        return true;
    }

    public void dongON()
    {
        this.dong.transform.parent = this.CONTROL.transform;
        this.end[0] = true;
    }

    public void nanON()
    {
        this.nan.transform.parent = this.CONTROL.transform;
        this.end[1] = true;
    }

    public void xiON()
    {
        this.xi.transform.parent = this.CONTROL.transform;
        this.end[2] = true;
    }

    public void beiON()
    {
        this.bei.transform.parent = this.CONTROL.transform;
        this.end[3] = true;
    }

    /// <summary>
    /// Entry point for a new wall: PaiStart runs only when the lowering tween finishes.
    /// </summary>
    public void NewPAI()
    {
        this.CONTROL.transform.DOLocalMoveY(-1f, 0.5f).OnComplete(new DG.Tweening.TweenCallback(this.PaiStart));
    }

    /// <summary>
    /// Each call takes the upper tile, then the lower tile of the current stack, then moves to the
    /// next stack's upper tile. Starting from upORdown 2, the first call takes [open][1] and the
    /// second [open][0]. The third sets upORdown to 1 and advances open; with open at 53, that
    /// advance wraps to stack 0.
    /// </summary>
    public void destoryPAI()
    {
        this.upORdown--;
        if (this.upORdown < 0)
        {
            this.upORdown = 1;
            this.open++;
        }
        if (this.open > 53)
        {
            this.open = 0;
        }
        // The slot is nulled after NullCh, so destoryALL skips it.
        this.plist[this.open][this.upORdown].GetComponent<changeM>().NullCh();
        this.plist[this.open][this.upORdown] = null;
    }

    /// <summary>
    /// Calls NullCh on every tile still held in plist; the objects are not destroyed here.
    /// </summary>
    public void destoryALL()
    {
        for (int i = 0; i < 72; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                if (this.plist[i][j] != null)
                {
                    this.plist[i][j].GetComponent<changeM>().NullCh();
                }
            }
        }
    }

    private int open;

    public GameObject dong;

    public GameObject nan;

    public GameObject xi;

    public GameObject bei;

    public GameObject CONTROL;

    private bool start;

    public static paiduiControl Instance;

    private Vector3[] fenStartPoints;

    private Vector3[] fenEndPoints;

    private Transform fenTrans;

    /// <summary>
    /// Spacing between stacks along x, and the vertical offset of the upper tile.
    /// </summary>
    private float w = 0.5f;

    private float h = 0.35f;

    /// <summary>
    /// Starts at 2 so the first decrement lands on the upper tile of the starting stack.
    /// </summary>
    private int upORdown = 2;

    public bool[] end = new bool[4];

    public GameObject[][] plist = new GameObject[72][];
}
