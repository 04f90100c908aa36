/*
 * Returns a pooled effect to its pool once its longest animation clip or enabled particle system
 * has played; the duration is measured once and cached while non-zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Effect_waitRecycle : MonoBehaviour {

    float recycleTime;

    void OnEnable()
    {
        if (recycleTime == 0)
        {
            Animator[] anims = GetComponentsInChildren<Animator>();
            ParticleSystem[] partic = GetComponentsInChildren<ParticleSystem>();

            List<float> times = new List<float>();

            foreach (var _a in anims)
            {
                var clips = _a.runtimeAnimatorController.animationClips;
                foreach (var c in clips)
                {
                    times.Add(c.length);
                }
            }

            foreach (var p in partic)
            {
                if (!p.emission.enabled)
                {
                    continue;
                }
        
                int muliplier = 0;
                // Start delay plus start lifetime; the multiplier is zero.
                times.Add(p.startDelay + p.startLifetime + muliplier);
            }

            // Needs at least one clip or enabled particle system, since Max throws on an empty
            // list.
            recycleTime = times.Max();
        }
        Invoke("Recycle", recycleTime);
    }

    void Recycle()
    {
        this.gameObject.Recycle();
    }
}
