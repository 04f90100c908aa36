/*
 * In Awake, sets this object's UITexture to the app logo held by the ResHolder resource and
 * resizes it to the texture's pixel size. Objects without a UITexture are left unchanged.
 */
using UnityEngine;

public class App_logo_loader : MonoBehaviour {

    UITexture m_UITexture;

	void Awake () {
        m_UITexture = GetComponent<UITexture>();
        if (m_UITexture) {
           m_UITexture.mainTexture = Resources.Load<ResHolder>("ResHolder")._App_Logo;
           m_UITexture.MakePixelPerfect();
        }
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
