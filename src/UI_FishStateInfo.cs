using UnityEngine;

/// <summary>
/// 鱼群状态附带信息
/// </summary>
public class UI_FishStateInfo : MonoBehaviour {
    public UISprite sp_icon;
    public UILabel lb_time;
    public UILabel lb_fishName;
    public Game_Fish gFish;

    // Use this for initialization
    void Start() {
    }

    /// <summary>
    /// Binds the row to a live fish. The same fish name is used as the label text and as the icon
    /// sprite name, so the atlas needs a sprite with that name.
    /// </summary>
    public void Init(Game_Fish fish) {
        gFish = fish;
        FishData fd = GameEngine.Instance.farmMaster.GetProduceDataByFishID(fish.fishId);
        lb_fishName.text = fd.FishName;
        sp_icon.spriteName = fd.FishName;
        sp_icon.MakePixelPerfect();
    }

    // Update is called once per frame
    void Update() {
        if (gFish != null) {
            lb_time.text = gFish.HealthLeftTime();
        }
    }
}
