/*
 * A farm fish's state bar, a copy of the farm's bar template made for each fish (Game_Fish.BarItem).
 * It follows its fish on the screen, at the height the fish's farm row gives (IconHeigh) and
 * scaled by IconScale (SetIconScal), shows the fish's power on powerBar, and shows the mark of the
 * fish's condition (ChangeState: hungry, mature or coin; the fish keeps its State itself).
 */
using UnityEngine;

public class FishCondition : MonoBehaviour
{
    public UIProgressBar powerBar;
    public GameObject hungry;
    public GameObject mature;
    public GameObject coin;

    private Game_Fish gameFish;
    private float iconHeight;

    public Game_Fish GameFish
    {
        get { return gameFish; }
        set { gameFish = value; }
    }

    public void ChangeState(EnumFishState state)
    {
        if (hungry != null)
        {
            hungry.SetActive(state == EnumFishState.Hungry);
        }
        if (mature != null)
        {
            mature.SetActive(state == EnumFishState.Mature);
        }
        if (coin != null)
        {
            coin.SetActive(state == EnumFishState.Coin);
        }
    }

    /// <summary>
    /// Sizes the bar and sets its height over the fish from the fish's farm row.
    /// </summary>
    public void SetIconScal()
    {
        if (gameFish == null || GameEngine.Instance.farmMaster == null)
        {
            return;
        }
        FishData data = GameEngine.Instance.farmMaster.GetFishDataByFishID(gameFish.fishId);
        if (data == null)
        {
            return;
        }
        iconHeight = data.IconHeigh;
        transform.localScale = Vector3.one * data.IconScale;
    }

    void LateUpdate()
    {
        if (gameFish == null || Camera.main == null)
        {
            return;
        }
        transform.position = UIHelper.WorldToUI(gameFish.GetFishPos());
        transform.localPosition += new Vector3(0f, iconHeight, 0f);
        if (powerBar != null && gameFish.MaxPower > 0f)
        {
            powerBar.value = Mathf.Clamp01(gameFish.CurrentPower / gameFish.MaxPower);
        }
    }
}
