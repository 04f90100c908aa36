/*
 * Plays a sprite-sheet animation. After startTime seconds, and then every intervalTime seconds, it
 * shifts the main texture offset of one renderer material by one frame width along X or Y.
 */
using UnityEngine;


/// <summary>
/// 播放序列帧
/// </summary>
public class DeskPadAnim : MonoBehaviour {

    public float startTime;

    float perFrame;

    public Renderer _renderer;
	
    public int materialNum = 1;

    public int texNum = 4;

    public bool isX = true;



    Vector2 _offset;

    public float intervalTime = 0.5f;


	void Start () {
        if(_renderer == null)
        {
            _renderer = GetComponentInChildren<Renderer>();
        }
        // The step is one frame of the sheet. With texNum 4, each tick adds 0.25, so the offset
        // goes 0.25, 0.5, 0.75, 1.0 and so on without ever being reset.
        perFrame = (1.0f/ texNum);
        InvokeRepeating("OnUpdate", startTime, intervalTime);
    }

    void OnUpdate()
    {
        if (isX)
        {
            _offset += new Vector2(perFrame, 0);
        }
        else
        {
            _offset += new Vector2(0, perFrame);
        }
        // Targets the material at index materialNum; with the default of 1, this is the renderer's
        // second material.
        _renderer.materials[materialNum].SetTextureOffset("_MainTex", _offset);
    }
	
}
