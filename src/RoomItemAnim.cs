/*
 * Pushes one slot's draw depth and tint onto a room card's sprites and labels; RoomAnim tweens
 * these values through Depth and ForeColor.
 */
using UnityEngine;

public class RoomItemAnim : MonoBehaviour
{
    public GameObject item;

    public UISprite objBase;
    public UISprite objBase2;
    public UISprite objDice;

    public UILabel labelScore;
    public UILabel labelScore2;
    public UILabel labelCrow;

    public Transform room;

    private int depth;
    private Color32 color;

    // Use this for initialization
    void Start()
    {

    }

    public int Depth
    {
        get
        {
            return depth;
        }
        set
        {
            // The base draws one below the dice and the second base, and the labels draw one above
            // them, so the text stays on top. For example, depth 9 gives base 8, dice 9 and labels
            // 10.
            depth = value;
            objDice.depth = depth;
            objBase.depth = depth - 1;
            objBase2.depth = depth;
            labelScore.depth = depth + 1;
            labelScore2.depth = depth + 1;
            labelCrow.depth = depth + 1;

            // Only depth 11, which belongs to the front slot, leaves the collider enabled.
            if (depth != 11)
            {
                item.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                item.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    public Color32 ForeColor
    {
        get
        {
            return color;
        }
        set
        {
            // labelScore2 and labelCrow keep their own colour.
            color = value;
            objDice.color = color;
            objBase.color = color;
            objBase2.color = color;
            labelScore.color = color;
        }
    }

    public void DoAnim()
    {

    }
}
