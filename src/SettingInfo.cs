/*
 * The player's sound and effect settings, kept in PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// Keeps the player's background volume, effect volume and effects switch in one lazily created
/// instance. The values are read from PlayerPrefs when the instance is first reached, and edits to
/// the fields stay in memory until SaveInfo writes them back.
/// </summary>
public class SettingInfo
{
    private static SettingInfo _instance;
    public static SettingInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SettingInfo();
            }
            return _instance;
        }
    }

    public float bgVolume;
    public float effectVolume;
    public bool specialEfficacy;

    private SettingInfo()
    {
        // Both volumes default to 1 when their key was never saved.
        bgVolume = PlayerPrefs.GetFloat("SettingBgVolume", 1f);
        effectVolume = PlayerPrefs.GetFloat("SettingEffectVolume", 1f);
        // A stored 1 turns the switch on and any other number turns it off; with no stored key it
        // defaults to on.
        specialEfficacy = PlayerPrefs.GetInt("SettingSpecialEfficacy", 1) == 1;
    }

    public void SaveInfo()
    {
        PlayerPrefs.SetFloat("SettingBgVolume", bgVolume);
        PlayerPrefs.SetFloat("SettingEffectVolume", effectVolume);
        PlayerPrefs.SetInt("SettingSpecialEfficacy", specialEfficacy ? 1 : 0);
        // Writes the three keys to storage at once.
        PlayerPrefs.Save();
    }
}
