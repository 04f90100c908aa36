/*
 * Fires a chain-lightning bullet that homes toward Target while flying and, on a hit, links the
 * struck fish to other on-screen fish picked through GetRandoms.getRandoms. HitedFish builds
 * hitFishList with the struck fish first and spawns one pooled line segment per link. Update then
 * runs two legs: first each link's head moves from fish i to fish i + 1 in turn, then each tail
 * follows the same path and collapses the link. The fields index, indexList, isGo and isEnd record
 * the active leg and link, and Flash_Recycle pools the segments and the bullet after the last tail
 * arrives.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class bullet_flash : Game_Bullet
{
    /// <summary>
    /// Point 1 follows begin and point 0 follows end, so the beam stretches from the spawn point
    /// while flying and later shrinks onto the struck fish.
    /// </summary>
    public LineRenderer flash01;
    public Transform begin;
    public Transform end;

    public int initFlashCount;
    public int flashCount;

    /// <summary>
    /// These hold each segment's children named begin and end; link i joins hitFishList[i] to
    /// hitFishList[i + 1].
    /// </summary>
    private Transform[] flashBegin;
    private Transform[] flashEnd;

    private LineRenderer[] flashLine01;
    private GameObject flash;
    private bool inScreen;
    private int index;
    private List<Game_Fish> hitFishList;
    private bool isGo;
    private List<int> indexList;
    /// <summary>
    /// Set when the return leg starts, while the beam's tail is still travelling to the first fish;
    /// the links wait until it arrives.
    /// </summary>
    private bool isEnd;
    private readonly float moveSpeed = 50.0f;
    /// <summary>
    /// Compared with a squared x/y distance, so an end counts as arrived within about 0.32 units.
    /// </summary>
    private readonly float minValue = 0.1f;

    protected void Awake()
    {
        if (this.name.Contains("crazy"))
        {
            flash = PoolDefine.getPrefab("9bullet_carzy1");
        }
        else
        {
            flash = PoolDefine.getPrefab("9bullet1");
        }
        meshCollider = PoolDefine.getPrefab("CircleBulletCollider");
        sphereCollider = this.GetComponent<SphereCollider>();
    }

    protected void OnEnable()
    {
        Init();
        Vector3 pos = this.transform.position;
        flash01.SetPosition(0, pos);
        flash01.SetPosition(1, pos);
        index = 0;
        isGo = true;
        isEnd = false;
        flashCount = initFlashCount;
        begin.localEulerAngles = Vector3.zero;
        begin.localPosition = Vector3.zero;
        end.localPosition = Vector3.zero;
        inScreen = true;
        SpawnCollider();
    }
    void Update()
    {
        if (Target != null)
        {
            UpdateRotate();
            //这种方式 如果拿不到指定层级（Camera）会抛异常
            Vector2 Screenbegin = mCam.WorldToScreenPoint(begin.position);
            Vector2 ScreenMosquito = mCam.WorldToScreenPoint(Target.GetFishPos());
            Vector2 distance = ScreenMosquito - Screenbegin;
            // shootRadius is compared with a squared screen distance in pixels; clearing Target
            // right after the hit stops HitedFish from running again.
            if (distance.sqrMagnitude < shootRadius)
            {
                HitedFish(Target);
                Target = null;
            }
        }

        //普通状态
        if (mSpeed != 0)
        {
            //激光发射子弹运动方
            begin.Translate(Vector3.up * mSpeed * Time.deltaTime);
            _collider.transform.position = WorldToPlane(begin.position);
            flash01.SetPosition(1, begin.position);

            Vector3 viewPos = mCam.WorldToViewportPoint(begin.position);
            // Viewport values outside 0..1 mean begin is off screen; inScreen going false also
            // makes any later HitedFish call do nothing.
            if (viewPos.x > 1 || viewPos.x < 0 || viewPos.y > 1 || viewPos.y < 0)
            {
                //出屏幕后，延时自动回收
                inScreen = false;
                StartCoroutine(waitRecycle(mTime, this.gameObject));
            }
        }
        else
        {
            // mSpeed is zero only after HitedFish has filled hitFishList, so entry 0 is the struck
            // fish; begin keeps chasing it because fish move.
            Vector3 firstPos = SetPointzAsZero(hitFishList[0].GetFishPos());
            begin.position = Vector3.MoveTowards(begin.position, firstPos, Time.deltaTime * moveSpeed);
            flash01.SetPosition(1, begin.position);

            if (isGo) //开头去程
            {
                // Outgoing leg: the head of link index travels to fish index + 1, and on arrival
                // AniControl(false) is called on that fish and a net effect is spawned.
                Vector3 endPos = SetPointzAsZero(hitFishList[index + 1].GetFishPos());
                flashBegin[index].position = Vector3.MoveTowards(flashBegin[index].position, endPos, Time.deltaTime * moveSpeed);
                Vector2 distance = flashBegin[index].position - endPos;
                if (distance.sqrMagnitude < minValue)
                {
                    hitFishList[index + 1].AniControl(false);
                    EffectMananger.SpwanEffect(fishNet, flashBegin[index].position);
                    indexList.Add(index);
                    index++;
                    // Example with flashCount 3: heads arrive for links 0, 1 and 2, then index
                    // reaches 3 and the return leg starts at index 0 with an empty indexList.
                    if (index > flashCount - 1)
                    {
                        isGo = false;
                        index = 0;
                        isEnd = true;
                        indexList = new List<int>();
                    }
                }
            }
            else//回程
            {
                //电子移动结尾
                end.position = Vector3.MoveTowards(end.position, firstPos, Time.deltaTime * moveSpeed);
                flash01.SetPosition(0, end.position);
                if (isEnd)
                {
                    Vector2 distance = end.position - firstPos;
                    if (distance.sqrMagnitude < minValue)
                    {
                        isEnd = false;
                        // When HitedFish found no candidates it set isGo false and isEnd true, so
                        // such a shot ends here once the beam's tail reaches the struck fish.
                        if (flashCount == 0)
                        {
                            Flash_Recycle();
                        }
                    }
                }
                else
                {
                    //电子移动头部
                    Vector3 endPos = SetPointzAsZero(hitFishList[index + 1].GetFishPos());
                    // After the beam's tail arrives, each link's tail follows to fish index + 1;
                    // after the last link the chain is recycled and the frame ends at once.
                    flashEnd[index].position = Vector3.MoveTowards(flashEnd[index].position, endPos, Time.deltaTime * moveSpeed);
                    Vector2 distance = flashEnd[index].position - endPos;
                    if (distance.sqrMagnitude < minValue)
                    {
                        indexList.Add(index);
                        index++;
                        if (index > flashCount - 1)
                        {
                            Flash_Recycle();
                            return;
                        }
                    }
                }
            }

            // Fish keep moving, so every link is pinned again each frame: ends not yet started
            // stay on fish i, ends that arrived sit on fish i + 1, and only the end at index is
            // left to the MoveTowards step.
            for (int i = 0; i < flashCount; i++)
            {
                Vector3 start = SetPointzAsZero(hitFishList[i].GetFishPos());
                Vector3 end = SetPointzAsZero(hitFishList[i + 1].GetFishPos());
                if (isGo)
                {
                    flashEnd[i].position = start;
                    if (indexList.Contains(i))//如果在已经到达的列表中
                    {
                        flashBegin[i].position = end;
                    }
                    else
                    {
                        if (i != index)
                        {
                            flashBegin[i].position = start;
                        }
                    }
                }
                else
                {
                    flashBegin[i].position = end;
                    if (indexList.Contains(i))
                    {
                        flashEnd[i].position = end;
                    }
                    else
                    {
                        if (i != index)
                        {
                            flashEnd[i].position = start;
                        }
                    }
                }
                flashLine01[i].SetPosition(1, flashBegin[i].position);
                flashLine01[i].SetPosition(0, flashEnd[i].position);
            }
        }
    }
    /// <summary>
    /// 电球回收
    /// </summary>
    void Flash_Recycle()
    {
        for (int i = 0; i < flashCount; i++)
        {
            flashLine01[i].gameObject.Recycle();
            flashLine01[i].SetPosition(0, Vector3.zero);
            flashLine01[i].SetPosition(1, Vector3.zero);
        }
        if (OnDead != null)
        {
            OnDead.Invoke();
        }
        this.gameObject.Recycle();
    }
    /// <summary>
    /// Angles come from screen positions. Vector2.Angle gives 0..180 from the right axis, and
    /// subtracting 90 makes 0 mean straight up; fish below are mirrored into the lower half.
    /// Example: to = (1, -1) gives 45 - 90 = -45, then -(180 - 45) = -135, pointing local up to the
    /// lower right.
    /// </summary>
    void UpdateRotate()
    {
        Vector3 fishPosition = mCam.WorldToScreenPoint(Target.GetFishPos());
        Vector3 missilePosition = mCam.WorldToScreenPoint(begin.position);
        Vector2 to = fishPosition - missilePosition;
        float angle = Vector2.Angle(to, Vector2.right);
        angle -= 90;
        if (fishPosition.y < missilePosition.y)
        {
            if (angle < 0)
            {
                angle = -(180 + angle);
            }
            else
            {
                angle = 180 - angle;
            }
        }
        begin.eulerAngles = new Vector3(0, 0, angle);
    }

    public void HitedFish(Game_Fish fishgame)
    {
        if (inScreen)
        {
            mSpeed = 0;
            if (_collider != null)
            {
                _collider.Recycle();
                _collider.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnTriggerEnter2DListener;
            }
            Vector3 pos = SetPointzAsZero(begin.position);
            EffectMananger.SpwanEffect(fishNet, pos);

            // Candidates are non-null fish that pass isViewInCam(0.9f, 0.9f) and do not share the
            // struck fish's name, each added once.
            List<Game_Fish> fishList = sBullet.fishingMaster.FishList;//筛选掉可行的另一部分
            List<Game_Fish> inScreenFishes = new List<Game_Fish>();
            foreach (var fish in fishList)
            {
                if (fish == null)
                {
                    continue;
                }
                if (fish.isViewInCam(0.9f, 0.9f))
                {
                    if (!fish.name.Equals(fishgame.name))
                    {
                        if (!inScreenFishes.Contains(fish))
                        {
                            inScreenFishes.Add(fish);
                        }
                    }
                }
            }
            hitFishList = new List<Game_Fish>();
            hitFishList.Add(fishgame);
            sBullet.AddFish(fishgame);

            indexList = new List<int>();
            int totalCount = inScreenFishes.Count;
            flashCount = initFlashCount;
            if (flashCount > totalCount) //当前鱼群数小于电子数时，取鱼群简数
            {
                flashCount = totalCount;
            }
            if (flashCount == 0)
            {
                isGo = false;
                isEnd = true;
                sBullet.fishingMaster.Hit();
                return;
            }

            flashBegin = new Transform[flashCount];
            flashEnd = new Transform[flashCount];
            flashLine01 = new LineRenderer[flashCount];

            // Gives flashCount indices drawn from 0..totalCount-1, so the chain uses a random
            // choice among all entries of inScreenFishes.
            int[] randNumberList = GetRandoms.getRandoms(flashCount, totalCount - 1, 0);
            for (int i = 0; i < flashCount; i++)
            {
                Game_Fish fish = inScreenFishes[randNumberList[i]];
                hitFishList.Add(fish);
                sBullet.AddFish(fish);
                GameObject clone = ObjectPool.Spawn(flash);
                flashBegin[i] = clone.transform.FindChild("begin");
                flashEnd[i] = clone.transform.FindChild("end");
                flashLine01[i] = clone.GetComponent<LineRenderer>();
            }
            // The first link starts at the impact point, not on the struck fish.
            flashBegin[0].position = pos;
            sBullet.fishingMaster.Hit();
        }
    }
}
