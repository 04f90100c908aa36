/*
 * Destroys its GameObject after durationTime, or, when that is negative, after the longest
 * particle time among its children. It then asks UIManager, if present, to close the wait for
 * chair.
 */
using UnityEngine;

public class destoryItemSCMJ : MonoBehaviour
{	
	float time;
	public float durationTime = -1;
	[HideInInspector]
	public int chair = -1;
	
	void Start()
	{
		//如果没有指定 destoryItem的销毁时间，则根据特效播放的最大时间自动获取。
		if(durationTime < 0){
			time = GetMaxDuration();
		}else{
			time = durationTime;
		}
		Invoke("destorythis",time);
	}
	
	/// <summary>
	/// A system with zero emission rate counts startDelay plus startLifetime; otherwise it counts
	/// startDelay plus the larger of duration and startLifetime. For example, delay 0.2, duration 1
	/// and lifetime 1.5 give 1.7.
	/// </summary>
	float GetMaxDuration(){
		ParticleSystem[] ps = transform.GetComponentsInChildren<ParticleSystem>();
		float duration = 0;
		foreach (var item in ps) {
            if (item.emission.enabled){
                float tempDuration = 0;
                if (item.emission.rate.constantMax <= 0)
                {
                    tempDuration = item.startDelay + item.startLifetime;
                }
                else
                {
                    tempDuration = item.startDelay + Mathf.Max(item.duration, item.startLifetime);
                }
				if(tempDuration>duration){
					duration=tempDuration;
				}
			}
		}
		return duration;
	}
	
	public void destorythis(){
		Destroy(gameObject);
		if(UIManager.instance){
			UIManager.instance.closeWait(chair);
		}
	}
}
