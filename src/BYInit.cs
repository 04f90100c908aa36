/*
 * Polls every frame until GameManager reports that both extraction and update are done, then
 * instantiates the configured game-scene prefab, names it, attaches a LuaBehaviour and destroys
 * itself. Self-destruction makes the spawn happen only once.
 */
using UnityEngine;
using SimpleFramework;
using SimpleFramework.Manager;

public class BYInit : MonoBehaviour
{
	public BYInit ()
	{
	}

    void Update()
    {
        if (GameManager._IsExtractCompleted && GameManager._IsUpdateCompleted)
        {
            GameObject go = GameObject.Instantiate(BYResourceManager.LoadGameAsset(PlatformGameDefine.game.GameScene, PlatformGameDefine.game.GameScene));
            go.name = PlatformGameDefine.game.GameScene;
            go.AddComponent<LuaBehaviour>();
            GameObject.Destroy(gameObject);
        }
    }
}
