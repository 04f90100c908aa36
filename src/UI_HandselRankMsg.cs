/*
 * Fills one leaderboard row from a HandselRank entry and its rank: avatar sprite, nickname and
 * money. Ranks 1 to 3 show a medal sprite, and other ranks show the number with the sprite hidden.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 福利排行榜信息
/// </summary>
public class UI_HandselRankMsg : MonoBehaviour {
    public UISprite sp_icon;
    public UILabel lb_name;
    public UILabel lb_score;
    public UILabel lb_no;
    public UISprite sp_no;

    public void Init(HandselRank hr, int no) {
        // Avatar numbers below 1 fall back to avatar_1.
        sp_icon.spriteName = "avatar_" + (hr.avatar_no < 1 ? 1 : hr.avatar_no);
        lb_name.text = hr.nickName;
        lb_score.text = hr.money.ToString();
        if (no == 1) {
            lb_no.text = string.Empty;
            sp_no.spriteName = "pai_m_01";
        } else if (no == 2) {
            lb_no.text = string.Empty;
            sp_no.spriteName = "2-nd";
        } else if (no == 3) {
            lb_no.text = string.Empty;
            sp_no.spriteName = "3-nd";
        } else {
            sp_no.gameObject.SetActive(false);
            lb_no.text = no.ToString();
        }
    }
}
