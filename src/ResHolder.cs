/*
 * The resource (Resources/ResHolder) that holds the app's logo; App_logo_loader shows it.
 */
using UnityEngine;

public class ResHolder : ScriptableObject
{
	public Texture _App_Logo;
}
