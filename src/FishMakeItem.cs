/*
 * Shows one fish synthesis recipe. Activate stores the recipe and fills the name and icon from the
 * target fish's data. NGUI's OnClick message then passes the stored recipe to ClickHandler.
 */
using System;
using UnityEngine;

public class FishMakeItem : BaseShopItem
{
    //数据源
    private FishMakeData data;
    //合成属性标签
public UILabel lb_needDiamond;
//Label LB_Needitem所需的项目

    public UILabel lb_needItem;
    //单击时托管事件
    public Action<FishMakeData> ClickHandler;
    //激活鱼
    public void Activate(FishMakeData data)
    {
        this.data = data;
        //通过项目ID获取数据
        FishData fishData = FishDefine.GetFishDataByItemId(data.Target1);

        //姓名设置

        LabelName.text = fishData.FishName;
		
        //数据源设置         
        fishIcon.spriteName = fishData.SpriteName;
        fishIcon.MakePixelPerfect();
        //单击按钮以获取事件
        UIEventListener.Get(ButtonEnter.gameObject).onClick = Buy;
        //LabelNeeditem设置文本

        lb_needItem.text = data.NeedFish + "×" + data.NeedFishQty;

    }


    //购买
    private void Buy(GameObject button)
    {

    }
    //单击
    private void OnClick()
    {
        if (ClickHandler != null)
        {
            ClickHandler(data);
        }
    }

   
}
