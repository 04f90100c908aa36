/*
 * Moves tile objects onto anchor transforms to lay out a peng group of three tiles or a gang group
 * of four. Each placement method reparents the tiles under point[1] onward, copies each anchor's
 * world position and rotation, resets scale, sets each tile's face through changeM, and then marks
 * the group with an arrow. PengToGangPoint adds a single tile at point[4] to an existing group.
 * point therefore needs at least five entries; index 0 is not used here. bp_on spawns PAI_bp
 * copies at the three bp anchors.
 */
using UnityEngine;

public class GANGandPENG : MonoBehaviour
{
    public GameObject[] point;
    public GameObject bp1;
    public GameObject bp2;
    public GameObject bp3;

    /// <summary>
    /// The group's card value, set by the three- and four-tile methods but not by PengToGangPoint.
    /// </summary>
    public int nCard;
    [HideInInspector]
    public int lookAt;

    public bool PlayingAnim;
    public bool CompletedAnim;

    bool isQiang;
    float time;

	/// <summary>
	/// Places three tiles at point[1] to point[3], all turned with bp_back.
	/// </summary>
	public void PengPoint(GameObject move1, GameObject move2, GameObject move3, int sCard)
    {   
        nCard = sCard;

        // Parenting comes first; the world position and rotation are then copied from the anchor,
        // and scale is reset to one so the tile takes the anchor's own scale.
        move1.transform.parent = point[1].transform;
        move2.transform.parent = point[2].transform;
        move3.transform.parent = point[3].transform;

        move1.transform.position = point[1].transform.position;
        move2.transform.position = point[2].transform.position;
        move3.transform.position = point[3].transform.position;

        move1.transform.rotation = point[1].transform.rotation;
        move2.transform.rotation = point[2].transform.rotation;
        move3.transform.rotation = point[3].transform.rotation;

        move1.transform.localScale = Vector3.one;
        move2.transform.localScale = Vector3.one;
        move3.transform.localScale = Vector3.one;

        move1.GetComponent<changeM>().bp_back();
        move2.GetComponent<changeM>().bp_back();
        move3.GetComponent<changeM>().bp_back();

        AddArrow(lookAt);
    }
	
    /// <summary>
    /// The only layout that mixes faces: the first three tiles get bp_fore and the fourth gets
    /// bp_back.
    /// </summary>
    public void ANGangPoint(GameObject move1, GameObject move2, GameObject move3, GameObject move4, int name1)
    {
        nCard = name1;

        move1.transform.parent = point[1].transform;
        move2.transform.parent = point[2].transform;
        move3.transform.parent = point[3].transform;
        move4.transform.parent = point[4].transform;

        move1.transform.position = point[1].transform.position;
        move2.transform.position = point[2].transform.position;
        move3.transform.position = point[3].transform.position;
        move4.transform.position = point[4].transform.position;

        move1.transform.rotation = point[1].transform.rotation;
        move2.transform.rotation = point[2].transform.rotation;
        move3.transform.rotation = point[3].transform.rotation;
        move4.transform.rotation = point[4].transform.rotation;

        move1.transform.localScale = Vector3.one;
        move2.transform.localScale = Vector3.one;
        move3.transform.localScale = Vector3.one;
        move4.transform.localScale = Vector3.one;

        move1.GetComponent<changeM>().bp_fore();
        move2.GetComponent<changeM>().bp_fore();
        move3.GetComponent<changeM>().bp_fore();
        move4.GetComponent<changeM>().bp_back();

        AddArrow(lookAt);
    }

    /// <summary>
    /// Same placement as ANGangPoint, but all four tiles are turned with bp_back.
    /// </summary>
    public void GangPoint(GameObject move1, GameObject move2, GameObject move3, GameObject move4, int name1)
    {
        nCard = name1;

        move1.transform.parent = point[1].transform;
        move2.transform.parent = point[2].transform;
        move3.transform.parent = point[3].transform;
        move4.transform.parent = point[4].transform;

        move1.transform.position = point[1].transform.position;
        move2.transform.position = point[2].transform.position;
        move3.transform.position = point[3].transform.position;
        move4.transform.position = point[4].transform.position;

        move1.transform.rotation = point[1].transform.rotation;
        move2.transform.rotation = point[2].transform.rotation;
        move3.transform.rotation = point[3].transform.rotation;
        move4.transform.rotation = point[4].transform.rotation;

        move1.transform.localScale = Vector3.one;
        move2.transform.localScale = Vector3.one;
        move3.transform.localScale = Vector3.one;
        move4.transform.localScale = Vector3.one;

        move1.GetComponent<changeM>().bp_back();
        move2.GetComponent<changeM>().bp_back();
        move3.GetComponent<changeM>().bp_back();
        move4.GetComponent<changeM>().bp_back();

        AddArrow(lookAt);
    }

    /// <summary>
    /// Adds only the fourth tile at point[4]. nCard and the arrow are left as they were, isQiang is
    /// set, and the current frame's deltaTime is stored in time.
    /// </summary>
    public void PengToGangPoint(GameObject move1, int playerNo)    
    {
        isQiang = true;
        move1.GetComponent<changeM>().bp_back();
        move1.transform.parent = point[4].transform;
        move1.transform.position = point[4].transform.position;
        move1.transform.rotation = point[4].transform.rotation;
        move1.transform.localScale = Vector3.one;
        time = Time.deltaTime;
    }

    /// <summary>
    /// Creates a PAI_bp copy at each bp anchor's position and rotation, parents it there and resets
    /// its scale.
    /// </summary>
    void bp_on()
    {
        GameObject bp1_1 = Instantiate(PAIAllLoad.Instance.PAI_bp, bp1.transform.position, bp1.transform.rotation) as GameObject;
        bp1_1.transform.parent = bp1.transform;
        bp1_1.transform.localScale = Vector3.one;

        GameObject bp2_1 = Instantiate(PAIAllLoad.Instance.PAI_bp, bp2.transform.position, bp2.transform.rotation) as GameObject;
        bp2_1.transform.parent = bp2.transform;
        bp2_1.transform.localScale = Vector3.one;
		
        GameObject bp3_1 = Instantiate(PAIAllLoad.Instance.PAI_bp, bp3.transform.position, bp3.transform.rotation) as GameObject;
        bp3_1.transform.parent = bp3.transform;
        bp3_1.transform.localScale = Vector3.one;
    }

    public void AddArrow(int lookto)
    {
        // Uses the first child of point[2], which is the middle tile placed by the layout methods.
        // GetChild(0) throws if point[2] has no child yet, and that child must carry changeM.
        point[2].transform.GetChild(0).GetComponent<changeM>().AddArrow(lookto);
    }
}
