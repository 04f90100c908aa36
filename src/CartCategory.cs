/*
 * What a dress-up cart entry is: clothing, an ornament or a tattoo (CartItemUI picks its icon by it).
 */
public enum CartCategory
{
    Clothing,
    Ornaments,
    Tattoo,
}
