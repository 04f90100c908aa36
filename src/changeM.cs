/*
 * Switches the materials on one tile's renderer and attaches effect objects to it. Each material
 * choice depends on the desk colour index: 0 picks the blue set and 1 the green set, and any other
 * value leaves the material unchanged. The bp methods keep at most one attached bp object at a
 * time. NullCh fades the tile and then destroys it. huDO draws an arrow toward a chair and adds
 * the lit bp.
 */
using UnityEngine;
using System.Collections;

public class changeM : MonoBehaviour
{
    Material black;
    Material alpha;
    Material alphaTOnull;
    Material hendPAIlan;
    Material hendPAIh;
    Material hendPAIlv;
    Material lan;
    Material hong;
    Material lv;

    public GameObject child;

    GameObject bp;

    GameObject jiantou;

    public GameObject bpPoint;

    Renderer PAIRenderer;

    GameObject tingHu;

    void Awake()
    {
        jiantou = transform.FindChild("jiantou").gameObject;
        PAIRenderer = child.GetComponent<Renderer>();
        // If the loader is missing, the method logs and returns early, so the four cached
        // materials stay null and OnEnable or hendCh later assigns null.
        if (PAIAllLoad.Instance == null)
        {
            Debug.LogError("PAIAllLoad Instance is null");
            return;
        }
        hendPAIlan = PAIAllLoad.Instance.hendPAIlan;
        hendPAIlv = PAIAllLoad.Instance.hendPAIlv;
        lan = PAIAllLoad.Instance.lan;
        lv = PAIAllLoad.Instance.lv;
    }

    void OnEnable()
    {
        if (UIManager.instance.deskColorIndex == 0)
        {
            PAIRenderer.material = lan;
        }
        else if (UIManager.instance.deskColorIndex == 1)
        {
            PAIRenderer.material = lv;
        }

    }

    /// <summary>
    /// Each step subtracts twice the elapsed total from the current alpha, so the fade speeds up as
    /// time passes. After about 0.5 seconds the loop ends and the object is destroyed 0.1 seconds
    /// later.
    /// </summary>
    IEnumerator NullCHdo()
    {
        while (tempTime < 0.5f)
        {
            tempTime += Time.deltaTime;
            if (GetComponentInChildren<Renderer>().material.color.a <= 1)
            {
                GetComponentInChildren<Renderer>().material.color = new Color(GetComponentInChildren<Renderer>().material.color.r, GetComponentInChildren<Renderer>().material.color.g, GetComponentInChildren<Renderer>().material.color.b, gameObject.GetComponentInChildren<Renderer>().material.color.a - tempTime * 2);
            }

            yield return new WaitForFixedUpdate();
        }



        Destroy(gameObject, 0.1f);
    }


    float tempTime;

    public void NullCh()
    {

        if (UIManager.instance.deskColorIndex == 0)
        {
            PAIRenderer.material = PAIAllLoad.Instance.alphaTOnull;
        }
        else if (UIManager.instance.deskColorIndex == 1)
        {
            PAIRenderer.material = PAIAllLoad.Instance.alphaToNulllv;
        }
        // Resetting the timer is needed before each start, because the coroutine loop depends on
        // it.
        tempTime = 0;
        StartCoroutine(NullCHdo());
    }

    public void alphaCh()
    {
        if (UIManager.instance.deskColorIndex == 0)
        {
            PAIRenderer.material = PAIAllLoad.Instance.alpha;
        }
        else if (UIManager.instance.deskColorIndex == 1)
        {
            PAIRenderer.material = PAIAllLoad.Instance.alphalv;
        }
        // After the material changes, the bp object is rebuilt at bpPoint.
        bp_back();
    }

    public void blackCh()
    {
        if (UIManager.instance.deskColorIndex == 0)
        {
            PAIRenderer.material = PAIAllLoad.Instance.black;
        }
        else if (UIManager.instance.deskColorIndex == 1)
        {
            PAIRenderer.material = PAIAllLoad.Instance.blacklv;
        }
    }

    public void hendCh()
    {
        if (UIManager.instance.deskColorIndex == 0)
        {
            PAIRenderer.material = hendPAIlan;
        }
        else if (UIManager.instance.deskColorIndex == 1)
        {
            PAIRenderer.material = hendPAIlv;
        }
    }

    public void hendCh2()
    {
        PAIRenderer.material = PAIAllLoad.Instance.hendPAIadd;
    }

    public void bp_back()
    {
        if (bp == null)
        {
            bp = Instantiate(PAIAllLoad.Instance.PAI_bp_black, bpPoint.transform.position, bpPoint.transform.rotation) as GameObject;
            bp.transform.parent = transform;
        }
        else
        {
            // The old object is taken out of the field before it is destroyed, and a fresh one is
            // created in its place. A dust effect is added each time.
            GameObject temp = bp;
            bp = null;
            Destroy(temp);
            bp = Instantiate(PAIAllLoad.Instance.PAI_bp_black, bpPoint.transform.position, bpPoint.transform.rotation) as GameObject;
            bp.transform.parent = transform;
        }
        Instantiate(PAIAllLoad.Instance.huichen, bpPoint.transform.position, bpPoint.transform.rotation);
    }

    public void bp_fore()
    {
        // This moves bpPoint to a fixed local offset, and the point stays there. Later bp_back and
        // huDO calls therefore also use the moved point.
        bpPoint.transform.localPosition = new Vector3(-0.07f, -0.22f, 0.395f);
        Vector3 huichen = bpPoint.transform.position;

        if (bp == null)
        {
            bp = Instantiate(PAIAllLoad.Instance.PAI_bp_black, huichen, bpPoint.transform.rotation) as GameObject;
            bp.transform.parent = transform;
        }
        else
        {
            GameObject temp = bp;
            bp = null;
            Destroy(temp);
            bp = Instantiate(PAIAllLoad.Instance.PAI_bp_black, huichen, bpPoint.transform.rotation) as GameObject;
            bp.transform.parent = transform;
        }

        Instantiate(PAIAllLoad.Instance.huichen, huichen, bpPoint.transform.rotation);
    }

    public void bp_under()
    {


        if (bp == null)
        {
            // Unlike the other bp methods, this one uses PAI_bp at the tile's own transform, not
            // at bpPoint.
            bp = Instantiate(PAIAllLoad.Instance.PAI_bp, transform.position, transform.rotation) as GameObject;
            bp.transform.parent = transform;
        }
        else
        {
            GameObject temp = bp;
            bp = null;
            Destroy(temp);
            bp = Instantiate(PAIAllLoad.Instance.PAI_bp, transform.position, transform.rotation) as GameObject;
            bp.transform.parent = transform;
        }

    }

    public void noBp()
    {
        GameObject temp = bp;
        bp = null;
        Destroy(temp);
    }

    public void hu()
    {
        huDO(0);
    }

    public void hu2()
    {
        huDO(1);
    }

    /// <summary>
    /// A negative paoChair makes the arrow point at the looked-at chair. Index 0 spawns paodan and
    /// 1 spawns paodan2, and neither spawns while effects are off. The lit bp object always
    /// replaces any existing one.
    /// </summary>
    public void huDO(int index, int paoChair = -1)
    {
        if (paoChair < 0)
        {

            AddArrow(UIManager.instance.lookAtChair);
            
        }
        else
        {
            AddArrow(paoChair);
        }


    
        if (GlobalSCMJ.Effect)

        {
            if (index == 1)
            {
                Instantiate(PAIAllLoad.Instance.paodan2, bpPoint.transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
            }
            else if (index == 0)
            {
                Instantiate(PAIAllLoad.Instance.paodan, bpPoint.transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
            }
        }

        GameObject temp = bp;
        bp = null;
        Destroy(temp);
        bp = Instantiate(PAIAllLoad.Instance.PAI_bp_light, bpPoint.transform.position, bpPoint.transform.rotation) as GameObject;
        bp.transform.parent = transform;
    }

    public void TingHu(bool state)
    {
        if (state)
        {
            // Showing the marker is idempotent: an existing marker is kept.
            if (tingHu == null)
            {
                tingHu = Instantiate(PAIAllLoad.Instance.tingHu) as GameObject;
                tingHu.transform.parent = this.gameObject.transform;
                tingHu.transform.localPosition = new Vector3(0, 0.1f, 0.34f);
                tingHu.transform.localRotation = Quaternion.Euler(-1.866933f, -180f, 180f);
                tingHu.transform.localScale = new Vector3(0.5f, 0.8f, 0.6f);

            }
        }
        else
        {
            if (tingHu != null)
            {
                // The field is cleared at once, so a later show call makes a new marker even in
                // the same frame.
                GameObject temp = tingHu;
                tingHu = null;
                Destroy(temp);
            }
        }
    }

    public void AddArrow(int lookto)
    {

        // Yaw is (lookto - 3) * -90. For example, chair 3 gives 0, chair 1 gives 180 and chair 0
        // gives 270. Each call adds another arrow under jiantou.
        GameObject temp = Instantiate(PAIAllLoad.Instance.jiantou, jiantou.transform.position, Quaternion.Euler(-90, (lookto - 3) * -90, 0)) as GameObject;
        temp.transform.parent = jiantou.transform;
    }



}
