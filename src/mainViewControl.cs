/*
 * Keeps the card objects for four seats (chairs 0 to 3) in step with game events. It spawns card
 * prefabs from PAIAllLoad.Instance.PAIALLList by card number, parents them to anchor objects found
 * by name, and animates moves with DOTween. Awake sets the static Instance and zeroes the
 * counters, and Start calls StartUp, which fills the anchor tables and sets isStartUp; every other
 * method depends on those tables. standCards holds each seat's standing cards in display order,
 * and most spawned cards are named with their card number, which SortByName and the search loops
 * parse back. Reset collects every spawned card into destroyCards, destroys them and zeroes the
 * counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

public class mainViewControl : MonoBehaviour {
    #region Define
    public    GameObject      rootObj;
    /// <summary>
    /// Set in Awake to the latest mainViewControl; several methods here also reach hands and LookAt
    /// through it rather than through this.
    /// </summary>
    public    static          mainViewControl Instance;

    [HideInInspector]
    public List<GameObject>     destroyCards;
    [HideInInspector]
    public  GameObject[]        LookAt;
    [HideInInspector]
    public GameObject           LookAtParent;
    [HideInInspector]
    public  int                 lookAtChair;
    /// <summary>
    /// Chair passed to playerControl.instance.IfQue inside SortByName; it must be set before each
    /// Sort because a List.Sort comparer takes no extra argument.
    /// </summary>
    public  int                 sorting;
    float                       elaspeTime;
    private GameObject          paiPp;
    public  GameObject[]        handPp;
    /// <summary>
    /// One hand model per chair, built by ShowHandDo; most methods call GetComponent on it with no
    /// null check, so ShowAllHands must run first.
    /// </summary>
    public  GameObject[]        hands;
    public  GameObject          handGrid;
    /// <summary>
    /// Replaced in Awake by a 13-element array, then filled in StartUp from handGrid children.
    /// </summary>
    public  GameObject[]        playerPoints;
    /// <summary>
    /// Stand slots per chair: slots 0-12 hold the standing cards right-aligned, and slot 13
    /// receives a newly added card. StartUp fills rows 1-3 only, so row 0 stays null.
    /// </summary>
    private GameObject[,]       player_stand = new GameObject[4,14];
    /// <summary>
    /// Slots into which AllSleep moves the revealed cards of chairs 1-3; row 0 stays null.
    /// </summary>
    private GameObject[,]       player_allSleep = new GameObject[4, 14];
    /// <summary>
    /// Discard slots; the second dimension is 48, but StartUp fills the first 24 per chair, and
    /// GetOutCardSleep and Reset scan those 24.
    /// </summary>
    private GameObject[,]       player_sleep = new GameObject[4, 48];
    [NonSerialized]
    public  GameObject[,]       player_hu = new GameObject[4, 24];
    [NonSerialized]
    public  int[]               player_hu_control = new int[4];
    /// <summary>
    /// Number of cards NewCard has placed per chair; OutPai lowers it for chairs 1-3. With start 0
    /// it is also the slot index for the next card.
    /// </summary>
    private int[]               player_stand_control = new int[4];
    public  GameObject[]           moves = new GameObject[4];
    /// <summary>
    /// Each list's order is the display order: after sorting, entry i sits in stand slot 13 - Count
    /// + i.
    /// </summary>
    public List<GameObject>[]    standCards = new List<GameObject>[] { new List<GameObject>(), new List<GameObject>() , new List<GameObject>(), new List<GameObject>() };
    /// <summary>
    /// Cards sent out per chair; Reset collects these for destruction.
    /// </summary>
    public  List<GameObject>[]      outedCards = new List<GameObject>[] { new List<GameObject>(), new List<GameObject>() , new List<GameObject>(), new List<GameObject>() };

    [HideInInspector]
    public GameObject[]  pengPoint0 = new GameObject[4];
    [HideInInspector]
    public GameObject[]  pengPoint1 = new GameObject[4];
    [HideInInspector]
    public GameObject[]  pengPoint2 = new GameObject[4];
    [HideInInspector]
    public GameObject[]  pengPoint3 = new GameObject[4];

    private GameObject   huPai;
    [HideInInspector]
    public bool          isStartUp;

    #endregion


    #region Consturct
    void Awake()
    {
        // Static handle for other components; it is assigned before Start, so StartUp and later
        // calls can rely on it.
        Instance = this;
        // Discards any inspector-assigned playerPoints; StartUp refills all 13 entries.
        playerPoints = new GameObject[13];

        LookAt = new GameObject[4];
        LookAt[0] = LookAt[1] = LookAt[2] = LookAt[3] = null;
        // Counters start at zero; Reset zeroes them again.
        player_stand_control = new int[] { 0, 0, 0, 0 };
        player_hu_control = new int[] { 0, 0, 0, 0 };
        lookAtChair = 0;
        isStartUp = false;
        destroyCards = new List<GameObject>();
    }

    /// <summary>
    /// Resolves every anchor by name. A name is a prefix plus a two-digit number: number 00 is the
    /// group root, and its slots are children numbered 01 upward, so i = 0 finds child y101 under
    /// y100. GameObject.Find returns null when no active object matches, so a missing or inactive
    /// anchor makes the following .transform throw and leaves isStartUp false.
    /// </summary>
    void StartUp()
    {
        GameObject grandPP1       = GameObject.Find("y1" + string.Format("{0:00}", 0));
        GameObject grandPP2       = GameObject.Find("s1" + string.Format("{0:00}", 0));
        GameObject grandPP3       = GameObject.Find("z1" + string.Format("{0:00}", 0));

        // Only chairs 1-3 get stand slots here, 14 each.
        for (int i = 0; i < 14; ++i)
        {
            player_stand[1, i]      = grandPP1.transform.Find("y1" + string.Format("{0:00}", i + 1)).gameObject;
            player_stand[2, i]      = grandPP2.transform.Find("s1" + string.Format("{0:00}", i + 1)).gameObject;
            player_stand[3, i]      = grandPP3.transform.Find("z1" + string.Format("{0:00}", i + 1)).gameObject;
        }

        GameObject grandPP4       = GameObject.Find("x2" + string.Format("{0:00}", 0));
        GameObject grandPP5       = GameObject.Find("y2" + string.Format("{0:00}", 0));
        GameObject grandPP6       = GameObject.Find("s2" + string.Format("{0:00}", 0));
        GameObject grandPP7       = GameObject.Find("z2" + string.Format("{0:00}", 0));
        // All four chairs get 24 discard slots and, in the next loop, 24 hu slots.
        for (int i = 0; i < 24; ++i)
        {
            player_sleep[0, i] = grandPP4.transform.Find("x2" + string.Format("{0:00}", i + 1)).gameObject;
            player_sleep[1, i] = grandPP5.transform.Find("y2" + string.Format("{0:00}", i + 1)).gameObject;
            player_sleep[2, i] = grandPP6.transform.Find("s2" + string.Format("{0:00}", i + 1)).gameObject;
            player_sleep[3, i] = grandPP7.transform.Find("z2" + string.Format("{0:00}", i + 1)).gameObject;
        }

        GameObject grandPP8       = GameObject.Find("x4" + string.Format("{0:00}", 0));
        GameObject grandPP9       = GameObject.Find("y4" + string.Format("{0:00}", 0));
        GameObject grandPP10      = GameObject.Find("s4" + string.Format("{0:00}", 0));
        GameObject grandPP11      = GameObject.Find("z4" + string.Format("{0:00}", 0));
        for (int i = 0; i < 24; ++i)
        {
            player_hu[0, i] = grandPP8.transform.Find("x4" + string.Format("{0:00}", i + 1)).gameObject;
            player_hu[1, i] = grandPP9.transform.Find("y4" + string.Format("{0:00}", i + 1)).gameObject;
            player_hu[2, i] = grandPP10.transform.Find("s4" + string.Format("{0:00}", i + 1)).gameObject;
            player_hu[3, i] = grandPP11.transform.Find("z4" + string.Format("{0:00}", i + 1)).gameObject;
        }

        GameObject grandPP12      = GameObject.Find("y6" + string.Format("{0:00}", 0));
        GameObject grandPP13      = GameObject.Find("s6" + string.Format("{0:00}", 0));
        GameObject grandPP14      = GameObject.Find("z6" + string.Format("{0:00}", 0));
        // allSleep slots, like stand slots, exist for chairs 1-3 only.
        for (int i = 0; i < 14; ++i)
        {
            player_allSleep[1, i]   = grandPP12.transform.Find("y6" + string.Format("{0:00}", i + 1)).gameObject;
            player_allSleep[2, i]   = grandPP13.transform.Find("s6" + string.Format("{0:00}", i + 1)).gameObject;
            player_allSleep[3, i]   = grandPP14.transform.Find("z6" + string.Format("{0:00}", i + 1)).gameObject;
        }
 
        // handGrid children use three-digit names, 001 to 013; FindChild is the older name of
        // Transform.Find.
        for (int i = 0; i < 13; i++)
            playerPoints[i] = handGrid.transform.FindChild(string.Format("{0:000}", i + 1)).gameObject;
        GameObject pengPP0 = GameObject.Find("pos_g_0");
        // pengPoint0 to pengPoint3 each take four children named after their root, e.g. pos_g_01
        // to pos_g_04 under pos_g_0.
        for (int i = 0; i < 4; ++i)
        {
            pengPoint0[i] = pengPP0.transform.Find("pos_g_0"+(i+1)).gameObject;
        }

        pengPP0 = GameObject.Find("pos_g_1");
        for (int i = 0; i < 4; ++i)
        {
            pengPoint1[i] = pengPP0.transform.Find("pos_g_1" + (i + 1)).gameObject;
        }

        pengPP0 = GameObject.Find("pos_g_2");
        for (int i = 0; i < 4; ++i)
        {
            pengPoint2[i] = pengPP0.transform.Find("pos_g_2" + (i + 1)).gameObject;
        }

        pengPP0 = GameObject.Find("pos_g_3");
        for (int i = 0; i < 4; ++i)
        {
            pengPoint3[i] = pengPP0.transform.Find("pos_g_3" + (i + 1)).gameObject;
        }

        isStartUp = true;
    }

    public void ShowAllHands()
    {
        // The hands are rebuilt before ShowHandDo's first yield, so they already exist when
        // StartCoroutine returns.
        StartCoroutine(ShowHandDo());
    }

    IEnumerator ShowHandDo()
    {
        // Old hand models are destroyed first so repeated calls do not stack them; the entries are
        // nulled at once because Destroy only takes effect at frame end.
        for (int i = 0; i < 4; ++i)
        {
            if (hands[i] != null)
            {
                Destroy(hands[i]);
                hands[i] = null;
            }

        }

        for (int i = 0; i < 4; ++i)
        {
            GameObject hand = null;

            // The model depends on BoardControl.players[i].sex: true picks handnan, anything else
            // picks handlv.
            if (BoardControl.players[i].sex == true)
            {
                hand = Instantiate(PAIAllLoad.Instance.handnan) as GameObject;
            }
            else
            {
                hand = Instantiate(PAIAllLoad.Instance.handlv) as GameObject;
            }
            hand.transform.parent = handPp[i].transform;
            hand.transform.localScale = Vector3.one;
            // The same fixed local offset and rotation are used under every chair's handPp anchor.
            hand.transform.localPosition = new Vector3(0.0049f, -0.0096f, -0.0064f);
            hand.transform.localRotation = Quaternion.Euler(0, 0, 0);
            handController handCtrl = hand.GetComponent<handController>();
            // handNo tells the handController which chair it serves, and startPOINT gets its
            // parent anchor.
            handCtrl.handNo = i;
            handCtrl.startPOINT = handPp[i];
            hands[i] = hand;
        }
        
        
        yield return null;
    }
    #endregion


    // Use this for initialization
    void Start () {
        StartUp();
	}

    public bool IsPlaying(int chair)
    {
        // Throws if ShowAllHands has not yet built hands[chair].
        return hands[chair].GetComponent<handController>().IsPlaying();
    }

    #region Function
    /// <summary>
    /// Sends a card from a chair into its next free discard slot and always returns true. For chair
    /// 0 the object must already be in LookAt[0]; for chairs 1-3 a standing card is swapped for the
    /// prefab of card and removed from standCards.
    /// </summary>
    public bool OutPai(int chair, int card, bool hued)
    {
        // A running hand animation is reset so that OutPaiAnim can start a new one on the same
        // handController.
        if (hands[chair].GetComponent<handController>().IsPlaying())
        {
            hands[chair].GetComponent<handController>().ResetAction();
        }
        if (chair == 0)
        {
            GameObject pp = GetOutCardSleep(chair);
            OutPaiAnim(LookAt[0], pp, chair, card);
            outedCards[0].Add(LookAt[0]);
        }
        else
        {
            // When hued is true the last standing card is used; otherwise an index is chosen in
            // [0, Count), e.g. 0 to 12 for 13 cards. An empty list throws on the index either way.
            int pos = standCards[chair].Count - 1;
            if (hued == false)
                pos = UnityEngine.Random.Range(0, standCards[chair].Count);
            // ReplaceCard destroys the old object, so the list entry is overwritten with the new
            // one before anything reads it.
            standCards[chair][pos] = ReplaceCard(card, standCards[chair][pos]);
            LookAt[chair] = standCards[chair][pos];
            standCards[chair].RemoveAt(pos);
            lookAtChair = chair;
            player_stand_control[chair]--;
            // GetOutCardSleep returns the first empty discard slot, or null when all 24 are taken.
            GameObject pp = GetOutCardSleep(chair);
            OutPaiAnim(LookAt[chair], pp, chair, card);
            outedCards[chair].Add(LookAt[chair]);
            // LookAtParent is updated on this branch only, so for chair 0 it keeps its previous
            // value.
            LookAtParent = pp;
        }
        return true;
    }

    /// <summary>
    /// Spawns the prefab for card at oldObject's position and rotation, under the same parent and
    /// on the same layer, names it with the card number, applies bp_under, and destroys oldObject.
    /// card must be a valid index into PAIALLList.
    /// </summary>
    public static GameObject ReplaceCard(int card, GameObject oldObject)
    {
        UnityEngine.Object tx = PAIAllLoad.Instance.PAIALLList[card];
        GameObject go = Instantiate(tx, oldObject.transform.position, oldObject.transform.rotation) as GameObject;
        go.transform.parent = oldObject.transform.parent;
        go.GetComponent<changeM>().bp_under();
        go.name = card.ToString();
        go.layer = oldObject.layer;
        Destroy(oldObject);
        return go;
    }
    /// <summary>
    /// Builds the same copy as ReplaceCard but applies noBp and leaves oldObject in place, so the
    /// caller then owns both objects.
    /// </summary>
    public static GameObject ReplaceCard2(int card, GameObject oldObject)
    {
        UnityEngine.Object tx = PAIAllLoad.Instance.PAIALLList[card];
        GameObject go = Instantiate(tx, oldObject.transform.position, oldObject.transform.rotation) as GameObject;
        go.transform.parent = oldObject.transform.parent;
        go.name = card.ToString();
        go.layer = oldObject.layer;
        go.GetComponent<changeM>().noBp();
        return go;
    }


    /// <summary>
    /// Spawns an unparented card at the origin on layer 5, which Unity reserves for UI by default.
    /// </summary>
    public GameObject NewCard(int card)
    {
        UnityEngine.Object tx = PAIAllLoad.Instance.PAIALLList[card];
        GameObject go = Instantiate(tx, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        go.GetComponent<changeM>().bp_under();
        go.name = card.ToString();
        go.layer = 5;
        return go;
    }

    /// <summary>
    /// Comparison for List.Sort over card objects named by number. A card for which IfQue(card,
    /// sorting) is true gets 40 added; e.g. with 12 flagged, 12 and 35 compare as 52 against 35, so
    /// 35 comes first. Ties compare parent names; a card with no parent throws inside the try and
    /// yields 0. A name that is not an integer makes int.Parse throw, since that call is outside
    /// the try.
    /// </summary>
    public int SortByName(GameObject a, GameObject b)
    {
        int a1 = int.Parse(a.name);
        int b1 = int.Parse(b.name);
        if (playerControl.instance)
        {
            if (playerControl.instance.IfQue(a1, sorting))
                a1 += 40;
            if (playerControl.instance.IfQue(b1, sorting))
                b1 += 40;
        }
        if (a1 < b1)
        {
            return -1;
        }
        else if (a1 > b1)
        {
            return 1;
        }
        else
        {
            try
            {
                string aS = a.transform.parent.name;
                string bS = b.transform.parent.name;
                return string.Compare(aS, bS);
            }
            catch
            {
                return 0;
            }
        }
    }
    /// <summary>
    /// Sorts a chair's standing cards and snaps them, without animation, into the right end of the
    /// stand slots: with 10 cards sp1 starts at 3, they fill slots 3-12, and slot 13 is left free.
    /// With 14 or more cards sp1 starts below zero and the slot lookup throws.
    /// </summary>
    public void sorePAIDing(int chair)
    {
        sorting = chair;
        standCards[chair].Sort(SortByName);
        for (int i = 0; i < standCards[chair].Count; ++i)
        {
            standCards[chair][i].transform.parent = null;
        }
        int sp1 = 13 - standCards[chair].Count;
        for (int i = 0; i < standCards[chair].Count; ++i)
        {
            GameObject pp = player_stand[chair, sp1];
            standCards[chair][i].transform.parent = pp.transform;
            standCards[chair][i].transform.position = pp.transform.position;
            sp1++;
        }
    }

    /// <summary>
    /// Re-sorts a chair's stand and moves each card into its slot, right-aligned as in sorePAIDing.
    /// A card found in slot 13 is taken out of sorted order and reinserted at a random position,
    /// and the handController animates it. Other cards either tween at once or, when isNow is false
    /// and a slot-13 card exists, are queued in reList as card and slot pairs. Nothing happens
    /// while BoardControl.Instance.gameStart is false.
    /// </summary>
    public void MakeCards(int chair,bool isNow = false)
    {
        ////当前这段时间无法洗牌
        if (BoardControl.Instance.gameStart == false)
            return;
        // reList is cleared even when the count check below returns, so moves queued by an earlier
        // call are dropped.
        hands[chair].GetComponent<handController>().reList.Clear();
        // First slot used: 13 cards start at 0, 12 at 1; 14 cards give -1, and the method returns
        // with the cards left in place.
        int index = 13 - standCards[chair].Count;
        if (index < 0)
            return;
        sorting = chair;
        standCards[chair].Sort(SortByName);
        // 找出手牌
        GameObject hand = null;
        int handIndex = 0;
        for (int i = 0; i < standCards[chair].Count; ++i)
        {
            // Only a card parented to slot 13 is treated as the new card; if several match, the
            // last one wins.
            if (standCards[chair][i].transform.parent == player_stand[chair, 13].transform)
            {
                hand = standCards[chair][i];
                handIndex = i;
            }
            standCards[chair][i].transform.parent = null;
        }
        // 重新洗牌
        if (standCards[chair].Count != 1 && hand != null)
        {
            // Integer Random.Range excludes its upper bound, so for 5 cards insertPos is 1-3,
            // never the first or last position. For 2 cards the range is (1, 1), and Unity returns
            // 1.
            int insertPos = UnityEngine.Random.Range(1, standCards[chair].Count - 1);
            // handIndex is a position in the sorted list, taken before this removal, so it still
            // points at the slot-13 card.
            GameObject tmpCard = standCards[chair][handIndex];
            standCards[chair].RemoveAt(handIndex);
            standCards[chair].Insert(insertPos, tmpCard);
        }
        // 将手牌到该去的地方
        bool animPlaying = false;
        if (hands[chair].GetComponent<handController>().IsPlaying())
        {
        }
        for (int i = 0; i < standCards[chair].Count; ++i)
        {
            if (standCards[chair][i] == hand)
            {
                // The hand model is parented to the new card so it follows it; Get receives slot
                // 13, the card, the card's target slot and this object.
                hands[chair].transform.parent = hand.transform;
                hands[chair].transform.DOMove(hand.transform.position, 0.01f);
                hands[chair].GetComponent<handController>().Get(player_stand[chair, 13], hand, player_stand[chair, index], gameObject);
                animPlaying = true;
            }
            else if (isNow == false && hand != null)
            {
                //主要用于吃碰杠胡播放过程中，不对原有的牌进行锁定，然后在过程结束后进行洗牌，为了防止更改旧的锁定，所以吧每次执行的洗牌都记录下来
                //防止后到执行的洗牌把先前的锁定更改了，造成牌的重叠
                GameObject[] tmp = new GameObject[2];
                tmp[0] = standCards[chair][i];
                tmp[1] = player_stand[chair, index];
                hands[chair].GetComponent<handController>().reList.Add(tmp);
            }
            else
            {
                standCards[chair][i].transform.parent = player_stand[chair, index].transform;
                // Doing some animation
                standCards[chair][i].transform.DOMove(player_stand[chair, index].transform.position, 0.2f);
            }
            // index advances once per card, so the cards fill consecutive slots that end at slot
            // 12.
            index++;
        }
        if (!animPlaying)
        {
            // When no slot-13 card was found, Get was not called, so HandPlaying is cleared here.
            Instance.hands[chair].GetComponent<handController>().HandPlaying = false;
        }
    }

    /// <summary>
    /// Adds a card to a chair's stand and always returns true. With start 0 it goes into the slot
    /// given by player_stand_control, with no motion; any other start uses slot 13, and start 1
    /// also slides it in over 0.2 s from 0.5 units along the slot's forward axis. The counter rises
    /// in every case.
    /// </summary>
    public bool NewCard(int chair, int card, int start)
    {
        // A running hand animation is only logged; the card is added anyway.
        if (hands[chair].GetComponent<handController>().IsPlaying())
        {
            Debug.LogErrorFormat("IsPlaying: {0}, {1}", chair, card); 
        }
        GameObject go;
        int index;
        if (start == 0)
        {
            index = player_stand_control[chair];
        }
        else
        {
            index = 13;
        }
        if (player_stand_control[chair] > index)
        {
            Debug.LogError(chair + ", MOPAI is out chair" );
        }
        // Before slot 13 is filled, the existing cards are sorted and packed to the right, which
        // leaves slot 13 empty while there are at most 13 of them.
        if (index == 13)
        {
            sorePAIDing(chair);
        }
        UnityEngine.Object tx = PAIAllLoad.Instance.PAIALLList[card];
        // With start 0 and a counter of 14 or more this lookup throws.
        GameObject pp = player_stand[chair, index];
        Quaternion qua = pp.transform.rotation;
        if (start == 1)
        {
            Vector3 startPos = pp.transform.position + pp.transform.forward * 0.5f;
            Vector3 endPos = pp.transform.position;
            
            go = Instantiate(tx, startPos, qua) as GameObject;
            // The slot's world scale is copied before parenting so the new card matches the slot's
            // size.
            go.transform.localScale = pp.transform.lossyScale;
            go.name = card.ToString();
            go.transform.parent = pp.transform;
           
            go.transform.DOMove(endPos, 0.2f);
            standCards[chair].Add(go);
            go.GetComponent<changeM>().bp_under();
            player_stand_control[chair]++;
        }
        else
        {
            Vector3 startPos = pp.transform.position;

            go = Instantiate(tx, startPos, qua) as GameObject;
            go.transform.localScale = pp.transform.lossyScale;
            go.name = card.ToString();
            go.transform.parent = pp.transform;
            standCards[chair].Add(go);
            go.GetComponent<changeM>().bp_under();
            player_stand_control[chair]++;
        }
        return true;
    }

    /// <summary>
    /// Tweens the standing cards, unsorted, to the right end of the stand slots, with the last card
    /// in slot 13; e.g. 11 cards fill slots 3-13. With 15 or more cards the slot index drops below
    /// zero and the lookup throws.
    /// </summary>
    public void MoveToGet(int chair)
    {
        int k = standCards[chair].Count - 1;
        int index = 13;
        while (k>=0)
        {
            standCards[chair][k].transform.parent = player_stand[chair, index].transform;
            standCards[chair][k].transform.DOMove(player_stand[chair, index].transform.position, 0.2f);
            k--;
            index--;
        }
    }
    void OutPaiAnim(GameObject mover, GameObject sleepPoint, int chair, int card)
    {
        // outParent is assigned before OutPAIPlay is called, so the handController already has the
        // discard slot when it starts.
        hands[chair].GetComponent<handController>().outParent = sleepPoint;
        hands[chair].GetComponent<handController>().OutPAIPlay(mover, sleepPoint, chair, card);
    }
    #region Checking
    /// <summary>
    /// Moves card PAI into the chair's next hu slot. For chairs 1-3 the first standing card named
    /// PAI is destroyed first; chair 0's stand list is left as it is.
    /// </summary>
    public void flower(int NO, int PAI, int k)
    {
        if (NO != 0)
        {
            for (int i = 0; i < standCards[NO].Count; ++i)
            {
                if (standCards[NO][i].name == PAI.ToString())
                {
                    GameObject target = standCards[NO][i];
                    standCards[NO].RemoveAt(i);
                    Destroy(target);
                    break;
                }
            }
        }
        // The counter indexes the 24 hu slots, so a call with the counter already at 24 throws.
        GameObject pp1 = player_hu[NO, player_hu_control[NO]];
        GameObject go = Instantiate(PAIAllLoad.Instance.PAIALLList[PAI], pp1.transform.position, pp1.transform.rotation) as GameObject;
        go.transform.parent = pp1.transform;
        go.transform.localScale = Vector3.one;
        // e.g. with the counter at 11 the card gets bp_back, and with 12 or more it does not.
        if (player_hu_control[NO] < 12)
        {
            go.GetComponent<changeM>().bp_back();
        }
        player_hu_control[NO]++;
    }
    /// <summary>
    /// Places card PAI in the chair's next hu slot without animation; unless k is 1 it also applies
    /// alphaCh and hu.
    /// </summary>
    public void HU(int chair, int PAI, int k)
    {
        GameObject pp1 = player_hu[chair, player_hu_control[chair]];
        GameObject go = Instantiate(PAIAllLoad.Instance.PAIALLList[PAI], pp1.transform.position, pp1.transform.rotation) as GameObject;
        go.transform.parent = pp1.transform;
        go.transform.localScale = Vector3.one;
        if (k != 1)
        {
            go.GetComponent<changeM>().alphaCh();
            go.GetComponent<changeM>().hu();
        }
        player_hu_control[chair]++;
    }
    /// <summary>
    /// Animates a card into the chair's next hu slot. With k equal to 1 the object PAI itself is
    /// detached and animated, after UIManager.zhuizi is put back under the UIManager and hidden.
    /// Otherwise a prefab copy with alphaCh is spawned at PAI's parent, and that copy is animated
    /// while PAI stays. The hand model is parked on the hu slot first, and the counter advances at
    /// the end.
    /// </summary>
    public void HUAnim(int chair, GameObject PAI, int k)
    {
        GameObject pp1 = player_hu[chair, player_hu_control[chair]];
        GameObject go = null;
        PAI.SetActive(true);
        if (PAI.transform.parent)
        {
            // paiPp is a field, so when PAI has no parent the previous call's value is used;
            // before any such call it is null, and the k != 1 branch throws.
            paiPp = PAI.transform.parent.gameObject;
        }
        if (Instance.hands[chair].GetComponent<handController>().IsPlaying())
        {
            Debug.LogErrorFormat("Hu IsPlaying, {0}", chair);
        }
        if (k != 1)
        {
            go = Instantiate(PAIAllLoad.Instance.PAIALLList[int.Parse(PAI.name)], paiPp.transform.position, paiPp.transform.rotation) as GameObject;
            go.transform.localScale = paiPp.transform.lossyScale;
            // name here is this component's own object name, not the card number.
            go.name = name;
            go.transform.parent = paiPp.transform;
            go.GetComponent<changeM>().alphaCh();
          
        }
        hands[chair].transform.parent = pp1.transform;
        hands[chair].transform.position = pp1.transform.position;
        // Read at the counter's current value, before the increment below, so it is the same slot
        // as pp1.
        hands[chair].GetComponent<handController>().outParent = player_hu[chair, player_hu_control[chair]];
        if (k == 1)
        {
            UIManager.zhuizi.transform.parent = UIManager.instance.gameObject.transform;
            UIManager.zhuizi.SetActive(false);
            PAI.transform.parent = null;
            //取消追字动画
            hands[chair].GetComponent<handController>().HuPAIPlay(PAI, gameObject, 0);
        }
        else
        {
            hands[chair].GetComponent<handController>().HuPAIPlay(go, gameObject, 0.5f);
        }
        player_hu_control[chair]++;
    }

    /// <summary>
    /// Scans the 24 discard slots in order for the first with no child; when all are taken it logs
    /// and returns null, and OutPai2 then throws on .transform.
    /// </summary>
    public GameObject GetOutCardSleep(int chair)
    {
        for (int i = 0; i < 24; i++)
        {
            if (player_sleep[chair, i].transform.childCount == 0)
                return player_sleep[chair, i];
        }
        Debug.LogError("no out sleep point");
        return null;
    }
    /// <summary>
    /// Replaces the first two standing cards named "11" with prefabs of card, takes them out of the
    /// stand, and passes them with the LookAt card of paoChair to a new point from
    /// NewGangPoint(chair, 1). The hand model moves to that point for PengPlay, and MoveToGet
    /// realigns what is left of the stand. Always returns true.
    /// </summary>
    public bool PengDoAnim(int chair, int paoChair, int card)
    {
        if (Instance.hands[chair].GetComponent<handController>().IsPlaying())
        {
            Debug.LogErrorFormat("Peng IsPlaying, {0}", chair);
        }
        GameObject lookAt = LookAt[paoChair];
        lookAt.SetActive(true);
        GameObject go1 = null;
        GameObject go2 = null;
        List<GameObject> card_ = standCards[chair];
        int pai = 11;
        int j = 1;
        int fore = 0;
        int foreI = 0;
        for (int i = 0; i < card_.Count; ++i)
        {
            // Cards are matched by name against pai, not against card.
            if (card_[i].name == pai.ToString())
            {
                if (j == 1)
                {
                    card_[i] = ReplaceCard(card, card_[i]);
                    card_[i].name = card.ToString();
                    go1 = card_[i];
                    card_[i].GetComponent<changeM>().noBp();
                    fore = i;
                }
                else if (j == 2)
                {
                    card_[i] = ReplaceCard(card, card_[i]);
                    card_[i].name = card.ToString();
                    go2 = card_[i];
                    card_[i].GetComponent<changeM>().noBp();
                    foreI = i;
                }
                else
                {
                    break;
                }
                j++;
            }
        }
        // The higher index is removed first so the lower one stays valid: matches at 2 and 5
        // remove 5, then 2. If fewer than two matched, an index that stays at its initial 0 still
        // removes entry 0.
        card_.RemoveAt(foreI);
        card_.RemoveAt(fore);

        GameObject go = pengPoint.instance.NewGangPoint(chair, 1);

        Instance.hands[chair].transform.parent = go.transform;
        Instance.hands[chair].transform.position = go.transform.position;
        Instance.hands[chair].GetComponent<handController>().PengPlay(go, chair, card);

        // The point receives lookAtChair, the chair of the last card sent out, whereas GandDoAnim
        // passes paoChair.
        go.GetComponent<GANGandPENG>().lookAt = Instance.lookAtChair;
        go.GetComponent<GANGandPENG>().PengPoint(go1, go2, lookAt, card);
        
        MoveToGet(chair);
        return true;
    }
    /// <summary>
    /// Same steps as PengDoAnim with three cards named "11", removed from the highest index down.
    /// MoPaiDo is started before the hand animation, so its draw follows 0.5 s later. Always
    /// returns true.
    /// </summary>
    public bool GandDoAnim(int chair, int paoChair, int card, int buCard)
    {
        int pai = 11;
        GameObject go1 = null;
        GameObject go2 = null;
        GameObject go3 = null;

        GameObject lookAt = LookAt[paoChair];
        lookAt.SetActive(true);
        Debug.Log("GANG: " + lookAt.name);
        List<GameObject> card_ = Instance.standCards[chair];
        int j = 1;
        int fore = 0;
        int foreI = 0;
        int foreII = 0;
        for (int i = 0; i < card_.Count; ++i)
        {
            if (card_[i].name == pai.ToString())
            {
                if (j == 1)
                {
                    card_[i] = ReplaceCard(card, card_[i]);
                    go1 = card_[i];
                    card_[i].GetComponent<changeM>().noBp();
                    fore = i;
                }
                else if (j == 2)
                {
                    card_[i] = ReplaceCard(card, card_[i]);
                    go2 = card_[i];
                    card_[i].GetComponent<changeM>().noBp();
                    foreI = i;
                }
                else if (j == 3)
                {
                    card_[i] = ReplaceCard(card, card_[i]);
                    go3 = card_[i];
                    card_[i].GetComponent<changeM>().noBp();
                    foreII = i;
                }
                else
                {
                    break;
                }
                j++;
            }
        }
        // Removal runs from the highest index to the lowest so each earlier index stays valid.
        card_.RemoveAt(foreII);
        card_.RemoveAt(foreI);
        card_.RemoveAt(fore);

        GameObject go = pengPoint.instance.NewGangPoint(chair, 1);
        go.GetComponent<GANGandPENG>().lookAt = paoChair;
        go.GetComponent<GANGandPENG>().GangPoint(go1, go2, go3, lookAt, card);
        StartCoroutine(MoPaiDo(chair, buCard));

        Instance.hands[chair].transform.parent = go.transform;
        Instance.hands[chair].transform.position = go.transform.position;
        Instance.hands[chair].GetComponent<handController>().PengPlay(go, chair, card);
        return true;
    }
    /// <summary>
    /// Same steps with four cards named "11" and a point from NewGangPoint(chair, 0). No LookAt
    /// card is used: lookAt comes from UIManager.instance.getPoint(), and ANGangPoint and PengPlay
    /// receive pai rather than card.
    /// </summary>
    public void ANGangDoAnim(int chair, int card, int buCard)
    {
        GameObject go1 = null;
        GameObject go2 = null;
        GameObject go3 = null;
        GameObject go4 = null;
        List<GameObject> card_ = standCards[chair];
        int j = 1;
        int fore = 0;    // fore 当前i 变量
        int foreI = 0;
        int foreII = 0;
        int foreIII = 0;
        int pai = 11;
        for (int i = 0; i < card_.Count; ++i)
        {
            if (card_[i].name == pai.ToString())
            {
                if (j == 1)
                {
                    card_[i] = ReplaceCard(card, card_[i]);
                    go1 = card_[i];
                    card_[i].GetComponent<changeM>().noBp();
                    fore = i;
                }
                else if (j == 2)
                {
                    card_[i] = ReplaceCard(card, card_[i]);
                    go2 = card_[i];
                    card_[i].GetComponent<changeM>().noBp();
                    foreI = i;
                }
                else if (j == 3)
                {
                    card_[i] = ReplaceCard(card, card_[i]);
                    go3 = card_[i];
                    card_[i].GetComponent<changeM>().noBp();
                    foreII = i;
                }
                else if (j == 4)
                {
                    card_[i] = ReplaceCard(card, card_[i]);
                    go4 = card_[i];
                    card_[i].GetComponent<changeM>().noBp();
                    foreIII = i;
                }
                else
                {
                    break;
                }
                j++;
            }
        }
        // Highest index first, as in GandDoAnim, so the four removals do not shift one another.
        card_.RemoveAt(foreIII);
        card_.RemoveAt(foreII);
        card_.RemoveAt(foreI);
        card_.RemoveAt(fore);


        GameObject go = pengPoint.instance.NewGangPoint(chair, 0);
        go.GetComponent<GANGandPENG>().lookAt = (UIManager.instance.getPoint());
        go.GetComponent<GANGandPENG>().ANGangPoint(go1, go2, go3, go4, pai);
        StartCoroutine(MoPaiDo(chair, buCard));
        Instance.hands[chair].transform.parent = go.transform;
        Instance.hands[chair].transform.position = go.transform.position;
        Instance.hands[chair].GetComponent<handController>().PengPlay(go, chair, pai);

    }
    /// <summary>
    /// Takes one card named "11" from the stand, records it as the chair's LookAt card, and passes
    /// it to the chair's existing point in pengPoint.instance.player_ed whose nCard equals card,
    /// via PengToGangPoint. Each matching point also starts its own MoPaiDo and its own PengPlay.
    /// </summary>
    public void PengToGangDoAnim(int chair, int card, int buCard)
    {
        GameObject go1 = null;
        List<GameObject> card_ = standCards[chair];
        int j = 1;
        int fore = 0;    // fore 当前i 变量
        int pai = 11;
        for (int i = 0; i < card_.Count; ++i)
        {
            if (card_[i].name == pai.ToString())
            {
                if (j == 1)
                {
                    card_[i] = ReplaceCard(card, card_[i]);
                    card_[i].name = card.ToString();
                    go1 = card_[i];
                    card_[i].GetComponent<changeM>().noBp();
                    fore = i;
                }
                else
                {
                    break;
                }
                j++;
            }
        }
        Debug.Log("PENGtoGANG: " + go1);
        card_.RemoveAt(fore);
        Instance.LookAt[chair] = go1;
        Instance.lookAtChair = chair;
        GameObject[] pengList = pengPoint.instance.player_ed[chair];
        bool isFind = true;
        // Only the first player_number[chair] entries of player_ed are checked; isFind stays true
        // only when none matched, which triggers the log below.
        for (int i = 0; i < pengPoint.instance.player_number[chair]; ++i)
        {
            int nCard = pengList[i].GetComponent<GANGandPENG>().nCard;
            if (nCard == card)
            {
                isFind = false;
                pengList[i].GetComponent<GANGandPENG>().PengToGangPoint(go1, chair);
                StartCoroutine(MoPaiDo(chair, buCard));
                Instance.hands[chair].transform.parent = pengList[i].transform;
                Instance.hands[chair].transform.position = pengList[i].transform.position;
                Instance.hands[chair].GetComponent<handController>().PengPlay(pengList[i], chair, card);
            }
        }
        if (isFind)
        {
            Debug.LogError("no find peng point");
        }

    }
    /// <summary>
    /// Waits 0.5 s, then, when buCard is zero or more, asks BoardControl to draw for the chair,
    /// passing 11 rather than buCard.
    /// </summary>
    IEnumerator MoPaiDo(int chair, int buCard)
    {
        yield return new WaitForSeconds(0.5f);
        if (buCard >= 0)
        {
            BoardControl.Instance.MoPai(chair, 11);
        }
    }
    /// <summary>
    /// Reveals the standing cards of chairs 1-3 from BoardControl.Instance.settlements[i].cards,
    /// where element 0 is the count and elements 1 onward are card numbers. Each card is replaced
    /// by its prefab, given bp_back and tweened into allSleep slots right-aligned from 13 -
    /// min(Count, 13); e.g. 10 cards start at slot 3. Only min(Count, cards[0]) cards are replaced,
    /// and a mismatch is logged but left as it is.
    /// </summary>
    public void AllSleep()
    {
        for (int i = 1; i < 4; i++)
        {
            int[] cards = BoardControl.Instance.settlements[i].cards;
            if (cards != null && cards[0] > 0)
            {
                List<GameObject> card_ = standCards[i];
                // For GameID 1082, a chair whose HuEd is set had its cards laid down by
                // SleepCards, so the same shifts are subtracted and the 90 degree turn is undone
                // first.
                if (PlatformGameDefine.game.GameID == "1082")
                {
                    if (BoardControl.Instance.Players[i].HuEd)
                    {
                        foreach (GameObject obj in card_)
                        {
                            obj.transform.position -= obj.transform.forward * -0.21f;
                            obj.transform.position -= obj.transform.up * 0.2f;
                            obj.transform.Rotate(-90, 0, 0);
                        }
                    }
                }
                
                // start is capped at 13, so index is never negative: 14 cards start at slot 0 and
                // end at 13.
                int start = standCards[i].Count >= 14 ? 13 : standCards[i].Count;
                int len = Mathf.Min(standCards[i].Count, cards[0]);
                int index = 13 - start;
                if (cards[0] != standCards[i].Count)
                {
                    Debug.LogErrorFormat("hand card dif stand card, {0}, {1}", cards[0], standCards[i].Count);
                }
                for (int j = 0; j < len; ++j)
                {
                    // Destroyed or null entries are skipped and do not advance index.
                    if (standCards[i][j])
                    {
                        int card = cards[j + 1];
                        standCards[i][j] = ReplaceCard(card, standCards[i][j]);
                        standCards[i][j].transform.parent = player_allSleep[i, index].transform;
                        standCards[i][j].transform.GetComponent<changeM>().bp_back();
                        standCards[i][j].transform.DOMove(player_allSleep[i, index].transform.position, 0.2f);
                        index++;
                    }
                }
                // card_ is the same list as standCards[i], so this turns the replacement objects,
                // not the destroyed ones.
                foreach (GameObject obj in card_)
                {
                    obj.transform.Rotate(-90, 0, 0);
                }
            }
            else
            {
                Debug.LogErrorFormat("{0}, {1}", i, cards);
            }
        }
    }
    /// <summary>
    /// Lays a chair's standing cards down: bp_fore, a 90 degree turn about the local x axis, then
    /// shifts along the turned forward and up axes. AllSleep reverses these steps for GameID 1082.
    /// </summary>
    public void SleepCards(int chair)
    {
        List<GameObject> card_ = standCards[chair];
        foreach(GameObject obj in card_)
        {
            obj.transform.GetComponent<changeM>().bp_fore();
            obj.transform.Rotate(90, 0, 0);
            obj.transform.position += obj.transform.forward * -0.21f;
            obj.transform.position += obj.transform.up * 0.2f;
        }
    }
    #endregion
    /// <summary>
    /// Empties the table: cards in standCards and outedCards, plus the first child left in each hu,
    /// discard and stand slot, are unparented, deactivated and queued. After LookAt, the counters
    /// and pengPoint are reset, the queue is destroyed in one pass, and
    /// playerControl.instance.Reset runs last.
    /// </summary>
    public void Reset()
    {
        if (!isStartUp)
        {
            return;
        }

        // zhuizi is moved back under the UIManager and hidden, as in HUAnim, before any card is
        // destroyed.
        UIManager.zhuizi.transform.parent = UIManager.instance.gameObject.transform;
        UIManager.zhuizi.SetActive(false);
        // 将原始牌销毁
        for (int i = 0; i < standCards.Length; ++i)
        {
            List<GameObject> card = standCards[i];
            for (int j = 0; j < card.Count; ++j)
            {
                GameObject obj = card[j];
                if (obj != null)
                {
                    // Unparenting here keeps the slot scans below from finding this object again;
                    // AddDestroyList also skips duplicates.
                    obj.transform.parent = null;
                    obj.SetActive(false);
                    AddDestroyList(obj);
                }
               
            }
            card.Clear();
        }
        for (int i = 0; i < outedCards.Length; ++i)
        {
            List<GameObject> card = outedCards[i];
            for (int j = 0; j < card.Count; ++j)
            {
                GameObject obj = card[j];
                if (obj != null)
                {
                    obj.transform.parent = null;
                    obj.SetActive(false);
                    AddDestroyList(obj);
                }
            }
            card.Clear();
        }
        // 将牌池子地方的牌销毁
        for (int i = 0; i < 4; ++i)
        {
            for (int j = 0; j < 24; ++j)
            {
                if (player_hu[i, j].transform.childCount > 0)
                {
                    GameObject obj = player_hu[i, j].transform.GetChild(0).gameObject;
                    obj.transform.parent = null;
                    obj.SetActive(false);
                    AddDestroyList(obj);
                }
                if (player_sleep[i, j].transform.childCount > 0)
                {
                    GameObject obj = player_sleep[i, j].transform.GetChild(0).gameObject;
                    obj.transform.parent = null;
                    obj.SetActive(false);
                    AddDestroyList(obj);
                }
            }
        }
        // Stand slots exist only for chairs 1-3, so chair 0 is skipped.
        for (int i = 1; i < 4; ++i)
        {
            for (int j = 0; j < 14; ++j)
            {
                if (player_stand[i, j].transform.childCount > 0)
                {
                    GameObject obj = player_stand[i, j].transform.GetChild(0).gameObject;
                    obj.transform.parent = null;
                    obj.SetActive(false);
                    AddDestroyList(obj);
                }
            }
        }
        LookAt[0] = LookAt[1] = LookAt[2] = LookAt[3] = null;
        lookAtChair = 0;
        player_stand_control[0] = player_stand_control[1] = player_stand_control[2] = player_stand_control[3] = 0;
        player_hu_control[0] = player_hu_control[1] = player_hu_control[2] = player_hu_control[3] = 0;
        pengPoint.instance.Reset();

        // Destroy takes effect at frame end, so until then these objects remain valid but
        // inactive.
        for (int i = 0; i < destroyCards.Count; ++i)
        {
            if (destroyCards[i] != null)
            {
                Destroy(destroyCards[i]);
                destroyCards[i] = null;
            }
        }
        destroyCards.Clear();
        playerControl.instance.Reset();
    }

    /// <summary>
    /// Contains is a linear search, so each queued card costs a pass over the list; it keeps
    /// Destroy from being called twice on one object.
    /// </summary>
    void AddDestroyList(GameObject go)
    {
        if (!destroyCards.Contains(go))
        {
            destroyCards.Add(go);
        }
    }
    #endregion

    #region Unite
    /// <summary>
    /// Puts a card straight into the chair's next discard slot, with no animation and no change to
    /// the stand, records it in outedCards and returns it. Throws when all 24 discard slots are
    /// taken.
    /// </summary>
    public GameObject OutPai2(int chair, int card)
    {
        Transform canvas = UIManager.instance.transform;
        GameObject pai = Instantiate(PAIAllLoad.Instance.PAIALLList[card], Vector3.one, Quaternion.identity) as GameObject;
        GameObject ppP = GetOutCardSleep(chair);
        pai.transform.parent = ppP.transform;
        // The Vector3.one spawn position is overwritten once the card is parented to the slot.
        pai.transform.localPosition = Vector3.zero;
        pai.transform.localRotation = Quaternion.Euler(0, 0, 0);
        pai.name = card.ToString();
        pai.GetComponent<changeM>().bp_back();
        outedCards[chair].Add(pai);
        return pai;
    }

    /// <summary>
    /// Builds a point without animation: three copies of card go to gpCtrl.point[1] to [3], and for
    /// type 2 or 3 a fourth goes to point[4]. type 2 requests kind 0 from NewGangPoint, any other
    /// type kind 1. Stand cards are untouched, and the method always returns true.
    /// </summary>
    public bool PengDo2(int chair, int paoChair, int card, int type)//desk2 : peng
    {
        GameObject pai1 = null;
        GameObject pai2 = null;
        GameObject pai3 = null;
        GameObject pai4 = null;
        pai1 = Instantiate(PAIAllLoad.Instance.PAIALLList[card], Vector3.one, Quaternion.identity) as GameObject;
        pai1.transform.localScale = Vector3.one;
        pai1.name = card.ToString();
        pai1.GetComponent<changeM>().noBp();
        pai2 = Instantiate(PAIAllLoad.Instance.PAIALLList[card], Vector3.one, Quaternion.identity) as GameObject;
        pai2.transform.localScale = Vector3.one;
        pai2.name = card.ToString();
        pai2.GetComponent<changeM>().noBp();
        pai3 = Instantiate(PAIAllLoad.Instance.PAIALLList[card], Vector3.one, Quaternion.identity) as GameObject;
        pai3.transform.localScale = Vector3.one;
        pai3.name = card.ToString();
        pai3.GetComponent<changeM>().noBp();

        GameObject gp = null;
        GANGandPENG gpCtrl = null;
        if (type == 2)
        {
            gp = pengPoint.instance.NewGangPoint(chair, 0);
            gpCtrl = gp.GetComponent<GANGandPENG>();
        }
        else
        {
            gp = pengPoint.instance.NewGangPoint(chair, 1);
            gpCtrl = gp.GetComponent<GANGandPENG>();
        }
        pai1.transform.parent = gpCtrl.point[1].transform;
        pai2.transform.parent = gpCtrl.point[2].transform;
        pai3.transform.parent = gpCtrl.point[3].transform;
        pai1.transform.position = gpCtrl.point[1].transform.position;
        pai2.transform.position = gpCtrl.point[2].transform.position;
        pai3.transform.position = gpCtrl.point[3].transform.position;
        pai1.transform.rotation = gpCtrl.point[1].transform.rotation;
        pai2.transform.rotation = gpCtrl.point[2].transform.rotation;
        pai3.transform.rotation = gpCtrl.point[3].transform.rotation;
        // Assigning transform.parent keeps the world scale by changing localScale, so localScale
        // is set back to one.
        pai1.transform.localScale = Vector3.one;
        pai2.transform.localScale = Vector3.one;
        pai3.transform.localScale = Vector3.one;


        // Arrow
        gpCtrl.AddArrow(paoChair);

        if (type == 2 || type == 3)
        {
            pai4 = Instantiate(PAIAllLoad.Instance.PAIALLList[card], Vector3.one, Quaternion.identity) as GameObject;
            pai4.transform.localScale = Vector3.one;
            pai4.name = card.ToString();
            pai4.GetComponent<changeM>().noBp();
            pai4.transform.parent = gpCtrl.point[4].transform;
            pai4.transform.position = gpCtrl.point[4].transform.position;
            pai4.transform.rotation = gpCtrl.point[4].transform.rotation;
            pai4.transform.localScale = Vector3.one;
        }

        return true;
    }

    /// <summary>
    /// Places card in the chair's next hu slot without animation, applies alphaCh when num is above
    /// 1, and always calls huDO(-1, paoChair). Always returns true.
    /// </summary>
    public bool HuDo2(int chair, int card, int num, int paoChair)
    {
        GameObject pp1 = player_hu[chair, player_hu_control[chair]];
        GameObject go = Instantiate(PAIAllLoad.Instance.PAIALLList[card], pp1.transform.position, pp1.transform.rotation) as GameObject;
        go.transform.parent = pp1.transform;
        go.transform.localScale = Vector3.one;
        if (num > 1)
        {
            go.GetComponent<changeM>().alphaCh();
        }
        go.GetComponent<changeM>().huDO(-1, paoChair);
        player_hu_control[chair]++;

        //MeiHUA 玩家胡之后，隐藏掉这家其他牌，特特殊处理
        if (PlatformGameDefine.game.GameID == "1082")
        {
            // Chair 0 is skipped, but HeadControl.instance.Hued below runs for every chair.
            if (chair != 0)
                SleepCards(chair);

            HeadControl.instance.Hued(chair, false);
        }

        return true;
    }
    #endregion
}
