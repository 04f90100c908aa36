/*
 * A bullet whose hit area is a pooled triangular 2D collider, rebuilt each time the bullet is
 * enabled.
 */
using UnityEngine;

public class bullet_fire : Game_Bullet
{
    private GameObject PolygonCollider;
    public float interiorAngle;//底部角度

    public float mLength;//高度

    protected void Awake()
    {
        // The prefab is fetched once; each enable spawns a new collider from the pool.
        PolygonCollider = PoolDefine.getPrefab("PolygonCollider");
    }

    protected void OnEnable()
    {
        Init();
        TriangleMode();
    }

    //创建一个等腰三角形的链条
    private void TriangleMode()
    {
        Vector3 pos = WorldToPlane(transform.position);
        // Computes half the base width from the apex angle in degrees: an angle of 60 with an
        // mLength of 10 gives tan 30° × 10 ≈ 5.77.
        float _width = mLength * Mathf.Tan(interiorAngle * 0.5f * Mathf.PI / 180);

        Vector2 left = new Vector2(-_width, mLength);
        Vector2 right = new Vector2(_width, mLength);
        // The apex sits at the bullet's pivot and the base lies mLength ahead along local y,
        // turned by the bullet's rotation.
        Vector2[] aPoints = new Vector2[3]{ left, Vector2.zero, right };
        _specialCollider = ObjectPool.Spawn(PolygonCollider, pos, Quaternion.Euler(transform.eulerAngles));
        _specialCollider.name = bulletID.ToString();
        _specialCollider.GetComponent<PolygonCollider2D>().SetPath(0, aPoints);
        _specialCollider.tag = this.tag;
        _specialCollider.GetComponent<Game_TriggerCollider>().TriggerEnter += OnSpecialTriggerEnter2DListener;
        // The collider's trigger feeds OnSpecialTriggerEnter2DListener, and the collider is handed
        // to WaitRecycleCollider together with stayTime.
        StartCoroutine(WaitRecycleCollider(_specialCollider, stayTime));
    }
}
