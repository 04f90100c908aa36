/*
 * Fills one end-of-game head with a player's score and name from the settlement for a chair. This
 * is done only in server mode, and a null settlement leaves the labels unchanged.
 */
using UnityEngine;

public class gameoverHEAD : MonoBehaviour
{
    public int headNo;//该头像是哪个

    public UILabel fen;
    public UILabel userName;

    void Start()
    {

    }

    public void UpdateThis(int chair)//服务器上跟新一下数据
    {
        if (GlobalSCMJ.server)
        {
            Settlement playeSet = BoardControl.Instance.settlements[chair];
            if (playeSet != null)
            {
                // The brackets are literal in the format string, so a score of 7 becomes "[b]+7".
                fen.text = BoardControl.Instance.settlements[chair].playerScore.ToString("[b]+#;-#;0");
                userName.text = BoardControl.Instance.settlements[chair].name;
                int playScore = BoardControl.Instance.settlements[chair].playerScore;

                // A score of zero gets font2, the same as a loss.
                if (playScore > 0)
                {
                    fen.bitmapFont = GameOverControl.Instance.font1;
                }
                else
                {
                    fen.bitmapFont = GameOverControl.Instance.font2;
                }
            }
        }

    }

    void Update()
    {

    }
}
