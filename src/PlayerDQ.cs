/*
 * Handles the three choice buttons of a panel and blinks one of three highlight objects while the
 * panel is enabled. Each button sends BoardControl a type code for chair 0 (3, 2 or 1), hides
 * close and plays a sound. OnEnable takes the highlight to blink from player 0's stored
 * sDingQue.nCardType, turns all three lights off and starts the blinking loop.
 */
using UnityEngine;
using System.Collections;

public class PlayerDQ : MonoBehaviour {

	public GameObject close;
	public GameObject wanLight;
	public GameObject tongLight;
	public GameObject tiaoLight;
    int ding;
    PAITYPE pai = PAITYPE.WAN;
	
	public void WAN() {
        BoardControl.Instance.DingQueAct(0, 3);
		close.SetActive(false);
		mainGameMusic.instance.Dingque();
	}
	public void TIAO() {
       BoardControl.Instance.DingQueAct(0, 2);
		close.SetActive(false);
		mainGameMusic.instance.Dingque();
	}
	public void TONG() {
		BoardControl.Instance.DingQueAct(0, 1);
		close.SetActive(false);
		mainGameMusic.instance.Dingque();
	}


    private void OnEnable()
    {
        pai = (PAITYPE)BoardControl.Instance.Players[0].sDingQue.nCardType;

        wanLight.SetActive(false);
        tiaoLight.SetActive(false);
        tongLight.SetActive(false);

        StartCoroutine(TishiDo());
    }

    private void OnDisable()
    {
        StopCoroutine("TishiDo");
    }

    IEnumerator TishiDo()
    {
        while (true)
        {
            tishier();
            yield return new WaitForSeconds(.5f);
        }
    }

  void tishier()
    {
        // Each toggle comes 0.5 s after the last, so the chosen light blinks with a one-second
        // period; a value that matches no case blinks nothing.
        switch (pai)
        {
            case PAITYPE.WAN:
                wanLight.SetActive(!wanLight.activeSelf);
                break;
            case PAITYPE.TIAO:
                tiaoLight.SetActive(!tiaoLight.activeSelf);
                break;
            case PAITYPE.TONG:
                tongLight.SetActive(!tongLight.activeSelf);
                break;
        }
    }
}
