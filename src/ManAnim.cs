using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Idle, and each time a clip completes a cycle, picks the next Action value for the
/// Animator.
/// </summary>
public class ManAnim : MonoBehaviour
{
	Animator anim;
    // Use this for initialization
    void Start() 
    {
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
    }

	// Update is called once per frame
	void Update ()
	{
            AnimatorStateInfo cur = anim.GetCurrentAnimatorStateInfo(0);//0为AnimationLayer层
            float tempTime = cur.normalizedTime;//从01为一次循环
            // normalizedTime goes above 1 only after the first full cycle. For a looping state it
            // keeps growing, so this check stays true on every frame after that.
            if (tempTime > 1)//动画完成一次
            {
				if(cur.IsName("Idle"))//循环与非循环的区别
				{
					// Range with int bounds excludes the upper bound, so the result is 1–3.
					anim.SetInteger("Action", UnityEngine.Random.Range(1, 4));//1-3 对应动作
				}
				else
				{
					anim.SetInteger("Action", 0);
				}
            }
	}
}
