/*
 * Fills each item's "Label - Rate1" label with SlotMachine.GetScore(i + 1), so item 0 shows the
 * score for 1. Start and OnEnable do the same, so the labels refresh on every activation.
 */
using UnityEngine;

public class LaoHuHelp : MonoBehaviour
{
  public GameObject[] items;

  private void Start()
  {
    int unitMoney = BoardControl.Instance.unitMoney;
    for (int i = 0; i < items.Length; i++)
    {
      UILabel component = items[i].transform.Find("Label - Rate1").GetComponent<UILabel>();
      component.text = SlotMachine.GetScore(i + 1).ToString();
    }
  }

  private void OnEnable()
  {
    for (int i = 0; i < items.Length; i++)
    {
      UILabel component = items[i].transform.Find("Label - Rate1").GetComponent<UILabel>();
      component.text = SlotMachine.GetScore(i + 1).ToString();
    }
  }
}
