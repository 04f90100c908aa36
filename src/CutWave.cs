/*
 * Moving wave object: after a one-second delay it slides linearly to world x = 4 over mTime
 * seconds, then destroys itself and asks byMaster to spawn the array given by the path id and list
 * stored through SetArrayInfo. Fish colliders passed to its trigger listener are destroyed as it
 * passes.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class CutWave : MonoBehaviour
{

    public BYMaster byMaster;
    private int pathId;
    private List<JSONObject> soles;

    public float mTime = 6;

    public Mesh mesh;
    public Vector3 originPoint;

    public float mLength;//此物理的长度
    public float mWidth;//此物体的宽度
    public int vertices_count;
    public Vector3[] vertices;//顶点数组
    public int[] triangles;//记录绘制图形的顶点次序

    Camera mCam;
    Camera uCam;
    Camera MeshCam;
    // Use this for initialization
    void Start()
    {
        mCam = Camera.main;
        uCam = UICamera.mainCamera;

        // SetArrayInfo has to run before this tween completes, or itweenEnd passes pathId 0 and a
        // null list.
        transform.DOMoveX(4, mTime, false).SetDelay(1).SetEase(Ease.Linear).OnComplete(itweenEnd);
    }


    Vector3 WorldToPlane(Vector3 _worldPoint)
    {
        Vector3 point = uCam.WorldToScreenPoint(_worldPoint);
        point.z = -mCam.transform.position.z;


        // Screen point from the UI camera back into the main camera's world: the z set above and
        // the added offset cancel to a depth of nearClipPlane, e.g. camera z -10 and near 0.3 give
        // 10 + (0.3 - 10) = 0.3.
        point = mCam.ScreenToWorldPoint(point + new Vector3(0, 0, mCam.nearClipPlane + mCam.transform.position.z));

        return point;
    }
    // Update is called once per frame
    void Update()
    {
    }
    public void SetArrayInfo(int _pathid, List<JSONObject> _soles)
    {
        pathId = _pathid;
        soles = _soles;
    }
    void itweenEnd()
    {
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so the spawn request below still runs.
        if (byMaster != null)
        {
            byMaster.SpawnArray(pathId, soles);
        }
    }
    void OnTriggerEnterListener(GameObject e, Collider2D other)
    {
        if (other.CompareTag("Fish"))
        {
            Game_Fish producer = other.GetComponent<Game_FishCollider>().gFish;
            if (producer != null)
            {
                producer.DestroyObject(producer.gameObject);
            }
        }
    }

    public UITexture mapTex;
}
