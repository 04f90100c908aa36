/*
 * Shows the fish now in the farm as three lists of info rows (common, valuable, rare), each with a
 * background sprite sized and stacked to fit its row count. Start caches the farm master,
 * subscribes to its spawn, remove and level-change events, and builds everything with Init.
 * OnDestroy unsubscribes the same three handlers. A spawn rebuilds every row from the master's
 * lists. A removal deletes only the matching row, then resizes the backgrounds and asks the grids
 * to lay out again. Each category keeps a GameObject list and a UI_FishStateInfo list that share
 * indexes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 鱼群状态
/// </summary>
public class UI_FishState : MonoBehaviour {
    /// <summary>
    /// itemHeight is the per-row height used for background sizes and block offsets. addHeight is
    /// the extra height added once per block, and also subtracted as a correction for single-row
    /// blocks.
    /// </summary>
    private const int itemHeight = 40;
    private const int addHeight = 40;
    public UISprite sp_common_bg;
    public UISprite sp_valuble_bg;
    public UISprite sp_rarity_bg;
    public UIGrid grid_common;
    public UIGrid grid_valuble;
    public UIGrid grid_rarity;
    public GameObject go_Info;
    private FishingFarmMaster farmMaster;
    /// <summary>
    /// commonList and commonMsgList are parallel: index i in both is the same row. RemoveFish
    /// depends on this when it removes by the matched index.
    /// </summary>
    private List<GameObject> commonList = new List<GameObject>();
    private List<UI_FishStateInfo> commonMsgList = new List<UI_FishStateInfo>();
    /// <summary>
    /// Parallel pair for the valuable category, kept in step the same way as the common pair.
    /// </summary>
    private List<GameObject> valubleList = new List<GameObject>();
    private List<UI_FishStateInfo> valubleMsgList = new List<UI_FishStateInfo>();
    /// <summary>
    /// Parallel pair for the rare category, kept in step the same way as the common pair.
    /// </summary>
    private List<GameObject> rarityList = new List<GameObject>();
    private List<UI_FishStateInfo> rarityMsgList = new List<UI_FishStateInfo>();
    public UILabel lb_kind;
    private int height;

    // Use this for initialization
    void Start() {
        // This must be assigned before Init, because Init, SetBg and all three event handlers read
        // farmMaster.
        farmMaster = GameEngine.Instance.farmMaster;
        FishingFarmMaster.OnSpawnFish += SpawnFish;
        FishingFarmMaster.OnRemoveFish += RemoveFish;
        FishingFarmMaster.OnFarmLevelChanged += OnSetKind;
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init() {
        // Refreshes the kind-count label from the current farm level before the rows are rebuilt.
        OnSetKind(farmMaster.CurrentFarmData.FarmLevel);

        // Destroys every existing row and clears both parallel lists, so the rebuild starts empty.
        // Without this, each spawn would duplicate all rows.
        for (int i = 0; i < commonList.Count; i++) {
            Destroy(commonList[i]);
        }
        commonList.Clear();
        commonMsgList.Clear();

        for (int i = 0; i < valubleList.Count; i++) {
            Destroy(valubleList[i]);
        }
        valubleList.Clear();
        valubleMsgList.Clear();

        for (int i = 0; i < rarityList.Count; i++) {
            Destroy(rarityList[i]);
        }
        rarityList.Clear();
        rarityMsgList.Clear();

        // Backgrounds are sized from the master's counts, which are the same lists the loops below
        // instantiate from.
        SetBg();
        for (int i = 0; i < farmMaster.CommonList.Count; i++) {
            height += 50;
            // Clones the go_Info template as a child of the grid. The clone is then activated
            // explicitly.
            GameObject g = NGUITools.AddChild(grid_common.gameObject, go_Info);
            UI_FishStateInfo info = g.GetComponent<UI_FishStateInfo>();
            info.Init(farmMaster.CommonList[i]);
            g.SetActive(true);
            commonList.Add(g);
            commonMsgList.Add(info);
        }
        // repositionNow makes the UIGrid lay out its children again, so the new rows are stacked.
        grid_common.repositionNow = true;

        for (int i = 0; i < farmMaster.ValuableList.Count; i++) {
            height += 50;
            GameObject g = NGUITools.AddChild(grid_valuble.gameObject, go_Info);
            UI_FishStateInfo info = g.GetComponent<UI_FishStateInfo>();
            info.Init(farmMaster.ValuableList[i]);
            g.SetActive(true);
            valubleList.Add(g);
            valubleMsgList.Add(info);
        }
        grid_valuble.repositionNow = true;

        for (int i = 0; i < farmMaster.RarityList.Count; i++) {
            height += 50;
            GameObject g = NGUITools.AddChild(grid_rarity.gameObject, go_Info);
            g.SetActive(true);
            rarityList.Add(g);
            UI_FishStateInfo info = g.GetComponent<UI_FishStateInfo>();
            info.Init(farmMaster.RarityList[i]);
            rarityMsgList.Add(info);
        }
        grid_rarity.repositionNow = true;
    }

    /// <summary>
    /// 设置背景框
    /// </summary>
    private void SetBg() {
        // For n rows the height is itemHeight*(n-1)+addHeight; e.g. 3 rows give 40*2+40 = 120. A
        // single row gets itemHeight*2 = 80. Zero rows hide the sprite.
        if (farmMaster.CommonList.Count > 0) {
            if (farmMaster.CommonList.Count > 1) {
                sp_common_bg.SetDimensions(sp_common_bg.width, itemHeight * (farmMaster.CommonList.Count - 1) + addHeight);
            } else {
                sp_common_bg.SetDimensions(sp_common_bg.width, itemHeight * 2);
            }
            sp_common_bg.gameObject.SetActive(true);
        } else {
            sp_common_bg.gameObject.SetActive(false);
        }

        if (farmMaster.ValuableList.Count > 0) {
            if (farmMaster.ValuableList.Count > 1) {
                sp_valuble_bg.SetDimensions(sp_valuble_bg.width, itemHeight * (farmMaster.ValuableList.Count - 1) + addHeight);
            } else {
                sp_valuble_bg.SetDimensions(sp_valuble_bg.width, itemHeight * 2);
            }
            sp_valuble_bg.gameObject.SetActive(true);

            // The valuable block starts below the common block. With 2 common fish, pos =
            // 2*-40+200-40 = 80, minus 10 for the gap, giving 70. With 1 common fish the
            // single-row correction also applies: -40+160-10-40 = 70.
            float pos = farmMaster.CommonList.Count * -itemHeight + 200f - 40f;
            if (farmMaster.CommonList.Count > 0) {
                pos -= 10;
            }
            if (farmMaster.CommonList.Count == 1) {
                pos -= addHeight;
            }
            sp_valuble_bg.transform.localPosition = new Vector3(427, pos, 0f);
        } else {
            sp_valuble_bg.gameObject.SetActive(false);
        }

        if (farmMaster.RarityList.Count > 0) {
            if (farmMaster.RarityList.Count > 1) {
                sp_rarity_bg.SetDimensions(sp_rarity_bg.width, itemHeight * (farmMaster.RarityList.Count - 1) + addHeight);
            } else {
                sp_rarity_bg.SetDimensions(sp_rarity_bg.width, itemHeight * 2);
            }
            sp_rarity_bg.gameObject.SetActive(true);

            // The rare block is offset by both blocks above, each adding its own gap and
            // single-row correction. E.g. 1 common and 3 valuable: -160+160-10-40-10 = -60.
            float pos = (farmMaster.CommonList.Count + farmMaster.ValuableList.Count) * -itemHeight + 200f - 40f;
            if (farmMaster.CommonList.Count > 0) {
                pos -= 10;
            }
            if (farmMaster.CommonList.Count == 1) {
                pos -= addHeight;
            }
            if (farmMaster.ValuableList.Count > 0) {
                pos -= 10;
            }
            if (farmMaster.ValuableList.Count == 1) {
                pos -= addHeight;
            }
            sp_rarity_bg.transform.localPosition = new Vector3(427, pos, 0f);
        } else {
            sp_rarity_bg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 新增鱼种的处理
    /// </summary>
    private void SpawnFish(Game_Fish gFish) {
        // Rebuilds all rows instead of inserting one, so row order follows the master's lists.
        Init();
    }

    /// <summary>
    /// 删除鱼种的处理
    /// </summary>
    private void RemoveFish(Game_Fish gFish) {
        // The fish's FishType string selects the category list to search. A type matching none of
        // the three strings removes nothing, but the backgrounds and grids are still refreshed.
        FishData fd = farmMaster.GetFishDataByFishID(gFish.fishId);
        if (fd.FishType.Equals("普通")) {
            for (int i = 0; i < commonMsgList.Count; i++) {
                // Rows are matched by reference to the Game_Fish they hold. Only the first match
                // is removed, at the same index in both parallel lists.
                if (commonMsgList[i].gFish == gFish) {
                    commonMsgList.RemoveAt(i);
                    Destroy(commonList[i]);
                    commonList.RemoveAt(i);
                    break;
                }
            }
        } else if (fd.FishType.Equals("珍贵")) {
            for (int i = 0; i < valubleList.Count; i++) {
                if (valubleMsgList[i].gFish == gFish) {
                    valubleMsgList.RemoveAt(i);
                    Destroy(valubleList[i]);
                    valubleList.RemoveAt(i);
                    break;
                }
            }
        } else if (fd.FishType.Equals("稀有")) {
            for (int i = 0; i < rarityList.Count; i++) {
                if (rarityMsgList[i].gFish == gFish) {
                    rarityMsgList.RemoveAt(i);
                    Destroy(rarityList[i]);
                    rarityList.RemoveAt(i);
                    break;
                }
            }
        }
        // Backgrounds are recomputed from the master's counts, so they match the remaining rows
        // only if the master's lists already exclude the removed fish.
        SetBg();
        grid_common.repositionNow = true;
        grid_valuble.repositionNow = true;
        grid_rarity.repositionNow = true;
    }

    /// <summary>
    /// 设置可养种类数
    /// </summary>
    private void OnSetKind(int lv) {
        // Unity's object-to-bool check skips the update when no label is assigned. The count shown
        // is the size of the Fishs list in the farm data for level lv.
        if (lb_kind) {
            lb_kind.text = string.Format("可养各种类：{0}种", farmMaster.GetFarmDataByLevel(lv).Fishs.Count);
        }
    }

    void OnDestroy() {
        // The events are static, so without these removals they would keep referencing and calling
        // this destroyed component.
        FishingFarmMaster.OnSpawnFish -= SpawnFish;
        FishingFarmMaster.OnRemoveFish -= RemoveFish;
        FishingFarmMaster.OnFarmLevelChanged -= OnSetKind;
    }
}
