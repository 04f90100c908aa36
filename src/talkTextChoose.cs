/*
 * Sends and shows preset chat phrases, mapping phrase text to numeric ids through the Row1 and
 * Row2 tables of CsvLoader.Instance.cyyCsv and playing a matching voice line on display.
 */
using UnityEngine;

public class talkTextChoose : MonoBehaviour
{

    public void Sendtalk()
    {
        // lastTalkTime is static, so the 5 s cooldown is shared by every instance; because it
        // starts at 0, sending is refused until 5 s of real time after startup.
        if (Time.realtimeSinceStartup - lastTalkTime > 5.0f)
        {
            var words = GetComponentInChildren<UILabel>().text.Trim();
            int n;
            if (!GlobalSCMJ.ChuanLanguage)
            {
                // Row2 is used when ChuanLanguage is off, Row1 when it is on. Only the server
                // sends the id and closes the panel, but a found phrase restarts the cooldown
                // either way; unknown text does nothing.
                if (CsvLoader.Instance.cyyCsv.Row2.TryGetValue(words, out n))
                {
                    if (GlobalSCMJ.server)
                    {
                        MessageProcessor.Instance.SendHurry(n);
                        xialaControl.instance.closeTalk();
                    }
                    lastTalkTime = Time.realtimeSinceStartup;
                }
            }
            else
            {
                if (CsvLoader.Instance.cyyCsv.Row1.TryGetValue(words, out n))
                {
                    if (GlobalSCMJ.server)
                    {
                        MessageProcessor.Instance.SendHurry(n);
                        xialaControl.instance.closeTalk();
                    }
                    lastTalkTime = Time.realtimeSinceStartup;
                }
            }
        }
        else
        {
            UIHelper.ShowMessage("休息一下再发吧", 1);
        }
    }

    public void ShowTalk(int chair, int index)
    {
        var text = string.Empty;
        var sign = index;
        // Ids above 100 are Row1 phrases and play sound index-100 through LiaoTianSC, so 103 plays
        // 3; others come from Row2 and play the id itself through LiaoTianPT. An id missing from
        // its table shows empty text.
        if (index > 100)
        {
            foreach (var pair in CsvLoader.Instance.cyyCsv.Row1)
            {
                if (pair.Value == index)
                {
                    text = pair.Key;
                    break;
                }
            }
            sign = index - 100;
        }
        else
        {
            foreach (var pair in CsvLoader.Instance.cyyCsv.Row2)
            {
                if (pair.Value == index)
                {
                    text = pair.Key;
                    break;
                }
            }
        }
        if (index > 100)
        {
            mainGameMusic.instance.LiaoTianSC(chair, sign);
        }
        else
        {
            mainGameMusic.instance.LiaoTianPT(chair, sign);
        }
        UIManager.instance.ShowTheTalk(chair, text);
    }

    public static talkTextChoose Instance;

    static float lastTalkTime = 0;

    private void Awake()
    {
        Instance = this;
    }
}
