/*
 * Shows one randomly picked reward sprite when the object starts; the button handler does nothing.
 */
using UnityEngine;


public class Activity : MonoBehaviour
{
    public UISprite spriteReward;

    void Start()
    {
        if (this.spriteReward != null)
        {
            // Integer Random.Range excludes its upper bound, so the suffix is 1 to 4; a roll of 3
            // gives the name "gg_00003".
            int randomSprite = UnityEngine.Random.Range(1, 5);
            this.spriteReward.spriteName = ("gg_0000" + randomSprite);
        }
    }

    void ButtonEnterHandle(GameObject go)
    {
    }
}
