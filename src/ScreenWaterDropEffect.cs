/*
 * The water-drop screen effect on the sea camera. It draws nothing here; the effects switch
 * (Global.EffectOnOff, the settings screen) turns it on and off through enabled.
 */
using UnityEngine;

public class ScreenWaterDropEffect : MonoBehaviour
{
}
