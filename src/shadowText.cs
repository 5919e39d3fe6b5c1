using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[Serializable]
public class shadowText
	:MonoBehaviour
{
	
	private TextMesh mText;
	private TextMesh mTextParent;
	private Renderer mRender;
	
	public virtual void Start ()
	{
		
		mText = ( transform.GetComponent(typeof(TextMesh)) as TextMesh );
		// This throws if the object has no parent, because the shadow copies its parent's
		// TextMesh.
		mTextParent = ( transform.parent.GetComponent(typeof(TextMesh)) as TextMesh );
		mRender  =  ( GetComponent(typeof(Renderer)) as Renderer );
		reWrite();
		StartCoroutine(mUpdate());
		
	}
	
	public virtual void OnBecameVisible ()
	{
		
		reWrite();
		// The polling loop ends once the object is hidden, so it has to be restarted here.
		StartCoroutine(mUpdate());
		
	}
	
	public virtual IEnumerator mUpdate ()
	{
		while( mRender.isVisible ) // Reescribe solo si esta visible. Algun dai si usan muchas de estas y empieza a lagear. las reviso usando un coroutine y no el update.
		{
			
			if( mRender.isVisible && !mText.text.Equals( mTextParent.text ) )
				reWrite();
			
			// This checks ten times a second instead of every frame.
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public virtual void reWrite ()
	{
		mText.text = mTextParent.text;
	}
	
}
