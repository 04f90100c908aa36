/*
 * Lays out panels 380 units apart in a row and scales each one every frame by its horizontal
 * distance from the screen centre. Only panels near the centre get their Animator and their first
 * child's UIButton enabled. ani_list must line up index for index with pannel_list.
 */
using UnityEngine;

public class UI_Select_ScrollView : MonoBehaviour
{
    public GameObject[] pannel_list;
    public Animator[]  ani_list;
    public Camera uiCamera;

	// Use this for initialization
    void Start()
    {
        for (int i = 0; i < pannel_list.Length; i++)
        {
            // Panel 0 sits at -380, panel 1 at 0 and panel 2 at 380, all at y = -12.
            pannel_list[i].transform.localPosition = new Vector3(-380 + i * 380, -12, 0);
        }
    }
	// Update is called once per frame
	void Update ()
    {
        float max_scale = 1.1f;
        float num1 = 2;

        int half = Screen.width / 2;

        for (int i = 0; i < pannel_list.Length; i++)
        {

            Vector3 screen_pos = uiCamera.WorldToScreenPoint(pannel_list[i].transform.position);
            // The pixel distance is truncated to an int, then divided by a full screen width. On a
            // 1280-wide screen, a panel at x = 1020 gets 1.1 - 380/1280 ≈ 0.80, and one at the
            // centre gets 1.1.
            float scale = max_scale - (int)System.Math.Abs(screen_pos.x - half) / (half * num1);
            pannel_list[i].transform.localScale = new Vector3(scale, scale, scale);
            // The threshold is 0.9, so a panel is active within 0.2 × screen width of the centre,
            // which is 256 px on a 1280-wide screen.
            if (scale > max_scale - 0.2)
            {
                ani_list[i].enabled = true;
                pannel_list[i].transform.GetChild(0).GetComponent<UIButton>().enabled = true;
                
            }
            else
            {
                ani_list[i].enabled = false;
                pannel_list[i].transform.GetChild(0).GetComponent<UIButton>().enabled = false;
            }
        }
	}
}
