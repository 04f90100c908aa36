/*
 * Controls a drop-down menu and the talk, settings, help and personal panels. show and Up play the
 * menu buttons' tweens forward and in reverse, and Up calls hide after the reverse. Update closes
 * the talk panel or the menu when a left click is released over nothing on the UI2 layer. The
 * other methods toggle or close single panels.
 */
using UnityEngine;

public class xialaControl : MonoBehaviour
{
    public GameObject[] button;
    public GameObject menu;
    public GameObject up;
    public GameObject down;
    public GameObject planeTalk;
    public GameObject planeSetting;
    public GameObject planeHelp;
    public GameObject planePersonal;
    public GameObject talk1;
    public GameObject talk2;

    [HideInInspector]
    public bool isShowMenu;

    public BoxCollider talkBox;
    public Camera mCamera;
    private bool isShow = false;
    private bool isUp = false;

    public static xialaControl instance;
    /// <summary>
    /// instance is set in Start, so it is null for anything that reads it before this Start runs.
    /// </summary>
    void Start()
    {
        instance = this;
    }

    void Update()
    {
        if (planeTalk.activeSelf && Input.GetMouseButtonUp(0))
        {
            Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Only colliders on the UI2 layer within 100 units count; when the ray hits nothing,
            // hit stays default and its collider is null.
            if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("UI2")))
            {
               
            }

            // Releasing the click outside any UI2 collider closes the talk panel.
            if (hit.collider == null)
            {
                closeTalk();
            }
        }

        if (menu.activeSelf && Input.GetMouseButtonUp(0))
        {
            Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("UI2")))
            {
                
            }

            if (hit.collider == null)
            {
                hide();
            }
        }
    }

    public void show()
    {
        down.SetActive(false);
        menu.SetActive(true);
        foreach (GameObject go in button)
        {
            // Each button needs both a TweenTransform and a TweenAlpha component.
            go.GetComponent<TweenTransform>().PlayForward();
            go.GetComponent<TweenAlpha>().PlayForward();
        }
        isShowMenu = true;

    }

    public void Up()
    {
        foreach (GameObject go in button)
        {
            go.GetComponent<TweenTransform>().PlayReverse();
            go.GetComponent<TweenAlpha>().PlayReverse();
        }
        // hide runs 0.18 s later, after the reversed tweens have had that long to play.
        this.Invoke("hide", 0.18f);
    }

    public void TgHandle()
    {
        // Once seat 0 has won, a message is shown for 1 s instead of calling HookStart; both
        // branches fold the menu.
        if (BoardControl.Instance.Players[0].HuEd)
        {
            UIHelper.ShowMessage("胡牌后自动进入托管", 1f);
            Up();
        }
        else
        {
            playerControl.instance.HookStart();
            Up();
        }
    }

    public void hide()
    {
        menu.SetActive(false);
        down.SetActive(true);
        isShowMenu = false;
    }

    //显示 隐藏 聊天
    public void showTalk()
    {
        // This local shadows the isShow field, which is left unchanged.
        bool isShow = !planeTalk.activeSelf;
        planeTalk.SetActive(isShow);
		// talk1 is shown when GlobalSCMJ.ChuanLanguage is true and talk2 otherwise, even when the
		// panel is being closed.
		if(!GlobalSCMJ.ChuanLanguage)
		{
			talk2.SetActive(true);
			talk1.SetActive(false);
		}
		else
		{
			talk1.SetActive(true);
			talk2.SetActive(false);
		}
    }
    //关闭聊天
    public void closeTalk()
    {
        planeTalk.SetActive(false);
    }

    //显示 隐藏 设置
    public void showSetting()
    {
        // Each show method toggles its panel, while the matching close method only deactivates it.
        planeSetting.SetActive(!planeSetting.activeSelf);
    }
    //关闭设置
    public void closeSetting()
    {
        planeSetting.SetActive(false);
    }

    //显示 隐藏 帮助
    public void ShowHelp()
    {
        planeHelp.SetActive(!planeHelp.activeSelf);
    }
    //关闭帮助
    public void CloseHelp()
    {
        planeHelp.SetActive(false);
    }

    //显示 隐藏 个人信息
    public void ShowPersonal()
    {
        planePersonal.SetActive(!planePersonal.activeSelf);
    }
    //关闭个人信息
    public void ClosePersonal()
    {
        planePersonal.SetActive(false);
    }
}
