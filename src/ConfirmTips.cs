/*
 * Each time the object is enabled it counts down five seconds, showing the rounded remaining time.
 * At the end it hides confirmTips and forces UserQuit(true); the OK button does the same at once.
 */
using UnityEngine;

public class ConfirmTips : MonoBehaviour
{
    public UILabel labelTime;

    private float leftTime;

    // Use this for initialization
    void OnEnable()
    {
        leftTime = 5f;
    }

    // Update is called once per frame
    void Update()
    {
        if (leftTime >= 0) {
            leftTime -= Time.deltaTime;
            labelTime.text = Mathf.RoundToInt(leftTime).ToString();
        } else if (BoardControl.Instance) {
            UIManager.instance.confirmTips.SetActive(false);
            BoardControl.Instance.UserQuit(true);
        }
    }

    public void ButtonOKClickHandle()
    {
        if (BoardControl.Instance) {
            UIManager.instance.confirmTips.SetActive(false);
            BoardControl.Instance.UserQuit(true);
        }
    }
}
