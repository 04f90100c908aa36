/*
 * Drives one pooled Cutscene object and the fish riding it: it pauses, resumes, speeds up or slows
 * the cutscene, and recycles the object once it ends. Load must run first, since it creates the
 * stop-time list that PlayForm, FishStop and the end coroutine use; Load and WaitCutsceneEnd both
 * reset the fish list that AddFish fills. Queued stop times extend how long _waitCutsceneEnd
 * waits, while Update accumulates pause time and counts down a slow-down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CutsceneController : MonoBehaviour {
    Cutscene cutscene;
    List<Game_Fish> fishList;
    List<float> listStopTime = null;

    float totalTime;
    float pauseTime;
    bool isPause;
    float mSpeed = 1;

    float slowTime;
    bool isSlow;
    Renderer _renderer;
    Material iceEffect;

    void OnEnable()
    {   
        // Outside the FKBY_GameFarm scene, a Timer pause speeds this cutscene up.
        if (!SceneManager.GetActiveScene().name.Equals("FKBY_GameFarm"))
            FKBY_Singleton<Timer>.Instance.PauseHandler += new EventHandler(SpeedUp);
    }

    void OnDisable()
    {
        // Removing a new delegate still works, because delegates for the same method and target
        // compare equal.
        FKBY_Singleton<Timer>.Instance.PauseHandler -= new EventHandler(SpeedUp);
    }

    public void Load()
    {
        listStopTime = new List<float>();
        if (cutscene == null)
        {
            cutscene = GetComponent<Cutscene>();
        }
        fishList = new List<Game_Fish>();
        totalTime = cutscene.GetTotalTime();
    }

    public void WaitCutsceneEnd()
    {
        if (cutscene == null)
        {
            cutscene = GetComponent<Cutscene>();
        }
        // Replaces the list, so fish added before this call are no longer tracked.
        fishList = new List<Game_Fish>();
        
        if (!cutscene.loop)
        {
            StartCoroutine(_waitCutsceneEnd(cutscene.GetTotalTime()));
        }
        
    }

    public void AddFish(Game_Fish gameFish)
    {
        fishList.Add(gameFish);
    }

    /// <summary>
    /// Waits the full length, then each queued stop in order: stops of 2 and 3 seconds on a
    /// 10-second cutscene end it at 15 seconds. Stops queued during the wait are drained too.
    /// </summary>
    IEnumerator _waitCutsceneEnd(float _time)
    {
        yield return new WaitForSeconds(_time);
        while (listStopTime.Count > 0)
        {
            yield return new WaitForSeconds(listStopTime[0]);
            listStopTime.RemoveAt(0);
        }

        for (int i = 0; i < fishList.Count;i++)
        {
            fishList[i].TriggerDead();
        }

        this.gameObject.Recycle();

    }

    public void PlayForm(float mTime)
    {
        // Ignored for FishArray objects and when the cutscene is not playing.
        if (transform.tag.Equals("FishArray") || !cutscene.playing)
        {
            return;
        }
        listStopTime.Add(mTime);
        StartCoroutine(_PlayForm(mTime));
    }

    public void FishStop(float mTime)
    {
        listStopTime.Add(mTime);
        StartCoroutine(_PlayForm(mTime));
    }

    /// <summary>
    /// Continue receives the stopped duration.
    /// </summary>
    IEnumerator _PlayForm(float mTime)
    {
        cutscene.Stop();
        yield return new WaitForSeconds(mTime);
        cutscene.Continue(mTime);
    }

    /// <summary>
    /// An empty fish list counts as all dead. True is returned once every tracked fish is killed,
    /// even if Game_Fish children keep the object from being recycled.
    /// </summary>
    public bool isDeadAll()
    {
        for(int i=0;i<fishList.Count;i++)
        {
            if (!fishList[i].IsKilled)
            {
                return false;
            }
        }

        if(GetComponentsInChildren<Game_Fish>().Length==0)
        {
            this.gameObject.Recycle();
        }

        return true;

    }

    public void CutsceneStop()
    {
        cutscene.Stop();
    }

    public void CutscenePause()
    {
        cutscene.Stop();
        isPause = true;
    }

    public void CutsceneContinue()
    {
        cutscene.Continue(pauseTime);
        pauseTime = 0;
        isPause = false;
    }

    public void CutseneSpeedUp(float speed, float time)
    {
        mSpeed = speed;
        cutscene.SpeedUp(speed, time);
    }

    /// <summary>
    /// Ignored while a slow-down runs. The renderer and material are kept so the material can be
    /// applied when it ends.
    /// </summary>
    public void CutsceneSpeedDown(float speed, float time, Renderer rend, Material mat)
    {
        if (isSlow)
            return;

        isSlow = true;
        mSpeed = speed;
        cutscene.SpeedUp(speed, 1);
        slowTime = time;
        iceEffect = mat;
        _renderer = rend;
    }

	void Update ()
    {
	    if (isPause)
        {
            // Scaled by the current speed, so a 2-second pause at speed 5 hands 10 to Continue.
            pauseTime += Time.deltaTime*mSpeed;
        }

        if(isSlow)
        {
            if (slowTime > 0)
            {
                // Counts down in frame time, not scaled by mSpeed.
                slowTime -= Time.deltaTime;
            }
            else
            {
                isSlow = false;
                cutscene.ResetSpeed();
                mSpeed = 1;
                if (iceEffect != null)
                {
                    _renderer.material = iceEffect;
                }
                              
            }
        }

        // A finished non-looping cutscene destroys any still-active fish, unsubscribes from the
        // pause event and returns the object to the pool.
        if(!cutscene.loop)
        {
            if (cutscene.isFinish)
            {
                for (int i = 0; i < fishList.Count; i++)
                {
                    var fsh = fishList[i];
                   
                    if (fsh != null && fsh.gameObject.activeInHierarchy)
                        fsh.DestroyObject(fsh.gameObject);
                }
                FKBY_Singleton<Timer>.Instance.PauseHandler -= new EventHandler(SpeedUp);
                this.gameObject.Recycle();
            }
        }
	}

    private void SpeedUp(object ob, EventArgs e)
    {
        CutseneSpeedUp(5, 0.2F);
    }
}
