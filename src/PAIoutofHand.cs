using UnityEngine;

/// <summary>
/// Relays calls from the animation to the handController, so these method names must match the
/// events on the animation clips.
/// </summary>
public class PAIoutofHand : MonoBehaviour {

	public handController hand;
	 void Start () {
	
	}
	
	// Update is called once per frame
	  void Update () {
	
	}
	/// <summary>
	/// 开始出牌
	/// </summary>
	public void outofHand() {
		hand.OutOfHand();
	}
	/// <summary>
	/// 出牌完成
	/// </summary>
	public void outed() {
		hand.Outed();	
	}
	/// <summary>
	/// 开始捡牌
	/// </summary>
	public void inHand() {
		hand.inHand();
	}
	/// <summary>
	/// 捡牌结束
	/// </summary>
	public void geted(){
		hand.geted();
	}
	/// <summary>
	/// 出完牌回到準備狀態
	/// </summary>
	public void outHanded() {
		hand.outHanded();
	}
	/// <summary>
	/// 出完牌回到準備狀態
	/// </summary>
	public void downed() {
		hand.downed();
	}
	public void loss() {
		hand.loss();
	}
	public void unloss() {
		hand.unloss();
	}
	public void Hued() {
		hand.Hued();
	}
	public void pengDown() {
		hand.pengDown();
	}
	public void out1()
	{
		hand.out1();
	}
	public void penged()
	{
		hand.penged();
	}
}
