/*
 * A reusable confirm dialog. Init sets the message, type and parameter and shows the panel, the
 * plus and minus buttons pick a count between 1 and maxNum, and confirm sends a sell, buy or
 * exchange request chosen by type. A request that arrives while the dialog is shown is stored and
 * replayed through Init by CloseComplete once the hide tween ends.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class UIConfirmFrame : MonoBehaviour {

	//type
	public enum ConfirmFrameType
	{
		Normal = 0,
		SaleFish = 1,
		BuyItem = 2,
		SaleFishStone = 3,
		Exchange = 4
	}
	ConfirmFrameType cfType = ConfirmFrameType.Normal;

	//param
	object mParameter;

	//string
	string recString;

	/// <summary>
	/// isShow is true from Init until Hide; showAgain marks a stored request that waits for the
	/// close to finish.
	/// </summary>
	bool isShow = false, showAgain = false;

	public UILabel label;
	public UILabel label2;
	public UILabel lbbel_num;

	public GameObject saleUI;
	public GameObject buttonClose;
	public GameObject buttonConfirm;
	public GameObject buttonPuls;
	public GameObject buttonSub;

	/// <summary>
	/// num is the chosen count, kept between 1 and maxNum by OnButtonPulsAndSub.
	/// </summary>
	int num = 1, maxNum = 1;

	void Start()
	{
		UIEventListener.Get (buttonClose).onClick = OnButtonEvent;
		UIEventListener.Get (buttonConfirm).onClick = OnButtonEvent;
		UIEventListener.Get (buttonPuls).onClick = OnButtonPulsAndSub;
		UIEventListener.Get (buttonSub).onClick = OnButtonPulsAndSub;
		num = 1;
	}

	public void Init(string message, ConfirmFrameType type = ConfirmFrameType.Normal, object parameter = null)
	{
	
		cfType = type;
		mParameter = parameter;
		recString = message;
		
		if (isShow) 
		{
			// cfType, mParameter and recString were overwritten above, so the later replay uses
			// this newest request.
			showAgain = true;
		} 
		else 
		{
			isShow = true;
			num = 1;
			
			if (type == ConfirmFrameType.Normal || type == ConfirmFrameType.BuyItem) 
			{
				label.text = message;
				saleUI.SetActive(false);
				
			} else 
			{
				label.text = string.Empty;
				// For counted types the message is a format string whose {0} receives num, so it
				// is rewritten on each count change.
				label2.text = string.Format (message, num);
				saleUI.SetActive(true);
				lbbel_num.text = num.ToString();
				
				// For the sale types the parameter must be a Msg.Item, and the cap is the count
				// owned.
				if(type == ConfirmFrameType.SaleFish)
				{
					Msg.Item fish = (Msg.Item)mParameter;
					maxNum = fish.Num;
				}
				else if(type == ConfirmFrameType.SaleFishStone)
				{
					Msg.Item fishstone = (Msg.Item)mParameter;
					maxNum = fishstone.Num;
				}
				else if(type == ConfirmFrameType.Exchange)
				{
					Msg.Item itemStone = (Msg.Item)mParameter;
					FishStoneData fsd = FishDefine.GetStoneDataByItemId(itemStone.Id);
					// maxNum is how many full combinations the owned pieces make, e.g. 7 pieces
					// with NeedNumber 3 gives 2. Below NeedNumber it is 0, and the plus button can
					// then no longer raise num above 1.
					int comb = itemStone.Num / fsd.NeedNumber;
					maxNum = comb;
				}
			}
			// A hide still fading out is stopped, so its end does not close this dialog.
			transform.DOKill();
			gameObject.SetActive(true);
			
			Show();
		}
	}
	void Show()
	{
		UIHelper.On_UI_Show(gameObject);

	}
	void OnButtonEvent(GameObject button)
	{
		AudioHelper.getInstance ().PlayOnClickAudio ("onClick");


		if (button.name.Equals(buttonClose.name)) 
		{
			Hide();
		} 
		else
		{
			OnOk();
			// In the farm the dialog closes at once except for SaleFishStone and BuyItem, which
			// close from their coroutine callbacks.
			if(Application.loadedLevelName.Equals("FKBY_GameFarm") && cfType != ConfirmFrameType.SaleFishStone && cfType != ConfirmFrameType.BuyItem)
				Hide();


		}
	}
	
	void OnOk()
	{
		if (cfType == ConfirmFrameType.Normal) 
		{
            //这里什么都不做
		} 
		else if(cfType == ConfirmFrameType.SaleFish)
		{
			Msg.Item fish = (Msg.Item)mParameter;
			GameEngine.Instance.farmMaster.SendSaleFishMessage(fish.Id, num);
			FKBY_Singleton<UI_Farm>.Instance.panelMoreInfoClose.SendMessage("OnClick");
		}
		else if(cfType == ConfirmFrameType.BuyItem)
		{
			Msg.ShopItem sit = (Msg.ShopItem)mParameter;

			Altelix.Debuger.Debuger.Log("buy");
			// The farm's shop sells through the farm's server.
			if(Application.loadedLevelName.Equals("FKBY_GameFarm"))
			{
				GameEngine.Instance.farmMaster.SendBuyItemMessage(sit.Id);
				Hide();
				return;
			}
			// Outside the farm the dialog stays open until the BagData coroutine invokes the
			// callback.
			StartCoroutine( BagData.BuyItem(sit.Id, num, sit.Price, () => 
			{
                Hide();
            }));
		}
		else if(cfType == ConfirmFrameType.SaleFishStone)
		{
			Msg.Item stone = (Msg.Item)mParameter;
            StartCoroutine(BagData.SaleItem(stone, num, () =>
            {
                Hide();
            }));
		}
		else if (cfType == ConfirmFrameType.Exchange)
		{
			Msg.Item stone = (Msg.Item)mParameter;
			
			// In the farm exchange goes through farmMaster and nothing here hides the dialog;
			// OnButtonEvent does.
			if(Application.loadedLevelName.Equals("FKBY_GameFarm"))
			{
				if(stone.Kind == Msg.KindType.FishStone)
				{
					GameEngine.Instance.farmMaster.ExchangeFish(stone.Id, stone.CombId, num);
				}else if(stone.Kind == Msg.KindType.GunStone)
				{
					GameEngine.Instance.farmMaster.ExchangeGun(stone.Id, stone.CombId, num);
				}

			}else
			{
                StartCoroutine(BagData.Combine(stone, num, () =>
                {
                    Hide();
                }));
				
			}
		}
	}

	void OnButtonPulsAndSub(GameObject button)
	{
		AudioHelper.getInstance ().PlayOnClickAudio ("onClick");

		if (button.name.Equals(buttonPuls.name)) 
		{
			// num moves one step per click and never leaves 1..maxNum; the count and the formatted
			// message are refreshed after either button.
			if(num < maxNum)
				num++;
			
		} 
		else if(button.name.Equals(buttonSub.name))
		{
			if(num > 1)
				num--;
		}
		lbbel_num.text = num.ToString();
		label2.text = string.Format (recString, num);
	}
	
	void Hide()
	{
		isShow = false;

		// Deactivation happens only after the hide tween completes, through CloseComplete.
		TweenParams tp = new TweenParams ().OnComplete (() => 
		                                                {
			CloseComplete(gameObject);
		});

		UIHelper.On_UI_Hiden (gameObject, tp);
	}
	
	void CloseComplete(GameObject go)
	{
		if (showAgain) 
		{
			Show();
			// isShow is already false from Hide, so this Init runs the full show path with the
			// stored request.
			Init(recString, cfType, mParameter);
			showAgain = false;
		}else
		{
			go.SetActive(false);
		}
	}
}
