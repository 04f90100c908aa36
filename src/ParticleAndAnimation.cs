/*
 * Replays every particle system and legacy Animation on this object and its children, inactive
 * ones included, either once or on a loop. Start plays them once, and both modes can also be run
 * from the component's context menu.
 */
using UnityEngine;

public class ParticleAndAnimation : MonoBehaviour
{


    private void Start()
    {
        PlayOnce();
    }

    [ContextMenu("Play Loop")]
    public void PlayLoop()
    {


        // The loop flag and wrap mode are set before Play so that they apply to the run that
        // starts here.
        foreach (ParticleSystem ps in this.GetComponentsInChildren<ParticleSystem>(true))
        {
            ps.loop = true;
            ps.Play();
        }
        foreach (Animation anim in this.GetComponentsInChildren<Animation>(true))
        {
            anim.wrapMode = WrapMode.Loop;
            anim.Play();
        }
    }

    [ContextMenu("Play Once")]
    public void PlayOnce()
    {
        foreach (ParticleSystem ps in this.GetComponentsInChildren<ParticleSystem>(true))
        {
            ps.loop = false;
            ps.Play();
        }
        foreach (Animation anim in this.GetComponentsInChildren<Animation>(true))
        {
            anim.wrapMode = WrapMode.Once;
            anim.Play();
        }
    }
}
