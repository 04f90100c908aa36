/*
 * Keeps the cart's chosen items in a static list shared by every instance, so picks added through
 * the static AddItem stay while the panel is hidden. Each time the panel is enabled, UpDateThis
 * empties the grid, adds one row per item from a prefab and writes the summed price to the gold
 * label.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShoppingCart : MonoBehaviour {

	private static List<CartItem> cartItems=new List<CartItem>();



	public static ShoppingCart Instance;

	void Awake(){

		Instance = this;
	}

	void OnEnable(){
		UpDateThis ();

	}



	public static List<CartItem> CartItems {
		get{ return cartItems; }
		set{ cartItems = value; }
	}



	public static void AddItem(CartItem item){

		// Walks backwards so that removing an entry does not skip the next one, which leaves at
		// most one item per category.
		for (int i = CartItems.Count-1; i >=0; i--) {
			if (CartItems [i].category == item.category) {
				CartItems.Remove (CartItems [i]);
			}
		}


		CartItems.Add (item);
	}

	public void Clear(){
		CartItems.Clear ();
	}

	public UILabel goldAmount;
	public UILabel diamondAmount;
	public void CalcAmount(){
		float amount = 0;
		for (int i = 0; i < CartItems.Count; i++) {
			// For example, prices 30 and 20.5 add up to 50.5.
			amount =amount+CartItems [i].SelectedPrice;
		}
		goldAmount.text = amount.ToString ();
	}

	public GameObject Grid;
	public void UpDateThis(){

		// Old rows are removed first, so that rows do not pile up each time the panel is
		// refreshed.
		Reset ();


		GameObject cartItem = PAIAllLoad.Instance.cartItem;



		for (int i = 0; i < cartItems.Count; i++) {
			GameObject go = NGUITools.AddChild (Grid, cartItem);
			go.GetComponent<CartItemUI> ().SetData (cartItems [i]);

		}

		CalcAmount ();

	}

	public void Reset(){

		List<Transform> children = Grid.GetComponent<UIGrid> ().GetChildList ();

		UIGrid grid = Grid.GetComponent<UIGrid> ();

		foreach (Transform go in children) {

			// Destroy only takes effect at the end of the frame, so the row is taken out of the
			// grid first.
			grid.RemoveChild (go.transform);
			Destroy (go.gameObject);

		}
		grid.repositionNow = true;

	}







	public void Purchase(){
	}


	public void Close(){
		gameObject.SetActive (false);
	}





}
