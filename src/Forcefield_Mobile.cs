/*
 * Draws hit ripples on a shield mesh by passing up to six recent hit points to its shader, each
 * one fading out over time. OnHit writes a hit into a ring of slots, with the point in the mesh's
 * local space and its strength in w. Update advances the rate-limit timer and fades every slot's w
 * toward zero, then uploads all slots to the material each frame.
 */
using UnityEngine;

public class Forcefield_Mobile : MonoBehaviour
{
    public GameObject shield;
    public bool CollisionEnter = false;
    private int interpolators = 6;

    public float DecaySpeed = 2;
    public float ReactSpeed = 0.1f;

    Material mat;
    MeshFilter mesh;

    int[] shaderPropsID;
    Vector4[] shaderProps;

    int curProp;
    float curTime;

    // Use this for initialization
    void Start()
    {
        // Renderer.material gives this renderer its own material instance, so the ripples appear
        // on this shield only.
        mat = shield.GetComponent<Renderer>().material;
        mesh = shield.GetComponent<MeshFilter>();

        shaderPropsID = new int[interpolators];
        for (int i = 0; i < interpolators; i++)
        {
            // Shader properties _Pos_0 to _Pos_5 receive the six slots.
            shaderPropsID[i] = Shader.PropertyToID("_Pos_" + i.ToString());
        }
        shaderProps = new Vector4[interpolators];

    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        if (CollisionEnter)
        {
            foreach (ContactPoint contact in collisionInfo.contacts)
            {
                OnHit(contact.point);
            }
        }
    }

    public void OnHit(Vector3 hitPoint, float hitAlpha = 1)
    {
        // Rate limit: a hit is dropped unless ReactSpeed seconds have passed since the last
        // accepted one. With 0.1, only the first of several contacts in one collision is kept.
        if (curTime >= ReactSpeed)
        {
            Vector4 hit = mesh.transform.InverseTransformPoint(hitPoint); //Gets the hit point in the shield mesh's local space
            hit.w = Mathf.Clamp(hitAlpha, 0, 1);
            shaderProps[curProp] = hit; //We store the hit in the current interpolator slot

            curTime = 0; //We reset timer 

            curProp++; //We iterate to the maximum number of elements and we start over
            if (curProp == interpolators)
            {
                curProp = 0;
            }
        }

    }

    void FadeMask()
    {
        for (int i = 0; i < interpolators; i++)
        {
            Vector4 fade = shaderProps[i];
            fade.w = 0; //Set alpha to 0

            // Lerp clamps its factor, so with DecaySpeed 2 at 60 fps each frame removes about 3%
            // of the alpha, and a frame longer than 0.5 s clears it all at once.
            shaderProps[i] = Vector4.Lerp(shaderProps[i], fade, Time.deltaTime * DecaySpeed); //Fade out existing colliders by lowering the alpha over time
            mat.SetVector(shaderPropsID[i], shaderProps[i]); //Finally pass it to the material/shader
        }
    }

    // Update is called once per frame
    void Update()
    {
        curTime += Time.deltaTime;
        FadeMask();
    }
}
