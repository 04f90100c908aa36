/*
 * Plays a seated character's Animation clips, named after AnimState values, from a per-frame state
 * machine. While BoardControl.Instance.gameRunning is false it loops clip a6; otherwise
 * UpdateStates2 starts at a1 and, by idleAnim, advances a1→a2→a3 (0) or a1→a5→a6 (1), each step
 * once playedTime passes the clip length. Event methods such as Peng or Hu queue a reaction in
 * g_nextState and call ChangeAnim, which plays it at once from a1, a4 or a7, or from a2, a3, a5 or
 * a6 waits in a coroutine for a3 or a6 and plays a4 or a7 first. A finished reaction plays any
 * newly queued state or falls back to idle, which restarts a1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//就叫人物动画
public class RenWuAnimSCMJ : MonoBehaviour
{
    [HideInInspector]
    public enum AnimState
    {
        None = 0,
        Move = 1,
        Walk = 2,
        Walk2 = 3,
        Action1 = 4,
        TinyAction1 = 5,
        Transition1 = 6, //过场一
        Action2 = 7,     //摇晃
        TinyAction2 = 8, //细微动作
        Transition2 = 9, //过场二
        RingWalk = 10,
        Ring = 11,//戒指动作座位不动，切换无缝切换
        DressWalk = 12,
        Dress = 13,      //换衣服动作座位不动，切换无缝切换
        //重新整合的过场动画

        a1 = 14,       //1 ~descA1.doc坐下   4~6s
        a2 = 15,       //2 ~descA2.doc左右走 5~7s
        a3 = 16,       //3 ~descA3.doc放手中神秘物体4~6s
        a4 = 17,       //4 ~descA4.doc重新捡起手中魔法棒6~8s
        a5 = 18,       //5 ~descA5.doc左右走+细微动作4~6s
        a6 = 19,       //6 ~descA6.doc细微动作6~8s
        a7 = 20,       //7 ~descA7.doc细微动作8~10s
        a8 = 21,       //8 ~descA8.doc碰1s
        a9 = 22,       //9 ~descA9.doc胡7s
        a10 = 23,      //10~descA10.doc跑1s
        a11 = 24,      //11~descA11.doc风1s
        a12 = 25,      //12~descA12.doc烂幺3s
        a13 = 26,      //13~descA13.doc放松1s
        a14 = 27,      //14~descA14.doc思考3s
        a15 = 28,      //15~descA15.doc胡2s
        a16 = 29,      //16~descA16.doc高兴1s
        a17 = 30,      //17~descA17.doc胡5s
        a18 = 31,       //18~descA18.doc出牌1s
        idle = 32,
        waitAction = 33,//等待动作
    }

    private void Start()
    {
      

    }

	[HideInInspector]
	public bool IsMan = true;
	Animation renwuAnim;
	[HideInInspector]
	public bool gameRun = true;
	public UnityEngine.Animation RenwuAnim
	{
		get
		{
			if (renwuAnim == null)
			{
				renwuAnim = gameObject.GetComponent<Animation>();
			}
			return renwuAnim;
		}
	}

	[HideInInspector]
	public AnimState g_mState = AnimState.None;//默认状态
	[HideInInspector]
	public AnimState g_nextState= AnimState.None;//默认状态
	int currentAction;
	/// <summary>
	/// playTotalTime and playedTime work as a pair: each clip change sets the first to the clip
	/// length and the second to 0.
	/// </summary>
	float playTotalTime = 10;//播放动画总时长
	float playedTime;//已播放动画时长
	float walkLength;

	static float womanX = -1.66f;
	static float manX = -1.6f;
	static float womanX2 = -1.5f;
	static float manX2 = -1.2f;

	/// <summary>
	/// idleAnim picks the seated loop: 0 for a1→a2→a3 with a4 before reactions, 1 for a1→a5→a6 with
	/// a7; 2 reaches TinyAction3, which changes nothing, so the state stays a1.
	/// </summary>
	[HideInInspector]
	public int idleAnim = 1;//随机闲置动画
	float playTinyStartTime = 5;//播了5秒动作，触发细微动作
	float playTinyEndTime = 5;//播了5秒动作，触发细微动作
	bool playTinyAction = false;//是否可以触发细微动作？

    void Update()
    {
        // When play is stopped, a6 is restarted only after it ends, so it is not cut off every
        // frame.
        if (!BoardControl.Instance.gameRunning)
        {
            if (!RenwuAnim.IsPlaying("a6"))
            {
                RenwuAnim.Play("a6");
            }
        }
        else
        {
            UpdateStates2();
        }
    }

	public void UpdateState()
	{
	}

	public void UpdateStates2()
	{
		// The first switch advances the seated chain; the second only watches the reaction clips
		// a8–a18.
		switch (g_mState)
		{
			case AnimState.None:
			case AnimState.idle://首次进来,所以默认是没有动画的
			// Both branches play a1, so IsMan does not change the clip here.
			if (IsMan)
				{
					RenwuAnim.Play("a1");
					g_mState = AnimState.a1;
				}
				else
				{
					RenwuAnim.Play("a1");
					g_mState = AnimState.a1;
				}
			playedTime = 0;
				playTotalTime = RenwuAnim.GetClip("a1").length;
				break;
            case AnimState.a1:
			case AnimState.a2:
			case AnimState.a3:
			case AnimState.a5:
            case AnimState.a6:
                // a1 passes through here too, so the chosen loop decides a1's successor.
                switch (idleAnim)
                {
                    case 0:
                        TinyAction1();
                        break;
                    case 1:
                        TinyAction2();
                        break;
                    case 2:
                        TinyAction3();
                        break;
                    default:
                        break;
                }
                break;
			case AnimState.a4:
			case AnimState.a7:
				TinyAction4();
				break;
		}
		switch (g_mState)
		{
			case AnimState.a8:
			case AnimState.a9:
			case AnimState.a10:
			case AnimState.a11:
			case AnimState.a12:
			case AnimState.a13:
			case AnimState.a14:
			case AnimState.a15:
			case AnimState.a16:
			case AnimState.a17:
			case AnimState.a18:
				// With nothing queued a finished reaction drops to idle, and the next frame
				// restarts a1 from the first switch.
				if (playedTime > playTotalTime)
				{
					if (g_nextState != AnimState.None)
					{
						PlayNextAction();
					}
					else
					{
						g_mState = AnimState.idle;
					}
				}

				break;
		}

		// Added after all checks, so the first frame of every new clip sees playedTime 0.
		playedTime += Time.deltaTime;
	}



	//桌子上对局动作切换 执行细微动作
	public void TinyAction1()
	{
		switch (g_mState)
        {
            case AnimState.a1:
                if (playedTime > playTotalTime)//已播放完
                {
                    g_mState = AnimState.a2;
                    playedTime = 0;
                    playTotalTime = RenwuAnim.GetClip("a2").length;
                    RenwuAnim.CrossFade("a2", .3f);
                }
                break;
            case AnimState.a2:
                if (playedTime > playTotalTime)//已播放完
                {
                    g_mState = AnimState.a3;
                    playedTime = 0;
                    playTotalTime = RenwuAnim.GetClip("a3").length;
                    RenwuAnim.CrossFade("a3", .3f);
                }
                break;
            // The state stays a3 until ChangeAnimWait replaces it.
            case AnimState.a3:
                break;
            default:
                break;

        }
    }
	public void TinyAction2()
	{
		switch (g_mState)
		{
			case AnimState.a1:
			if (playedTime > playTotalTime)//已播放完
			{
				g_mState = AnimState.a5;
				playedTime = 0;
				playTotalTime = RenwuAnim.GetClip("a5").length;
				RenwuAnim.CrossFade("a5", .3f);
			}
			break;
			case AnimState.a5:
				if (playedTime > playTotalTime)//已播放完
				{
					g_mState = AnimState.a6;
					playedTime = 0;
					playTotalTime = RenwuAnim.GetClip("a6").length;
					RenwuAnim.CrossFade("a6", .3f);
				}
				break;
			case AnimState.a6:
				break;

			default:
				break;

		}
	}
    public void TinyAction3()
    {
		switch (g_mState)
		{
			case AnimState.a1:
				break;
			default:
				break;
		}
    }
	public void TinyAction4()
	{
		switch (g_mState)
		{
			// a4 and a7 are the lead-ins ChangeAnimWait plays before a queued reaction; when they
			// finish, the queued state plays.
			case AnimState.a4:
			case AnimState.a7:
				if (playedTime > playTotalTime)
				{
					PlayNextAction();
				}
				break;
			default:
				break;
		}
	}

	void PlayNextAction()
	{
		// The enum name doubles as the clip name, e.g. AnimState.a8 plays clip "a8"; g_nextState
		// is then cleared so it plays only once.
		string strFlag = g_nextState.ToString();

		g_mState = g_nextState;
		playedTime = 0;
		playTotalTime = RenwuAnim.GetClip(strFlag).length;
		RenwuAnim.CrossFade(strFlag, .3f);

		g_nextState = AnimState.None;
	}

	//待播放动画
	IEnumerator ChangeAnimWait()
	{
		// If already in a3 or a6 the loop is skipped and the lead-in starts at once; otherwise it
		// polls after every fixed update.
		bool wait = true;
		//当动画为坐下或者坐上以后，才可以进行切换动画
		if (g_mState == AnimState.a3 || g_mState == AnimState.a6)
		{
			wait = false;
		}
		while (wait)
		{
			yield return new WaitForFixedUpdate();
			if (g_mState == AnimState.a3 || g_mState == AnimState.a6)
			{
				wait = false;
			}
		}
		// The reaction stays queued in g_nextState until TinyAction4 plays it after the lead-in.
		switch (idleAnim)
		{
			case 0:
				g_mState = AnimState.a4;
				playedTime = 0;
				playTotalTime = RenwuAnim.GetClip("a4").length;
				RenwuAnim.CrossFade("a4", .3f);
				break;
			case 1:
				g_mState = AnimState.a7;
				playedTime = 0;
				playTotalTime = RenwuAnim.GetClip("a7").length;
				RenwuAnim.CrossFade("a7", .3f);
				break;
			default:
				break;
		}
	}

	void ChangeAnim()
	{
		// In any other state nothing plays now; during a8–a18 the new value replaces any earlier
		// queued one and plays when the current reaction ends.
		if (g_mState == AnimState.a2
			|| g_mState == AnimState.a5
			|| g_mState == AnimState.a3
			|| g_mState == AnimState.a6)
		{
			//当动画为坐下或者坐上以后，才可以进行切换动画
			StartCoroutine(ChangeAnimWait());
		}
		else if (
			 g_mState == AnimState.a1
			|| g_mState == AnimState.a4
			|| g_mState == AnimState.a7)
		{
			PlayNextAction();
		}
	}

	//实际动作，进行切换
	public void Peng()
	{
        g_nextState = AnimState.a8;
        ChangeAnim();
	}

	public void Hu()
	{
        // Integer Range excludes 3, so a9, a15 and a17 each have a one-in-three chance.
        int rand = UnityEngine.Random.Range(0, 3);
        if (rand == 0)
        {
            g_nextState = AnimState.a9;
        }
        else if (rand == 1)
        {
            g_nextState = AnimState.a15;
        }
        else
        {
            g_nextState = AnimState.a17;
        }
        ChangeAnim();
	}

	public void Pao()
	{
        g_nextState = AnimState.a10;
        ChangeAnim();
	}

	public void Feng()
	{
                g_nextState = AnimState.a11;
                ChangeAnim();

	}

	public void LanYao()
	{
        g_nextState = AnimState.a12;
        ChangeAnim();
	}

	public void FangSong()
	{
        g_nextState = AnimState.a13;
        ChangeAnim();
	}

	public void a14()
	{
        g_nextState = AnimState.a14;
        ChangeAnim();
	}

	public void a16()
	{
        g_nextState = AnimState.a16;
        ChangeAnim();
	}

	public void OutCard()
	{
        g_nextState = AnimState.a18;
        ChangeAnim();
	}

	/// <summary>
	/// Action2 is handled by neither switch in UpdateStates2, so while the game runs the character
	/// stays on this clip until another method changes g_mState.
	/// </summary>
	public void SetAction2()
	{
		g_mState = AnimState.Action2;
		RenwuAnim.Play("Action2");

		g_mState = AnimState.Action2;

		playTotalTime = 10;
		playedTime = 0;
		playTinyAction = false;
		playTinyStartTime = UnityEngine.Random.Range(3f, 5f);

	}
}
