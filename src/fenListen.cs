/*
 * Spawns a floating score label under a player's anchor, with blue text for losses and red for
 * gains.
 */
using UnityEngine;

public class fenListen : MonoBehaviour
{
    public GameObject[] fen;

    public UIFont blue;
    public UIFont red;

    public static fenListen instance;

    // Use this for initialization
    void Start()
    {
        instance = this;
    }

    public void upDateFen(int playerNo, int fenshu)
    {
        GameObject fenObject = Instantiate(PAIAllLoad.Instance.fenText, fen[playerNo].transform.position, fen[playerNo].transform.rotation) as GameObject;
        fenObject.transform.parent = fen[playerNo].transform;
        fenObject.transform.localScale = Vector3.one;

        if (fenshu < 0)
        {
            fenObject.GetComponent<UILabel>().ambigiousFont = blue;
        }
        else
        {
            fenObject.GetComponent<UILabel>().ambigiousFont = red;
        }
        // The format gives 5 as "+5", -3 as "-3" and 0 as "0". A zero score uses the red font.
        fenObject.GetComponent<UILabel>().text = fenshu.ToString("+#;-#;0");
    }
}
