/*
 * Shows the emoji named by this button's sprite at seat 0 and emoji "00004" at a random seat 1–3
 * (Random.Range(1, 4) on ints), then flashes the child "bg" for half a second.
 */
using UnityEngine;

public class EmojiNoChoose : MonoBehaviour
{
    GameObject bg;

    void Start()
    {
        bg = transform.FindChild("bg").gameObject;
    }

    public void Sendtalk()
    {
        string __emotion = GetComponent<UISprite>().spriteName;

        UIManager.instance.ShowTheEmoji(0, __emotion);
        UIManager.instance.ShowTheEmoji(UnityEngine.Random.Range(1, 4), "00004");
        bg.SetActive(true);

        Invoke("HideBg", 0.5f);
    }

    void HideBg()
    {
        bg.SetActive(false);
    }
}
