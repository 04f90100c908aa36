/*
 * SetRing removes a child whose name contains ring0. Given a prefab, it then places a copy at the
 * origin of the jz child and puts it and all its children on the RenWu layer; passing null only
 * removes the ring.
 */
using UnityEngine;

public class PlayerDressMag : MonoBehaviour
{
	private int layerInt;//Layer 层级
	
	public GameObject RingGrid;//戒指模型
	
	void Start()
	{
		layerInt = LayerMask.NameToLayer("RenWu");
	}
	
	public void SetRing(GameObject go)
	{
		//删除
		GameObject ringChild = UnityUtil.FindChild(gameObject,(x)=>{
			return x.name.IndexOf("ring0") >= 0;
		});
		if(ringChild){
			Destroy(ringChild);
		}
		
		//加载
		if(go == null)
			return;
		
		GameObject childRoot = UnityUtil.FindChild(gameObject,(x)=>{
			return x.name == "jz";
		});
		if(childRoot != null)
		{
			GameObject ringObj = (GameObject)Instantiate(go);
			ringObj.transform.parent = childRoot.transform;
			ringObj.transform.localPosition = Vector3.zero;
			ringObj.transform.localScale = Vector3.one;
			ringObj.transform.localRotation = Quaternion.Euler(0,0,0);
			SetAllLayer(ringObj);
		}
	}

	/// <summary>
	/// layerInt comes from Start, so SetRing must not run before Start.
	/// </summary>
	private void SetAllLayer(GameObject go)
	{
		go.layer = layerInt;
		for (int i = 0; i < go.transform.childCount; i++) {
			SetAllLayer(go.transform.GetChild(i).gameObject);
		}
	}
}
