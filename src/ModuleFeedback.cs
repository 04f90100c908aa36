/*
 * Shows the platform's feedback text in a label when the module starts.
 */
using UnityEngine;

public class ModuleFeedback : ModuleBase 
{
    public UILabel kContent;

    void Start()
    {
        kContent.text = PlatformGameDefine.playform.FeedbackContent;
    }
}
