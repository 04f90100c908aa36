/*
 * Laser bullet that on each enable spawns a rectangular polygon trigger at its plane position,
 * rotated by the bullet's Euler angles, and recycles it after stayTime.
 */
using UnityEngine;

public class bullet_laser : Game_Bullet
{
    public float mLength;
    public float mWidth;//子弹宽度

    GameObject PolygonCollider;

    protected void Awake()
    {
        PolygonCollider = PoolDefine.getPrefab("PolygonCollider");
    }

    protected void OnEnable()
    {
        Init();
        RectangleMode();
    }

    void RectangleMode()
    {
        Vector3 pos = WorldToPlane(transform.position);
        Vector2 v0 = new Vector2(-mWidth * 0.5f, 0);
        Vector2 v1 = new Vector2(mWidth * 0.5f, 0);
        Vector2 v2 = new Vector2(-mWidth * 0.5f, mLength);
        Vector2 v3 = new Vector2(mWidth * 0.5f, mLength);
        // The outline runs bottom-left, top-left, top-right, bottom-right; with mWidth 2 and
        // mLength 10 that is (-1,0), (-1,10), (1,10), (1,0), a strip centred on local x = 0 that
        // extends along local up.
        Vector2[] points = new Vector2[4];
        points[0] = v0;
        points[1] = v2;
        points[2] = v3;
        points[3] = v1;
        _specialCollider = ObjectPool.Spawn(PolygonCollider, pos, Quaternion.Euler(transform.eulerAngles));
        _specialCollider.name = bulletID.ToString();
        _specialCollider.GetComponent<PolygonCollider2D>().SetPath(0, points);
        _specialCollider.GetComponent<Game_TriggerCollider>().TriggerEnter += OnSpecialTriggerEnter2DListener;
        StartCoroutine(WaitRecycleCollider(_specialCollider, stayTime));
    }
}
