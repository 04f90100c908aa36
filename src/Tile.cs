/*
 * One tile on a reel of the slot game (SlotMachine, Line). It keeps its symbol, the tile code in
 * the slot's code space (1-9 wan, 11-19 tiao, 21-29 tong, 31-34 winds, 35-37 dragons), and shows
 * it on the UISprite of its object under the sprite name the tile art uses: "_000" + code below
 * 10, "_00" + code from 10.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
    [HideInInspector]
    public SlotMachine slotMachine;
    [HideInInspector]
    public Line lineScript;
    /// <summary>
    /// Row of the tile within its reel, 0 at the top.
    /// </summary>
    [HideInInspector]
    public int idx;

    private int tileType;

    public void SetTileType(int type)
    {
        tileType = type;
        UISprite sprite = GetComponent<UISprite>();
        if (type < 10)
        {
            sprite.spriteName = "_000" + type;
        }
        else
        {
            sprite.spriteName = "_00" + type;
        }
    }

    public int GetTileType()
    {
        return tileType;
    }
}
