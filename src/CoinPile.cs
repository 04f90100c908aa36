/*
 * Replays a rising position tween and a fade on this coin pile when a collider tagged pileCollider
 * enters its trigger, after moving it up to the parent of the piles object. OnFinished hands the
 * pile back through piles.RecyclePile.
 */
using UnityEngine;

public class CoinPile : MonoBehaviour
{

    [System.NonSerialized]
    public Game_Piles piles;
    public void OnFinished()
    {
        piles.RecyclePile(this);
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("pileCollider"))
        {
            return;
        }
        Recycle();
    }

    public void Recycle()
    {
        transform.parent = piles.transform.parent;
        piles.checkChildCount();
        TweenPosition tpos = gameObject.GetComponent<TweenPosition>();
        TweenAlpha alpha = gameObject.GetComponent<TweenAlpha>();

        Vector3 initPos = transform.localPosition;
        tpos.from = initPos;
        // The target is 20 units above the start in the new parent's local space, e.g. y 5 rises
        // to y 25.
        initPos.y += 20;
        tpos.to = initPos;
        tpos.ResetToBeginning();
        tpos.PlayForward();

        alpha.ResetToBeginning();
        alpha.PlayForward();
    }
}
