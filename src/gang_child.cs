/*
 * Shows four copies of a tile as one gang option, and on press sends the gang action for that card
 * and closes the chooser. Both branches send the same flags.
 */
using UnityEngine;

public class gang_child : MonoBehaviour
{
    public GameObject[] box;
    int card;
    bool anGang;

    public void Button()
    {
        if (anGang)
        {
            bool[] eventWay = { false, true, false, false, false, false }; //对应六个胡碰杠吃放碰开关，该布尔数组的事件优先级以此排，此处给-04事件

            BoardControl.Instance.PutAction(eventWay, card);//确定事件
        }
        else
        {
            bool[] eventWay = { false, true, false, false, false, false }; //对应六个胡碰杠吃放碰开关，该布尔数组的事件优先级以此排，此处给-04事件

            BoardControl.Instance.PutAction(eventWay, card);//确定事件
        }

        GANG_choose.instance.Reset();
    }


    public void newB(int nCard, bool an)
    {
        anGang = an;
        card = nCard;
        // The tile list is indexed directly by the card value.
        Object obj = PAIAllLoad.Instance.PAIALLList[nCard];
        for (int i = 0; i < 4; i++)
        {
            GameObject temp;
            temp = Instantiate(obj) as GameObject;
            temp.transform.parent = box[i].transform;
            temp.transform.localPosition = Vector3.zero;
            temp.transform.rotation = box[i].transform.rotation;
            temp.transform.localScale = Vector3.one;
            // Layer 5 is Unity's built-in UI layer. Child objects are set one by one, because the
            // layer is not inherited.
            temp.layer = 5;
            foreach (Transform t in temp.transform)
            {
                t.gameObject.layer = 5;
            }
            temp.GetComponent<TweenRotation>().enabled = true;

            // Each copy gets the added-highlight material.
            temp.GetComponent<changeM>().hendCh2();
        }
    }
}
