/*
 * Drives a character through a per-frame state machine, run from Update, that walks it in, plays
 * its opening actions, then grows and spins a mahjong tile held under maJian. In scene1 the first
 * run (GlobalSCMJ.FirstStartAnim) plays Walk then Action1, fires OnFishinAnim and clears the flag;
 * later runs start Action2 at once and slide along x instead. In scene2 it plays Action3 while
 * sliding to a final x, then Action4, then stops at Finish. playLength serves as a countdown of
 * the current clip's seconds, and ChangeTexture swaps the tile's mesh while its rotation passes
 * 170–180 degrees.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GirlAnim : MonoBehaviour
{
	public Transform handcenter;
	public Transform maJian;//作为右手的父物体
    public Transform raoEffect;
   [HideInInspector] public bool IsMan;
	Animation girlAnim;
	
	MeshFilter meshFilter;

	float scale = 0.1f;
	string lastMeshName=string.Empty;//判断是否换了模型
	private int lastIndex=-1;
	bool isPlaying = false;//判断动作播放结束
	public string scene = string.Empty;//场景跳转
    float clipLenght = -1;//动作播放时长
	float movedelta  = .8f;//移动系数
	float xLength = -2.2f; //人物x轴坐标
    float playLength;
    static float womanX = -1.7f;  //起始位置
    static float womanX1 = -1.7f; //中间位置
    static float womanX2 = -1.5f; //过场时  Action3 结束时最后位置
    static float manX   = -1.2f;  //起始位置
    static float manX1  = -1.2f;  //中间位置
    static float manX2  = -1.2f;  //过场时Action4 时 最后位置
    void Start()
    {
     
    }
    
    #region 唯一处理动作方法
    PlayState state = PlayState.Idle;
    public Action OnFishinAnim;
    /// <summary>
    /// Caches the Animation on first use, but looks up maJian's child MeshFilter, inactive children
    /// included, on every access; ChangeTexture relies on an earlier access having set meshFilter.
    /// </summary>
    public UnityEngine.Animation GirlAnim2
    {
        get
        {
            if (girlAnim == null)
            {
                girlAnim = GetComponent<Animation>();
            }
            meshFilter = maJian.GetComponentInChildren<MeshFilter>(true);
            return girlAnim;
        }
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    public void UpdateState()
    {
        if (scene == "scene1")//场景1
        {
            if (GlobalSCMJ.FirstStartAnim)
            {
                if (state == PlayState.Idle)
                {
                    GirlAnim2.Play("Walk");
                    state = PlayState.Walk;
                    // The clip length seeds playLength, which the Walk branch counts down each
                    // frame.
                    playLength = GirlAnim2.GetClip("Walk").length;//播放时长
                    clipLenght = playLength;//动作总时长
                }
                else if (state == PlayState.Walk)
                {
                    if (playLength > 0)
                    {
                        playLength -= Time.deltaTime;//行走过度--补女生的 求差比         
                        // The offset shrinks to zero as the countdown runs out; e.g. with 1.5 s
                        // left a woman stands at -1.7 - 0.8*1.5 = -2.9, ending at -1.7.
                        var movenum = movedelta * playLength;
                        transform.position = new Vector3(IsMan ? manX - movenum : womanX - movenum, transform.position.y, transform.position.z);
                    }
                    else//播放玩行走 开始播放动作
                    {
                        state = PlayState.Action1;
                        playLength = GirlAnim2.GetClip("Action1").length;
                        clipLenght = playLength;
                        GirlAnim2.Play("Action1");
                    }
                }
                else if (state == PlayState.Action1)
                {                  
                    if (playLength > 0)
                    {
                        playLength -= Time.deltaTime;
                    }
					else//动作结束
                    {
						// OnFishinAnim fires once, on the frame the Action1 countdown reaches
						// zero.
						if(OnFishinAnim != null)
						{
							OnFishinAnim();	
						}
					
						state = PlayState.Action2;
                        maJian.gameObject.SetActive(true);
                        raoEffect.gameObject.SetActive(true);
						// Clearing the flag sends later scene1 runs through the !isPlaying branch
						// instead.
						GlobalSCMJ.FirstStartAnim = false;
						isPlaying = true;
						GirlAnim2.Play("Action2");
					}
				}
			}
			else if(!isPlaying)
			{
				// Without the opening sequence, Action2 starts at once and the character slides
				// from xLength (-2.2) at one unit per second.
				if (state == PlayState.Idle)
				{
					GirlAnim2.Play("Action2");
					state = PlayState.Move;
				}
				else if (state == PlayState.Move)
				{
                    // For a woman this covers -2.2 to -1.7, about half a second.
                    if (xLength < (IsMan ? manX1 : womanX1))
                    {
                        xLength += 1 * Time.deltaTime;
                        transform.position = new Vector3(xLength, transform.position.y, transform.position.z);
                    }
                    else
                    {
                        state = PlayState.Action2;
                        isPlaying = true;
                        maJian.gameObject.SetActive(true);
                        raoEffect.gameObject.SetActive(true);
                        // Snaps to the exact resting x, since the last step can overshoot it.
                        transform.position = new Vector3((IsMan ? manX1 : womanX1), transform.position.y, transform.position.z);//正常位置调整
                    }
				}
			}
			// Checked in the same frame as the transitions above, so the tile starts growing on
			// the frame Action2 is entered.
			if(state  == PlayState.Action2)
			{
				if(scale < 1)
				{
					// scale climbs from 0.1 at 5 per second, so the tile reaches full size in
					// about 0.18 s; localScale is scale/10, ending at 0.1.
					scale += 5*Time.deltaTime;//逼近过程要注意
					maJian.localScale = new Vector3(scale/10, scale/10, scale/10);
					if(scale>=1)
					{
						state = PlayState.Scale;
						//几个动画的缩放不太一样
						maJian.localScale = new Vector3(0.1f, 0.1f, 0.1f);
					}
				}
			}else if(state == PlayState.Scale)
			{
				// Spins the tile 30 degrees per second about its own up axis.
				maJian.RotateAround(maJian.position, maJian.transform.up, 30 * Time.deltaTime);
				// Inside the 170–180 degree window the mesh is swapped; lastIndex stays 1 while
				// inside, so the swap happens once per pass, and any other frame resets it to 0.
				if(maJian.rotation.eulerAngles.y > 170)
				{
					if(maJian.eulerAngles.y < 180)
					{
						ChangeTexture();
						lastIndex = 1;
						return;
					}
				}
                lastIndex = 0;

			}
		}
		else if(scene == "scene2")//场景2
		{
			{
				// scene2 reuses Move and Action1 as its own stages: Action3 with a slide, then
				// Action4, then Finish.
				if(state == PlayState.Idle)
				{
					state = PlayState.Move;
					GirlAnim2.Play("Action3");
					playLength = GirlAnim2.GetClip("Action3").length;
					clipLenght = playLength;
				}
				else if(state == PlayState.Move)
				{
					if(playLength > 0)
					{
						playLength -= Time.deltaTime;
						// Slides at one unit per remaining second, so the offset equals the
						// seconds left; e.g. 0.5 s left puts a woman at -1.5 - 0.5 = -2.0.
						var movenum = 1 * playLength;
						transform.position = new Vector3(IsMan ? manX2 - movenum : womanX2 - movenum, transform.position.y, transform.position.z);
					}
					else
					{
						transform.position = new Vector3(IsMan ? manX2 : womanX2, transform.position.y, transform.position.z);
						state = PlayState.Action1;
						GirlAnim2.Play("Action4");
					}
				}else if(state == PlayState.Action1)
				{
					// Action4 is started but not timed; the next frame moves straight to Finish,
					// which no branch handles.
					state = PlayState.Finish;
				}
			}
		}
    }

    #endregion



    // Update is called once per frame
    void Update()
    {
        UpdateState();
    }

    

    /// <summary>
    /// 切换模型
    /// </summary>
    void ChangeTexture()
    {
		if(lastIndex == 1)
		{
			return;
		}
        // Integer Random.Range excludes the upper bound, so id is 1–9 and type 0–2; e.g. type 2
        // and id 5 load Prefab/25.
        int id = UnityEngine.Random.Range(1, 10);
        int type = UnityEngine.Random.Range(0, 3);//0筒、1万、2条
        int cardID = type * 10 + id;
        // Resources.Load returns null for a missing prefab, in which case the tile keeps its
        // current mesh.
        GameObject obj = (GameObject)Resources.Load("Prefab/" + cardID);
        if (obj != null)
        {
            MeshFilter meshFilter2 = obj.GetComponentInChildren<MeshFilter>();
            //麻将模型
            if (meshFilter != null)
            {
                // Assigns the prefab's shared mesh asset and resets the tile scale.
                meshFilter.sharedMesh = meshFilter2.sharedMesh;
                maJian.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            }
        }
    }
}
