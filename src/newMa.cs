/*
 * Spawns a tile object for a hand slot and registers it with the clickOn component on the same
 * GameObject. newMaj clones a prefab chosen by the numeric card code and parents it under
 * START_small. It gives the tile a running ID and greys it out when the local player has already
 * won, or when the code falls in the block matching that player's nCardType. changeMaj later
 * reparents the stored sprite under START_small and scales it to one over a second.
 */
using DG.Tweening;
using UnityEngine;

public class newMa : MonoBehaviour
{
    public GameObject START;
    public GameObject START_small;
    public GameObject START_temp;
    public GameObject save;
    public int ID;
    public int Card;

    public newMa()
    {
    }

    /// <summary>
    /// Acts only for small values 1 or 2; any other value leaves the sprite untouched.
    /// </summary>
    public void changeMaj(int small)
    {
        if (small == 2)
        {
            GameObject sprite = base.GetComponent<clickOn>().sprite;
            sprite.transform.parent = this.START_small.transform;
            sprite.transform.DOScale(new Vector3(1f, 1f, 1f), 1f);
        }
        if (small == 1)
        {
            GameObject gameObject2 = base.GetComponent<clickOn>().sprite;
            gameObject2.transform.parent = this.START_small.transform;
            gameObject2.transform.DOScale(new Vector3(1f, 1f, 1f), 1f);
        }
    }

    /// <summary>
    /// Shared by every newMa, so IDs keep rising across instances and rounds: the first call gets
    /// 1, the next 2.
    /// </summary>
    private static int count = 1;

    public void newMaj(string maName, int small)
    {
        if (small == 1)
        {
            this.START_temp = this.START_small;
        }
        else
        {
            this.START_temp = this.START_small;
        }
        base.GetComponent<clickOn>().startSprite = this.START_temp;
        // maName must parse as an integer, since int.Parse throws otherwise; the parsed value is
        // the index into the prefab list.
        GameObject pai = PAIAllLoad.Instance.PAIALLList[int.Parse(maName)] as GameObject;
        pai = (UnityEngine.Object.Instantiate(pai, this.START_temp.transform.position, this.START_temp.transform.rotation) as GameObject);
        pai.transform.parent = this.START_temp.transform;
        pai.layer = 5;
        this.ID = count++;
        this.Card = int.Parse(maName);
        this.save = pai;
        int nCardType = BoardControl.players[0].sDingQue.nCardType;
        int code = int.Parse(maName);
        pai.GetComponent<TweenRotation>().enabled = true;
        pai.GetComponent<changeM>().hendCh();
        if (BoardControl.Instance.Players[0].HuEd)
        {
            pai.GetComponent<changeM>().blackCh();
        }
        else
        {
            // Each card type covers one block of codes. For example, nCardType 2 with code 25
            // falls in 21–29 and is greyed, while code 15 is not.
            switch (nCardType)
            {
                case 1:
                    if (code >= 11 && code <= 19)
                    {
                        pai.GetComponent<changeM>().blackCh();
                    }
                    break;
                case 2:
                    if (code >= 21 && code <= 29)
                    {
                        pai.GetComponent<changeM>().blackCh();
                    }
                    break;
                case 3:
                    if (code >= 31 && code <= 39)
                    {
                        pai.GetComponent<changeM>().blackCh();
                    }
                    break;
            }
        }
        // Enumerating a Transform visits direct children only, so deeper descendants keep their
        // own layer.
        foreach (Transform transform in pai.transform)
        {
            transform.gameObject.layer = 5;
        }
        pai.transform.localScale = Vector3.one;
        base.GetComponent<clickOn>().sprite = pai;
    }
}
