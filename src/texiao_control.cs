/*
 * Spawns the table's visual effects and triggers their sounds through a static instance set in
 * Awake. tan and tan2 pick an effect prefab from PAIAllLoad for a hu, zimo, peng or gang action,
 * notify HeadControl for that chair and parent the effect under point[chair]. wind and rain place
 * weather effects under winds_rains, and tishi_QUE shows a prompt under point[0]. For seat 0, some
 * actions also add a second effect and a delayed camera shake.
 */
using UnityEngine;
using System;
using DG.Tweening;
public class texiao_control : MonoBehaviour {

    public static texiao_control instance;
    public GameObject moneys;
    public GameObject winds_rains;
    public GameObject BigHuPoint;
    public GameObject[] point;
    public GameObject[] cameras;

    /// <summary>
    /// Set to true by wind and rain, and back to false by played.
    /// </summary>
    bool OnPlayed = false;

    void Awake()
    {
        instance = this;
    }

    void played(object sender, EventArgs e)
    {
        OnPlayed = false;
    }

    public void money()
    {
    }

    public void BigHu(int playerNo, TANName TAN)
    {
        // Marks the head for playerNo as hu and plays the DragFly sound; no effect object is
        // created here.
        HeadControl.instance.hu(playerNo);
        mainGameMusic.instance.DragFly();
    }

    public void wind()
    {
        mainGameMusic.instance.windy();
        OnPlayed = true;
        // The copy is parented under winds_rains and moved to that object's world position.
        GameObject wind = (GameObject)Instantiate(PAIAllLoad.Instance.wind);
        wind.transform.parent = winds_rains.transform;
        wind.transform.position = winds_rains.transform.position;
    }

    public void rain()
    {
        mainGameMusic.instance.rainy();
		OnPlayed=true;
        GameObject rain = (GameObject)Instantiate(PAIAllLoad.Instance.rain);
        rain.transform.parent = winds_rains.transform;
        // Unlike wind, rain's scale is reset to one after reparenting.
        rain.transform.localScale = Vector3.one;
        rain.transform.position = winds_rains.transform.position;
    }

    public void tan(int chair,TANName tanName)
    {
        GameObject tan = null; GameObject aixin = null;
        // tanName must be zimo, hu, peng or gang; any other value leaves tan null, and the
        // reparenting below then throws.
        switch (tanName)
        {
            case TANName.zimo:
                HeadControl.instance.hu(chair); 
                 tan = (GameObject)Instantiate(PAIAllLoad.Instance.ZIMO);
                 // zimo, hu and gang tell the destorytexiaoSCMJ component which chair it belongs
                 // to; peng does not.
                 tan.GetComponent<destorytexiaoSCMJ>().chair = chair;
                 // The extra aixin effect is spawned only for chair 0.
                 if (chair == 0)
                 {
                     aixin = Instantiate(PAIAllLoad.Instance.aixin) as GameObject;
                 }
                break;
            case TANName.hu:
                 HeadControl.instance.hu(chair); 
                 tan = (GameObject)Instantiate(PAIAllLoad.Instance.texiaoHu);
                 tan.GetComponent<destorytexiaoSCMJ>().chair = chair;
                 if (chair == 0)
                 {
                     aixin = Instantiate(PAIAllLoad.Instance.aixin) as GameObject;
                 }
                break;
            case TANName.peng:
                HeadControl.instance.peng(chair);
                tan = (GameObject)Instantiate(PAIAllLoad.Instance.texiaoPeng);
                break;
            case TANName.gang:
                // gang uses HeadControl's peng call for the head but spawns its own effect prefab.
                HeadControl.instance.peng(chair);
                tan = (GameObject)Instantiate(PAIAllLoad.Instance.texiaoGang);
                tan.GetComponent<destorytexiaoSCMJ>().chair = chair;
                break;
        }
        if (chair == 0)
        {
            if (tanName == TANName.zimo || tanName == TANName.hu || tanName == TANName.gang)
            {
                // Shake runs 0.6 s later and is found by its method name, so renaming Shake breaks
                // this call without a compile error.
                this.Invoke("Shake", 0.6f);
            }
        }

        // point needs an entry for every chair passed in; the effect's local position is zeroed
        // and its scale set to one so it sits on the anchor.
        tan.transform.parent = point[chair].transform;
        tan.transform.localPosition = Vector3.zero;
        tan.transform.localScale = Vector3.one;

        if (aixin != null)
        {
            aixin.transform.parent = point[chair].transform;
            aixin.transform.localPosition = Vector3.zero;
            aixin.transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// 血战用
    /// </summary>
    public void tan2(int chair, TANName tanName)
    {
        // This variant uses text effects and handles only zimo and hu; any other name leaves tan
        // null, and the reparenting then throws.
        GameObject tan = null;
        switch (tanName)
        {
            case TANName.zimo:
                HeadControl.instance.hu(chair);
                tan = (GameObject)Instantiate(PAIAllLoad.Instance.txtZimo);
                break;
            case TANName.hu:
                HeadControl.instance.hu(chair);
                tan = (GameObject)Instantiate(PAIAllLoad.Instance.txtHu);
                break;
        }
        tan.transform.parent = point[chair].transform;
        tan.transform.localPosition = Vector3.zero;
        tan.transform.localScale = Vector3.one;
    }

    void Shake()
    {
        for (int i = 0; i < cameras.Length; i++)
        {
            // Shakes each camera for 0.2 s with strength 0.8, vibrato 60 and randomness 65,
            // without snapping.
            cameras[i].transform.DOShakePosition(0.2f, 0.8f, 60, 65f, false);
        }

    }


    public void tishi_QUE(string message = "")
    {
        GameObject tishi = (GameObject)Instantiate(PAIAllLoad.Instance.tishi_QUE);
        // An empty or omitted message keeps the prefab's own label text; otherwise the first
        // UILabel found among its children is overwritten.
        if (!string.IsNullOrEmpty(message))
        {
            UILabel titleLabel = tishi.GetComponentInChildren<UILabel>();
            titleLabel.text = message;
        }
        tishi.transform.parent = point[0].transform;
        tishi.transform.localScale = Vector3.one;
        tishi.transform.position = point[0].transform.position;
    }
}
