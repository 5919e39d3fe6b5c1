/*
 * Shows a store button for one in-app product. Start puts "---" placeholders in the texts, shows
 * either the hard or the soft currency icon, and registers the button in gProgress.mButtons_inapp
 * by the tier number in its ids. mStart runs as a coroutine with the fetched product list and
 * later replaces the placeholders with the store's title and price. Clicked starts a consumable
 * purchase. showDialog is a separate modal message that raises currentPopUpLevel to 3 until any
 * key is pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[System.Serializable]
public class GenericButton_InApp : GenericButton
{
	Camera constructCam;
	Camera inGameCam;
	Camera imGameGUICam;
	
	public string mPrefabName;
	public string tieriOS;
	public string tierAndroid;
	public string amountRM_SM;
	public bool isHardOrSoft = true;
	
	public TextMesh titleText;
	public Renderer hardMRender;
	public Renderer softMRender;
	public TextMesh priceText;
	public TextMesh realPriceText;
	
	public Renderer mTextureRenderer;
	
	
	public override void Start()
	{
		base.Start();
		mCam = GameObject.FindGameObjectWithTag("guiConstruct").GetComponent<Camera>();
		constructCam = mCam;
		inGameCam = Camera.mainCamera;
		imGameGUICam = GameObject.FindGameObjectWithTag("guiCam").GetComponent<Camera>();
		gProgress = GameGlobal.GetInstance().gameProgress;
		realPriceText.text = "---";
		titleText.text = "---";
		priceText.text = amountRM_SM;
		hardMRender.enabled=false;
		softMRender.enabled=false;
		if(isHardOrSoft)
			hardMRender.enabled=true;
		else
			softMRender.enabled=true;
		// The slot index comes from the tier strings: "001" gives 0, up to "008" giving 7. The
		// checks run in order with no else, so when several substrings match, the last one wins.
		// With no match, idx stays -1 and the button is not registered.
		int idx=-1;
		if(tieriOS.Contains("001")||tierAndroid.Contains("001"))
			idx=0;
		if(tieriOS.Contains("002")||tierAndroid.Contains("002"))
			idx=1;
		if(tieriOS.Contains("003")||tierAndroid.Contains("003"))
			idx=2;
		if(tieriOS.Contains("004")||tierAndroid.Contains("004"))
			idx=3;
		if(tieriOS.Contains("005")||tierAndroid.Contains("005"))
			idx=4;
		if(tieriOS.Contains("006")||tierAndroid.Contains("006"))
			idx=5;
		if(tieriOS.Contains("007")||tierAndroid.Contains("007"))
			idx=6;
		if(tieriOS.Contains("008")|| tierAndroid.Contains("008"))
			idx=7;
		
		if(idx!=-1)
			gProgress.mButtons_inapp[idx]=this;
	}
	
	public virtual IEnumerator mStart(List<IAPProduct> mProductList)
	{
		// Polls once a second until isInit equals 2, so the product list is only read after that.
		while(ElverixIAPMAnager.isInit != 2)
		{
			yield return new WaitForSeconds(1);
		}
		IAPProduct _mProduct=null;
		_mProduct=null;
		foreach(IAPProduct mProduct in mProductList)
		{
			// Matches by substring, and the first product whose id contains either tier string is
			// taken.
			if(mProduct.productId.Contains(tieriOS) || mProduct.productId.Contains(tierAndroid))
			{
				_mProduct = mProduct;
				break;
			}
		}

		if(_mProduct != null)
		{
			Debug.Log("-----------Button Info------------");
			Debug.Log(_mProduct.productId);
			Debug.Log(_mProduct.title);
			Debug.Log(_mProduct.price);
			Debug.Log(_mProduct.description);
			Debug.Log(_mProduct.currencyCode);
			Debug.Log("-----------------------------------");
		}
		
		// With no matching product, the title and price keep the same "---" placeholder that Start
		// sets.
		if(_mProduct != null)
			titleText.text = _mProduct.title;
		else
			titleText.text = "---";
		transform.GetComponent<Collider>().enabled = false;
		transform.GetComponent<Collider>().enabled = true;
		
		priceText.text = amountRM_SM;
		hardMRender.enabled=false;
		softMRender.enabled=false;
		if(isHardOrSoft)
			hardMRender.enabled=true;
		else
			softMRender.enabled=true;
		if(_mProduct != null)
			realPriceText.text = _mProduct.price;
		else
			realPriceText.text = "---";
		// Cuts the title at its first "(", so "Gems (Game)" becomes "Gems ". A "(" at position 0
		// is left alone because index must be above 0.
		int index = titleText.text.IndexOf("(");
		if(index>0)
			titleText.text = titleText.text.Substring(0, index);
	}
	
	public virtual IEnumerator waitAndTranslate()
	{
		yield return new WaitForSeconds(0.1f);
		titleText.text = GameGlobal.GetInstance().mTranslate.translate(mPrefabName);
	}
	
	public override void Clicked()
	{
		Debug.Log("click ");
		// Only the Android tier id is passed; tieriOS is not used here.
		ElverixIAPMAnager.PurchaseConsumible(tierAndroid);
	}
	
	public virtual IEnumerator showDialog(int kind)
	{
		// A level of 3 or more means a dialog is already showing, so the call does nothing.
		if(gProgress.currentPopUpLevel>=3)
			yield break;
		gProgress.currentPopUpLevel = 3;
		GameObject.FindGameObjectWithTag("guiConstruct").GetComponent<ConstructGUI>().mDialog.active=true;
		// Any kind other than 1 to 5 keeps this default text.
		string mText = "test message";
		if(kind==1)
		{
			mText = "No enought free habitants to construct";
		}
		else if(kind==2)
		{
			mText = "No enought soft Money to construct";
		}
		else if(kind==3)
		{
			mText = "No enought hard money to construct";
		}
		else if(kind==4)
		{
			mText = "No enought experience to construct";
		}
		else if(kind==5)
        {
			mText = "This building can only be built once";
        }
		
		GameObject.FindGameObjectWithTag("guiConstruct").GetComponent<ConstructGUI>().mDialogText.text = mText;
		// The half-second wait means the press that opened the dialog cannot also close it. After
		// that, the loop checks every frame for a new key press.
		yield return new WaitForSeconds(0.5f);
		while(!Input.anyKeyDown)
		{
			yield return null;
		}
		gProgress.currentPopUpLevel = 2;
		GameObject.FindGameObjectWithTag("guiConstruct").GetComponent<ConstructGUI>().mDialog.active=false;
	}
}
