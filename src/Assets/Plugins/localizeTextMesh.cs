/*
 * Translates a TextMesh's text once and then shrinks its characterSize until the new text is no
 * wider than the original was. OnEnable starts the _OnEnable coroutine. Start calls OnEnable again
 * while the text is still unlocalized. The flags isLocalized and isResized let each stage finish
 * once. The final text and size are then copied to a TextMesh on the first child.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class localizeTextMesh : MonoBehaviour
{
	private bool isLocalized = false;	
	private TextMesh shadowText;
	
	private bool isResized = false;
	public bool shouldResize = false;
	private float originalSize = 0;
	
	public virtual void Start ()
	{
		if(!isLocalized) OnEnable();
	} 
	
	public virtual  IEnumerator _OnEnable ()
	{
		if(!(TextMesh) GetComponent(typeof(TextMesh))) yield break;
		if(!isLocalized){
			TextSize myTextSize = new TextSize((TextMesh) GetComponent(typeof(TextMesh)));
			// The width measured before translation is the limit the translated text must fit
			// into.
			originalSize = myTextSize.width;
			// Asterisks are stripped before lookup. Translate.translate returns null before its
			// table is loaded, which leaves isLocalized false so Start can retry.
			string  mText    = GameGlobal.GetInstance().mTranslate.translate(((TextMesh) GetComponent(typeof(TextMesh))).text.Replace("*",string.Empty));
			if(!string.IsNullOrEmpty(mText)){
				 ((TextMesh) GetComponent(typeof(TextMesh))).text  = mText;
				isLocalized = true;
			}
		}
		
		// The resize stage waits one frame and runs even when translation failed, measuring
		// whatever text is shown.
		yield return null;
		
		if(!isResized){
			TextSize myTextSize = new TextSize((TextMesh) GetComponent(typeof(TextMesh)));
			float newSize = myTextSize.width;
			
			// Shrinks by 0.05 per frame until the width fits; e.g. a width of 120 against 100
			// keeps stepping down until it measures 100 or less.
			while(newSize > originalSize){
				((TextMesh) GetComponent(typeof(TextMesh))).characterSize -= 0.05f;
				
				TextSize myTextSize2 = new TextSize((TextMesh) GetComponent(typeof(TextMesh)));
				newSize = myTextSize2.width;
				
				yield return null;
			}
			
			// Without a child TextMesh, the coroutine ends before isResized is set, so a later
			// enable measures again. By then the width already fits, so the loop does nothing.
			if(transform.childCount == 0) yield break;
			
			shadowText  = (TextMesh) transform.GetChild(0).GetComponent(typeof(TextMesh));
			if(shadowText == null)  yield break;
			
			shadowText.text = ((TextMesh) GetComponent(typeof(TextMesh))).text;
			shadowText.characterSize = ((TextMesh) GetComponent(typeof(TextMesh))).characterSize;
			
			isResized = true;
		}
		
		
	} 
	
	public virtual void OnEnable ()
	{
		StartCoroutine_Auto(_OnEnable());
	}
	
		public virtual void Main () {
	}
}
