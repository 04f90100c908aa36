/*
 * Manages character models: one preview avatar for the local user, pooled by sex and avatar
 * number, and up to four avatars seated at table chairs. NewRenWu and GetObjectFromPools both map
 * avatarNo to a prefab held by PAIAllLoad. A model swap runs ChangeWithCurtain, then CloseCurtain,
 * then OpenCurtain, then ReplaceRenWu, which places the pooled model for the user's current sex
 * and avatar. The zoom methods tween rwCamera between a ring close-up and a dress view, choosing
 * positions by the user's sex. Both NewRenWu and ReplaceRenWu write renWuModel, so RenWuModel
 * returns whichever model was placed last.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class RenWuManager : MonoBehaviour
{
    public static RenWuManager Instance;
    public static string currentRing = "ring000";
    public static string currentTattoo = "tattoo0";

    /// <summary>
    /// Pool keyed by "man" or "woman" plus the avatar number, such as "woman2". Each key holds one
    /// instance, which is deactivated rather than destroyed when it is replaced.
    /// </summary>
    private Dictionary<string, GameObject> objectPools = new Dictionary<string, GameObject>();

    private GameObject renWuModel;
    public Camera rwCamera;
    [HideInInspector]
    public RenWuAnimSCMJ renwuAnim;

    public GameObject leftPanel;
    public bool gameScene = false;

    /// <summary>
    /// This array and the paired arrays below are indexed by the user's sex: element 0 is used when
    /// sex is true and element 1 when it is false. Start points place the first preview, and end
    /// points place every later swap.
    /// </summary>
    private Vector3[] startPoints = new Vector3[2] { new Vector3(-2.131f, -2.59f, 3.14f), new Vector3(-2.228f, -2.59f, 3.14f) };
    private Vector3[] endPoints = new Vector3[2] { new Vector3(-1.154f, -2.59f, 3.14f), new Vector3(-1.324f, -2.59f, 3.14f) };
    
    private Quaternion[] rots = new Quaternion[2] { Quaternion.Euler(0, 145, 0), Quaternion.Euler(2, 149.5f, -2) };
    private Vector3[] sizes = new Vector3[2] { new Vector3(22f, 22f, 22f), new Vector3(1.75f, 1.75f, 1.75f) };

    private Vector3[] cameraDress = new Vector3[2] { new Vector3(-0.309f, -0.916f, 0f), new Vector3(-0.165f, -0.916f, 0) };
    private Vector3[] cameraRing = new Vector3[2] { new Vector3(-0.78f, 0.122f, 0f), new Vector3(-0.812f, 0.003f, 0) };

    public Texture[] manSkins;
    public Texture[] nvSkins;

    private string[] rings = new string[3] { "ring000", "ring001", "ring002" };
    private string[] tattoos = new string[3] { "tattoo0", "tattoo1", "tattoo2" };

    /// <summary>
    /// Static slots for chairs 0 to 3, indexed the same way as nanPoints and nvPoints by ShowPlayer
    /// and HidePlayer.
    /// </summary>
    public static RenWuAnimSCMJ[] renwus = new RenWuAnimSCMJ[4];

    private Vector3[] nanPoints = new Vector3[4] 
    {
        new Vector3(0, -2.15f, 0.89f),new Vector3(4, -2.15f, 0.89f),new Vector3(0, -6.15f, 0.89f),new Vector3(4, -6.15f, 0.90f)
    };

    private Vector3[] nvPoints = new Vector3[4] 
    {
        new Vector3(0, -1.95f, 0.89f),new Vector3(4, -1.95f, 0.89f),new Vector3(0, -5.95f, 0.89f),new Vector3(4, -5.95f, 0.90f)
    };
    /// <summary>
    /// Element 0 is the orthographic size for ZoomOut and element 1 the size for ZoomIn.
    /// </summary>
    private float[] cameraSize = new float[2] { 2f, 0.8f };

    private GameObject uiParent;
    private GameObject renwu;

    void Awake()
    {
        Instance = this;

        // uiParent is looked up only outside the game scene, and GetObjectFromPools parents new
        // clones under it, so pooling depends on gameScene being false.
        if (!gameScene)
        {
            uiParent = GameObject.Find("RenWu");
        }
    }

    // Use this for initialization
    void Start()
    {
        // RenWu2 becomes the parent of seated avatars, so ShowPlayer needs Start to have run
        // first.
        renwu = GameObject.Find("RenWu2");
    }

    /// <summary>
    /// Destroys any avatar already on the chair and creates a fresh one at that chair's point,
    /// chosen by the seated player's sex. It then applies a random ring and tattoo.
    /// </summary>
    public void ShowPlayer(int chair, int avatarNo)
    {
        // Integer Random.Range excludes its upper bound, so each pick is 0, 1 or 2, which is a
        // valid index into rings and tattoos.
        int ring = UnityEngine.Random.Range(0, 3);
        int tattoo = UnityEngine.Random.Range(0, 3);

        if (renwus[chair] != null)
        {
            Destroy(renwus[chair].gameObject);
        }

        renwus[chair] = NewRenWu(BoardControl.players[chair].sex, avatarNo, BoardControl.players[chair].sex ? nanPoints[chair] : nvPoints[chair], renwu.transform);
        ChangeRing(rings[ring]);
        ChangeTattoo(tattoos[tattoo], BoardControl.players[chair].sex);
    }

    public void HidePlayer(int chair)
    {

        if (renwus[chair] != null)
        {
            Destroy(renwus[chair].gameObject);
            renwus[chair] = null;
        }
    }


    private bool[] sexArr = new bool[4] { false, false, true, true };

    /// <summary>
    /// When true, OpenCurtain spawns the effect before swapping the model. ChangeRenWu clears it so
    /// the swap happens with no effect.
    /// </summary>
    private bool tx = true;

    public void ChangeRenWu()
    {
        tx = false;
        ReplaceRenWu();
    }

    public void ChangeWithCurtain(bool tx = true)
    {
        // Finishes any running tweens, such as a camera zoom, before the swap begins.
        DOTween.CompleteAll();
        this.tx = tx;
        CloseCurtain();
    }

    [HideInInspector]
    public GameObject RenWuModel
    {
        get { return renWuModel; }
    }

	/// <summary>
	/// On the first call the model is placed at its start point. On later calls the current model
	/// is hidden, and the model for the user's present sex and avatar is taken from the pool and
	/// placed at the end point. The static ring and tattoo choices are then reapplied without
	/// animation.
	/// </summary>
	private void ReplaceRenWu()
    {
        Debug.Log(ZentezaUser.Instance.avatarNo);
        if (renWuModel != null)
        {
            renWuModel.SetActive(false);

            renWuModel = GetObjectFromPools(ZentezaUser.Instance.sex, ZentezaUser.Instance.avatarNo);

            if (ZentezaUser.Instance.sex)
            {
                renWuModel.transform.position = endPoints[0];
                renWuModel.transform.rotation = rots[0];
                renWuModel.transform.localScale = sizes[0];
            }
            else
            {
                renWuModel.transform.position = endPoints[1];
                renWuModel.transform.rotation = rots[1];
                renWuModel.transform.localScale = sizes[1];
            }
        }
        else
        {
            renWuModel = GetObjectFromPools(ZentezaUser.Instance.sex, ZentezaUser.Instance.avatarNo);

            if (ZentezaUser.Instance.sex)
            {
                renWuModel.transform.position = startPoints[0];
                renWuModel.transform.rotation = rots[0];
                renWuModel.transform.localScale = sizes[0];
            }
            else
            {
                renWuModel.transform.position = startPoints[1];
                renWuModel.transform.rotation = rots[1];
                renWuModel.transform.localScale = sizes[1];
            }
        }

        ChangeRing(currentRing, false);
        ChangeTattoo(currentTattoo, ZentezaUser.Instance.sex, false);
    }

    /// <summary>
    /// Selects a prefab by sex and avatarNo. For men, 1 to 4 select man2 to man5; for women, 1 to 3
    /// select woman2 to woman4. Zero or any other number falls back to man or woman, so a woman
    /// with avatarNo 4 gets woman. The clone is not pooled and also becomes renWuModel.
    /// </summary>
    public RenWuAnimSCMJ NewRenWu(bool sex, int avatarNo, Vector3 position, Transform parent)
    {
        GameObject manPrefab;

        if (sex)
        {
            manPrefab = PAIAllLoad.Instance.man;
            if (avatarNo == 1)
            {
                manPrefab = PAIAllLoad.Instance.man2;
            }
            else if (avatarNo == 2)
            {
                manPrefab = PAIAllLoad.Instance.man3;
            }
            else if (avatarNo == 3)
            {
                manPrefab = PAIAllLoad.Instance.man4;
            }
            else if (avatarNo == 4)
            {
                manPrefab = PAIAllLoad.Instance.man5;
            }
        }
        else
        {
            manPrefab = PAIAllLoad.Instance.woman;
            if (avatarNo == 1)
            {
                manPrefab = PAIAllLoad.Instance.woman2;
            }
            else if (avatarNo == 2)
            {
                manPrefab = PAIAllLoad.Instance.woman3;
            }
            else if (avatarNo == 3)
            {
                manPrefab = PAIAllLoad.Instance.woman4;
            }
        }

        GameObject man = Instantiate(manPrefab) as GameObject;
        man.SetActive(true);
        man.transform.position = position;
        var playerDressMag = UnityUtil.GetOrAddComponent<PlayerDressMag>(man);

        // GetOrAddComponent ensures the returned component exists even when the prefab lacks one.
        renwuAnim = UnityUtil.GetOrAddComponent<RenWuAnimSCMJ>(man);
        man.transform.parent = parent;
        renWuModel = man;
        return renwuAnim;
    }

    /// <summary>
    /// If the key is in the pool, returns that instance after reactivating it and calling
    /// SetAction2. Otherwise it clones the prefab chosen by the same avatarNo mapping as NewRenWu,
    /// stores the clone under the key and returns it.
    /// </summary>
    public GameObject GetObjectFromPools(bool sex, int avatarNo)
    {
        GameObject manPrefab;
        GameObject obj;
        string nameKey = string.Empty;

        // The key is built from the current user's sex and the given avatarNo.
        if (ZentezaUser.Instance.sex)
        {
            nameKey = "man" + avatarNo;
        }
        else
        {
            nameKey = "woman" + avatarNo;
        }

        if (objectPools.ContainsKey(nameKey))
        {
            obj = objectPools[nameKey];
            obj.SetActive(true);
            obj.GetComponent<RenWuAnimSCMJ>().SetAction2();
            Debug.Log("renwu");
            return obj;
        }

        if (sex)
        {
            manPrefab = PAIAllLoad.Instance.man;
            if (avatarNo == 1)
            {
                manPrefab = PAIAllLoad.Instance.man2;
            }
            else if (avatarNo == 2)
            {
                manPrefab = PAIAllLoad.Instance.man3;
            }
            else if (avatarNo == 3)
            {
                manPrefab = PAIAllLoad.Instance.man4;
            }
            else if (avatarNo == 4)
            {
                manPrefab = PAIAllLoad.Instance.man5;
            }
        }
        else
        {
            manPrefab = PAIAllLoad.Instance.woman;
            if (avatarNo == 1)
            {
                manPrefab = PAIAllLoad.Instance.woman2;
            }
            else if (avatarNo == 2)
            {
                manPrefab = PAIAllLoad.Instance.woman3;
            }
            else if (avatarNo == 3)
            {
                manPrefab = PAIAllLoad.Instance.woman4;
            }
        }

        obj = Instantiate(manPrefab) as GameObject;
        obj.SetActive(true);
        var playerDressMag = UnityUtil.GetOrAddComponent<PlayerDressMag>(obj);
        renwuAnim = UnityUtil.GetOrAddComponent<RenWuAnimSCMJ>(obj);

        renwuAnim.IsMan = ZentezaUser.Instance.sex;
        obj.transform.parent = uiParent.transform;
        objectPools[nameKey] = obj;
        return obj;
    }

    /// <summary>
    /// If tx is set, spawns the effect prefab first, then swaps the model.
    /// </summary>
    public void OpenCurtain()
    {
       if (tx)
       {
           PlayTx();
       }
       ReplaceRenWu();
    }

    private void PlayTx()
    {
        GameObject tx = Instantiate(PAIAllLoad.Instance.huangzhuangTX) as GameObject;
    }

    /// <summary>
    /// Calls OpenCurtain directly, so the swap happens at once with no delay.
    /// </summary>
    public void CloseCurtain()
    {
        OpenCurtain();
    }

	public void Stand()
    {
    }

	public void Play()
	{
	}

	/// <summary>
	/// Moves the camera to the ring close-up for the user's sex and tweens the orthographic size to
	/// 0.8 over 0.3 seconds. ZoomOut does the reverse, moving to the dress view at size 2.
	/// </summary>
	public void ZoomIn()
	{
        if (ZentezaUser.Instance.sex)
        {
            rwCamera.transform.DOMove(cameraRing[0], 0.3f);
        }
        else
        {
            rwCamera.transform.DOMove(cameraRing[1], 0.3f);
        }
        DOTween.To(() => { return rwCamera.orthographicSize; }, (float x) => { rwCamera.orthographicSize = x; }, cameraSize[1], 0.3f);
	}

    public void ZoomOut()
    {
        if (ZentezaUser.Instance.sex)
        {
            rwCamera.transform.DOMove(cameraDress[0], 0.3f);
        }
        else
        {
            rwCamera.transform.DOMove(cameraDress[1], 0.3f);
        }
        DOTween.To(() => { return rwCamera.orthographicSize; }, (float x) => { rwCamera.orthographicSize = x; }, cameraSize[0], 0.3f);
    }

    public void ResetZoom()
    {
        // Sets position and size at once, with no tween. Size 1 lies between the zoomed values of
        // 0.8 and 2.
        rwCamera.transform.position = new Vector3(0, 0, 0);
        rwCamera.orthographicSize = 1f;
    }

    public void ChangeRing(string ringName, bool anim = true)
    {
    }

    public void ChangeTattoo(string tattooName, bool sex, bool anim = true)
    {
    }

    /// <summary>
    /// Requires RenWuModel to be set and to carry a RenWuAnimSCMJ component.
    /// </summary>
    public void PlayerPlayAnim(RenWuAnimSCMJ.AnimState animState)
    {
        RenWuModel.GetComponent<RenWuAnimSCMJ>().g_mState = animState;
    }
}
