/*
 * Rebuilds a row of tishi children under box from a list of int arrays and sizes the bp background
 * to match. UpDateThis first calls Reset, which destroys the old grid children and sets bp's width
 * back to 106. It then adds one child per entry, last entry first, and widens bp by 130 per entry:
 * three entries give 106 + 390 = 496. bp is shown only when there are entries and show is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCMJtishi : MonoBehaviour {
	

	
	public GameObject box;
	public GameObject bp;
	public tishierSCMJ listen;
	

	// Use this for initialization
	void Start () {
		
	}
	/// <summary>
	/// 只负责只实例化 不负责添加以及删除
	/// </summary>
	public void UpDateThis(List<int[]> data,bool show = true)
	{
        Reset();
		GameObject tishi = (GameObject)PAIAllLoad.Instance.tishi;
		
		List<int[]> ad = data;
		for(int i=ad.Count -1;i>=0;i--)
		{
			GameObject obj = NGUITools.AddChild(box,tishi);
			tishi_child sta = obj.GetComponent<tishi_child>();
			sta.newData(ad[i]);
			
		}
			int backwidth = bp.GetComponent<UISprite>().width + ad.Count*130;
			bp.GetComponent<UISprite>().SetDimensions(backwidth,bp.GetComponent<UISprite>().height);

			if(ad.Count > 0 && show == true)
			{
			bp.SetActive(true);
			
			}
			
			
		else
			 bp.SetActive(false);
	}
	public void Reset()
	{
		bp.GetComponent<UISprite>().width = 106;
		bp.SetActive(false);
		List<Transform> child = box.GetComponent<UIGrid>().GetChildList();
		UIGrid grid = box.GetComponent<UIGrid>();
		foreach(Transform obj in child)
		{
			grid.RemoveChild(obj.transform);
			Destroy(obj.gameObject);
		}	
		
		grid.repositionNow = true;
	}
	
	
}
