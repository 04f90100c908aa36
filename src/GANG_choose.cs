/*
 * Lets seat 0 choose a card to gang. gangCards[0] is a count and the cards follow at indexes 1 to
 * count. With exactly one option the gang action is sent at once; otherwise the box grid is filled
 * with one gang_child per card, named after the card. Reset empties the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class GANG_choose : MonoBehaviour {

    public GameObject box;
    public static GANG_choose instance;

	// Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public void CheckGangForEach()
    {
        if (BoardControl.players[0].gangCards[0] == 1) {
            // Only index 1 is set, the same position ShowButtonDo uses for the gang button.
            bool[] caozore = new bool[6]{false, true, false, false, false, false};
            BoardControl.Instance.PutAction(caozore, BoardControl.players[0].gangCards[1]);
        } else {
            // A count of zero adds no children, but the grid is still repositioned.
            for (int i = 0; i < BoardControl.players[0].gangCards[0]; i++) {
                GameObject obj = (GameObject)PAIAllLoad.Instance.gang_child;
                GameObject addobj = NGUITools.AddChild(box, obj);
                addobj.name = BoardControl.players[0].gangCards[i + 1].ToString();
                addobj.GetComponent<gang_child>().newB(BoardControl.players[0].gangCards[i + 1], true);
            }
            box.GetComponent<UIGrid>().repositionNow = true;
        }
    }

    public void Reset()
    {
        List<Transform> list = box.GetComponent<UIGrid>().GetChildList();
        UIGrid grid = box.GetComponent<UIGrid>();

        foreach (Transform item in list) {
            grid.RemoveChild(item.transform);
            Destroy(item.gameObject);
        }

        grid.repositionNow = true;
    }
}
