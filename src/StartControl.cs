/*
 * Drives the start button and the opening sequence of a round. Start binds the button either to
 * sending a ready message, when GlobalSCMJ.server is true, or to StartGameAction. StartGameAction
 * either plays the scale-in animation, which reaches Gostart about 1.2 s later, or skips straight
 * to BoardControl.ReenterGame when needAnimation is false. Gostart hides the start visuals, calls
 * HeadControl's GamePlaying and paiduiControl's NewPAI, and shows the started panel.
 */
using UnityEngine;
using DG.Tweening;


public class StartControl : MonoBehaviour {

	public GameObject blackBP;
	public GameObject GameStartBG;
	public GameObject GameStart;
	public GameObject startButton;
    public GameObject startPanel;
	[HideInInspector]
	public bool needAnimation = true;
	private float time = 0.5f;


	public static StartControl Instance;
	/// <summary>
	/// The last StartControl to wake becomes Instance; needAnimation is set back to true here, so
	/// the animated path runs unless it is changed after Awake.
	/// </summary>
	void Awake(){
		this.needAnimation = true;
		Instance = this;
	}
	void Start () {
		if(GlobalSCMJ.server)
		{
			UIEventListener.Get(startButton).onClick = GameReadyButtonHandle;
		}
		else
		{
			UIEventListener.Get(startButton).onClick = this.StartGameButtonHandle;
		}

		 BoardControl.Instance.PlayBGSound("");
	}


	void GameReadyButtonHandle(GameObject go)
	{
		 MessageProcessor.Instance.UserReady();
		 HeadControl.instance.PlayerReady(0);
		 this.startButton.SetActive(false);
	}
	
	void StartGameButtonHandle(GameObject go)
	{
		StartGameAction();
	}

	public void StartGameAction()
	{


        mainViewControl.Instance.ShowAllHands();
		if(this.needAnimation)
		{
            startPanel.SetActive(true);
			startButton.SetActive(false);
            this.ResetPosition();
            this.DoAnim();
			
		}
		else
        {

            startPanel.SetActive(false);
            UIManager.instance.started.SetActive(true);
            UIManager.instance.ShowLhButton();

            startButton.SetActive(false);
            BoardControl.Instance.ReenterGame();
		}
		// Copies each element of users into tmpUsers on both paths; tmpUsers must be at least as
		// long as users, or this throws.
		for(int i=0;i<BoardControl.Instance.users.Length;i++)
		{
			BoardControl.Instance.tmpUsers[i] = BoardControl.Instance.users[i];
		}
		HeadControl.instance.updateLocked =true;
		UIManager.instance.tips.SetActive(false);
		UIManager.instance.changeDesk.SetActive(false);
	}
    /// <summary>
    /// 播放动画
    /// </summary>
	void DoAnim() {
		mainGameMusic.instance.StartGame();
		this.headSpireShow();
	}
	/// <summary>
	/// 复位所有的位置
	/// </summary>
	void ResetPosition() {
		
	}
    /// <summary>
    /// 开始字样的动画
    /// </summary>
    private void headSpireShow() {
       GameStartBG.SetActive(true);
       GameStart.SetActive(true);
       GameStart.transform.localScale = Vector3.one * 2.5f;
       GameStart.transform.DOScale(Vector3.one, 0.2f).OnComplete(this.CanI_Gostart);
		
	}
    /// <summary>
    /// 开始动画播放完成
    /// </summary>
    private void CanI_Gostart () {
		// Invoke finds the method by its name string, so renaming Gostart breaks this call without
		// a compile error.
		Invoke("Gostart",1f);
	}
	/// <summary>
	/// 回调开始游戏
	/// </summary>
	
    public void Gostart()
    {
        GameStartBG.SetActive(false);
        GameStart.SetActive(false);
        HeadControl.instance.GamePlaying();
        startPanel.SetActive(false);
        this.ResetPosition();
        paiduiControl.Instance.NewPAI();

        UIManager.instance.started.SetActive(true);

    }
}
