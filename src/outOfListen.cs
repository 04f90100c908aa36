/*
 * Singleton set in Awake that hides the tishi and jiesuan panels; Listen also calls PAIAllDown and
 * resets the prompt, but only when a playerControl instance exists.
 */
using UnityEngine;
public class outOfListen : MonoBehaviour
{
    public static outOfListen instance;

    private void Awake()
    {
        outOfListen.instance = this;
    }

    public void Listen()
    {
        if (playerControl.instance)
        {
            playerControl.instance.PAIAllDown();
            this.tishi.GetComponent<SCMJtishi>().Reset();
            this.tishi.SetActive(false);
            this.jiesuan.SetActive(false);
        }
    }

    public void CloseTishi()
    {
        this.tishi.SetActive(false);
        this.jiesuan.SetActive(false);
    }

    public GameObject tishi;

    public GameObject jiesuan;
}
