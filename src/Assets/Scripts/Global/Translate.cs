/*
 * Loads a tab-separated translation table from StreamingAssets and looks up strings in the active
 * language. Start reads "languages_tsv.txt" and splits it into rows on newline and into columns on
 * tab. Each column index fills its own Hashtable, keyed by that row's first column. The tables are
 * then registered by language name in mHasTable, and isInit is set. translate picks a language,
 * normalises line breaks into "*_*" markers, and tries four spacing variants of the key. A match
 * is returned with its markers turned back into newlines; a miss returns the input unchanged.
 */
using UnityEngine;
using System.Collections;
using System.IO;

[System.Serializable]
public class Translate : MonoBehaviour
{
	private string mCSV;
	/// <summary>
	/// Maps a language name to its column table; every column table uses the column-0 text as its
	/// key.
	/// </summary>
	private Hashtable mHasTable;
	private Hashtable englishNotRevisedHashTable;
	private Hashtable englishhHashTable;
	private Hashtable spanishHashTable;
	private Hashtable frenchHashTable;
	private Hashtable germanHashTable;
	private Hashtable italianHashTable;
	private Hashtable dutchHashTable;
	private Hashtable portugueseHashTable;
	private Hashtable chineseHashTable;
	private Hashtable japaneseHashTable;
	private Hashtable koreanHashTable;
	/// <summary>
	/// Filled from column 11 and registered under the name "Turkish".
	/// </summary>
	private Hashtable polishHashTable;
	private Hashtable russianhHashTable;

	private Hashtable masterHashTable;

	private StreamReader mLanguageFile;	
	
	public bool isInit = false;
	
	public virtual IEnumerator Start ()
	{
		// Keeps the loaded tables alive across scene loads.
		Object.DontDestroyOnLoad(this);
		//Read the csv file
		string filePath =  System.IO.Path.Combine(Application.streamingAssetsPath, "languages_tsv.txt");
		string result = string.Empty;	
		// A path containing "://" is fetched with WWW, and the coroutine waits for it; otherwise
		// the file is read synchronously.
		if (filePath.Contains("://")){
			WWW www = new WWW(filePath);
		    yield return www;
		    mCSV = www.text;
		    www.Dispose();
		}		
		else
			mCSV = File.ReadAllText(filePath);
		
		mHasTable = new Hashtable();	
		englishNotRevisedHashTable = new Hashtable();	
		englishhHashTable = new Hashtable();
		spanishHashTable = new Hashtable();
		frenchHashTable = new Hashtable();
		italianHashTable = new Hashtable();
		dutchHashTable = new Hashtable();	
		portugueseHashTable = new Hashtable();
		germanHashTable = new Hashtable();
		chineseHashTable = new Hashtable();
		japaneseHashTable = new Hashtable();
		koreanHashTable = new Hashtable();
		polishHashTable = new Hashtable();	
		russianhHashTable = new Hashtable();
		
		// An empty row still yields one empty column, so "" becomes a key in the column-0 table.
		string[] splitRows = mCSV.Split("\n"[0]);
		int i = 0;
		while( i < splitRows.Length ) 
		{		
			string rows = splitRows[i];
			//Split one line into differents languages
			string[] splitColumns =  rows.Split("\t"[0]);			
			int j = 0;
			while ( j < splitColumns.Length ) 
			{
				string splitColumn = splitColumns[j];
				// The first row with a given key wins in every table, and later duplicates are
				// skipped. Column 0 maps to itself. Columns past 12 are ignored, and a short row
				// simply has no entry in the later tables, so translate returns the input for it.
				if(j == 0 && !englishNotRevisedHashTable.ContainsKey(splitColumns[0])){
					englishNotRevisedHashTable.Add(splitColumns[0], splitColumn);
				} else if(j == 1 && !englishhHashTable.ContainsKey(splitColumns[0])){
					englishhHashTable.Add(splitColumns[0], splitColumn);
				}else if(j == 2 && !spanishHashTable.ContainsKey(splitColumns[0])){
					spanishHashTable.Add(splitColumns[0], splitColumn);
				}else if(j == 3 && !frenchHashTable.ContainsKey(splitColumns[0])){
					frenchHashTable.Add(splitColumns[0], splitColumn);
				}else if(j == 4 && !italianHashTable.ContainsKey(splitColumns[0])){
					italianHashTable.Add(splitColumns[0], splitColumn);
				}else if(j == 5 && !dutchHashTable.ContainsKey(splitColumns[0])){
					dutchHashTable.Add(splitColumns[0], splitColumn);
				}else if(j == 6 && !portugueseHashTable.ContainsKey(splitColumns[0])){
					portugueseHashTable.Add(splitColumns[0], splitColumn);
				}else if(j == 7 && !germanHashTable.ContainsKey(splitColumns[0])){
					germanHashTable.Add(splitColumns[0], splitColumn);
				}else if(j == 8 && !chineseHashTable.ContainsKey(splitColumns[0])){
					chineseHashTable.Add(splitColumns[0], splitColumn);
				}else if(j == 9 && !japaneseHashTable.ContainsKey(splitColumns[0])){
					japaneseHashTable.Add(splitColumns[0], splitColumn);
				}else if(j == 10 && !koreanHashTable.ContainsKey(splitColumns[0])){
					koreanHashTable.Add(splitColumns[0], splitColumn);
				}else if(j == 11 && !polishHashTable.ContainsKey(splitColumns[0])){
					polishHashTable.Add(splitColumns[0], splitColumn);
				}else if(j == 12 && !russianhHashTable.ContainsKey(splitColumns[0])){
					russianhHashTable.Add(splitColumns[0], splitColumn);
				}
				
				j += 1;
			}
			
			i += 1;
		}
		mHasTable.Add("English_noRevision", englishNotRevisedHashTable);
		mHasTable.Add("English", englishhHashTable);
		mHasTable.Add("Spanish", spanishHashTable);
		mHasTable.Add("French", frenchHashTable);
		mHasTable.Add("Italian", italianHashTable);
		mHasTable.Add("Dutch", dutchHashTable);
		mHasTable.Add("Portuguese", portugueseHashTable);
		mHasTable.Add("German", germanHashTable);
		mHasTable.Add("Chinese", chineseHashTable);
		mHasTable.Add("Japanese", japaneseHashTable);
		mHasTable.Add("Korean", koreanHashTable);
		mHasTable.Add("Turkish", polishHashTable);
		mHasTable.Add("Russian", russianhHashTable);
		
		masterHashTable = englishNotRevisedHashTable;
		
		isInit = true;
	}
	
	public virtual string translate (string mString)
	{
		// Returns null until loading finishes; callers such as localizeTextMesh treat that as "not
		// translated yet".
		if(!isInit)return null;
		//No hago la traduccion si el string no existe
		if(string.IsNullOrEmpty(mString))return null;
	
		Hashtable myHashTable = null;
		//Exploramos que lenguaje es nuestro sistema
		string systemLanguage = Application.systemLanguage+"";
		if(PlayerPrefs.GetString("language") == "zh-Hans") systemLanguage = "Chinese";
		if(PlayerPrefs.GetString("language") == "zh-Hant") systemLanguage = "Chinese";
		if(systemLanguage != "English" &&
		   systemLanguage != "Spanish" &&
		   systemLanguage != "French" &&
		   systemLanguage != "German" &&
		   systemLanguage != "Italian" &&
		   systemLanguage != "Dutch" &&
		   systemLanguage != "Portuguese" && 
		   systemLanguage != "Chinese" && 
		   systemLanguage != "Japanese" && 
		   systemLanguage != "Korean" && 
		   systemLanguage != "Russian" && 
		   systemLanguage != "Turkish")systemLanguage = "English";
		   
		//Exploramos si el lenguaje es forzado
		if(GameGlobal.GetInstance().gameProgress.mForcedLanguage != "none") systemLanguage = GameGlobal.GetInstance().gameProgress.mForcedLanguage;
		
		// A forced language other than "none" replaces even the English fallback, so it must match
		// a name registered in mHasTable.
		myHashTable = (Hashtable)mHasTable[systemLanguage];
		
		// Drops carriage returns and a single space on either side of each newline; e.g. "Hello
		// \nWorld" becomes "Hello\nWorld".
		string mStringToTranslate = mString.Replace("\r",string.Empty);
		mStringToTranslate = mStringToTranslate.Replace(" \n ","\n");
		mStringToTranslate = mStringToTranslate.Replace(" \n","\n");
		mStringToTranslate = mStringToTranslate.Replace("\n ","\n");		
		
		// Table entries mark line breaks as "*_*" with or without spaces. "Hello\nWorld" is tried
		// as "Hello*_*World", "Hello*_* World", "Hello *_*World" and "Hello *_* World", in that
		// order.
		string mStringKey1 = mStringToTranslate.Replace("\n", "*_*");
		string mStringKey2 = mStringToTranslate.Replace("\n", "*_* ");		
		string mStringKey3 = mStringToTranslate.Replace("\n", " *_*");		
		string mStringKey4 = mStringToTranslate.Replace("\n", " *_* ");
		
		if(myHashTable.ContainsKey(mStringKey1)){
			string mResult = (string)myHashTable[mStringKey1];
			// The longest pattern is replaced first, so " *_* " becomes one newline without stray
			// spaces; the bare "*_*" goes last.
			mResult = mResult.Replace(" *_* ","\n");
			mResult = mResult.Replace(" *_*","\n");
			mResult = mResult.Replace("*_* ","\n");
			mResult = mResult.Replace("*_*","\n");
			return mResult;
		}else if(myHashTable.ContainsKey(mStringKey2)){
			string mResult = (string)myHashTable[mStringKey2];
			mResult = mResult.Replace(" *_* ","\n");
			mResult = mResult.Replace(" *_*","\n");
			mResult = mResult.Replace("*_* ","\n");
			mResult = mResult.Replace("*_*","\n");
			return mResult;
		}else if(myHashTable.ContainsKey(mStringKey3)){
			string mResult = (string)myHashTable[mStringKey3];
			mResult = mResult.Replace(" *_* ","\n");
			mResult = mResult.Replace(" *_*","\n");
			mResult = mResult.Replace("*_* ","\n");
			mResult = mResult.Replace("*_*","\n");
			return mResult;
		}else if(myHashTable.ContainsKey(mStringKey4)){
			string mResult = (string)myHashTable[mStringKey4];
			mResult = mResult.Replace(" *_* ","\n");
			mResult = mResult.Replace(" *_*","\n");
			mResult = mResult.Replace("*_* ","\n");
			mResult = mResult.Replace("*_*","\n");
			return mResult;
		}else{
			// A missing key is logged and the original string is returned, so callers see it as
			// translated.
			Debug.Log(mString);
			Debug.Log("key not Found");
			
			return mString;
		}
	}
		
	public virtual void write ()
	{
	}
	
		public virtual void Main () {
	}
}
