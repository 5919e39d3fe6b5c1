/*
 * On enable, translates the sibling TextMesh's text until a translation succeeds and wraps it to
 * size with TextSize. It then mirrors the text onto a first-child TextMesh if there is one.
 */
using System;
using UnityEngine;

[Serializable]
public class localizeTextMeshBreakLine//localizeTextMeshBreakLine also hech the size of the text
	:MonoBehaviour
{
	private bool isLocalized = false;
	private TextMesh shadowText;
	public float size = 10;
	
	public virtual void Start ()
	{
		// Unity calls OnEnable before Start, so on first activation this runs a second time.
		OnEnable();
	}
	
	public void OnEnable ()
	{
		if (!GetComponent(typeof(TextMesh)) ) return;
		if (isLocalized == false)
		{
			String texto = GameGlobal.GetInstance().mTranslate.translate((GetComponent(typeof(TextMesh)) as TextMesh).text);
			// An empty translation leaves both the text and isLocalized as they are, so the next
			// enable tries again. The wrapping still runs.
			if ( !String.IsNullOrEmpty(texto) )
			{
				(GetComponent(typeof(TextMesh)) as TextMesh).text = texto;
				isLocalized = true;
			}
			
			TextSize test = new TextSize( (GetComponent(typeof(TextMesh)) as TextMesh) );
			print ( test.width );
			test.FitToWidth(size);
		}
		if (transform.childCount == 0) return;
		shadowText =  (transform.GetChild(0).GetComponent(typeof(TextMesh)) as TextMesh);
		if ( shadowText == null ) return;	
		shadowText.text = (GetComponent(typeof(TextMesh)) as TextMesh).text;
	}
}
