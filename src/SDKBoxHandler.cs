/*
 * Wraps Sdkbox in-app purchases: the On... methods receive results, store the product list and
 * pass on purchase outcomes. Buy keeps a single callback, so a second Buy replaces the first. A
 * success calls it with (true, empty string) and a failure with (false, message); a cancel does
 * not call it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SDKBoxHandler : MonoBehaviour {
	public static SDKBoxHandler Ins;
	System.Action<bool, string> buyCB;
	private List<Sdkbox.Product> listRequestProducts = new List<Sdkbox.Product> ();
	Action onFinishInit;
	void Awake(){
		Ins = this.GetComponent<SDKBoxHandler> ();
	}
	public void OnInitSuccess(bool success) {
		MDebug.Ins.Log("init sdk box success");
	}

	/// <summary>
	/// Replaces the stored list with the new products, then runs the action given to SetInited if
	/// there is one. IsInited is true only while this list is non-empty.
	/// </summary>
	public void OnRequestProductSuccess(Sdkbox.Product[] product){
		MDebug.Ins.Log ("OnRequestProductSuccess ");
		listRequestProducts.Clear ();
		listRequestProducts.AddRange (product);
		if (onFinishInit != null) {
			onFinishInit ();
		}
	}
	public void OnRequestProductFailed(string error) {
		MDebug.Ins.Log ("OnRequestProductFailed ");
	}
	public bool IsInited() {
		return listRequestProducts != null && listRequestProducts.Count > 0;
	}
	/// <summary>
	/// Only stores the action, which runs on the next successful product request even if products
	/// were already loaded.
	/// </summary>
	public void SetInited(Action onFinish) {
		this.onFinishInit = onFinish;
	}

	public void OnBuySuccess(Sdkbox.Product product){
		MDebug.Ins.Log ("OnBuySuccess ");
		buyCB (true, string.Empty);
	}
	public void OnBuyFailed(Sdkbox.Product product, string errorMsg){
		MDebug.Ins.Log ("OnBuyFailed " + errorMsg);
		buyCB (false, errorMsg);
	}
	public void OnCancel(Sdkbox.Product product){
		MDebug.Ins.Log ("OnCancel ");
	}
	public void Buy(string packageID, Action<bool, string> onFinish) {
		this.buyCB = onFinish;
		Sdkbox.IAP.sdkbox_iap_purchase (packageID);
	}
	/// <summary>
	/// Joins the currency code and the price with a space; for example, USD and 0.99 give "USD
	/// 0.99".
	/// </summary>
	public string GetLocalizePrice(string globalName) {
		Sdkbox.Product product = FindProduct (globalName);
		return product.currencyCode + " " + product.price;
	}

	private Sdkbox.Product FindProduct(string globalName) {
		return listRequestProducts.Find (item => item.name == globalName);
	}
}
