/*
 * Standard bullet that flies along its local up axis, bounces off the screen edges, homes toward a
 * living Target and, on reaching it, either spawns the net or bounces off a frozen fishId 54 fish.
 * LEFT and TOP track the travel direction: they are set from the z angle on enable and flipped on
 * each bounce, so a bullet still past an edge is not reflected twice.
 */
using UnityEngine;

public class bullet_normal : Game_Bullet
{
    [HideInInspector]
    public bool TOP;//是否向上移动
    [HideInInspector]
    public bool LEFT;//是否向左移动
    public bool Rebound = true;

    Vector2 lastBulletPos = new Vector2(float.MaxValue, float.MaxValue);

    public virtual void OnEnable()
    {
        Init();

        // z runs 0..360 with 0 pointing up; up to 180 the bullet heads left, and strictly between
        // 90 and 270 it heads down. Example: z 45 gives LEFT and TOP true, while z 200 gives both
        // false.
        float zAngle = transform.eulerAngles.z;
        //述移动方向。true = 面朝左。
        if (zAngle <= 180)
        {
            LEFT = true;
        }
        else
        {
            LEFT = false;
        }
        if (zAngle > 90 && zAngle < 270)
        {
            TOP = false;
        }
        else
        {
            TOP = true;
        }
        if (Type < 5 || Type == 9 || Type > 10)
        {
            SpawnCollider();
        }
    }

    public virtual void Update()
    {
        //越界反弹
        Vector3 viewportPoint = mCam.WorldToViewportPoint(transform.position);
        if (Rebound)
        {
            if (viewportPoint.x > 1 && !LEFT)
            {
                // Reflecting the angle vector across forward negates z, a horizontal mirror: z 300
                // (up-right) becomes -300, which is 60 (up-left). Target is dropped so homing does
                // not turn the bullet back out.
                transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward);
                Target = null;
                LEFT = !LEFT;
            }
            else if (viewportPoint.x < 0 && LEFT)
            {
                transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward);
                Target = null;
                LEFT = !LEFT;
            }
            else if (viewportPoint.y > 1 && TOP)
            {
                // Adding -180 to the negated z mirrors vertically instead: z 45 becomes -225,
                // which is 135, heading down-left.
                transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward) + new Vector3(0, 0, -180);
                Target = null;
                TOP = !TOP;
            }
            else if (viewportPoint.y < 0 && !TOP)
            {
                transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward) + new Vector3(0, 0, -180);
                Target = null;
                TOP = !TOP;
            }
        }
        if (Target != null && !Target.IsKilled)
        {
            //旋转到 鱼的方向
            UpdateRotate();
        }
        else
        {
            //无鱼
            Target = null;
        }
        //向前移动
        UpdatePosition();

        if (Target != null && !Target.IsKilled)
        {
            //这种方式 如果拿不到指定层级（Camera）会抛异常
            Vector2 Screenbullet = mCam.WorldToScreenPoint(transform.position);
            Vector2 screenFish = mCam.WorldToScreenPoint(Target.GetFishPos());
            Vector2 distance = screenFish - Screenbullet;
            // The frozen-fish test uses twice shootRadius, so it is met before the net distance
            // and such a fish bounces the bullet rather than being netted.
            if (Target.fishId == 54 && Target.isTriggerSkill && distance.sqrMagnitude < shootRadius * 2)
            {
                //被冻结的铁头鱼与激光相碰时反弹
                ReboundBullet(Target);
                ShowEffect(Target);
            }
            else if (distance.sqrMagnitude < shootRadius)
            {
                SpwanNet(Target);
            }
        }
    }

    public void UpdatePosition()
    {
        transform.Translate(Vector3.up * mSpeed * Time.deltaTime);
        if (_collider != null)
        {
            // The separate trigger collider is kept on the plane projection of sphereCollider's
            // centre.
            _collider.transform.position = WorldToPlane(transform.TransformPoint(sphereCollider.center));
        }
    }

    /// <summary>
    /// Same angle rule as bullet_flash's UpdateRotate; for example, a fish straight below gives 90
    /// - 90 = 0, and then 180 - 0 = 180.
    /// </summary>
    public void UpdateRotate()
    {
        //这种方式 如果拿不到指定层级（Camera）会抛异常
        Vector3 fishPosition = mCam.WorldToScreenPoint(Target.GetFishPos());
        Vector3 missilePosition = mCam.WorldToScreenPoint(transform.position);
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
        transform.eulerAngles = new Vector3(0, 0, angle);
    }

    public void ReboundBullet(Game_Fish target)
    {
        if (!Rebound || target == null)
        {
            return;
        }
        // targetPos.x > 0 means the fish is on the bullet's local right.
        Vector3 targetPos = transform.InverseTransformPoint(target.GetFishPos());

        // The base result negates z, a horizontal mirror, and adding 180 turns it into a vertical
        // one. The travel direction and the fish's side choose between them, and the matching flag
        // is flipped.
        Vector3 newRotation = Vector3.Reflect(transform.eulerAngles, Vector3.forward);
        if (LEFT && TOP)
        {
            if (targetPos.x > 0)
            {
                newRotation += Vector3.forward * 180;
                TOP = !TOP;
            }
            else
            {
                LEFT = !LEFT;
            }
        }
        else if (LEFT && !TOP)
        {
            if (targetPos.x > 0)
            {
                LEFT = !LEFT;
            }
            else
            {
                newRotation += Vector3.forward * 180;
                TOP = !TOP;
            }
        }
        else if (!LEFT && TOP)
        {
            if (targetPos.x > 0)
            {
                LEFT = !LEFT;
            }
            else
            {
                newRotation += Vector3.forward * 180;
                TOP = !TOP;
            }
        }
        else if (!LEFT && !TOP)
        {
            if (targetPos.x > 0)
            {
                newRotation += Vector3.forward * 180;
                TOP = !TOP;
            }
            else
            {
                LEFT = !LEFT;
            }
        }
        transform.eulerAngles = newRotation;
        Target = null;
    }

    public void ShowEffect(Game_Fish target)
    {
        if (target == null)
        {
            return;
        }
        //得到屏幕上的位置
        Vector3 bulletTemp = mCam.WorldToScreenPoint(transform.position);
        Vector3 targetTemp = mCam.WorldToScreenPoint(target.GetFishPos());
        //四分之一处
        Vector3 midScreenPos = bulletTemp + (targetTemp - bulletTemp) / 4;
        //世界坐标
        Vector3 midPos = mCam.ScreenToWorldPoint(midScreenPos);
        midPos.z = target.GetFishPos().z;//深度保持一致
        if (target.ForceField != null)
        {
        }
    }
}
