/*
 * Drives the four seat heads around the table, chair 0 being the main player: avatars, names,
 * money, ready marks, chosen-suit icons, emoji and chat bubbles, and random idle animations. Awake
 * registers the singleton and marks every chair empty (uid -1). Start shuffles avatars, shows the
 * ready layout and calls Reset. GameReady and GamePlaying switch the seats between the large ready
 * layout and the small in-game layout. UpdateAll, UpdatePlayer and HidePlayer sync seats with
 * BoardControl.Instance.users through the cached uids, and all three do nothing while updateLocked
 * is set. GamePlaying starts the changePOSS loop by name, and Reset stops it.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public class HeadControl : MonoBehaviour
{
  public const float timeOut = 2f;

  public GameObject[] player;

  public GameObject[] que;

  public GameObject[] text;

  public GameObject[] emoji;

  public GameObject[] ding;

  public GameObject[] money;

  public GameObject[] names;

  public GameObject[] barBg;

  public GameObject[] playerAnimator;

  public int[] playerAnimatorNO = new int[4];

  public GameObject[] gameWait;

  public GameObject[] gameReady;

  public GameObject[] lost;

  public GameObject readyBP;

  public GameObject readyTips;

  /// <summary>
  /// Local position of each chair's head in the ready layout, indexed by chair 0 to 3.
  /// </summary>
  public static Vector3[] readyPoints = new Vector3[]
  {
    new Vector3(-188f, -178f, 25f),
    new Vector3(425f, -124f, 101f),
    new Vector3(152f, 158f, 198f),
    new Vector3(-429f, 53f, 119f)
  };

  /// <summary>
  /// Local position of each chair's head during play, where heads also shrink back to scale 1.
  /// </summary>
  public static Vector3[] startPoints = new Vector3[]
  {
    new Vector3(-498f, -137f, 0f),
    new Vector3(494f, 141f, 0f),
    new Vector3(250f, 240f, 0f),
    new Vector3(-483f, 141f, 0f)
  };

  /// <summary>
  /// Chosen suit code for chair 0, and likewise pl1 to pl3. Codes 1 to 3 map to sprites through
  /// Choose, and 5 means none chosen, which Choose turns into a null sprite name.
  /// </summary>
  private int pl0;

  private int pl1;

  private int pl2;

  private int pl3;

  /// <summary>
  /// Per-chair score total, cleared by Reset. JiesuanControl adds settlement scores to fen[0].
  /// </summary>
  public int[] fen = new int[4];

  public static HeadControl instance;

  public Camera mCamera;

  private xialaControl xialaCtrl;

  public RenWuAnimSCMJ[] renwus;

  [HideInInspector]
  public bool updateLocked;

  public UILabel labelTips;

  [HideInInspector]
  public bool isShowTips;

  [HideInInspector]
  public float readySecond;

  [HideInInspector]
  public int textIndex;

  [HideInInspector]
  public int[] bagMoney;

  /// <summary>
  /// Last uid shown in each chair, or -1 if the chair is empty. UpdatePlayer compares it with the
  /// board's user to choose between a full redraw and a ready-mark refresh.
  /// </summary>
  private int[] uids;

  /// <summary>
  /// Permutation of 0 to 3 that picks which avatar each chair shows.
  /// </summary>
  private int[] avatarNo;

  private int[] temps = new int[4]
  {
    0,
    1,
    0,
    1
  };

  /// <summary>
  /// Chairs already used in the current round of changePOSS.
  /// </summary>
  private bool[] actions = new bool[4];

  private void Awake()
  {
    uids = new int[4];
    // -1 never matches a real uid, so the first UpdatePlayer for each chair takes the full
    // ShowPlayer path.
    uids[0] = (uids[1] = (uids[2] = (uids[3] = -1)));
    bagMoney = new int[4];
    instance = this;
  }

  private void Start()
  {
    pl0 = 5;
    pl1 = 5;
    pl2 = 5;
    pl3 = 5;
    avatarNo = new int[4] { 0, 1, 2, 3 };
    // Only swaps are made, so avatarNo stays a permutation of 0 to 3 and no two chairs share an
    // avatar.
    for (int i = 0; i < 4; i++)
    {
      int other = UnityEngine.Random.Range(0, 4);
      int swap = avatarNo[other];
      avatarNo[other] = avatarNo[i];
      avatarNo[i] = swap;
    }
    for (int j = 0; j < gameReady.Length; j++)
    {
      gameReady[j].SetActive(value: true);
    }
    if (!GlobalSCMJ.server)
    {
      GameReady();
    }
    Reset();
  }

  public void GameReady(bool isNew = true)
  {
    for (int i = 0; i < player.Length; i++)
    {
      money[i].transform.parent.gameObject.SetActive(value: false);
      gameReady[i].SetActive(value: true);
      gameReady[i].transform.parent.gameObject.SetActive(value: true);
      // A new round snaps heads into place. A returning round tweens them back over 0.5 s,
      // reactivates them and then redraws every seat through UpdateAll.
      if (isNew)
      {
        player[i].transform.localPosition = readyPoints[i];
        player[i].transform.localScale = new Vector3(2.3f, 2.3f, 2.3f);
      }
      else
      {
        player[i].SetActive(value: true);
        player[i].transform.DOLocalMove(readyPoints[i], 0.5f);
        player[i].transform.DOScale(Vector3.one * 2.3f, 0.5f);
      }
      gameReady[i].GetComponent<UISprite>().spriteName = "waiting";
      gameReady[i].GetComponent<UISprite>().MakePixelPerfect();
      lost[i].SetActive(value: false);
    }
    // UpdateAll also clears updateLocked, so seats are redrawn even if they were locked before.
    if (!isNew)
    {
      UpdateAll();
      readyBP.GetComponent<UnityEngine.Animation>().Play("1");
    }
    UIManager.instance.rightUI.SetActive(value: false);
    UIManager.instance.topRightUI.SetActive(value: false);
    readyTips.SetActive(value: true);
  }

  public void GamePlaying()
  {
    for (int i = 0; i < player.Length; i++)
    {
      player[i].transform.DOLocalMove(startPoints[i], 0.5f);
      player[i].transform.DOScale(Vector3.one, 0.5f);
      gameReady[i].transform.parent.gameObject.SetActive(value: false);
      money[i].transform.parent.gameObject.SetActive(value: true);
    }
    if (!GlobalSCMJ.server)
    {
      for (int j = 0; j < player.Length; j++)
      {
        UpdatePlayer(j);
      }
    }
    UIManager.instance.rightUI.SetActive(value: true);
    UIManager.instance.topRightUI.SetActive(value: true);
    readyBP.GetComponent<UnityEngine.Animation>().Play("2");
    readyTips.SetActive(value: false);
    // Started by name so that Reset can stop it with the string overload.
    StartCoroutine("changePOSS");
  }

  public void UpdateAll()
  {
    updateLocked = false;
    int i = 0;
    // Empty chairs are hidden, but an empty chair 0 logs an error and breaks the loop, so chairs 1
    // to 3 are left untouched in that case.
    for (int num = BoardControl.Instance.users.Length; i < num; i++)
    {
      if (BoardControl.Instance.users[i] != null)
      {
        UpdatePlayer(i);
        continue;
      }
      if (i == 0)
      {
        Debug.LogError("you can't hide main player");
        break;
      }
      HidePlayer(i);
    }
  }

  public void UpdatePlayer(int chair)
  {
    if (!updateLocked)
    {
      if (BoardControl.Instance.users[chair] != null)
      {
        // The same user is still seated, so only the ready mark changes: "ready" if the user is
        // ready, otherwise "waited".
        if (uids[chair] == BoardControl.Instance.users[chair].uid)
        {
          if (BoardControl.Instance.users[chair].ready)
          {
            PlayerReady(chair);
          }
          else
          {
            gameReady[chair].GetComponent<UISprite>().spriteName = "waited";
            gameReady[chair].GetComponent<UISprite>().MakePixelPerfect();
          }
          return;
        }
        // A new user is in the chair. With no user the uid stays as it is and ShowPlayer still
        // runs, which shows the avatar but skips the labels.
        uids[chair] = BoardControl.Instance.users[chair].uid;
      }
      ShowPlayer(chair);
    }
  }

  private void ShowPlayer(int chair)
  {
    // The character object is taken from RenWuManager after it shows the player. Its idle
    // animation comes from playerAnimatorNO, so Reset must have filled that array first.
    RenWuManager.Instance.ShowPlayer(chair, avatarNo[chair]);
    renwus[chair] = RenWuManager.renwus[chair];
    renwus[chair].idleAnim = playerAnimatorNO[chair];
    renwus[chair].g_mState = RenWuAnimSCMJ.AnimState.idle;
    if (BoardControl.Instance.users[chair] != null)
    {
      money[chair].GetComponent<UILabel>().text = FormatMoney(BoardControl.Instance.users[chair].bagmoney);
      names[chair].GetComponent<UILabel>().text = BoardControl.Instance.users[chair].nickname;
      if (BoardControl.Instance.users[chair].ready)
      {
        PlayerReady(chair);
      }
      else
      {
        gameReady[chair].GetComponent<UISprite>().spriteName = "waited";
        gameReady[chair].GetComponent<UISprite>().MakePixelPerfect();
      }
    }
  }

  public void HidePlayer(int chair)
  {
    if (!updateLocked)
    {
      gameReady[chair].GetComponent<UISprite>().spriteName = "waiting";
      gameReady[chair].GetComponent<UISprite>().MakePixelPerfect();
      // Resetting the uid makes the next user in this chair get a full ShowPlayer.
      uids[chair] = -1;
      RenWuManager.Instance.HidePlayer(chair);
    }
  }

  public void UpdateMoney(int uid, string bagmoney)
  {
    // Matches by uid, not by chair. An unknown uid changes nothing, and a non-numeric string makes
    // int.Parse throw.
    for (int i = 0; i < 4; i++)
    {
      if (uids[i] == uid)
      {
        // A balance of zero or less shows the "lost" mark through HuedDo type 1, after its 2 s
        // delay.
        if (int.Parse(bagmoney) <= 0)
        {
          StartCoroutine(HuedDo(i, 1));
        }
        bagMoney[i] = int.Parse(bagmoney);
        money[i].GetComponent<UILabel>().text = FormatMoney(bagmoney);
        break;
      }
    }
  }

  public void PlayerReady(int chair)
  {
    if (!updateLocked)
    {
      gameReady[chair].GetComponent<UISprite>().spriteName = "ready";
      gameReady[chair].GetComponent<UISprite>().MakePixelPerfect();
    }
  }

  private void Update()
  {
    // Counts readySecond down to 0 and never below it. The label shows the rounded seconds only
    // while textIndex is 1, which UpdateReadyTime sets and WaitTipsAnim clears.
    if (isShowTips)
    {
      readySecond -= Time.deltaTime;
      readySecond = Mathf.Max(0f, readySecond);
      if (textIndex == 1)
      {
        labelTips.text = string.Format("请点击准备，开始游戏（{0}秒）", Mathf.RoundToInt(readySecond));
      }
    }
  }

  /// <summary>
  /// Maps suit codes 1, 2, 3 to sprite names. Any other code, such as the "none" value 5, gives
  /// null.
  /// </summary>
  private string Choose(int No)
  {
    switch (No)
    {
      case 1:
        return "tong";
      case 2:
        return "tiao";
      case 3:
        return "wan";
      default:
        return null;
    }
  }

  public void Hued(int chair, bool animation = false)
  {
    if (animation)
    {
      StartCoroutine(HuedDo(chair, 0));
    }
    else
    {
      lost[chair].SetActive(value: true);
      lost[chair].GetComponent<UISprite>().spriteName = "hued";
      lost[chair].GetComponent<UISprite>().MakePixelPerfect();
    }
  }

  /// <summary>
  /// After 2 s the mark is pushed 200 units outward from its chair (down, right, up, left for
  /// chairs 0 to 3), then tweened back to its saved position over 0.3 s so it slides in. Type 0
  /// shows "hued" and any other type shows "lost".
  /// </summary>
  private IEnumerator HuedDo(int chair, int type)
  {
    yield return new WaitForSeconds(2f);
    Vector3 postion = lost[chair].transform.localPosition;
    switch (chair)
    {
      case 0:
        lost[chair].transform.localPosition += Vector3.up * -200f;
        break;
      case 1:
        lost[chair].transform.localPosition += Vector3.right * 200f;
        break;
      case 2:
        lost[chair].transform.localPosition += Vector3.up * 200f;
        break;
      case 3:
        lost[chair].transform.localPosition += Vector3.right * -200f;
        break;
    }
    lost[chair].SetActive(value: true);
    if (type == 0)
    {
      lost[chair].GetComponent<UISprite>().spriteName = "hued";
    }
    else
    {
      lost[chair].GetComponent<UISprite>().spriteName = "lost";
    }
    lost[chair].GetComponent<UISprite>().MakePixelPerfect();
    lost[chair].transform.DOLocalMove(postion, 0.3f);
  }

  public void WaitTipsAnim(bool show)
  {
    Debug.Log("WaitTipsAnim: " + show);
    // Finishes every running DOTween tween, not only this one, so readyTips starts from its final
    // position before the new move.
    DOTween.CompleteAll();
    // Setting 0 stops Update from writing the countdown into labelTips.
    textIndex = 0;
    if (show)
    {
      if (textIndex == 0)
      {
        labelTips.text = "人未齐，等待中...";
      }
      readyTips.transform.DOLocalMoveY(-250f, 0.5f);
    }
    else
    {
      readyTips.transform.DOLocalMoveY(-450f, 0.5f);
    }
  }

  public void UpdateReadyTime()
  {
    textIndex = 1;
    isShowTips = true;
    // Starts a 20-second countdown that Update displays and slides the tip panel up to y -250.
    readySecond = 20f;
    readyTips.transform.DOLocalMoveY(-250f, 0.5f);
  }

  public void ShowEmoji(int chair, string emojiNo)
  {
    // Calls made while the bubble is showing are ignored, not queued. HideEmoji hides it after 2
    // s.
    if (!emoji[chair].activeSelf)
    {
      emoji[chair].SetActive(value: true);
      emoji[chair].GetComponent<UISprite>().spriteName = emojiNo;
      StartCoroutine(HideEmoji(chair));
    }
  }

  private IEnumerator HideEmoji(int chair)
  {
    yield return new WaitForSeconds(2f);
    emoji[chair].SetActive(value: false);
  }

  public void ShowTalk(int chair, string message)
  {
    // Same single-bubble rule as ShowEmoji, with HideTalk hiding it after 2 s.
    if (!text[chair].activeSelf)
    {
      text[chair].SetActive(value: true);
      text[chair].GetComponentInChildren<UILabel>().text = message;
      StartCoroutine(HideTalk(chair));
    }
  }

  private IEnumerator HideTalk(int chair)
  {
    yield return new WaitForSeconds(2f);
    text[chair].SetActive(value: false);
  }

  private IEnumerator changePOSS()
  {
    while (true)
    {
      // The integer Range excludes its upper bound, so the wait is 5 to 9 whole seconds.
      yield return new WaitForSeconds(UnityEngine.Random.Range(5, 10));
      int temp = UnityEngine.Random.Range(0, 4);
      int chair;
      // Once all four chairs have acted, the flags clear. Each chair therefore plays one random
      // action per cycle of four, and the do-while below always finds a free chair.
      if (actions[0] && actions[1] && actions[2] && actions[3])
      {
        actions[0] = (actions[1] = (actions[2] = (actions[3] = false)));
      }
      do
      {
        chair = UnityEngine.Random.Range(0, 4);
      }
      while (actions[chair]);
      actions[chair] = true;
      switch (temp)
      {
        case 0:
          renwus[chair].Feng();
          break;
        case 1:
          renwus[chair].LanYao();
          break;
        case 2:
          renwus[chair].FangSong();
          break;
        case 3:
          renwus[chair].a14();
          break;
      }
    }
  }

  /// <summary>
  /// Plays the a16 animation on two distinct random chairs. The loop repeats until the second chair
  /// differs from the first.
  /// </summary>
  public void WashCard()
  {
    int first = UnityEngine.Random.Range(0, 4);
    renwus[first].a16();
    int second = 0;
    do
    {
      second = UnityEngine.Random.Range(0, 4);
    }
    while (first == second);
    renwus[second].a16();
  }

  public void OutCard(int chair)
  {
    // Plays the character's out-card animation only one time in four.
    if (UnityEngine.Random.Range(0, 4) == 0)
    {
      renwus[chair].OutCard();
    }
  }

  public void ShowDingQue()
  {
    ding[1].SetActive(value: true);
    ding[2].SetActive(value: true);
    ding[3].SetActive(value: true);
  }

  public void DqFinish(DingQueTag dqTag)
  {
    // OtherDo updates chairs 1 to 3, PlayerDo updates chair 0, and AllDo updates both. A chair
    // whose choice was not received (bRecv false) gets 5, so its icon gets a null sprite name.
    if (dqTag == DingQueTag.OtherDo || dqTag == DingQueTag.AllDo)
    {
      SCMJPlayer[] array = BoardControl.players;
      pl1 = ((!array[1].sDingQue.bRecv) ? 5 : array[1].sDingQue.nCardType);
      pl2 = ((!array[2].sDingQue.bRecv) ? 5 : array[2].sDingQue.nCardType);
      pl3 = ((!array[3].sDingQue.bRecv) ? 5 : array[3].sDingQue.nCardType);
      ding[1].SetActive(value: false);
      ding[2].SetActive(value: false);
      ding[3].SetActive(value: false);
      que[1].GetComponent<UISprite>().spriteName = Choose(pl1);
      que[2].GetComponent<UISprite>().spriteName = Choose(pl2);
      que[3].GetComponent<UISprite>().spriteName = Choose(pl3);
    }
    if (dqTag == DingQueTag.PlayerDo || dqTag == DingQueTag.AllDo)
    {
      SCMJPlayer[] array2 = BoardControl.players;
      pl0 = ((!array2[0].sDingQue.bRecv) ? 5 : array2[0].sDingQue.nCardType);
      que[0].GetComponent<UISprite>().spriteName = Choose(pl0);
    }
  }

  public void ShowDQIcon()
  {
    que[0].SetActive(value: true);
    que[1].SetActive(value: true);
    que[2].SetActive(value: true);
    que[3].SetActive(value: true);
  }

  /// <summary>
  /// Below 10000 the number is shown as is. Above that it is divided by 10000, with a suffix, after
  /// low digits are dropped: 15000 gives 1.5, 123456 drops 456 and gives 12.3, 2345678 drops 5678
  /// and gives 234. At 100000000 and above it is divided by 100000000 with a different suffix.
  /// </summary>
  public string FormatMoney(string bagmoney)
  {
    long num = long.Parse(bagmoney);
    if (num >= 100000000)
    {
      float h = num % 100000000.0f;
      bagmoney = ((float)(num - h) / 100000000f).ToString() + "亿";
    }
    else if (num > 10000000)
    {
      float h = (float)(num % 100000);
      bagmoney = ((float)(num - h) / 10000f).ToString() + "万";
    }
    else if (num > 1000000)
    {
      float h = (float)(num % 10000);
      bagmoney = ((float)(num - h) / 10000f).ToString() + "万";
    }
    else if (num > 100000)
    {
      float h = (float)(num % 1000);
      bagmoney = ((float)(num - h) / 10000f).ToString() + "万";
    }
    else if (num >= 10000)
    {
      float h = (float)(num % 100);
      bagmoney = ((float)(num - h) / 10000f).ToString() + "万";
    }
    else
    {
      bagmoney = num.ToString();
    }
    return bagmoney;
  }

  public void hu(int chair)
  {
    renwus[chair].Hu();
  }

  public void peng(int chair)
  {
    renwus[chair].Peng();
  }

  public void pao(int chair)
  {
    renwus[chair].Pao();
  }

  public void feng(int chair)
  {
    renwus[chair].Feng();
  }

  public void lanyao(int chair)
  {
    renwus[chair].LanYao();
  }

  public void fangsong(int chair)
  {
    renwus[chair].FangSong();
  }

  public void Reset()
  {
    // The values 0, 1 and 2 each appear at least once, plus one random repeat from 0 to 2. The
    // shuffle gives each chair one of three idle animations.
    int[] array = new int[4] { 0, 1, 2, 0 };
    array[3] = UnityEngine.Random.Range(0, 3);
    for (int i = 0; i < 4; i++)
    {
      int num = UnityEngine.Random.Range(0, 4);
      int num2 = array[num];
      array[num] = array[i];
      array[i] = num2;
    }
    for (int j = 0; j < playerAnimatorNO.Length; j++)
    {
      playerAnimatorNO[j] = array[j];
    }
    fen[0] = (fen[1] = (fen[2] = (fen[3] = 0)));
    pl0 = 5;
    pl1 = 5;
    pl2 = 5;
    pl3 = 5;
    que[0].SetActive(value: false);
    que[1].SetActive(value: false);
    que[2].SetActive(value: false);
    que[3].SetActive(value: false);
    // The string overload of StopCoroutine only stops coroutines started by name. GamePlaying
    // starts changePOSS by name.
    StopCoroutine("changePOSS");
  }
}
