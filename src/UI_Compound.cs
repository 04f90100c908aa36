using UnityEngine;

/// <summary>
/// 作用：鱼合成视图
/// </summary>
public class UI_Compound : MonoBehaviour {

   
}
