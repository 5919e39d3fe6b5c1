/*
 * Resizes a TextMesh on this object, and the TextMesh on its first child if there is one, to suit
 * the active language, without changing their text. On each enable, characterSize and lineSpacing
 * are reset to 1. A forced language of Chinese, Japanese, Korean or Russian then shrinks
 * characterSize to 0.7. When the forced language is "none", the system language decides instead,
 * and a PlayerPrefs "language" of zh-Hans or zh-Hant counts as Chinese. A size of 0.7 also widens
 * lineSpacing to 1.5.
 */
using UnityEngine;

[System.Serializable]
public class localizeOnlySizeextMesh : MonoBehaviour
{
	private bool isLocalized = false;	
	private TextMesh shadowText;
	
	public virtual void Start ()
	{
	} 
	
		public virtual void OnEnable ()
	{
		// Returns quietly when this object has no TextMesh, so the child is not touched either.
		if(!(TextMesh) GetComponent(typeof(TextMesh))) return;
		((TextMesh) GetComponent(typeof(TextMesh))).characterSize = 1;
		((TextMesh) GetComponent(typeof(TextMesh))).lineSpacing = 1;
		
		//China fonts
		if(GameGlobal.GetInstance().gameProgress.mForcedLanguage == "Chinese")((TextMesh) GetComponent(typeof(TextMesh))).characterSize = .7f;
		else if(GameGlobal.GetInstance().gameProgress.mForcedLanguage == "Japanese")((TextMesh) GetComponent(typeof(TextMesh))).characterSize = .7f;
		else if(GameGlobal.GetInstance().gameProgress.mForcedLanguage == "Korean")((TextMesh) GetComponent(typeof(TextMesh))).characterSize = .7f;
		else if(GameGlobal.GetInstance().gameProgress.mForcedLanguage == "Russian")((TextMesh) GetComponent(typeof(TextMesh))).characterSize = .7f;
		
		 else if(GameGlobal.GetInstance().gameProgress.mForcedLanguage == "none"){
			// Only reached when the forced language is "none"; any other forced value, e.g.
			// "French", keeps size 1 without looking at the system language. Concatenating with ""
			// turns the SystemLanguage enum into its name, e.g. "Japanese".
			string mySystemLanguage = Application.systemLanguage+"";
			// The stored PlayerPrefs choice overrides the device language for both Chinese
			// variants.
			if(PlayerPrefs.GetString("language") == "zh-Hans") mySystemLanguage = "Chinese";
			if(PlayerPrefs.GetString("language") == "zh-Hant") mySystemLanguage = "Chinese";
			if(mySystemLanguage == "Chinese")((TextMesh) GetComponent(typeof(TextMesh))).characterSize = .7f;
			else if(mySystemLanguage == "Japanese")((TextMesh) GetComponent(typeof(TextMesh))).characterSize = .7f;
			else if(mySystemLanguage == "Korean")((TextMesh) GetComponent(typeof(TextMesh))).characterSize = .7f;
			else if(mySystemLanguage == "Russian")((TextMesh) GetComponent(typeof(TextMesh))).characterSize = .7f;
		}
		// The exact float comparison works because 0.7 is only ever assigned from the same literal
		// above; any other language leaves lineSpacing at 1.
		if(((TextMesh) GetComponent(typeof(TextMesh))).characterSize == .7f)((TextMesh) GetComponent(typeof(TextMesh))).lineSpacing = 1.5f;
			
		// Only the first child is treated as the shadow copy, and it must carry its own TextMesh.
		if(transform.childCount == 0) return;
		shadowText  = (TextMesh) transform.GetChild(0).GetComponent(typeof(TextMesh));
		if(shadowText == null)  return;
		
		// The shadow gets the same reset and language rules as the main text, so both stay the
		// same size.
		shadowText.characterSize = 1;
		shadowText.lineSpacing = 1;
		
		//China fonts
		if(GameGlobal.GetInstance().gameProgress.mForcedLanguage == "Chinese")shadowText.characterSize = .7f;
		else if(GameGlobal.GetInstance().gameProgress.mForcedLanguage == "Japanese")shadowText.characterSize = .7f;
		else if(GameGlobal.GetInstance().gameProgress.mForcedLanguage == "Korean")shadowText.characterSize = .7f;
		else if(GameGlobal.GetInstance().gameProgress.mForcedLanguage == "Russian")shadowText.characterSize = .7f;
		
		else if(GameGlobal.GetInstance().gameProgress.mForcedLanguage == "none"){
			string mySystemLanguage = Application.systemLanguage+"";
			if(PlayerPrefs.GetString("language") == "zh-Hans") mySystemLanguage = "Chinese";
			if(PlayerPrefs.GetString("language") == "zh-Hant") mySystemLanguage = "Chinese";
			if(mySystemLanguage == "Chinese")shadowText.characterSize = .7f;
			else if(mySystemLanguage == "Japanese")shadowText.characterSize = .7f;
			else if(mySystemLanguage == "Korean")shadowText.characterSize = .7f;
			else if(mySystemLanguage == "Russian")shadowText.characterSize = .7f;
		}
		if(shadowText.characterSize == .7f)shadowText.lineSpacing = 1.5f;
	}
	
		public virtual void Main () {
	}
}
