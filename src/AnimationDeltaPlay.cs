/*
 * Replays the UISpriteAnimation on the same object, either by itself on a timer started in Start
 * or only when OnPlayAnimatiom is called. With IsPlaySerial set, each trigger runs a burst of
 * iSerialTimes plays spaced fSerialDelta apart. The m_IsInSerialPlay flag makes the timer loop
 * hold off until such a burst ends.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class AnimationDeltaPlay : MonoBehaviour
{
    public enum AnimPlayMode
    { 
        Mode_DeltaTime = 1,
        Mode_OnCall,
    }

    /// <summary>
    /// Fetched in Start; every other method assumes it is already set.
    /// </summary>
    private UISpriteAnimation m_anim;

    public float fPlayDelta = 5;
    private float m_fWaitTime = 0.2f;//加延时是为了在切换动画时让前一帧动画播放完 不会出现卡顿现象
    private bool m_IsNeedPlay = false;
    public bool IsPlaySerial = false;
    public int iSerialTimes;
    public float fSerialDelta;

    public AnimPlayMode PlayMode = AnimPlayMode.Mode_DeltaTime;

    private bool m_IsInSerialPlay = false;

    void Start()
    {
        m_anim = this.transform.GetComponent<UISpriteAnimation>();

        if (PlayMode == AnimPlayMode.Mode_DeltaTime)
        {
            StartCoroutine(StartDeltaPlay());
        }
    }

    public void OnPlayAnimatiom()
    {
        if (!IsPlaySerial)
        {
            if (!m_anim.isPlaying)
            {
                m_anim.Play();
            }
        }
        else
        {
            OnPlay_Serial();
        }
    }
	
    void OnPlay_Serial()
    {
        StartCoroutine(StartPlay_Serial());
    }

    IEnumerator StartPlay_Serial()
    {
        // A local counter, so each call starts a fresh count; zero or less plays nothing.
        int iPlayTimes = iSerialTimes;

        m_IsInSerialPlay = true;

        while (iPlayTimes > 0)
        {
            // Polls without using up a play while the previous one still runs.
            if (m_anim.isPlaying)
            {
                yield return new WaitForSeconds(m_fWaitTime);
            }
            else
            {
                m_anim.Play();
                iPlayTimes--;
                yield return new WaitForSeconds(fSerialDelta);
            }
        }

        m_IsInSerialPlay = false;
       
      
        yield return 0;
    }



    IEnumerator StartDeltaPlay()
    {
        bool IsOut = false;

        // IsOut is never set true, so only Unity stopping the coroutine ends this loop.
        while (!IsOut)
        {
            if (m_anim.isPlaying || (!m_anim.isPlaying && m_IsInSerialPlay))
            {
                yield return new WaitForSeconds(m_fWaitTime);
            }
            else if (!m_anim.isPlaying && !m_IsInSerialPlay)
            {
                // Alternates idle passes: the first waits fPlayDelta, the next plays, so with 5
                // the animation restarts about 5 seconds after it stops.
                if (!m_IsNeedPlay)
                {
                    m_IsNeedPlay = true;
                    yield return new WaitForSeconds(fPlayDelta);
                    
                }
                else
                {
                    OnPlayAnimatiom();
                    m_IsNeedPlay = false;
                }
            }
        }

        yield return 0;
    }
}
