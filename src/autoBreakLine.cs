/*
 * Translates a TextMesh's text once, wraps it to widthToFit with TextSize, and copies the result
 * to an optional shadow TextMesh on its first child. Start does this after one frame when
 * breakOnPlay is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class autoBreakLine
	:MonoBehaviour
{
	
	public TextMesh mTextMesh;
	protected string mText;
	public float widthToFit = 10; // The size the thext should have to fit in that spcae
	protected bool ready = false;
	protected TextMesh shadow;
	public bool breakOnPlay = false;
	public bool shouldTranslate = true;
	
	public IEnumerator Start ()
	{
		if( mTextMesh.transform.GetChildCount() > 0 )
			shadow = (mTextMesh.transform.GetChild(0).GetComponent(typeof(TextMesh)) as TextMesh);
		
		yield return null;
		
		if( breakOnPlay )
			BreakLines();
		
	}
	
	public virtual void BreakLines ()
	{
		
		// The ready flag turns later calls into no-ops, so the text is translated and wrapped only
		// once.
		if ( ready ) return;
		
		if( shouldTranslate )
			mTextMesh.text = GameGlobal.GetInstance().mTranslate.translate(mTextMesh.text);
		
		TextSize ts = new TextSize(mTextMesh);
		float originalWidth = ts.width;
		ts.FitToWidth(widthToFit);
		
		if( shadow )
			shadow.text = mTextMesh.text;
		
		ready = true;
		
	}
	
}
