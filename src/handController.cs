/*
 * Moves a hand model through four card actions: discarding, drawing, hu and peng. Each entry
 * method (OutPAIPlay, HuPAIPlay, Get, PengPlay) stores the card and anchor objects in fields, sets
 * HandPlaying, parents the card to an anchor and sets an animator bool. Later public steps read
 * those same fields, tween the hand and card with DOTween and chain to the next step through
 * OnComplete callbacks. The final step of each action clears the animator bools and HandPlaying.
 * Because currentPAI, sleepPoint, reEndPoint and pengPoint are shared, the matching entry method
 * must run before its follow-up steps, or they act on the previous action's objects.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class handController : MonoBehaviour
{
    public Animator animator;
    /// <summary>
    /// Anchor that holds the carried card during a discard; acPOINT2 takes its place on the random
    /// "out0" branch.
    /// </summary>
    public GameObject acPOINT;
    public GameObject acPOINT2;
    public GameObject startPOINT;
    /// <summary>
    /// Anchor for a drawn card while the hand holds it (see inHand).
    /// </summary>
    public GameObject ocPOINT;
    public GameObject handPoint;
    public GameObject outParent;
    public GameObject hand;
    public mainViewControl viewControl;
    /// <summary>
    /// Indexes 0, 1 and 2 are used: 0 is handPoint's rest anchor, 1 is for the "out0" discard and 2
    /// is for peng. The array needs at least three entries.
    /// </summary>
    public GameObject[] outPoint;

    /// <summary>
    /// Card the hand carries. In a discard it is the copy from ReplaceCard2 and is destroyed in
    /// Outed; in hu and draw it is the card passed in.
    /// </summary>
    private GameObject currentPAI;
    /// <summary>
    /// The real discarded card, kept hidden at its target until the hand animation finishes.
    /// </summary>
    private GameObject moverPAI;
    private Hashtable someVals;

    private GameObject sleepPoint;
    private GameObject reEndPoint;
    private GameObject pengPoint;
    /// <summary>
    /// Seat index: selects the bigHu entry, and 0 gets a fixed hu delay and the camera move.
    /// </summary>
    public int handNo = 0;
    [HideInInspector]
    public bool outing = false;
    [HideInInspector]
    public List<GameObject[]> reList;

    Vector3 dir;
    private Vector3 seatPoint;

    private int chair;
    private int card;

    /// <summary>
    /// Duration in seconds of every discard tween.
    /// </summary>
    private float outAnimSpeed = 0.15f;

    float elaspeTime = 0;  
    public bool HandPlaying = false;
    private HandAction currentAction = HandAction.None;

    private void Awake()
    {
        Reset();
        hand = gameObject;
    }

    public void Reset()
    {
        viewControl = FindObjectOfType<mainViewControl>();
        reList = new List<GameObject[]>();
        seatPoint = transform.position;
    }

    private void OnEnable()
    {
        string start = "";
    }

    public bool IsPlaying()
    { 
        // Any layer-0 state other than "noDo" counts as playing.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("noDo")){
            return false;
        }
        return true;
    }

    #region outAction
    public void OutPAIPlay(GameObject PAI, GameObject sleepPoint, int chair, int card)
    {
        this.sleepPoint = sleepPoint;
        this.chair = chair;
        this.card = card;
        currentAction = HandAction.OutPAI;
        elaspeTime = Time.realtimeSinceStartup;
        HandPlaying = true;
        // The hand carries the returned copy while PAI itself is parked, face set and hidden, at
        // sleepPoint.
        currentPAI = mainViewControl.ReplaceCard2(card, PAI);
        moverPAI = PAI;
        moverPAI.transform.parent = sleepPoint.transform;
        moverPAI.transform.localScale = Vector3.one;
        moverPAI.transform.position = sleepPoint.transform.position;
        moverPAI.transform.rotation = sleepPoint.transform.rotation;
        moverPAI.GetComponent<changeM>().bp_back();
        moverPAI.SetActive(false);
        // Seat 0 rebuilds its cards at once; other seats rebuild in OutedComplete after the
        // animation.
        if (chair == 0)
        {
            playerControl.instance.MakeCards();
        }
        outing = true;       

        currentPAI.transform.parent = sleepPoint.transform;
        hand.transform.parent = sleepPoint.transform;
        hand.transform.DOMove(sleepPoint.transform.position, outAnimSpeed);
        // The int overload excludes the maximum, so a is 0 or 1 with equal odds.
        int a = Random.Range(0, 2); // 随机出手
        if (a == 1)
        {
            currentPAI.transform.parent = acPOINT2.transform;
            currentPAI.transform.position = acPOINT2.transform.position;
            currentPAI.transform.localScale = Vector3.one;
            currentPAI.transform.rotation = acPOINT2.transform.rotation;

            // Only this branch moves handPoint away; Outed puts it back on outPoint[0].
            handPoint.transform.parent = outPoint[1].transform;
            handPoint.transform.position = outPoint[1].transform.position;
            animator.SetBool("out0", true); 
        }
        else
        {
            currentPAI.transform.parent = acPOINT.transform;
            currentPAI.transform.position = acPOINT.transform.position;
            currentPAI.transform.localScale = Vector3.one;
            currentPAI.transform.rotation = acPOINT.transform.rotation;
            animator.SetBool("out", true);
        }
    }

    /// <summary>
    /// Releases the carried card toward sleepPoint. The hand becomes its child so it rides the
    /// card's tween, and Outed runs when the move ends.
    /// </summary>
    public void OutOfHand()
    {
        currentPAI.transform.parent = sleepPoint.transform;
        currentPAI.transform.DOScale(Vector3.one, 0.05f);
        if (animator)
            if (!animator.GetBool("out0"))
                currentPAI.GetComponent<changeM>().bp_back();
        hand.transform.parent = currentPAI.transform;
        currentPAI.transform.DOMove(sleepPoint.transform.position, outAnimSpeed).OnComplete(() =>
        {
            Outed();
        });
        currentPAI.transform.DORotate(sleepPoint.transform.rotation.eulerAngles, outAnimSpeed);
        if (mainGameMusic.instance)
            mainGameMusic.instance.draw();

    }
    // 出牌起手入袖动作完成
    public void Outed()
    {
        // Returns the hand to startPOINT. When that move ends, it forces "noDo" and clears all
        // three out bools so the next discard starts clean. It then swaps the carried copy for the
        // real card at the same spot.
        hand.transform.parent = startPOINT.transform;
        transform.DORotate(startPOINT.transform.rotation.eulerAngles, outAnimSpeed);
        handPoint.transform.parent = outPoint[0].transform;
        handPoint.transform.DOLocalMove(Vector3.zero, outAnimSpeed);
        hand.transform.DOMove(startPOINT.transform.position, outAnimSpeed).OnComplete(() =>
        {
            animator.Play("noDo");
            animator.SetBool("out", false);
            animator.SetBool("out0", false);
            animator.SetBool("out1", false);
            outing = false;

            Destroy(currentPAI);
            moverPAI.SetActive(true);
            OutedComplete(moverPAI, chair, card);
        });

    }

    /// <summary>
    /// Parents the UIManager.zhuizi marker to the discard's parent, 0.2 units below it locally, and
    /// shows it. PengPlay hides the marker again.
    /// </summary>
    private void OutedComplete(GameObject outPai, int chair, int card)
    {
        if (chair != 0)
            viewControl.MakeCards(chair);
        currentAction = HandAction.None;
        HandPlaying = false;
        Transform zhui = outPai.transform.parent;
        UIManager.zhuizi.transform.parent = zhui;
        UIManager.zhuizi.transform.localPosition = new Vector3(0, -0.2f, 0);
        UIManager.zhuizi.transform.localRotation = Quaternion.identity;
        UIManager.zhuizi.transform.localScale = Vector3.one;
        UIManager.zhuizi.SetActive(true);
    }
	
    /// <summary>
    /// Forces "noDo" and clears every animator bool this class sets. Tweens, HandPlaying and
    /// handPoint are left as they are.
    /// </summary>
    public void ResetAction()
    {
        hand.transform.parent = startPOINT.transform;
        animator.Play("noDo");
        animator.SetBool("out", false);
        animator.SetBool("out0", false);
        animator.SetBool("out1", false);
        animator.SetBool("hu", false);
        animator.SetBool("get", false);
        animator.SetBool("keep", false);
        animator.SetBool("peng", false);
    }
    //打出去的牌
    public void loss()
    {
        // Detaching to the scene root keeps the card where it is if the hand moves.
        currentPAI.transform.parent = null;
        currentPAI.GetComponent<changeM>().bp_back();
    }
    public void unloss()
    {
        handPoint.transform.parent = outPoint[0].transform;
        handPoint.transform.DOMove(outPoint[0].transform.position, 0.4f);

        handPoint.transform.position = outPoint[0].transform.position;
        
    }
    #endregion

    #region HuAction
    /// <summary>
    /// For seat 0 the time argument is ignored and the delay is 0.1 s. For example, handNo 2 with
    /// time 0.5 waits 0.5 s.
    /// </summary>
    public void HuPAIPlay(GameObject PAI, GameObject control,float time = 0)
    {
        currentAction = HandAction.HuPAI;
        elaspeTime = Time.realtimeSinceStartup;
        HandPlaying = true;
        if(handNo == 0)
        {
            StartCoroutine(HuPAIPlayStart(PAI, control, 0.1f));
        }
        else
        {
            StartCoroutine(HuPAIPlayStart(PAI, control, time));
        }
    }
   
    IEnumerator HuPAIPlayStart(GameObject PAI, GameObject control, float time) {

        // The fields below are set only after the delay, so before then currentPAI and sleepPoint
        // still hold the previous action's objects.
        yield return new WaitForSeconds(time);


        sleepPoint = control;
        currentPAI = PAI;
        currentPAI.GetComponent<changeM>().noBp();

        PAI.transform.parent = acPOINT.transform;
        PAI.transform.position = acPOINT.transform.position;
        PAI.transform.localScale = Vector3.one;
        PAI.transform.rotation = acPOINT.transform.rotation;
        animator.SetBool("hu", true);
    }

    /// <summary>
    /// Sends the winning card to outParent, then eases the hand back to startPOINT over 0.2 s and
    /// finishes in HuComplete.
    /// </summary>
    public void Hued()
    {
        Transform zhui = outParent.transform;
        currentPAI.transform.parent = zhui;
        currentPAI.transform.DOMove(zhui.position, 0.2f);
        currentPAI.transform.DORotate(zhui.rotation.eulerAngles, 0.1f);
        currentPAI.transform.DOScale(Vector3.one, 0.2f);
        animator.SetBool("hu", false);
        transform.parent = startPOINT.transform;
        mainGameMusic.instance.Hu2();
        transform.DOMove(startPOINT.transform.position, 0.2f).SetEase(Ease.InCubic).OnComplete(HuComplete);
    }

    public void HuComplete() {
        // bigHu is indexed by seat, and it chooses which face effect the card gets.
        if (BoardControl.Instance.bigHu[handNo])
            currentPAI.GetComponent<changeM>().hu2();
        else
            currentPAI.GetComponent<changeM>().hu();
        if(handNo == 0)
            cameraMove.instance.Invoke("NormalMove", 1.2f);
        HandPlaying = false;
        if (BoardControl.Instance)
            BoardControl.Instance.ResetDurationTime(3);
    }

    #endregion

    #region HandAction
    /// <summary>
    /// Same release as OutOfHand, but it targets outParent over 0.2 s with no sound. It also ends
    /// in Outed, which uses chair, card and moverPAI from the last OutPAIPlay.
    /// </summary>
    public void outofHand()
    {
        currentPAI.transform.parent = outParent.transform;
        currentPAI.transform.DOScale(Vector3.one, 0.01f);
        if (!animator.GetBool("out0"))
            currentPAI.GetComponent<changeM>().bp_back();
        transform.parent = currentPAI.transform;
        currentPAI.transform.DOMove(outParent.transform.position, 0.2f).OnComplete(() =>
        {
            Outed();
        });

        currentPAI.transform.DORotate(outParent.transform.rotation.eulerAngles, 0.2f);
    }
    #endregion

    #region GetAction
    /// <summary>
    /// Snaps the hand onto reStartPoint with zero local offset. reEndPoint is kept for geted and
    /// downed.
    /// </summary>
    public void Get(GameObject reStartPoint, GameObject PAI, GameObject reEndPoint, GameObject control)
    {
        elaspeTime = Time.realtimeSinceStartup;
        currentAction = HandAction.Get;
        HandPlaying = true;
        sleepPoint = control;
        this.reEndPoint = reEndPoint;
        currentPAI = PAI;
        transform.position = reStartPoint.transform.position;
        transform.parent = reStartPoint.transform;
        transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        animator.SetBool("get", true);
    }

    public void inHand()
    {
        currentPAI.GetComponent<changeM>().noBp();
        // The card is placed exactly at ocPOINT (local zero), and only its rotation is tweened.
        currentPAI.transform.parent = ocPOINT.transform;
        currentPAI.transform.localPosition = Vector3.zero;
        currentPAI.transform.DORotate(ocPOINT.transform.rotation.eulerAngles, 0.1f);
        currentPAI.transform.localScale = Vector3.one;

    }

    // 获牌入袖完成
    public void geted()
    {
        transform.parent = reEndPoint.transform;
        // A 0.2 s linear move to reEndPoint, then down.
        transform.DOMove(reEndPoint.transform.position, 0.2f).SetEase(Ease.Linear).OnComplete(down);
    }
    public void down()
    {
        // Shifts the paired cards in reList before "keep" starts the next animation state.
        MoveCards();
        animator.SetBool("keep", true);
    }
    public void downed()
    {
        // The hand heads home over 0.3 s while the card settles onto reEndPoint in 0.1 s.
        transform.DOMove(startPOINT.transform.position, 0.3f);
        currentPAI.transform.parent = reEndPoint.transform;
        currentPAI.GetComponent<changeM>().bp_under();
        currentPAI.transform.DOMove(reEndPoint.transform.position, 0.1f);
        currentPAI.transform.DORotate(reEndPoint.transform.rotation.eulerAngles, 0.1f);
        currentPAI.transform.DOScale(Vector3.one, 0.1f);
    }
    public void outHanded()
    {
        // Clears both draw bools and ends the draw action.
        animator.SetBool("keep", false);
        animator.SetBool("get", false);
        gameObject.transform.parent = startPOINT.transform;
        HandPlaying = false;
    }

    private void MoveCards()
    {
        // Each card is reparented before its tween, so it moves in world space to its target's
        // position.
        foreach (var item in reList){
            item[0].transform.parent = item[1].transform;
            item[0].transform.DOMove(item[1].transform.position, 0.1f);
        }
    }
    #endregion

    #region pengAction
    public void PengPlay(GameObject pai,int playerNo,int card) {
        currentAction = HandAction.Peng;
        elaspeTime = Time.realtimeSinceStartup;
        HandPlaying = true;
        // The discard marker is moved under UIManager's object and hidden, while a peng is in
        // progress.
        if (UIManager.zhuizi != null) {
            UIManager.zhuizi.transform.parent = UIManager.instance.gameObject.transform;
            UIManager.zhuizi.SetActive(false);
        }

        // chair and card are passed back in penged through ActionCallback.
        chair = (int)playerNo;
        this.card = card;
        elaspeTime = Time.realtimeSinceStartup;
        mainViewControl.Instance.sorePAIDing(handNo);
        handPoint.transform.parent = outPoint[2].transform;
        handPoint.transform.position = outPoint[2].transform.position;
        pengPoint = pai;
        animator.SetBool("peng", true);
    }

    public void pengDown() {
        // Clears PlayingAnim on the claimed set's GANGandPENG component.
        pengPoint.GetComponent<GANGandPENG>().PlayingAnim = false;
        animator.SetBool("peng", false);
    }

    public void penged() {
        // Clears CompletedAnim, returns handPoint and the hand to their rest anchors, then reports
        // chair and card to BoardControl.
        pengPoint.GetComponent<GANGandPENG>().CompletedAnim = false;
        handPoint.transform.parent = outPoint[0].transform;
        handPoint.transform.position = outPoint[0].transform.position;
        transform.parent = startPOINT.transform;
        gameObject.transform.position = startPOINT.transform.position;
        if (BoardControl.Instance)
        {
            BoardControl.Instance.ActionCallback(chair, card);
        }
        HandPlaying = false;
    }
    #endregion

    /// <summary>
    /// Of these values, this class assigns only None, OutPAI, HuPAI, Get and Peng to currentAction.
    /// </summary>
    private enum HandAction
    { 
        None,
        OutPAI,
        OutOfHand,
        Outed,
        OutedComplete,
        Get,
        InHand,
        Geted,
        HuPAI,
        Hued,
        HuComplete,
        Loss,
        Peng,
        PengDown,
        Penged,
        Downed
    }

    public void out1()
    {
    }
}
