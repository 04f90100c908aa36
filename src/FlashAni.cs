/*
 * Scrolls the main texture of each LineRenderer material upward in fixed steps, one step every
 * intervalTime seconds of real time. Start sets each material's step size, and OnEnable zeroes all
 * offsets.
 */
using UnityEngine;
/// <summary>
/// 夜光动画
/// </summary>
public class FlashAni : MonoBehaviour {
    // 要发光的区域数量
    public int[] texNum;
    // 每一帧的偏移量
    private float[] perFrame ;
    // 偏移数值
    private Vector2[]  _offset;

    // 间隔时间
    public float intervalTime = 0.5f;

    private float time;

    // 渲染器
    private LineRenderer lineRenderer;

    void Start () {
        perFrame = new float[texNum.Length];
        for(int i = 0; i < texNum.Length; i++){
            // Each step is 1/texNum of the texture height; with texNum 4 the step is 0.25, so four
            // steps move the texture by one full tile.
            perFrame[i] = 1f/texNum[i];
        }
    }

    void OnEnable(){
        if(lineRenderer == null){
            lineRenderer = GetComponent<LineRenderer>();
        }
        _offset = new Vector2[texNum.Length];
        // 防止出现从上次的位置开始
        for(int i = 0; i < texNum.Length; i++){
            lineRenderer.materials[i].SetTextureOffset("_MainTex", Vector2.zero);
        }
    }

    // Update is called once per frame
    void Update () {
        if(Time.realtimeSinceStartup - time > intervalTime){
            for(int i = 0; i < texNum.Length; i++){
                _offset[i] += new Vector2(0, perFrame[i]);
                lineRenderer.materials[i].SetTextureOffset("_MainTex", _offset[i]);
            }
            time = Time.realtimeSinceStartup;
        }
    }
}
