/*
 * On each button click, slides go_all to local x -240 or back to 0 over half a second with
 * DOTween, and rotates the button with its TweenRotation to match. isPlay drops further clicks
 * until the slide finishes.
 */
using UnityEngine;
using DG.Tweening;

public class UI_Farm_FishStateAnim : MonoBehaviour
{
    public UIButton bt_button;

    public GameObject go_label;
    public GameObject go_state;
    public GameObject go_all;
    public GameObject go_btnIcon;

    bool isPlay;
    bool farward = true;

    void Start()
    {
        EventDelegate.Add(bt_button.onClick, OnButton);
    }

    void OnButton()
    {
        if (isPlay)
            return;
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        isPlay = true;
        if (farward)
        {
            go_all.transform.DOLocalMoveX(-240f, 0.5f).OnComplete(Finshed);
            bt_button.GetComponent<TweenRotation>().PlayForward();   
        }
        else
        {
            go_all.transform.DOLocalMoveX(0f, 0.5f).OnComplete(Finshed);
            bt_button.GetComponent<TweenRotation>().PlayReverse(); 
        }
        
        // The direction is flipped at click time, so the next accepted click moves the other way.
        farward = !farward;
    }

    void Finshed()
    {
        isPlay = false;
    }

}
