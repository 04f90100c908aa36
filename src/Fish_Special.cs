/*
 * Draws one lightning line from this object to each captured fish, then pulls the lines back and
 * recycles everything. Flash_Ani stops the fish animations, spawns one line per fish under this
 * transform and sets complete. Update then moves each line's tip toward its fish until the time
 * runs out, pulls it back to the start point, and recycles a line when its tip arrives. Once no
 * child is left, the object recycles itself.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Altelix.Debuger;

public class Fish_Special : MonoBehaviour
{

    private float mTime;
    private float speed = 35;
    private int flashCount;
    private Transform[] flashBegin;
    private LineRenderer[] flashLine01;
    private GameObject flash;
    private GameObject fishNet;
    private Camera mCam;
    private Vector3 Position;
    private List<Game_Fish> hitFishList;
    private List<int> indexList;
    private bool complete;

    public void Flash_Ani(List<Game_Fish> fishList, float time, string flashname, string fishnetname)
    {
        mCam = Camera.main;
        flash = PoolDefine.getPrefab(flashname);
        fishNet = PoolDefine.getPrefab(fishnetname);
        mTime = time;
        hitFishList = fishList;
        flashCount = fishList.Count;
        flashBegin = new Transform[flashCount];
        flashLine01 = new LineRenderer[flashCount];
        indexList = new List<int>();

        // All points are taken 10 units from the camera, so the lines and the fish targets share
        // one depth.
        Position = SetPointzAsZero(transform.position);

        for (int i = 0; i < flashCount; i++)
        {
            fishList[i].GetComponent<Game_Fish>().AniControl(false);
            GameObject flashItem = ObjectPool.Spawn(flash, this.transform);
            flashBegin[i] = flashItem.transform.FindChild("begin");
            flashLine01[i] = flashItem.GetComponent<LineRenderer>();
            flashLine01[i].SetPosition(0, Position);
            flashLine01[i].SetPosition(1, Position);
            flashBegin[i].position = Position;
            indexList.Add(i);
        }

        // Update does nothing until this is set.
        complete = true;
    }

    Vector3 SetPointzAsZero(Vector3 _worldPoint)
    {
        Vector3 targetScreenPoint = mCam.WorldToScreenPoint(_worldPoint);
        targetScreenPoint.z = 10;
        targetScreenPoint = mCam.ScreenToWorldPoint(targetScreenPoint);
        return targetScreenPoint;
    }

    void Update()
    {
        if (!complete)
            return;
        mTime -= Time.deltaTime;
        for (int i = 0; i < flashCount; i++)
        {
            if (!indexList.Contains(i))
                continue;
            if (mTime > 0)
            {
                if (hitFishList[i] != null && hitFishList[i].gameObject.activeInHierarchy)
                {
                    // A tip moves speed units per second: at 35 and a 0.02 s frame, that is 0.7
                    // units. A tip stays put if its fish is gone or inactive.
                    flashBegin[i].position = Vector3.MoveTowards(flashBegin[i].position,
                        SetPointzAsZero(hitFishList[i].GetFishPos()), Time.deltaTime * speed);
                }
            }
            else
            {
                flashBegin[i].position = Vector3.MoveTowards(flashBegin[i].position,
                        Position, Time.deltaTime * speed);
                // MoveTowards returns the target exactly once it is within one step, so this
                // equality is reached. indexList.Remove drops the value i, so the loop skips that
                // line from then on.
                if (flashBegin[i].position == Position)
                {
                    flashLine01[i].gameObject.Recycle();
                    indexList.Remove(i);
                }
            }
            flashLine01[i].SetPosition(1, flashBegin[i].position);
        }
        if (this.transform.childCount < 1)
        {
            complete = false;
            this.gameObject.Recycle();
        }
    }

}
