/*
 * Builds the fish and weapon explanation lists from FishDefine data, and slides the panel in and
 * out with a toggle button. Start loads the fish table once and fills three grids by kind. The
 * weapon table is loaded and filled only on the first OnButtonClick. Each entry is a copy of a
 * template child that is parented to a grid, and each grid is then told to reposition.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Altelix.Debuger;

public class UI_Explain : ModuleBase
{
	Dictionary<int, FishInfo> fishList;

	/// <summary>
	/// Stays null until OnButtonClick, which treats that null as the signal to load and build the
	/// weapon list once.
	/// </summary>
	Dictionary<int, GunInfo> gunList;
    GameObject Item_fish;
    GameObject Item_weapon;

    public UIGrid vFish_normal;
    public UIGrid vFish_special;
    public UIGrid vFish_king;
    public UIGrid vGun;

    public GameObject button_next;
    public TweenPosition tweenP;

    /// <summary>
    /// True while the panel sits at its tween start. ButtonNextHandle flips it on every click so
    /// that forward and reverse alternate.
    /// </summary>
    bool next = true;
	void Start () {
        Item_fish = transform.Find("Item_fish").gameObject;
        Item_weapon = transform.Find("Item_weapon").gameObject;
		if (fishList == null) {
			fishList = FishDefine.loadFishTextrue();
            loadFishList ();
		}

        UIEventListener.Get(button_next).onClick = ButtonNextHandle;
    }

	public void loadFishList()
    {
		// Keys are read as 1 through Count, so the table must be keyed without gaps from 1; a
		// missing key throws KeyNotFoundException.
		for (int i=1; i < fishList.Count + 1; i++) {
			FishInfo info = fishList[i];

            GameObject explainCell = GameObject.Instantiate(Item_fish) as GameObject;
            Expitem item = explainCell.GetComponent<Expitem> ();

            // Kind "0" and any unrecognised kind go to the normal grid. Only "1" and "2" move the
            // cell to another grid and reveal the matching star child, if the template has one.
            Transform type = vFish_normal.transform;
            if (info.kind.Equals("0")) {
                item.board.spriteName = "pu_t"; 
            } else if (info.kind.Equals("1")) {
                type = vFish_special.transform;
                item.board.spriteName = "te_shu"; 
                Transform t = explainCell.transform.FindChild("star1");
                if (t != null) {
                    t.gameObject.SetActive(true);
                }
            } else if (info.kind.Equals("2")) {
                type = vFish_king.transform;
                item.board.spriteName = "yu_w"; 
                Transform t = explainCell.transform.FindChild("star2");
                if (t != null) {
                    t.gameObject.SetActive(true);
                }
            }

            explainCell.transform.parent = type;
            explainCell.transform.localPosition = Vector3.zero;
            explainCell.transform.localScale = Vector3.one;

            item.fishimg.spriteName = info.name;
            item.name.text = info.name;
            // int.Parse throws FormatException on a non-numeric width or height, which ends the
            // loop before any later entries are built.
            item.fishimg.width = int.Parse(info.width);
            item.fishimg.height = int.Parse(info.height);
            item.fishimg.gameObject.transform.localScale = new Vector3(1f,1f,1f);
            var rate = info.rate;
            var desc = info.desc;
            // A rate of "0" or empty hides the price's whole parent object. Otherwise a rate such
            // as "20" shows "×20".
            if (!rate.Equals("0") && !string.IsNullOrEmpty(rate)) {
                item.price.text = "×" + rate;
            } else {
                NGUITools.SetActive(item.price.transform.parent.gameObject, false);
            }

            // A description of "0" means none, so the label is blanked rather than left with the
            // template's text.
            if (!desc.Equals("0")) {
                item.desc.text = desc;
            } else {
                item.desc.text = string.Empty;
            }
            explainCell.SetActive(true);
		}
        // Repositioning once after the loop lays out each grid with all of its new cells in place.
        vFish_normal.repositionNow = true;
        vFish_special.repositionNow = true;
        vFish_king.repositionNow = true;

    }

	public void loadGunList(){
		// Same gap-free keys-from-1 rule as the fish list. Every weapon goes to the single vGun
		// grid, with no kind handling.
		for (int i=1; i < gunList.Count + 1; i++) {
			GunInfo info = gunList[i];
            
            GameObject explainCell = GameObject.Instantiate(Item_weapon) as GameObject;

            explainCell.transform.parent = vGun.transform;
            explainCell.transform.localPosition = Vector3.zero;
            explainCell.transform.localScale = Vector3.one;

            Expitem item = explainCell.GetComponent<Expitem> ();
            
            item.fishimg.spriteName = info.name;
            item.name.text = info.name;
            item.fishimg.width = int.Parse(info.width);
            item.fishimg.height = int.Parse(info.height);
            item.fishimg.gameObject.transform.localScale = new Vector3(1f,1f,1f);
            var desc = info.desc;
            if (!desc.Equals("0")) {
                item.desc.text = desc;
            } else {
                item.desc.text = string.Empty;
            }
            explainCell.SetActive(true);
        }
        vGun.repositionNow = true;
    }

    void ButtonNextHandle(GameObject go)
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        if (next)
        {
            // The button is mirrored horizontally while the tween plays forward, and the other
            // branch restores scale 1.
            go.transform.localScale = new Vector3(-1, 1, 1);
            tweenP.PlayForward();
            next = false;
        }
        else 
        {
            go.transform.localScale = new Vector3(1, 1, 1);
            tweenP.PlayReverse();
            next = true;
        }
    }

    public void OnButtonClick()
    {
        if (gunList == null)
        {
            gunList = FishDefine.loadWeaponTextrue();
            loadGunList();
        }
    }
}
