/*
 * Scrolls the _LightTex texture on the first child renderer by an offset that grows with time at
 * the set speeds.
 */
using UnityEngine;

public class FishOffsetAnim : MonoBehaviour
{
    Renderer _renderer;
    public float _speedX;
    public float _speedY;
    // Use this for initialization
    void Start()
    {
        _renderer = GetComponentInChildren<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // The offset is absolute, not accumulated: at 4 seconds with _speedX 0.25 it is 1 on X.
        Vector2 textureOffset = new Vector2(Time.time * _speedX,Time.time * _speedY);
        _renderer.material.SetTextureOffset("_LightTex", textureOffset);
    }
}
