/*
 * An autoBreakLine whose translation key is the sibling GenericButton_Building's mPrefabName plus
 * "_description", not the mesh's current text.
 */
using System;
using UnityEngine;

[Serializable]
public class autoBreakLine_prefab_description
	:autoBreakLine
{
	
	public override void BreakLines ()
	{
		
		// mText is rebuilt even when ready is already set.
		if( GetComponent(typeof(GenericButton_Building)) as GenericButton_Building )
			mText = (GetComponent(typeof(GenericButton_Building)) as GenericButton_Building).mPrefabName + "_description";
		
		if ( ready ) return;
		
		if( shouldTranslate )
			mTextMesh.text = GameGlobal.GetInstance().mTranslate.translate(mText);
		
		TextSize ts = new TextSize(mTextMesh);
		float originalWidth = ts.width;
		ts.FitToWidth(widthToFit);
		
		if( shadow )
			shadow.text = mTextMesh.text;
		
		ready = true;
		
	}
	
}
