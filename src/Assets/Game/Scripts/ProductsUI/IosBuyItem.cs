/*
 * Fills one purchasable row from an itemData value and turns a click on its button into a payment
 * request. InitByData first looks up the sprites, labels and both button faces by child name and
 * wires the click handler, then copies the data in, so productId stays empty until it runs.
 * clickBtn passes productId and the shown description to ProductionsMoneyMgr.Pay, and the callback
 * paySuccess credits the product unless the result is Lose.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan;
using dradevan.productions;

public class IosBuyItem : MonoBehaviour {

	/// <summary>
	/// Display values for one row; str_txtRmb goes to whichever button face showKey1 selects.
	/// </summary>
	public struct itemData{
		public bool showKey1;
		public string str_productId;
		public string str_iconItem;
		public string str_iconMoney;
		public string str_txtMoney;
		public string str_txtDesc;
		public string str_txtRmb;
	}
	
	[SerializeField]
	private UISprite	iconItem;
	[SerializeField]
	private UISprite	iconMoney;
	[SerializeField]
	private UILabel		txtMoney;
	[SerializeField]
	private UILabel		txtDesc;
	[SerializeField]
	private UILabel		txtKey1Rmb;
	[SerializeField]
	private UILabel		txtKey2GY;
	[SerializeField]
	private GameObject	key1;
	[SerializeField]
	private GameObject	key2;
	private GameObject	_rootUI;
	public GameObject rootUI{
		get { return _rootUI; }
		set { _rootUI = value; }
	}
	
	private string productId = string.Empty;
	
	void Start () {
	}

	private void  paySuccess(List<object> list, Enum_PayResult result)
    {
        // Any result other than Lose counts as paid, so the product is credited.
        if (result == Enum_PayResult.Lose)
            return;

		ProductionsMoneyMgr.singleton().addMoney( productId );
    }
	
	void Update () {
	}
	
	void clickBtn(GameObject obj) {
		dradevan.Tools.Debug.Log("productId:" + productId + " clickBtn:" + obj.transform.parent.name);
		ProductionsMoneyMgr.singleton().Pay(productId, txtDesc.text, paySuccess, null);
	}
	
	void InitControls(){
		
		// A missing child makes getChild return null, and the GetComponent call on it then throws
		// NullReferenceException.
		iconItem = getChild(this.gameObject, "iconItem").GetComponent<UISprite>();
		iconMoney = getChild(this.gameObject, "iconMoney").GetComponent<UISprite>();
		txtMoney = getChild(this.gameObject, "txtMoney").GetComponent<UILabel>();
		txtDesc = getChild(this.gameObject, "txtDesc").GetComponent<UILabel>();
		
		GameObject btn = getChild(this.gameObject, "btn");
		key1	= getChild(btn, "key1");
		key2	= getChild(btn, "key2");
		
		txtKey1Rmb = getChild(key1, "Label").GetComponent<UILabel>();
		txtKey2GY = getChild(key2, "Label").GetComponent<UILabel>();
		
		if (btn.GetComponent<UIEventListener>() == null)
			btn.AddComponent<UIEventListener>();
		// onClick is assigned, not added to, so running InitControls again on the same row still
		// leaves a single handler.
		UIEventListener.Get(btn).onClick = clickBtn;
	}
	
	public void InitByData(itemData d){
		InitControls();
		productId = d.str_productId;
		iconItem.spriteName = d.str_iconItem;
		iconMoney.spriteName = d.str_iconMoney;
		txtMoney.text = d.str_txtMoney;
		txtDesc.text = d.str_txtDesc;

		if (d.showKey1) {
			key1.SetActive(true);
			key2.SetActive(false);
			txtKey1Rmb.text = d.str_txtRmb;
		} else {
			key1.SetActive(false);
			key2.SetActive(true);
			txtKey2GY.text = d.str_txtRmb;
		}
	}
	
	GameObject getChild(GameObject obj, string name) {
		Transform t = obj.transform.Find(name); // 直接的子物体
		return t == null ? null : t.gameObject;
	}
}
