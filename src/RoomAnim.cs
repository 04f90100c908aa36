/*
 * Runs a five-slot carousel of room cards that moves on horizontal mouse swipes. Start builds one
 * RoomPath per slot, with slot 0 at the front, and staggers the intro: all beams go off, the front
 * beam lights at 0.8 seconds and the decorates fade at 1.8 seconds. Another component must call
 * UpdateState each frame; it counts down the dice clips and turns a swipe into DoAnim. DoAnim
 * tweens every card to its neighbouring slot at once, and AfterComplete then rotates the items
 * array so that items[i] stays at paths[i]. isLock blocks new swipes until that rotation is done.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class RoomAnim : MonoBehaviour
{
    public RoomItemAnim[] items;
    public Transform[] beamLight;
    public Transform[] shadows;
    public UISprite[] decorates;

    public Animator[] dices;

    public GameObject kuosanyan;

    public GameObject[] guangguang1;
    public GameObject[] guangguang2;

    private int isFirst;

    private const float moveSpeed = .5f;

    private RoomPath[] paths;
    private bool dir;
    private bool isLock = false;


    private int currentIndex = 0;

    private Vector3 touchfirst = Vector2.zero;
    private Vector3 touchsecond = Vector2.zero;

    public Vector3 Touchfirst
    {
        get { return touchfirst; }
        set { touchfirst = value; }
    }


    private float[] animLengths;
    private bool[] needUpdates;

    // Use this for initialization
    void Start()
    {

        // Each entry is the length of the first clip on layer 0 of one dice animator, read once
        // here and used as a countdown in seconds. This needs five dice animators, each with a
        // clip playing.
        animLengths = new float[5];
        animLengths[0] = dices[0].GetCurrentAnimatorClipInfo(0)[0].clip.length;
        animLengths[1] = dices[1].GetCurrentAnimatorClipInfo(0)[0].clip.length;
        animLengths[2] = dices[2].GetCurrentAnimatorClipInfo(0)[0].clip.length;
        animLengths[3] = dices[3].GetCurrentAnimatorClipInfo(0)[0].clip.length;
        animLengths[4] = dices[4].GetCurrentAnimatorClipInfo(0)[0].clip.length;
        needUpdates = new bool[] { true, true, true, true, true };

        // One target colour per decorate, used by DoDecorateAnim after the intro.
        colors = new Color32[4] { 
            new Color32(128, 128, 128, 255),
            new Color32(70, 70, 70, 255),
            new Color32(70, 70, 70, 255),
            new Color32(128, 128, 128, 255)
        };

        // Slot 0 is the front, with depth 11, full white and full scale. Depth 11 is the only
        // depth at which RoomItemAnim enables a card's collider. Slots 1 and 4 sit behind the
        // front, and slots 2 and 3 are furthest back.
        paths = new RoomPath[5];
        paths[0] = new RoomPath() { index = 0, depth = 11, color = new Color32(255, 255, 255, 255), size = new Vector3(1, 1, 1), endPoint = new Vector2(162, -4) };
        paths[1] = new RoomPath() { index = 1, depth = 9, color = new Color32(128, 128, 128, 255), size = new Vector3(.8f, .8f, .8f), endPoint = new Vector2(446, 15) };
        paths[2] = new RoomPath() { index = 2, depth = 7, color = new Color32(70, 70, 70, 255), size = new Vector3(.7f, .7f, .7f), endPoint = new Vector2(310, 41) };
        paths[3] = new RoomPath() { index = 3, depth = 7, color = new Color32(70, 70, 70, 255), size = new Vector3(.7f, .7f, .7f), endPoint = new Vector2(7, 41) };
        paths[4] = new RoomPath() { index = 4, depth = 9, color = new Color32(128, 128, 128, 255), size = new Vector3(.8f, .8f, .8f), endPoint = new Vector2(-122, 15) };

        StartBeam();
        Invoke("LightBeam", 0.8f);
        Invoke("CloseKuosanyan", 1.8f);
    }

    private void CloseKuosanyan()
    {
        kuosanyan.SetActive(false);

        for (int i = 0; i < 4; ++i)
        {
            DoDecorateAnim(i);
        }
    }

    private void StartBeam()
    {
        // Hides all five beams and their glow objects, so that LightBeam later reveals only the
        // one for currentIndex.
        for (int i = 0; i < 5; ++i)
        {
            Transform beam = beamLight[i].transform;
            beam.gameObject.SetActive(false);
            guangguang1[i].SetActive(false);
            guangguang2[i].SetActive(false);
        }
    }

    private void LightBeam()
    {
        Transform beam = beamLight[currentIndex].transform;
        beam.gameObject.SetActive(true);

        guangguang1[currentIndex].SetActive(true);
        guangguang2[currentIndex].SetActive(true);
    }

    Color32[] colors;

    private void DoDecorateAnim(int index)
    {
        DOTween.To(() => decorates[index].color, (Color x) => { decorates[index].color = x; }, colors[index], 0.2F);
    }

    /// <summary>
    /// index[k] is the slot that card k moves to. With dir true, card 0 moves to slot 1 and card 4
    /// to slot 0. With dir false, card 1 moves to slot 0 and card 0 to slot 4.
    /// </summary>
    private void DoAnim()
    {
        isLock = true;
        DOTween.CompleteAll();

        int[] index;
        if (dir)
        {
            index = new int[5] { 1, 2, 3, 4, 0 };
        }
        else
        {
            index = new int[5] { 4, 0, 1, 2, 3 };
        }

        StartBeam();

        // Every tween is inserted at time 0 and lasts 0.5 seconds, so position, scale, depth and
        // colour all change together.
        Sequence sequence = DOTween.Sequence();

        sequence.Append(items[0].transform.DOLocalMove(paths[index[0]].endPoint, .5F))
            .Insert(0F, items[1].transform.DOLocalMove(paths[index[1]].endPoint, .5F))
            .Insert(0F, items[2].transform.DOLocalMove(paths[index[2]].endPoint, .5F))
            .Insert(0F, items[3].transform.DOLocalMove(paths[index[3]].endPoint, .5F))
            .Insert(0F, items[4].transform.DOLocalMove(paths[index[4]].endPoint, .5F));

        sequence.Insert(0F, items[0].room.transform.DOScale(paths[index[0]].size, .5F))
            .Insert(0F, items[1].room.transform.DOScale(paths[index[1]].size, .5F))
            .Insert(0F, items[2].room.transform.DOScale(paths[index[2]].size, .5F))
            .Insert(0F, items[3].room.transform.DOScale(paths[index[3]].size, .5F))
            .Insert(0F, items[4].room.transform.DOScale(paths[index[4]].size, .5F));

        // Depth is tweened as an int, so in-between values keep the collider off until a card
        // lands on depth 11.
        sequence.Insert(0F, DOTween.To(() => items[0].Depth, (int x) => items[0].Depth = x, paths[index[0]].depth, .5F))
                .Insert(0F, DOTween.To(() => items[1].Depth, (int x) => items[1].Depth = x, paths[index[1]].depth, .5F))
                .Insert(0F, DOTween.To(() => items[2].Depth, (int x) => items[2].Depth = x, paths[index[2]].depth, .5F))
                .Insert(0F, DOTween.To(() => items[3].Depth, (int x) => items[3].Depth = x, paths[index[3]].depth, .5F))
                .Insert(0F, DOTween.To(() => items[4].Depth, (int x) => items[4].Depth = x, paths[index[4]].depth, .5F));

        sequence.Insert(0F, DOTween.To(() => items[0].ForeColor, (Color x) => items[0].ForeColor = x, paths[index[0]].color, .5F))
                .Insert(0F, DOTween.To(() => items[1].ForeColor, (Color x) => items[1].ForeColor = x, paths[index[1]].color, .5F))
                .Insert(0F, DOTween.To(() => items[2].ForeColor, (Color x) => items[2].ForeColor = x, paths[index[2]].color, .5F))
                .Insert(0F, DOTween.To(() => items[3].ForeColor, (Color x) => items[3].ForeColor = x, paths[index[3]].color, .5F))
                .Insert(0F, DOTween.To(() => items[4].ForeColor, (Color x) => items[4].ForeColor = x, paths[index[4]].color, .5F));

        sequence.OnComplete(AfterComplete);
    }

    /// <summary>
    /// Shows a dice's shadow once its clip time runs out, then stops tracking that dice. The check
    /// comes before the subtraction, so the shadow appears on the call after the countdown drops
    /// below zero.
    /// </summary>
    private void DoDiceAnim()
    {
        for (int i = 0; i < animLengths.Length; ++i)
        {
            if (!needUpdates[i])
                continue;

            if (animLengths[i] < 0)
            {
                shadows[i].gameObject.SetActive(true);
                needUpdates[i] = false;
            }
            animLengths[i] -= Time.deltaTime;
        }
    }

    private void AfterComplete()
    {

        // With dir true, card 4 moved into slot 0, and MoveBackard makes it items[0]. With dir
        // false, MoveForward does the same for card 1.
        if (dir)
        {
            MoveBackard();
        }
        else
        {
            MoveForward();
        }
        // Unlocks only after the array has been rotated, so the next swipe always sees the items
        // in slot order.
        isLock = false;

        LightBeam();
    }

    private void MoveBackard()
    {
        // Shifts cards one slot right; the last entry is kept first so it wraps to the front.
        RoomItemAnim last = items[items.Length - 1];
        for (int i = items.Length - 2; i >= 0; --i)
        {
            items[i + 1] = items[i];
        }
        items[0] = last;

        --currentIndex;
        if (currentIndex < 0)
        {
            // currentIndex wraps within 0..items.Length-1, so it covers all five slots.
            currentIndex = items.Length - 1;
        }
    }

    private void MoveForward()
    {
        // Card 0 is kept before the shift so it wraps to the back.
        RoomItemAnim first = items[0];
        for (int i = 0; i <= items.Length - 2; ++i)
        {
            items[i] = items[i + 1];
        }
        items[items.Length - 1] = first;

        ++currentIndex;
        if (currentIndex >= items.Length)
        {
            currentIndex = 0;
        }
    }

    /// <summary>
    /// This is not a Unity message, so nothing runs unless another component calls it.
    /// </summary>
    public void UpdateState()
    {
        DoDiceAnim();

        if (Input.GetMouseButtonDown(0))
        {
            touchfirst = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // While the carousel is locked, the release is ignored and touchfirst keeps its value.
            if (isLock)
                return;

            touchsecond = Input.mousePosition;
            // A swipe needs more than 50 pixels of horizontal travel. For example, a press at x
            // 300 and a release at x 220 gives 80 pixels to the left, so dir is false and the
            // cards advance. Travel of 50 pixels or less does nothing.
            if (touchsecond.x < touchfirst.x && (touchfirst.x - touchsecond.x) > 50)
            {
                dir = false;
                DoAnim();
            }
            else if (touchsecond.x > touchfirst.x && (touchsecond.x - touchfirst.x) > 50)
            {
                dir = true;
                DoAnim();
            }
            touchfirst = touchsecond;
        }
    }
}
