/*
 * Shared back action for module screens: return to the Hall scene.
 */
using UnityEngine;

public class ModuleBase : BaseScene
{
    public virtual void OnClickBack()
    {
        ZentezaLoadLevel("Hall");
    }
}
