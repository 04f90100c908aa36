/*
 * Stores debug circles from a server message and draws them as wire spheres. ShowDebugOnGizmos
 * converts each fish collision circle and each bullet from server units to world units, reuses
 * list slots through AddDebugInfo, and marks leftover slots Deleted instead of removing them.
 * AddExplode appends a red marker that Update draws at double radius and removes two seconds
 * later.
 */
using UnityEngine;

public class GameDebug
{
    //声明这个参数是防止官方整体模型移动了，挂接点的位置要动态更改
    //摄像机的位置
    const float cpX = 0.3f;
    const float cpY = 0.827f;
    const float cpZ = -9.7f;//摄像机的挂接点     

    //角度
    float[] angles = { 0, 45f, 90f, 135f, 180f };
    /// <summary>
    /// Server values are divided by ratio: an x of 2130 becomes 1.0 - 0.3 = 0.7, a y of 2130
    /// becomes 1.0 + 0.827 = 1.827, and a radius of 213 becomes 0.1.
    /// </summary>
    const int ratio = 2130;//配置数据比率

    public GameDebug() {
        fishList = new System.Collections.Generic.List<DebugInfo>();
        bulletList = new System.Collections.Generic.List<DebugInfo>();
        shootList = new System.Collections.Generic.List<DebugInfo>();
        explodeList = new System.Collections.Generic.List<DebugInfo>();
    }

    float fireDelayTime = .5f;//发射延迟时间

    private System.Collections.Generic.List<DebugInfo> fishList;

    public System.Collections.Generic.List<DebugInfo> FishList
    {
        get { return fishList; }
        set { fishList = value; }
    }

    private System.Collections.Generic.List<DebugInfo> bulletList;

    public System.Collections.Generic.List<DebugInfo> BulletList
    {
        get { return bulletList; }
        set { bulletList = value; }
    }

    private System.Collections.Generic.List<DebugInfo> shootList;

    public System.Collections.Generic.List<DebugInfo> ShootList
    {
        get { return shootList; }
        set { shootList = value; }
    }

    private System.Collections.Generic.List<DebugInfo> explodeList;

    public System.Collections.Generic.List<DebugInfo> ExplodeList
    {
        get { return explodeList; }
        set { explodeList = value; }
    }
    /// <summary>
    /// 显示数据工具
    /// </summary>
    /// <param name="messageObj"></param>
    public void ShowDebugOnGizmos(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];

        DebugInfo debug = null;
        var fishes = body["fishes"].list;
        int maxIndex = 0;
        int curIndex = 0;
        maxIndex = fishList.Count;
        for (int i = 0; i < fishes.Count; i++)
        {
            var fish = fishes[i];
            int id = (int)fish[0].n;
            var pots = fish[2];
            int cup = pots.Count;
            // Element 2 of each fish holds its circles as [x, y, radius], and every circle takes
            // its own slot, so one fish can fill several entries with the same ID.
            for (int j = 0; j < cup; j++)
            {
                // Slots are reused by index across messages; AddDebugInfo appends only when
                // curIndex reaches the end of the list.
                debug = AddDebugInfo(curIndex, ref fishList);
                debug.ID = id;
                debug.X = pots[j][0].f / ratio - cpX;
                debug.Y = pots[j][1].f / ratio + cpY;
                debug.Radius = pots[j][2].f / ratio;
                debug.LineColor = Color.yellow;
                debug.Deleted = false;

                curIndex++;
            }
        }
        // Slots past this message's count are hidden, not removed, so a later message with more
        // entries reuses them.
        for (int i = curIndex; i < fishList.Count; i++)
        {
            debug = fishList[i];
            debug.Deleted = true;
        }


        maxIndex = bulletList.Count;
        curIndex = 0;
        // A bullets field that prints as [null] is skipped entirely, which leaves every bullet
        // slot marked Deleted below.
        if (body["bullets"].ToString() != "[null]")
        {
            var bullets = body["bullets"].list;
            for (int i = 0; i < bullets.Count; i++)
            {
                var bullet = bullets[i];
                if (bullet == null) continue;
                debug = AddDebugInfo(curIndex, ref bulletList);
                debug.ID = (int)bullet[0].n;
                // Bullets are flat [id, x, y, radius] entries.
                debug.X = bullet[1].f / ratio - cpX;
                debug.Y = bullet[2].f / ratio + cpY;
                debug.Radius = bullet[3].f / ratio;
                debug.LineColor = Color.blue;
                debug.Deleted = false;
                curIndex++;
            }
        }
        for (int i = curIndex; i < bulletList.Count; i++)
        {
            var debugInfo = bulletList[i];
            debugInfo.Deleted = true;
        }
    }

    public void Update() {
        for (int i = 0; i < fishList.Count; i++)
        {
            DebugInfo fish = fishList[i];
            if (!fish.Deleted)
            {
                Gizmos.color = fish.LineColor;
                Gizmos.DrawWireSphere(fish.GetVector3(), fish.Radius);
            }
        }
        for (int i = 0; i < bulletList.Count; i++)
        {
            DebugInfo bullet = bulletList[i];
            if (!bullet.Deleted)
            {
                Gizmos.color = bullet.LineColor;
                Gizmos.DrawWireSphere(bullet.GetVector3(), bullet.Radius);
            }
        }
        // Shoot entries are drawn without a Deleted check.
        for (int i = 0; i < shootList.Count; i++)
        {
            DebugInfo shoot = shootList[i];
            Gizmos.color = shoot.LineColor;
            Gizmos.DrawWireSphere(shoot.GetVector3(), shoot.Radius);
        }
        for (int i = 0; i < explodeList.Count; i++)
        {
            DebugInfo explode = explodeList[i];
            if (!explode.Deleted)
            {
                Gizmos.color = explode.LineColor;
                Gizmos.DrawWireSphere(explode.GetVector3(), explode.Radius * 2);
                // Each explode marker loses deltaTime per call and is marked Deleted once its 2 s
                // delay drops below zero, about 120 frames at 60 fps.
                explode.DelayTime -= Time.deltaTime;//延迟庆祝时间
                explode.Deleted = explode.DelayTime < 0;
            }
        }
        // Removing from the back keeps the remaining indices valid while the list shrinks.
        for (int i = explodeList.Count - 1; i >= 0; i--)
        {
            DebugInfo explode = explodeList[i];
            if (explode.Deleted)
            {
                explodeList.Remove(explode);
            }
        }
    }

    /// <summary>
    /// Returns the slot at index, or appends a new one when index is at or past the end; an index
    /// several places past the end still appends just one entry.
    /// </summary>
    public DebugInfo AddDebugInfo(int index, ref System.Collections.Generic.List<DebugInfo> list)
    {
        int count = list.Count;
        DebugInfo debug = null;
        if (count <= index)
        {
            debug = new DebugInfo();
            list.Add(debug);
        }
        else
        {
            debug = list[index];
        }
        return debug;
    }

    public void AddExplode(int bulletId, float x, float y) {
        // Using the current count as the index always appends a fresh marker.
        int id = explodeList.Count; var debug = AddDebugInfo(id, ref explodeList);
        debug.ID = bulletId;
        debug.X = x / ratio - cpX;
        debug.Y = y / ratio + cpY;
        debug.Radius = .01f;
        debug.LineColor = Color.red;
        debug.DelayTime = 2f;
        debug.Deleted = false;
    }
}

public class DebugInfo
{
    public int ID;
    public float X, Y;
    public float Z = -9.7f;
    public float Radius;
    public Color LineColor = Color.yellow;
    public bool Deleted;
    public float DelayTime;

    public DebugInfo() { }
    public Vector3 GetVector3()
    {
        return new Vector3(X, Y, Z);
    }

}
