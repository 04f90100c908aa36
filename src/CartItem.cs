/*
 * Holds one cart entry with three price tiers and the chosen one. Reading SelectedPrice falls back
 * to price1 while nothing is chosen; setting it logs the value and asks the shared ShoppingCart to
 * recompute.
 */
using UnityEngine;

public class CartItem {
    public bool Purchased;
    public CartCategory category;

    public string itemName;
    public float price1 = 4500;
    public float price2 = 45000;
    public float price3 = 450000;
    private float selectedPrice;
    [HideInInspector]
    public float SelectedPrice
    {
        get
        {
            // 0 means unset, so a tier worth 0 reads back as price1; the fallback is stored on
            // first read.
            if (selectedPrice == 0)
            {
                selectedPrice = price1;
            }
            return selectedPrice;
        }
        set
        {
            Debug.Log("SelectedPrice: " + value);
            selectedPrice = value;
            // Every assignment recomputes the cart total, so ShoppingCart.Instance must already
            // exist.
            ShoppingCart.Instance.CalcAmount();
        }
    }
}
