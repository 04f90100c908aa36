/*
 * Details panel for one fish species. Init reads the fish's bag entry from BagData.Fish and fills
 * the labels and icon. The sale button opens a confirmation frame while any are held, and
 * UpdateNum refreshes the count from that entry.
 */
using UnityEngine;

public class UI_MoreFishInfo : MonoBehaviour {

    //鱼名标签
    public UILabel lb_name;

    //鱼类型标签
    public UILabel lb_type;

    //鱼价格标签
    public UILabel lb_price;

    //鱼周期
    public UILabel lb_cycle;

    //生产
    public UILabel lb_production;

    //化合物鱼
    public UILabel lb_compoundFish;

    //描述标签
    public UILabel lb_desc;

    //数量标签
    public UILabel lb_num;
    //数据源
    private FishData fishData;
    //鱼图标
    public UISprite sp_icon;

    public UIButton bt_sale;

    private Msg.Item item;

	// Use this for initialization
	void Start () {
        EventDelegate.Add(bt_sale.onClick, OnSale);
	}

    //初始化
    public void Init(FishData fd)
    {
        fishData = fd;
        // Init expects BagData.Fish to have an entry for this fish's item id.
        item = BagData.Fish[fd.FishItemId];

        lb_name.text = fd.FishName;
        // [b] is NGUI's bold markup.
        lb_type.text = "[b]" + fd.FishType;
        lb_price.text = "[b]" + fd.Price.ToString();
        lb_cycle.text = "[b]" + fd.GrowCycle.ToString();
        lb_production.text = "[b]";
        lb_compoundFish.text = "[b]金币，碎片";
        lb_desc.text = "[b]这是一条鱼！";
        UpdateNum();
        sp_icon.spriteName = fd.SpriteName;
    }

    //卖出该鱼
    void OnSale()
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        if (item.Num > 0)
        {
            // The price is joined into the message, and {0} is left in the text as is.
            UIHelper.ShowConfirmFrame("出售可获得{0}×" + fishData.Price + "金币，是否出售？", 
                UIConfirmFrame.ConfirmFrameType.SaleFish, item);
        }
        else
        {
            UIHelper.ShowConfirmFrame("已出售完啦", UIConfirmFrame.ConfirmFrameType.Normal, null); 
        }
    }


    //刷新数量
    public void UpdateNum()
    {
        lb_num.text = item.Num.ToString();
    }
}
