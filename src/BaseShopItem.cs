/*
 * Base for shop and bag entries: holds the NGUI labels, button and icon that subclasses fill in,
 * with Activate and Buy as empty virtual hooks.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseShopItem : MonoBehaviour
{
    #region 属性

    //名称
    public UILabel LabelName;

    //文本
    public UILabel LabelText;

    //说明
    public UILabel LabelRemarks;

    //价格
    public UILabel LabelPrice;

    //给予
    public UIButton ButtonEnter;

    //鱼图标
    public UISprite fishIcon;

    #endregion

    #region 方法

    //激活鱼
    public virtual void Activate(Msg.Item item)
    {
    }

    //购买
    public virtual void Buy()
    {
    }

    #endregion
}
