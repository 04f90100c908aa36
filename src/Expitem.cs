using UnityEngine;

/// <summary>
/// View holder for one fish entry: icon, price, description, name and background.
/// </summary>
public class Expitem : MonoBehaviour
{

    //鱼大小
    public UISprite fishimg;
    //价格
    public UILabel price;
    //描述
    public UILabel desc;
    //名称
    public UILabel name;
    //背景
    public UISprite bg;
    //板
    public UISprite board;

}
