/*
 * Moves the camera with DOTween between a cycle of close-up points and a normal position. Each
 * bigMove call tweens to the child of Big named "big" plus a shared index. NormalMove returns the
 * camera only after such a move.
 */
using UnityEngine;
using DG.Tweening;

public class cameraMove : MonoBehaviour
{
    public GameObject Normal;

    public GameObject mCamera;

    public GameObject Big;

    public static cameraMove instance;

    private bool bigMoved;

    float durationTime;

    void Start()
    {
        instance = this;
    }

    public void bigMove()
    {
        bigMoved = true;
        GameObject point = Big.transform.FindChild("big" + UIManager.instance.bigIndex).gameObject;
        mCamera.transform.DOMove(point.transform.position, 0.2f);

        // Once the index passes 12 it wraps to 1, so repeated calls cycle through the same
        // children.
        UIManager.instance.bigIndex++;
        if (UIManager.instance.bigIndex > 12)
        {
            UIManager.instance.bigIndex = 1;
        }
    }

    public void NormalMove()
    {
        if (bigMoved)
        {
            mCamera.transform.DOMove(Normal.transform.position, 0.15f);
            bigMoved = false;
        }
    }

}
