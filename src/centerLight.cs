/*
 * Lights one of four particle markers to show whose turn it is, and converts the turn point into a
 * slot relative to the dealer seat.
 */
using UnityEngine;

public class centerLight : MonoBehaviour
{
    public GameObject[] light;

    public static centerLight instance;
    GameStytle style;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public void up()
    {
        int index = UIManager.instance.getPoint();
        // A point of 5 returns at once and leaves the current lights as they are.
        if (index == 5) return;
        // Example: point 1 with dealer 2 gives -1, which wraps to slot 3.
        index -= UIManager.instance.zhuang;
        if (index < 0)
        {
            index += 4;
        }
        for (int i = 0; i < 4; i++)
        {
            if (i == index)
            {
                light[i].SetActive(true);
                light[i].GetComponent<ParticleSystem>().Play();
            }
            else
            {
                light[i].SetActive(false);
            }
        }

    }

    public void Reset()
    {
        for (int i = 0; i < 4; i++)
        {
            light[i].SetActive(false);
        }
    }

}
