/*
 * Magic bullet with the same circle behaviour as bullet_gas: the first child shows on enable, and
 * CircleMode hides it, spawns the net effect and sound, then adds a circular trigger that copies
 * the tag, has radius mLength and is recycled after stayTime.
 */
using UnityEngine;

public class bullet_magic : Game_Bullet
{
    public float mLength;

    protected void OnEnable()
    {
        Init();
        transform.GetChild(0).gameObject.SetActive(true);
    }

    public void CircleMode()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        EffectMananger.SpwanEffect(fishNet, transform.position);
        HitSound();
        Vector3 pos = WorldToPlane(transform.position);
        _specialCollider = ObjectPool.Spawn(meshCollider, pos);
        _specialCollider.name = bulletID.ToString();
        _specialCollider.tag = tag;
        _specialCollider.GetComponent<CircleCollider2D>().radius = mLength;
        _specialCollider.GetComponent<Game_TriggerCollider>().TriggerEnter += OnSpecialTriggerEnter2DListener;
        if (tag.Equals("Bullet_Gas"))
        {
            StartCoroutine(WaitRecycleCollider(_specialCollider, stayTime));
        }
        else
        {
            StartCoroutine(WaitRecycleCollider(_specialCollider, stayTime));
        }
    }
}
