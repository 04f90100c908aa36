/*
 * A toggle on one hand tile. Turning it on raises the sprite to the target point and reports the
 * tile by its name. Each press adds to a click count: the second press plays the card, or the
 * first press does if single-click is set. Before the card is sent, OutCard checks whose turn it
 * is, the hu state and the que rule.
 */
using UnityEngine;
/// <summary>
/// 点击往上飞
/// </summary>
public class clickOn : MonoBehaviour
{

    public GameObject to;
    public GameObject sprite;
    public GameObject startSprite;

    public GameObject handControl;

    public GameObject littleTag;

    public UIToggle toggle;
    int clickNum;

    void Start()
    {
        if (handControl == null)
        {
            handControl = GameObject.Find("playerHandControl");
        }
        toggle = GetComponent<UIToggle>();
        clickNum = 0;
    }

    public void ToggleChange()
    {
        if (toggle.value)//如果状态是true
        {
            sprite.transform.position = to.transform.position;
            // The object's name must parse as an int, or int.Parse throws.
            BoardControl.Instance.TingDaterGaming(int.Parse(transform.name));
        }
        else//如果状态是false
        {
            sprite.transform.position = startSprite.transform.position;
        }
        if (!toggle.value)
        {
            clickNum = 0;
        }
    }

    public void buttonOn()//按下toggle时触发
    {

        if (!BoardControl.players[0].sDingQue.bRecv) return;//如果没有定缺就返回
        // When a press newly turns the toggle on, the count restarts, so an earlier click on this
        // tile does not count toward a double click.
        if (!toggle.value)
        {
            toggle.value = true;
            clickNum = 0;
        }

        //判断是否为出牌
        clickNum++;
        //单击单击出牌
        if (clickNum == 1)//点击出
        {
            handControl.GetComponent<playerControl>().clickOn = gameObject;
        }

        if (clickNum == 1 && GlobalSCMJ.SingleClick)//如果设置了单击出牌  
        {
            OutCard();
        }
        //双击出牌 需要双击
        else if (clickNum >= 2)
        {
            OutCard();
        }
        handControl.GetComponent<playerControl>().clickOn = gameObject;

        mainGameMusic.instance.Sort();
        outOfListen.instance.CloseTishi();

    }

    void OnHover(bool isOver)
    {

    }

    private void OutCard()
    {
        // Play is refused after hu, when it is not seat 0's turn, or while input is shielded.
        if (BoardControl.Instance.Players[0].HuEd) return;//胡了之后不能打牌

        if (UIManager.instance.getPoint() != 0)
        {
            texiao_control.instance.tishi_QUE("还未轮到你打牌，请稍候");
            return;
        }


        if (!UIManager.instance.shielding)
        {
            int Card = gameObject.GetComponent<newMa>().Card;
            int que = BoardControl.Instance.Players[0].sDingQue.nCardType;
            int cardType = (int)ListUtils.GetCardType(Card);
            int queNum = 0;
            for (int i = 0; i < playerControl.instance.standCards.Count; i++)
            {
                int card = playerControl.instance.standCards[i].Card;
                if (playerControl.instance.IfQue(card))
                {
                    queNum++;
                }
            }
            // If any standing card is of the que type, the played card must be of that type too.
            // Otherwise the hand is logged and a prompt is shown.
            if (cardType != que && queNum > 0)
            {
                string cards = string.Empty;
                for (int i = playerControl.instance.standCards.Count - 1; i >= 0; i--)
                {
                    cards += playerControl.instance.standCards[i].Card + ", ";
                }
                Debug.LogFormat("Player out card: cardType: {0}, que: {1}, que num: {2}, cards: {3}", cardType, que, queNum, cards);
                texiao_control.instance.tishi_QUE(string.Empty);
                return;
            }

            // Shielding is set and the buttons are closed before the send, so a repeated press
            // cannot send a second card.
            UIManager.instance.shielding = true;
            UIManager.instance.AllButtonClose();
            BoardControl.players[0].nCardTakenNow = 0xFF;
            BoardControl.Instance.SendOutCard(0, Card);
        }
    }

    public void buttonChange()
    {
        if (!toggle.value) clickNum = 0;
    }

    public void Reset()
    {
        // The group is cleared while the value is set to false, so the group's rules do not act on
        // this change. The group is then restored to 1.
        toggle.group = 0;
        toggle.value = false;
        sprite.transform.position = startSprite.transform.position;
        playerControl.instance.tishiGaming.GetComponent<SCMJtishi>().Reset();
        toggle.group = 1;
        clickNum = 0;
    }

    public void tagOn()
    {
        littleTag.SetActive(true);

    }

    public void tagclose()
    {
        littleTag.SetActive(false);

    }

}
