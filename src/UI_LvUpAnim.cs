/*
 * Plays a level-up popup as a chain of DOTween steps linked by OnComplete callbacks. Play resets
 * everything through Init, then scales in the background. StepTwo brings in the level and stars,
 * and StepThird shows the light, pulses the stars and opens the wings. StepFour starts an endless
 * wing sway and sets finished. OnClose hides the popup only after that, and OnEnable replays it on
 * every activation.
 */
using UnityEngine;
using DG.Tweening;

public class UI_LvUpAnim : MonoBehaviour
{
    public GameObject go_bg, go_star_left, go_star_right;
    public GameObject go_wing_left, go_wing_right;
    public GameObject go_lv, go_light;
    public UIButton bt_close;
    /// <summary>
    /// 动画是否完成
    /// </summary>
    private bool finished;
    // Use this for initialization
    void Start()
    {
        // The listener is added once in Start rather than in OnEnable, so re-enabling does not
        // stack close handlers.
        EventDelegate.Add(this.bt_close.onClick, this.OnClose);
    }

    void Init()
    {
        gameObject.transform.localScale = Vector3.one;

        go_bg.transform.localScale = Vector3.zero;
        go_wing_left.transform.localScale = Vector3.zero;
        go_wing_right.transform.localScale = Vector3.zero;
        // Wings start tilted ±45 degrees, and StepThird turns them back to zero while they scale
        // up.
        go_wing_right.transform.localRotation = Quaternion.Euler(0, 0, -45);
        go_wing_left.transform.localRotation = Quaternion.Euler(0, 0, 45);
        go_star_left.transform.localScale = Vector3.zero;
        go_star_right.transform.localScale = Vector3.zero;
        // Kills the running tweens, including the endless wing yoyo from StepFour, so a replay does not fight the old ones.
        go_wing_right.transform.DOKill();
        go_wing_left.transform.DOKill();
        go_bg.transform.DOKill();
        go_star_left.transform.DOKill();
        go_star_right.transform.DOKill();
        go_lv.transform.DOKill();
        go_lv.transform.localScale = Vector3.zero;
        go_light.SetActive(false);
    }

    void OnEnable()
    {
        Play();
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void Play()
    {
        // Keeps close clicks ignored until StepFour runs.
        finished = false;

        Init();
        go_bg.transform.localScale = Vector3.zero;
        go_bg.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(StepTwo);
    }

    void StepTwo()
    {
        // The level starts at five times its size and shrinks to normal in 0.2s.
        go_lv.transform.localScale = new Vector3(5, 5, 5);
        go_lv.transform.DOScale(Vector3.one, 0.2f);
        go_star_left.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        // Only the right star's tween continues the chain; both stars take 0.5s, so they finish
        // together.
        go_star_right.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(StepThird);
    }

    void StepThird()
    {
        go_light.SetActive(true);
        // Each star pulses to 1.2 and back once. The delays of 1s and 1.2s stagger the two pulses
        // by 0.2s.
        go_star_left.transform.DOScale(1.2f, 0.2f).SetDelay(1).OnComplete(() =>
        {
            go_star_left.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
        });

        go_star_right.transform.DOScale(1.2f, 0.2f).SetDelay(1.2f).OnComplete(() =>
        {
            go_star_right.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
        });
        go_wing_left.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        // The wing rotations take 0.2s and end before this 0.5s scale, whose completion starts
        // StepFour.
        go_wing_right.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(StepFour);
        go_wing_left.transform.DORotate(Vector3.zero, 0.2f).SetEase(Ease.Linear);
        go_wing_right.transform.DORotate(Vector3.zero, 0.2f).SetEase(Ease.Linear);
    }

    void StepFour()
    {
        // Loops -1 with Yoyo swings each wing between 0 and ±5 degrees until Init's DOKill stops
        // it.
        go_wing_left.transform.DORotate(new Vector3(0, 0, 5), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        go_wing_right.transform.DORotate(new Vector3(0, 0, -5), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        finished = true;
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    void OnClose()
    {
        if (finished)
        {
            TweenParams param = new TweenParams().OnComplete(() =>
            {
                // Deactivating makes the next activation fire OnEnable, which replays the whole
                // animation.
                gameObject.SetActive(false);
            });
            UIHelper.On_UI_Hiden(gameObject, param);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // T restarts the animation at any point, because Play resets through Init first.
        if (Input.GetKeyDown(KeyCode.T))
        {
            Play();
        }
    }
}
