/*
 * Shows or hides a hint button depending on whether seat 0 has any entries in its optCards list,
 * and closes the hint panel through UIManager when it has none.
 */
using UnityEngine;

public class tishiListen : MonoBehaviour
{
    public GameObject tishi;
    public static tishiListen Instance;

    void Awake()
    {
        Instance = this;
    }

	void Start () {
       
	}
    public bool getTishi()
    {
        // GetList is called with -1, and any non-empty result counts as having hints.
        var optCards = BoardControl.Instance.Players[0].optCards.GetList(-1);
        if (optCards.Count > 0)
        {
            return true;
        }
        else
            return false;
    }

	public void UpdateData()
    {
        if (getTishi())
        {
            this.GetComponent<UISprite>().enabled = true;
            this.GetComponent<UIButton>().enabled = true;
        }
        else
        {
            // When the button is hidden, the hint panel is closed as well and the button stops
            // responding.
            this.GetComponent<UISprite>().enabled = false;
            UIManager.instance.UI_tishi_close();
            this.GetComponent<UIButton>().enabled = false;
        }
    }
}
