/*
 * Turns off vsync and caps the frame rate at 60 on iOS and Android, and at 6000 on other
 * platforms.
 */
using System ;
using UnityEngine ;
using Boo.Lang ;

[System.Serializable]
public class FPS60 : MonoBehaviour {
	public virtual void Start (){
		if ( ( Application.platform == RuntimePlatform.IPhonePlayer ) || ( Application.platform == RuntimePlatform.Android ) )
		{
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = 60;
		}
		else
		{
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = 6000;
		}
	}
	
	public virtual void Main (){
		
		
	}
	
}
