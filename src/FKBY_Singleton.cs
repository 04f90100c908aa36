/*
 * Gives each component type T one shared instance through the static Instance property, found in
 * the scene or else created on first access.
 */
using UnityEngine;


//<summary>
/// 继承Mono的 Singleton 单例模式
/// </summary>
public class FKBY_Singleton<T> : MonoBehaviour where T : Component {
    private static object _lock = new object ();
    private static T _instance;

    public static T Instance {
        get {
            if (_instance == null) {
                lock (_lock) {
                    // The first get uses a T already in the scene. When there is none, a hidden
                    // object that survives scene loads is made to host a new T.
                    _instance = FindObjectOfType (typeof(T)) as T;
		
                    if (_instance == null) {
                        GameObject singleton = new GameObject ();

                        DontDestroyOnLoad(singleton);
                        singleton.hideFlags = HideFlags.HideInHierarchy;

                        _instance = singleton.AddComponent<T> ();
                    }
                }
            }
	
            return _instance;
        }
    }
}
