/*
 * Toggles a pop-out menu, using the exact z rotation of btn_popup as its state. At 0 it opens, at
 * 180 it closes, and during the rotation clicks are ignored. Buttons scale in with staggered
 * DOTween delays, and each one gains a UIButtonScale after it has fully appeared.
 */
using UnityEngine;
using DG.Tweening;

public class UI_Select_Popup : MonoBehaviour
{
    public TweenRotation btn_popup;
    public GameObject popupBox;
    public GameObject[] btns;

	public void OnClick ()
    {
        if (btn_popup.transform.eulerAngles.z == 0)
        {
            AudioHelper.getInstance().PlayOnClickAudio("onClick");
            popupBox.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
            btn_popup.PlayForward();
            btnItween(true);
        }
        else if (btn_popup.transform.eulerAngles.z == 180)
        {
            AudioHelper.getInstance().PlayOnClickAudio("onClick");
            popupBox.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).SetDelay(0.2f);
            btnItween(false);
            btn_popup.PlayReverse();
        }
	}

    void btnItween(bool isPopup)
    {
        for (int i = 0; i < btns.Length; i++)
        {
            // The copy gives each OnComplete closure its own index; capturing i would hand every
            // callback the final loop value.
            int index = i;
            if (isPopup)
            {
                // Delays are 0.1 + i*0.1, so three buttons start at 0.1, 0.2 and 0.3 s.
                btns[i].transform.DOScale(Vector3.one, 0.2f).SetDelay(0.1f + i*0.1f).SetEase(Ease.OutBack).OnComplete(()=> { onFinished(index); });
            }
            else
            {
                btns[btns.Length - i - 1].transform.DOScale(Vector3.zero, 0.2f).SetDelay(0.1f + i * 0.1f).SetEase(Ease.InBack);
            }
        }
    }

    void onFinished(int index)
    {
        GameObject goo = btns[index];
        // The check keeps repeated openings from stacking several UIButtonScale components on one
        // button.
        if (goo.GetComponent<UIButtonScale>() == null)
        {
            goo.AddComponent<UIButtonScale>();
        }

    }
}
