/*
 * Shows a store-style button with a fixed title and amount. When clicked, it adds fakeAmount
 * straight to hard or soft money in gProgress, with no purchase. Start finds the cameras and
 * gProgress, then calls mStart to fill the texts and choose the currency icon. waitAndTranslate
 * and showDialog only yield.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class GenericButton_InApp_fake : GenericButton
{
	Camera constructCam;
	Camera inGameCam;
	Camera imGameGUICam;
	
	public string fakeTitlte = "Fake Title";
	public bool isHardOrSoft = true;
	public int fakeAmount = 10;
	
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
		mStart();
	}
	
	public virtual void mStart()
	{
		titleText.text = fakeTitlte;
		transform.GetComponent<Collider>().enabled = false;
		transform.GetComponent<Collider>().enabled = true;
		
		priceText.text = ""+fakeAmount;
		hardMRender.enabled=false;
		softMRender.enabled=false;
		if(isHardOrSoft)
			hardMRender.enabled=true;
		else
			softMRender.enabled=true;
		// The price line always shows this fixed text instead of a store price.
		realPriceText.text = "ES GRATIS!!";
	}
	
	public virtual IEnumerator waitAndTranslate()
	{
		yield return new WaitForSeconds(0.1f);
	}
	
	public override void Clicked()
	{
		Debug.Log("click ");
		// When isHardOrSoft is true, hard_money is credited; when it is false, soft_money is. With
		// the default fakeAmount of 10, each click adds 10.
		if(isHardOrSoft)
			gProgress.hard_money += fakeAmount;
		if(!isHardOrSoft)
			gProgress.soft_money += fakeAmount;
	}
	
	public virtual IEnumerator showDialog(int kind)
	{
		yield break;
	}
}
