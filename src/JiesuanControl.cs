/*
 * Builds the end-of-round settlement list. Pending BoardControl settlements become GameOverData
 * rows in BoardControl.Instance.ScoreData, and their scores are added to HeadControl's fen[0].
 * Rows are drawn into the jiesuan grid with the main player's total. OnEnable converts and then
 * clears any pending settlements, and shows either the total or the tips object depending on
 * whether ScoreData has rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class JiesuanControl : MonoBehaviour
{
  public GameObject userName;

  public GameObject top;

  public GameObject tips;

  public GameObject jiesuan;

  public GameObject win;

  public GameObject closed;

  public static JiesuanControl Instance;

  private void Awake()
  {
    Instance = this;
  }

  public void OnEnable()
  {
    if (BoardControl.Instance.tmpSettlements != null)
    {
      UpDateThis(BoardControl.Instance.tmpSettlements);
      BoardControl.Instance.tmpSettlements.Clear();
      BoardControl.Instance.tmpSettlements = null;
    }
    if (BoardControl.Instance.ScoreData.Count == 0)
    {
      top.SetActive(value: false);
      tips.SetActive(value: true);
    }
    else
    {
      top.SetActive(value: true);
      tips.SetActive(value: false);
    }
  }

  public void UpDateThis()
  {
    Reset();
    int score = HeadControl.instance.fen[0];
    // Signed format: 12 gives "+12", -5 gives "-5", 0 gives "0".
    top.GetComponent<UILabel>().text = score.ToString("+#;-#;0");
    userName.GetComponent<UILabel>().text = ZentezaUser.Instance.nickname;
    GameObject itemPrefab = (GameObject)PAIAllLoad.Instance.GameOverData_item;
    List<GameOverData> data = BoardControl.Instance.ScoreData;
    // Walks ScoreData from the end, so the newest rows are added to the grid first.
    for (int i = data.Count - 1; i >= 0; i--)
    {
      GameObject row = NGUITools.AddChild(jiesuan, itemPrefab);
      row.GetComponent<GameOverData_child>().newData(data[i]);
    }
  }

  public void UpDateThis(List<SettlementItem> items)
  {
    GameObject itemPrefab = (GameObject)PAIAllLoad.Instance.GameOverData_item;
    List<GameOverData> scoreData = BoardControl.Instance.ScoreData;
    int i = items.Count - 1;
    while (i >= 0)
    {
      SettlementItem settlementItem = items[i];
      GameOverData gameOverData = new GameOverData();
      int[] cardTypes = settlementItem.cardTypes;
      gameOverData.yuanying = cardTypes[0];
      gameOverData.paixing = cardTypes[1];
      // cardTypes must have at least four entries. Entries 2 and 3 are summed into one count, so 1
      // and 2 give 3.
      gameOverData.genshu = cardTypes[2] + cardTypes[3];
      gameOverData.fenshu = settlementItem.score;
      HeadControl.instance.fen[0] += settlementItem.score;
      // Three or more uids set all three flags. Otherwise bePosition 3, 2 or 1 sets only shangjia,
      // duijia or xiajia. Any other value sets none.
      if (settlementItem.uids.Length >= 3)
      {
        gameOverData.shangjia = true;
        gameOverData.duijia = true;
        gameOverData.xiajia = true;
      }
      else if (settlementItem.bePosition == 3)
      {
        gameOverData.shangjia = true;
      }
      else if (settlementItem.bePosition == 2)
      {
        gameOverData.duijia = true;
      }
      else if (settlementItem.bePosition == 1)
      {
        gameOverData.xiajia = true;
      }
      scoreData.Add(gameOverData);
      i--;
    }
  }

  public void Reset()
  {
    top.GetComponent<UILabel>().text = string.Empty;
    // The child list is taken before removal, so removing and destroying children does not disturb
    // the loop. repositionNow then asks the grid to lay out again.
    List<Transform> childList = jiesuan.GetComponent<UIGrid>().GetChildList();
    UIGrid component = jiesuan.GetComponent<UIGrid>();
    foreach (Transform item in childList)
    {
      component.RemoveChild(item.transform);
      Object.Destroy(item.gameObject);
    }
    component.repositionNow = true;
  }

  public void CloseThis()
  {
    closed.SetActive(value: false);
  }
}
