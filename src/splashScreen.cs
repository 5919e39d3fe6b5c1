/*
 * Fades in from black through the object tagged transNegro. It waits until isBlack clears, then
 * half a second more, and then loads the scene named 00Main_Calimero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class splashScreen
	:MonoBehaviour
{
	
	private TransNegro mTrans;
	
	public IEnumerator Start ()
	{
		
		Application.targetFrameRate = 0;
		// Vertical sync must be off for targetFrameRate to take effect.
		QualitySettings.vSyncCount = 0;
		
		GameGlobal.GetInstance().mTranslate.translate("Init"); // Asegurarse que se carga despues del inicio
		
		mTrans = (GameObject.FindGameObjectWithTag("transNegro").GetComponent(typeof(TransNegro)) as TransNegro);
		StartCoroutine(mTrans.BlackToNormal());
		
		yield return null;
		
		while( mTrans.isBlack )
			yield return null;
		
		yield return new WaitForSeconds(0.5f);
		
		Application.LoadLevel("00Main_Calimero");
		
	}
	
	public virtual void Update ()
	{
		
	}
	
}
