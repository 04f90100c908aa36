// Stand-in for SimpleFramework's GlobalGenerator: the component that starts the framework. On
// Awake it makes the "GameManager" object (kept across scenes) and has AppFacade make the managers
// on it, unless that object is already there.
using UnityEngine;

namespace SimpleFramework
{
	public class GlobalGenerator : MonoBehaviour
	{
		void Awake()
		{
			InitGameManager();
		}

		void InitGameManager()
		{
			string name = "GameManager";
			GameObject manager = GameObject.Find(name);
			if (manager == null)
			{
				manager = new GameObject(name);
				DontDestroyOnLoad(manager);
				AppFacade.Instance.StartUp(manager);
			}
		}
	}
}
