/*
 * Holds one seat's card state and turns server action flags into button choices and outgoing
 * choices. Its int arrays keep a count in element 0 and values from element 1 on, filled through
 * ListUtils; Reset empties them by zeroing only those counts. CaoZuo records which actions are
 * offered, rebuilds gangCards for the local seat from playerControl's displayed hand, and shows
 * buttons through BoardControl. PutAction then sends the chosen flags through MessageProcessor.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class SCMJPlayer
{
    /// <summary>
    /// Rows are indexed by (int)PAITYPE from ListUtils.GetCardType, and each row has room for 16
    /// values after its count; LogCardAll prints rows 1 to 3.
    /// </summary>
    public int[][] nCard;
    public int[] nCard2;
    public DingQue sDingQue;
    public PlayerStatus nState;
    public OptHuCard optCards;
    public bool[] bChooseBuf;
    public int chair;
    public bool sex;
    public bool HuEd;
    public int money;
    public int[] pengCards;
    public int[] actCards;
    public int[] gangCards;

    public int caoZuoCard;

    public int selectedCard = 255;//选中的牌
    public int nCardTakenNow = 255;//来去的牌

    public int uid = 88;

    /// <summary>
    /// Flags 0-4 follow the order of the server list in CaoZuo; flag 5 is set whenever any action
    /// is offered.
    /// </summary>
    private bool[] selectcaozuo = new bool[6];
    public int gangpaiType = -1;


    public SCMJPlayer()
    {
        nCard = new int[][]
        {
            new int[17],
            new int[17],
            new int[17],
            new int[17]
        };
        nCard[0][0] = 0;
        nCard[1][0] = 0;
        nCard[2][0] = 0;
        nCard[3][0] = 0;

        nCard2 = new int[15];
        gangCards = new int[6];
        pengCards = new int[14];
        pengCards[0] = 0; gangCards[0] = 0;
        optCards = new OptHuCard();
        sDingQue = new DingQue();
        bChooseBuf = new bool[4];
        actCards = new int[10];
        actCards[0] = 0;
    }
    public void CaoZuo(List<JSONObject> zhuangtai, int moChair = 0)
    {   //处理操作

        for (int i = 0; i < selectcaozuo.Length; i++)
        {
            selectcaozuo[i] = false;
        }

        if (null != zhuangtai && zhuangtai.Count > 0)
        {
            for (int i = 0; i < zhuangtai.Count; i++)
            {
                // Example: values [0, 2, 0] set flags 1 and 5 only. A list with more than six
                // entries throws IndexOutOfRangeException, and an entry at index 5 writes to the
                // same slot as the summary flag.
                if ((int)zhuangtai[i].n > 0)
                {
                    selectcaozuo[i] = true;
                    selectcaozuo[5] = true;
                }
            }
        }
        // Both checks read playerControl.instance's displayed hand rather than this object's
        // nCard, which ties the rebuild to chair 0. gangCards is emptied first because the checks
        // only append.
        if (selectcaozuo[1]&&0==this.chair)
        {
            gangCards[0] = 0;
            if (gangpaiType == 1)
            {
                CheckANGang();
                CheckMianGang();
            }
            else
            {
                ListUtils.ListInsert(gangCards, caoZuoCard);
            }
        }

        if (chair == 0)
        {
            BoardControl.Instance.ShowButton(selectcaozuo);
        }
        return;
    }

    /// <summary>
    /// 可进行的操作
    /// 摸牌
    /// </summary>
    public void PutAction(bool[] caoZuo, int nCard = 0, bool tg=false)
    {
        // With tg true, the flags left by the last CaoZuo are sent unchanged. Otherwise caoZuo is
        // copied in: more than six entries throws, and fewer entries leave the old values in the
        // remaining slots.
        if (!tg)
        {
            for (int i = 0; i < caoZuo.Length; i++)
            {
                selectcaozuo[i] = caoZuo[i];
            }
        }
        MessageProcessor.Instance.SendChooseAction(chair, selectcaozuo, nCard);
    }

    /// <summary>
    /// Only counts are zeroed; old values stay in the arrays past the count, where the loops here
    /// never reach them.
    /// </summary>
    public void Reset()
    {
        optCards.Clear();
        nCardTakenNow = 255;
        bChooseBuf[0] = bChooseBuf[1] = bChooseBuf[2] = bChooseBuf[3] = false;

        nCard[0][0] = 0;
        nCard[1][0] = 0;
        nCard[2][0] = 0;
        nCard[3][0] = 0;

        nCard2[0] = 0;
        pengCards[0] = 0;
        sDingQue.Clear();
        nState = PlayerStatus.WAITING;
        HuEd = false;
        gangCards[0] = 0;
        actCards[0] = 0;
    }
    /// <summary>
    /// 检查所有面杠
    /// </summary>
    public void CheckMianGang()                  //检查所有面杠
    {
        int[] all_Card = new int[15];
        all_Card[0] = 0;
        SCMJPlayer p =BoardControl.Instance.Players[0];
        for (int i = 0; i < playerControl.instance.standCards.Count; i++)
        {
            ListUtils.ListInsert(all_Card, playerControl.instance.standCards[i].Card);
        }

        // A peng value is added whenever ListFind on the displayed hand returns a positive result.
        for (int j = 1; j <=pengCards[0]; j++)
        {
            int temp = pengCards[j];
            if (ListUtils.ListFind(all_Card, temp) > 0)
            {
                ListUtils.ListInsert(gangCards, temp);
            }
        }
    }/// <summary>
     /// 检查暗杠
     /// </summary>
    public void CheckANGang()                   //检查暗杠
    {
        int[] all_Card = new int[15];
        all_Card[0] = 0;
        for (int i = 0; i < playerControl.instance.standCards.Count; i++)
        {
            ListUtils.ListInsert(all_Card, playerControl.instance.standCards[i].Card);
        }
        // The loop visits every copy of a value, but the ListFind(gangCards, temp) == 0 test stops
        // a value from being added again once it is in gangCards.
        for (int j = 1; j <= all_Card[0]; j++)
        {
            int temp = all_Card[j];
            if (ListUtils.ListFind(all_Card, temp) == 4 && ListUtils.ListFind(gangCards, temp) == 0)
            {
                ListUtils.ListInsert(gangCards, temp);
            }
        }
    }

    /// <summary>
    /// 发牌消息处理
    /// </summary>
    /// <param name="cards"></param>
    public void DealCard(int[] cards)
    {
        // The number of values copied is the count nCard2 held before this call. After Reset
        // (count 0), nCard2 stays empty and nCardTakenNow keeps its old value.
        int count = nCard2[0];
        nCard2[0] = 0;
        for (int i = 1; i <= count; i++)
        {
            ListUtils.ListAppend(nCard2, cards[i]);
        }
        // cards[0] is skipped, and cards must reach index 13. The rows are not cleared here, so
        // they keep earlier values unless Reset ran first.
        for (int i = 1; i <= 13; i++)
        {
            int card = cards[i];
            PAITYPE type = ListUtils.GetCardType(card);
            ListUtils.ListInsert(nCard[(int)type], card);
        }
        if (nCard2[0] >= 14)
        {
            nCardTakenNow = nCard2[14];
        }
    }
    /// <summary>
    /// 打印牌
    /// </summary>
    public void LogCardAll()
    {
        StringBuilder s = new StringBuilder();
        s.Append(chair + ", ");
        for (int i = 1; i <= 3; i++)
        {
            if (i == 3)
            {
                s.AppendFormat(" wan {0}: ", nCard[i][0]);
            }
            else if (i == 2)
            {
                s.AppendFormat(" tiao {0}: ", nCard[i][0]);
            }
            else if (i == 1)
            {
                s.AppendFormat(" tong {0}: ", nCard[i][0]);
            }

            for (int k = 1; k <= nCard[i][0]; k++)
            {
                int value = ListUtils.GetCardValue(nCard[i][k]);
                s.Append(value + ",");
            }
        }
        Debug.Log(s.ToString());
    }
    public void LogCard(int nCard)
    {
        Debug.Log(ListUtils.GetCardString(nCard));
    }
    /// <summary>
    /// 逆时针位置 用于 摸牌
    /// </summary>
    /// <param name="chair"></param>
    /// <returns></returns>
    public static int AntiClock(int chair)
    {
        // Next seat in a four-seat ring, for example 0 to 1 and 3 to 0; a negative chair gives a
        // negative result.
        return (chair + 1) % 4;
    }
}
public class ActionItem
{
    public ActionEnum actionType;
    public int nCard;
}
public class UserData
{
    public int uid;
    public int avatar_no;
    public int position;
    public string nickname;
    public string level;
    public int chair;
    public string bagmoney;
    public bool ready;
    public bool sex;
}
public class Reenter
{
    public int moCard;
    public int uid;
    public int chair;
    public bool outCard;
    public int[] outCards;
    public int[] handCards;
    public List<int[]> showCards;
    public List<int[]> huedCards;

    public Reenter()
    {
        moCard = 0;
        outCards = new int[35];
        handCards = new int[15];
        huedCards = new List<int[]>();
        outCards[0] = 0;
        handCards[0] = 0;
        showCards = new List<int[]>();
        outCard = false;
    }

    /// <summary>
    /// Clears the counts and lists and sets uid and chair to -1, but leaves outCard as it was.
    /// </summary>
    public void Reset()
    {
        moCard = 0;
        uid = -1;
        chair = -1;
        outCards[0] = 0;
        handCards[0] = 0;
        huedCards.Clear();
        showCards.Clear();
    }
}
