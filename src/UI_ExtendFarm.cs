/*
 * Farm expansion panel: Init shows the current and next level and the gold the next level needs;
 * the extend button upgrades locally when allowed.
 */
using UnityEngine;

public class UI_ExtendFarm : MonoBehaviour
{
    //当前Lv
    public UILabel lb_curLv;
    public UILabel lb_lv_bf;
    public UILabel lb_lv_af;
    //按钮单击扩展
    public UIButton bt_extend;
    //需要黄金
    public UILabel lb_needGold;

	void Start ()
    {
        EventDelegate.Add(bt_extend.onClick, OnExtend);
    }

    void OnExtend()
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        // The expand message is sent whether or not the local upgrade ran.
        if (GameEngine.Instance.farmMaster.CanUpgradeFarmCapacity())
        {
            GameEngine.Instance.farmMaster.UpgradeFarmCapacity();
        }

        //发送消息
        GameEngine.Instance.farmMaster.SendExpandPoolMessage();
    }

    //初始化
    public void Init(int lv)
    {
        lb_curLv.text = "Lv" + lv;
        lb_lv_bf.text = "Lv" + lv;

        // The next level is capped at 10: lv 4 shows Lv5 and level 5's gold, lv 10 shows Lv10
        // again.
        if (lv < 10)
        {
            lv++;
        }
        else { lv = 10; }

        lb_lv_af.text = "Lv" + lv;

        FishFarmSizeData data = GameEngine.Instance.farmMaster.GetFarmSizeDataBySizeLevel(lv);
        lb_needGold.text = data.UpgradeGold.ToString();
    }
}
