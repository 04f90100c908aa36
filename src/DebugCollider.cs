/*
 * Draws the fish and bullet hit circles reported in a server message as NGUI sprites for
 * debugging. ShowNguiColliders, also reached through DrawDebugColliders, first hides the sprites
 * used last time. It then takes one pooled sprite per circle, maps the server position to a
 * viewport fraction and then to a world point through UICamera.mainCamera, and sizes the sprite to
 * the circle's diameter. The pool is seeded with the inspector's collider sprite and grows by
 * cloning it. ClearAllColliders creates the pool, so it must run before getFishCollider.
 * OnDrawGizmos separately outlines the DebugInfo entries that are not marked Deleted.
 */
using UnityEngine;
using System.Collections.Generic;
using Altelix.Debuger;

public class DebugCollider : MonoBehaviour {
	/// <summary>
	/// One editor wire sphere. Entries marked Deleted are kept for reuse but are not drawn.
	/// </summary>
	public class DebugInfo {
		public int ID;
		public float X;
		public float Y;
		public float Radius;
		public bool Deleted;
		public float Z = -9.7f;
		public Color LineColor = Color.yellow;
		public Vector3 GetVector3() {
			return new Vector3 (X, Y, Z);
		}
	}
	/// <summary>
	/// Template sprite: it is the pool's first element and the source of every clone.
	/// </summary>
	public UISprite collider;
	List<UISprite> listCollider;
	/// <summary>
	/// Count of pool entries handed out since the last clear. Entries below this index are active.
	/// </summary>
	int useColliderCount;

	float cpX = 0.3f; //x 中心偏移修正
	float cpY = 0.827f; //y 中心偏移修正
	float cpZ = -9.7f; //天空
	int ratio = 2130; //缩放比例

	List<DebugInfo> debugList = new List<DebugInfo>();

	public void DrawDebugColliders(JSONObject messageObj) 
	{
		ShowNguiColliders(messageObj);
	}

	/// 显示NGUI图片碰撞
	public void ShowNguiColliders(JSONObject messageObj) {
		// Without the template there is nothing to clone, so the whole message is ignored.
		if (collider == null) {
			Debuger.Log ("fish collider and bullet collider can not be null");
			return;
		}
		ClearAllColliders ();

		//body
		JSONObject bodyObj = messageObj["body"];
		// Each fish entry is an array whose index 2 holds its circles, each an array of x, y and
		// radius in server pixels.
		List<JSONObject> infoList = bodyObj["fishes"].list;
		//fish collider
		foreach (JSONObject info in infoList) 
		{
			if (info.IsNull)
				continue;
			int fishID = (int)info[0].n;
			//two collider
			JSONObject colliderObj = info[2];
			int nColliderCount = colliderObj.Count;
			Transform[] colliderTran = new Transform[nColliderCount];
			for (int i = 0; i < nColliderCount; i ++) {
				//{"0":768.0f,"1":379.0f,"2":16.0f}
				float posX = colliderObj[i][0].f;
				float posY = colliderObj[i][1].f;
				float radius = colliderObj[i][2].f;

				UISprite newCollider = getFishCollider ();
				newCollider.gameObject.name = "FishCollider";
				newCollider.spriteName = "FishCollider";

				// Server pixels become viewport fractions: with width W, x = W/2 maps to 0.5, the
				// middle of the camera's view.
				Vector3 screenPos = new Vector3 (posX / BYServer._VERSION_WIDTH, posY/BYServer._VERSION_HEIGTH,0);
				newCollider.transform.position = UICamera.mainCamera.ViewportToWorldPoint (screenPos);
				// The diameter is truncated to int, so radius 16 gives a 32 by 32 sprite.
				newCollider.width = (int)(radius * 2);
				newCollider.height = (int)(radius * 2);
			}
		}

		// A bullets field that prints as "[null]" means no bullets. Otherwise each entry is id, x,
		// y and radius, and the id is not used here.
		if (bodyObj["bullets"].ToString() != "[null]")
		{
			List<JSONObject> bulletList = bodyObj["bullets"].list;
			for (int i = 0; i < bulletList.Count; i++)
			{
				JSONObject bulletListObj = bulletList[i];
				if (bulletListObj == null)
					continue;
				float posX = bulletListObj[1].f;
				float posY = bulletListObj[2].f;
				float radius = bulletListObj[3].f;
				UISprite newCollider = getFishCollider ();
				newCollider.gameObject.name = "BulletCollider";
				newCollider.spriteName = "BulletCollider";

				Vector3 screenPos = new Vector3 (posX / BYServer._VERSION_WIDTH, posY / BYServer._VERSION_HEIGTH, 0);
				newCollider.transform.position = UICamera.mainCamera.ViewportToWorldPoint (screenPos);
				newCollider.width = (int)(radius * 2);
				newCollider.height = (int)(radius * 2);
			}
		}
	}

	void ClearAllColliders() 
	{
		// Creates the pool lazily with the template as entry 0, so the template is the first
		// sprite shown.
		if (listCollider == null) {
			listCollider = new List<UISprite> ();
			listCollider.Add (collider);
		}

		// Hides only the sprites used since the last clear, since the rest are already inactive.
		// For example, with 3 circles last time and 1 now, all 3 are hidden and then only the
		// template is reactivated.
		for (int i = 0; i < useColliderCount; i ++) {
			listCollider [i].gameObject.SetActive (false);
		}
		useColliderCount = 0;
	}

	UISprite getFishCollider() {
		UISprite fishCollider;
		// When the pool is exhausted, the template is cloned under the same parent at unit scale
		// and appended, so later clears can reuse the clone.
		if (useColliderCount >= listCollider.Count) {
			GameObject obj = Instantiate (collider.gameObject) as GameObject;
			fishCollider = obj.GetComponent<UISprite> ();
			listCollider.Add (fishCollider);
			fishCollider.transform.SetParent (collider.transform.parent);
			fishCollider.transform.localScale = Vector3.one;
		} else {
			fishCollider = listCollider [useColliderCount];
		}
		fishCollider.gameObject.SetActive (true);
		useColliderCount ++;
		return fishCollider;
	}

	//unused 
	void ShowDebugGizmos(JSONObject messageObj) {
		//body
		JSONObject bodyObj = messageObj["body"];
		List<JSONObject> infoList = bodyObj["fishes"].list;
		int listSize = debugList.Count;
		int useSize = 0;
		//fish collider
		for (int i = 0; i < infoList.Count; i ++) 
		{
			JSONObject info = infoList[i];
			int fishID = (int)info[0].n;
			//two collider
			JSONObject colliderObj = info[2];
			int nColliderCount = colliderObj.Count;
			for (int j = 0; j < nColliderCount; j ++) {
				//{"0":768.0f,"1":379.0f,"2":16.0f}
				DebugInfo dinfo = null;
				if (listSize <= useSize) {
					dinfo = new DebugInfo ();
					debugList.Add (dinfo);
					listSize ++;
				} else {
					dinfo = debugList [useSize];
				}
				dinfo.ID = fishID;
				dinfo.X = colliderObj [j][0].f / ratio - cpX;
				dinfo.Y = colliderObj [j][1].f / ratio + cpY;
				dinfo.Radius = colliderObj [j][2].f / ratio;
				dinfo.LineColor = Color.yellow;
				dinfo.Deleted = false;
				useSize ++;
			}
		}
		if (bodyObj["bullets"].ToString() != "[null]")
		{
			List<JSONObject> bulletList = bodyObj["bullets"].list;
			for (int j = 0; j < bulletList.Count; j++)
			{
				JSONObject bulletListObj = bulletList[j];
				if (bulletListObj == null)
					continue;
				DebugInfo dinfo = null;
				if (listSize <= useSize) {
					dinfo = new DebugInfo ();
					debugList.Add (dinfo);
					listSize ++;
				} else {
					dinfo = debugList [useSize];
				}
				dinfo.ID = (int)bulletListObj[0].n;
				dinfo.X = bulletListObj[1].f / ratio - cpX;
				dinfo.Y = bulletListObj[2].f / ratio + cpY; 
				dinfo.Radius = bulletListObj[3].f / ratio;
				dinfo.LineColor = Color.red;
				dinfo.Deleted = false;
				useSize ++;
			}
		}
		for (int i = useSize; i < debugList.Count; i ++) {
			DebugInfo dinfo = debugList [i];
			dinfo.Deleted = true;
		}
	}

	/// <summary>
	/// Outlines only the entries held in debugList, skipping those flagged Deleted.
	/// </summary>
	void OnDrawGizmos() 
	{
		if (debugList != null) 
		{
			for (int i = 0; i < debugList.Count; i ++) {
				DebugInfo info = debugList [i];
				if (!info.Deleted) {
					Gizmos.color = info.LineColor;
					Gizmos.DrawWireSphere (info.GetVector3 (), info.Radius);
				}
			}
		}
	}
}
