/*
 * Shows one shopping-cart entry and lets the player pick one of its three price tiers. SetData
 * keeps a reference to the CartItem and sets the name and a category icon. The ChangePrice methods
 * then write the chosen tier to that same item, whose setter recomputes the cart total.
 */
using UnityEngine;

public class CartItemUI : MonoBehaviour {
    public UILabel labelName;
    public UILabel labelPrice1;
    public UILabel labelPrice2;
    public UILabel labelPrice3;
    public UISprite spriteIcon;
    /// <summary>
    /// Set by SetData, which must run before any ChangePrice call.
    /// </summary>
    CartItem clone;
    void Start()
    {
    }
    public void SetData(CartItem item)
    {
        clone = item;
        labelName.text = item.itemName;
        // Categories other than these three leave the sprite as it was.
        if (clone.category == CartCategory.Clothing)
        {
            spriteIcon.spriteName = "clothes-dress1";
        }
        else if (clone.category == CartCategory.Ornaments)
        {
            spriteIcon.spriteName = "clothes-ornaments1";
        }
        else if (clone.category == CartCategory.Tattoo)
        {
            spriteIcon.spriteName = "clother-tattoo1";
        }
    }

    public void ChangePrice1()
    {
        clone.SelectedPrice = clone.price1;
    }
    public void ChangePrice2()
    {
        clone.SelectedPrice = clone.price2;
    }
    public void ChangePrice3()
    {
        clone.SelectedPrice = clone.price3;
    }
}
