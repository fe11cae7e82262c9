/*
 * Connects the in-app purchase screen to the purchase singleton. Each button method forwards to
 * one Purchaser.purchaseMan call, and UpdateCoins refreshes the coin label from PlayerMaker.maker.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPModel : MonoBehaviour {

	public Text coinCount;

	/// <summary>
	/// Reads MyMoney only when called, so the label stays stale until something calls this after
	/// the balance changes.
	/// </summary>
	public void UpdateCoins () {

		coinCount.text = PlayerMaker.maker.MyMoney.ToString ();
	}

	// BUTTONS 

	public void Dollar_1_Button(){
		
		Purchaser.purchaseMan.Buy_Product_1_Dollar();
	}
	public void Dollar_3_Button(){

		Purchaser.purchaseMan.Buy_Product_3_Dollar();

	}
	public void Dollar_5_Button(){

		Purchaser.purchaseMan.Buy_Product_5_Dollar();

	}
	public void Dollar_10_Button(){

		Purchaser.purchaseMan.Buy_Product_10_Dollar();

	}
	public void Dollar_20_Button(){

		Purchaser.purchaseMan.Buy_Product_20_Dollar();
	}
	public void AD_FREE_Button (){

		Purchaser.purchaseMan.Buy_Ad_Free ();

	}
		
}
