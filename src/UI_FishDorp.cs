/*
 * Plays a reward drop: Init shows the chosen diamond, exp, food and stone icons spread around the
 * centre, drops the panel to y -260 with a bounce over 2 seconds and starts particles at 0.8
 * seconds. After landing, exp and diamond fly to the farm UI's labels at 4 seconds, and at 5
 * seconds HideAll resets the panel and it is recycled to the object pool.
 */
using UnityEngine;
using DG;
using DG.Tweening;
using System.Collections.Generic;

public class UI_FishDorp : MonoBehaviour {

    public GameObject diamind;
    public GameObject exp;
    public GameObject food;
    public GameObject stone;
    public UIGrid grid;
    private bool stop = false;

    public List<ParticleSystem> eff;

    //默认物品
    public void HideAll()
    {
        stop = false;
        diamind.SetActive(false);
        exp.SetActive(false);
        food.SetActive(false);
        stone.SetActive(false);
        grid.repositionNow = false;
        diamind.transform.localPosition = Vector3.zero;
        exp.transform.localPosition = Vector3.zero;
        food.transform.localPosition = Vector3.zero;
        stone.transform.localPosition = Vector3.zero;
    }

    public void Init(bool mDiamind, bool mExp, bool mFood, bool mStone)
    {
        Altelix.Debuger.Debuger.Log(mDiamind + ":" + mExp + "" + mFood + ":" + mStone);
        // Cancels pending calls from an earlier drop so a reused instance is not recycled
        // mid-show.
        CancelInvoke();
     
        diamind.transform.localPosition = Vector3.zero;
        exp.transform.localPosition = Vector3.zero;
        food.transform.localPosition = Vector3.zero;
        stone.transform.localPosition = Vector3.zero;
        diamind.SetActive(mDiamind);
        exp.SetActive(mExp);
        food.SetActive(mFood);
        stone.SetActive(mStone);

        int num = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                num++;
            }
        }

        // x is the first icon's X so icons 100 apart centre on 0: three active children give x=100
        // and places 100, 0, -100; two give 50 and -50. Icons go right to left in the order
        // diamond, exp, food, stone.
        int x = 0;
        if (num % 2 != 0)
        { x = 100 * (num / 2); }
        else {
            x = 50 + ((num / 2) - 1) * 100; 
        }

        if (mDiamind)
        {
            diamind.transform.DOLocalMoveX(x, 2f);
            x -= 100;
        }
        if (mExp)
        {            
            exp.transform.DOLocalMoveX(x, 2f);
            x -= 100;
        }
        if (mFood)
        {        
            food.transform.DOLocalMoveX(x, 2f);
            x -= 100;
        }
        if (mStone)
        {           
            stone.transform.DOLocalMoveX(x, 2f);
            x -= 100;
        }
        transform.DOLocalMoveY(-260, 2f).SetEase(Ease.OutBounce).OnComplete(OnComplete);

        Invoke("PlayEff", 0.8f);
    }

    void Update()
    {
      
    }

    void PlayEff()
    {
        for (int i = 0; i < eff.Count; i++)
        {
            // Stop then Play restarts each system even if it is still playing.
            eff[i].Stop();
            eff[i].Play();
        }

    }

    void OnComplete()
    {
        Invoke("PlayAnimation", 4f);
        Invoke("DestroyGO", 5f);
    }

    protected bool isViewInCam()
    {
        if (transform.localPosition.y < -260)
        {
            return false;
        }
        return true;
    }

    //开始动画
    void PlayAnimation()
    {
        UI_Farm uifarm = FKBY_Singleton<UI_Farm>.Instance;

        if (exp.activeSelf)
        {
            // DOMove works in world space, so the icons fly to the label parents' world positions.
            exp.transform.DOMove(uifarm.LabelExp.transform.parent.position, 1f);
            exp.transform.DOScale(Vector3.one * 0.8f, 1f);
            FKBY_Singleton<UI_Farm>.Instance.PlayExpEffect();
        }
        if (diamind.activeSelf)
        {
            diamind.transform.DOMove(uifarm.LabelDiamond[0].transform.parent.position, 1f);
        }
    }

    void DestroyGO()
    {
        HideAll();
        ObjectPool.Recycle(this.gameObject);
    }
}
