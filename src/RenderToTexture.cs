/*
 * Lets the player wipe a mask on a UITexture. While the texture is pressed, the pointer becomes a
 * viewport position. Just before this object's own camera renders, the fog material is blitted
 * into a 128x128 render texture at that spot. The mask material reads that texture as _Mask. Start
 * needs the UI camera; if it is null, nothing is created and Update returns early.
 */
using UnityEngine;
using Altelix.Debuger;

[RequireComponent(typeof(UITexture))]
public class RenderToTexture : MonoBehaviour {

    RenderTexture m_fogRTT;
    Material      m_fogMaterial;
    Material      m_mMaskMaterial;
    Camera        m_camera;

    Camera        mainUiCamera;

    UITexture     texMask;

    public float      brushSize  = 0.05f;

    Vector2       center;

    bool          isWipe;

    float         scaleRatio = 1f;

    public void Start()
    {
        mainUiCamera = UICamera.mainCamera;
        if (mainUiCamera == null)
        {
            Debuger.Log(string.Format("UiCamera can't be null, it will be nugi camera"));
            return;
        }

        CreateMaterial();
        CreateFogRTT(128, 128);
        CreateCamera();

        texMask = GetComponent<UITexture>();
        if (texMask != null)
        {
            texMask.material = m_mMaskMaterial;

            // The camera covers the texture's size in pixels. Its orthographic size is half the
            // height in world units, e.g. height 400 at lossy scale 0.0025 gives 0.5.
            m_camera.pixelRect = new Rect(0, 0, texMask.width, texMask.height);
            float s = (texMask.height * 0.5f) * m_camera.transform.lossyScale.y;
            if (!Mathf.Approximately(m_camera.orthographicSize, s))
            {
                m_camera.orthographicSize = s;
            }

            // For example, a 1280-pixel UI camera over a 400-pixel texture gives 3.2, so the
            // default brush of 0.05 is sent as 0.16.
            scaleRatio = (float)mainUiCamera.pixelWidth / m_camera.pixelWidth;
        }       

        m_mMaskMaterial.SetTexture("_Mask", m_fogRTT);
	}

    // Update is called once per frame
    void Update()
    {
        if (texMask == null || mainUiCamera == null)
        {
            return;
        }

        if (UICamera.IsPressed(texMask.gameObject))
        {
            isWipe = true;
            Vector3 tmp = Input.mousePosition;       
            tmp = mainUiCamera.ScreenToWorldPoint(tmp);
            // The screen point goes through the UI camera into world space and then into this
            // camera's viewport, giving 0 to 1 across the texture.
            Vector2 v = m_camera.WorldToViewportPoint(tmp);
            center.x = v.x;
            center.y = v.y;
        }
        else
        {
            isWipe = false;
        }
    }

    void CreateCamera()
    {
        if (m_camera == null)
        {
            m_camera = gameObject.AddComponent<Camera>();
            // Renders no layers. OnPreRender is still invoked on this object each frame because
            // the camera sits on it.
            m_camera.cullingMask = 0;
            m_camera.orthographic = true;
            m_camera.clearFlags = CameraClearFlags.SolidColor;
            m_camera.useOcclusionCulling = false;
            m_camera.nearClipPlane = -1;
            m_camera.farClipPlane = +1;
        }
    }


    void CreateMaterial()
    {
        if (m_fogMaterial == null)
        {
            m_fogMaterial = new Material(Shader.Find("Custom/FogMask"));
        }

        if (m_mMaskMaterial == null)
        {
            m_mMaskMaterial = new Material(Shader.Find("Custom/UIMask"));
        }        
    }

    void CreateFogRTT(int w, int h)
    {
        if (m_fogRTT == null)
        {
            m_fogRTT = new RenderTexture(w, h, 0, RenderTextureFormat.ARGB32);
            m_fogRTT.wrapMode = TextureWrapMode.Clamp;
            m_fogRTT.name = "Fog Of RTT";
            m_fogRTT.antiAliasing = 1;

            ClearFogRTT();
        }
    }

    void ClearFogRTT()
    {
        RenderTexture currentActiveRT = RenderTexture.active;
        RenderTexture.active = m_fogRTT;   
        GL.Clear(true, true, Color.black, 1.0f);
        RenderTexture.active = currentActiveRT;
    }

    void OnPreRender()
    {
        if (isWipe && m_fogMaterial != null)
        {
            Vector4 v = Vector4.zero;
            v.x = center.x;
            v.y = center.y;
            v.z = brushSize * scaleRatio;
            v.w = 0.1f;

            m_fogMaterial.SetVector("_ViewCenter", v);
            m_fogMaterial.SetFloat("_BufferAspect", m_camera.aspect);

            // The previously active render texture is saved and restored so that other rendering
            // keeps its target.
            RenderTexture currentActiveRT = RenderTexture.active;
            RenderTexture.active = m_fogRTT;
            GL.Clear(false, false, Color.black);
            Graphics.Blit(null, m_fogRTT, m_fogMaterial);
            RenderTexture.active = currentActiveRT;
        }
    }
}
