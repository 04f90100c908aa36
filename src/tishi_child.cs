/*
 * Fills one hint row from a data array of at least three entries: a tile sprite from data[0], a
 * fan count from data[1] and a remaining count from data[2].
 */
using UnityEngine;

public class tishi_child : MonoBehaviour {
    public GameObject pai;
    public GameObject fan;
    public GameObject ge;

    public void newData(int[] data )
    {
        string paiName = "_00";
        // Sprite names pad the converted card number to four digits: 5 gives "_0005" and 17 gives
        // "_0017", while values of 100 or more get "_00" followed by all their digits.
        int oldData = ListUtils.GetOldCard(data[0]);
        if (oldData < 10)
        {
            paiName = "_000" + oldData;
        }
        else
        {
            paiName += oldData;
        }
        pai.GetComponent<UISprite>().spriteName = paiName;//根据公式计算精灵

        fan.GetComponent<UILabel>().text = data[1].ToString() + " 番";//番
        ge.GetComponent<UILabel>().text = data[2].ToString() + " 张";//还有几张
    }
}
