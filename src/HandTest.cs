/*
 * Generates random sets of three distinct values from one randomly chosen range and logs them,
 * running thirty rounds in Start. MakeQingYiSe fills an int array whose element 0 ShowCards reads
 * as the count of values that follow from index 1 onward; MoPai passes a fixed value 11 to
 * mainViewControl for the current seat.
 */
using UnityEngine;

/// <summary>
/// 模拟
/// </summary>
public class HandTest : MonoBehaviour
{
    public handController[] hand;

    public GameObject sleepPoint;

    public GameObject pai;

    public GameObject getPai;

    public GameObject start;

    public GameObject end;

    public Vector3 paiPosition;
    public Quaternion paiRotation;

    /// <summary>
    /// 模拟座位 
    /// </summary>
    private int currentChair = 1;
    private void Start()
    {
        int[] list = null;
        for (int i = 0; i < 30; i++)
        {
            list = MakeQingYiSe();
            ShowCards(list);
        }
    }

    /// <summary>
    /// 生成4张不同的清一色牌条
    /// </summary>
    private int[] MakeQingYiSe()
    {
        // Four slots: element 0 is reset to 0 on each attempt and read by ShowCards as a count,
        // leaving room for three values after it.
        int[] list = new int[4];
        int[] color = { 1, 2, 3 };
        int val = 0;
        // kind is picked once, before the retry loop, so every value in one result comes from the
        // same range.
        int kind = color[Random.Range(0, 3)];
        int sub = 0;

        do 
        {
            list[0] = 0;
            for (int i = 0; i < 3; i++)
            {
                do 
                {
                    // Random.Range with ints excludes the upper bound: kind 3 gives 1–9, kind 1
                    // gives 11–19, kind 2 gives 21–29.
                    if (kind == 3)
                    {
                        val = Random.Range(1, 10);
                    }
                    else if (kind == 1)
                    {
                        val = Random.Range(11, 20);
                    }
                    else if (kind == 2)
                    {
                        val = Random.Range(21, 30);
                    }
                }
                while (ListUtils.ListFind(list, val) > 0);
                ListUtils.ListAppend(list, val);
            }
            // The whole set is redrawn until the first two values differ by at least 3; for
            // example 13 and 15 (sub 2) are rejected, while 13 and 16 are accepted.
            sub = Mathf.Abs(list[1] - list[2]);
        }
        while (sub <= 2);

        return list;
    }

    private void RandomVal(int[] s)
    {
        int r1 = 0;
        int r2 = 0;

        do
        {
            // Picks two different indices among 1–3, so element 0 is never swapped and s needs at
            // least four elements.
            r1 = Random.Range(1, 4);
            r2 = Random.Range(1, 4);
        }
        while (r1 == r2);

        int tmp = s[r1];
        s[r1] = s[r2];
        s[r2] = tmp;
    }

    /// <summary>
    /// 展示牌
    /// </summary>
    private void ShowCards(int[] cards)
    {
        string message = string.Empty;
        // Walks indices 1 through cards[0]; with a count of 0 an empty string is logged, otherwise
        // each value is followed by ", ".
        for (int i = 1; i <= cards[0]; i++)
        {
            message += cards[i] + ", ";
        }
        Debug.Log(message);
    }

    /// <summary>
    /// 摸牌
    /// </summary>
    void MoPai()
    {
        int value = 11;
        mainViewControl.Instance.NewCard(currentChair, value, EnumSrc.moPai);
    }

    void Update()
    {

    }

    private void OnGUI()
    {
    }
}
