/*
 * Opens and closes a farm pop-out menu on alternate clicks. The box width tweens between 50 and
 * 450, a UITweener and a TweenRotation play forward or in reverse, and the child buttons scale in
 * or out one after another. isFinished blocks clicks until btn_popup reports it has finished, and
 * OnFinished then flips isForward for the next click.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class UI_SelectFarm_Popup : MonoBehaviour
{
    public UITweener btn_popup;
    public UISprite popupBox;
    public GameObject[] btns;

    bool isFinished = true;
    bool isForward = true;
    void Start()
    {
        // OnFinished is the only place that unlocks clicks, so without this registration the menu
        // would answer only its first click.
        EventDelegate.Add(btn_popup.onFinished, OnFinished);
    }

    public void OnClick()
    {
        if (!isFinished)
        {
            return;
        }

        if (isForward)
        {
            isFinished = false;
            AudioHelper.getInstance().PlayOnClickAudio("onClick");                     
            DOTween.To(() => popupBox.width, x => popupBox.width = x, 450, 0.3f);

            btn_popup.PlayForward();
            StartCoroutine(btnItween(true));

            GetComponent<TweenRotation>().PlayForward();
        }
        else
        {
            isFinished = false;
            AudioHelper.getInstance().PlayOnClickAudio("onClick");
            // The 0.1 s delay lets the buttons start shrinking before the box narrows.
            DOTween.To(() => popupBox.width, x => popupBox.width = x, 50, 0.3f).SetDelay(0.1f);
            
            StartCoroutine(btnItween(false));

            btn_popup.PlayReverse();
            GetComponent<TweenRotation>().PlayReverse();
        }
    }

    IEnumerator btnItween(bool isPopup)
    {
        for (int i = 0; i < btns.Length; i++)
        {
            // The 0.05 s wait comes before each button, so with four buttons the last one starts
            // at 0.2 s.
            yield return new WaitForSeconds(0.05f);
            if (isPopup)
            {
                btns[i].transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack);
            }
            else
            {
                // Closing walks the array backwards: with three buttons the order is index 2, then
                // 1, then 0.
                btns[btns.Length - i - 1].transform.DOScale(Vector3.zero, 0.1f).SetEase(Ease.InBack);
            }
        }

    }

    private void SetValue(float value)
    {
        popupBox.width = (int)value;
    }

    private void OnFinished()
    {
        isFinished = true;
        isForward = !isForward;
    }
}
