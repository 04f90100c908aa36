/*
 * Ice bullet whose explode slows a solo cutscene fish and swaps its material for matIce while
 * keeping the fish's main texture.
 */
using UnityEngine;

public class bullet_normal_04 : bullet_normal
{
    public Material matIce;

    public void explode(Game_Fish gameFish)
    {
        CutsceneController cc = gameFish.cc;
        if (cc != null && !Gun.IsCutWave && cc.transform.CompareTag("FishSolo"))
        {
            // m keeps the fish's material from before the swap and is passed to CutsceneSpeedDown.
            Material m = gameFish.renderer.material;
            gameFish.changeEdgeColor();//冰冻效果外放大
            Texture texture = gameFish.renderer.material.GetTexture("_MainTex");
            gameFish.renderer.material = matIce;
            // Reading renderer.material after the assignment returns this renderer's own copy, so
            // SetTexture does not change the shared matIce asset.
            gameFish.renderer.material.SetTexture("_MainTex", texture);
            cc.CutsceneSpeedDown(0.3f, 2.0f, gameFish.renderer, m);
        }
    }

    private void OnIceTriggerEnter2DListener(GameObject e, Collider2D other)
    {
        if (other.CompareTag("Fish"))
        {
            Game_Fish fish = other.GetComponent<Game_FishCollider>().gFish;
            CutsceneController cc = fish.cc;
            if (cc != null)
            {
            }
        }
    }
}
