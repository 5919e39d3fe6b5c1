/*
 * Shows each of two bridges in one of two object sets, chosen from the bridge01 and bridge02 flags
 * in game progress. A true flag activates the _off array and deactivates the _on array; a false
 * flag does the reverse. OpenBridge reruns the same pass after the flags change.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class retoreBridge : MonoBehaviour {
	
	private GameProgress gProgress;
	public GameObject[] bridge01_on; //obj ON
	public GameObject[] bridge01_off; //obj OFF
	
	public GameObject[] bridge02_on; //obj ON
	public GameObject[] bridge02_off; //obj OFF
	

	public virtual IEnumerator  Start (){
				
		// Waits until LevelSerializer finishes loading so the progress flags are current.
		while(LevelSerializer.IsDeserializing)
			yield return null;

		gProgress = GameGlobal.GetInstance().gameProgress;
				
		int i;
		

		// Each flag decides the two arrays together, so exactly one set is visible.
		if(gProgress.bridge01){
			 
			 //prendo puente y apago roto
			 for(i = 0; i < bridge01_off.Length; i++){
			 	bridge01_off[i].active = true;
			 }
			 
			 for(i = 0; i < bridge01_on.Length; i++){
			 	bridge01_on[i].active = false;
			 }

			
					
		}else{
			
			//apago puente y prendo roto
			 for(i = 0; i < bridge01_off.Length; i++){
			 	bridge01_off[i].active = false;
			 }
			 
			 for(i = 0; i < bridge01_on.Length; i++){
			 	bridge01_on[i].active = true;
			 }
			
		}
		
		if(gProgress.bridge02){
			
			
			 //prendo puente y apago roto
			 for(i = 0; i < bridge02_off.Length; i++){
			 	bridge02_off[i].active = true;
			 }
			 
			 for(i = 0; i < bridge02_on.Length; i++){
			 	bridge02_on[i].active = false;
			 }
			
		}else{
			
			//apago puente y prendo roto
			 for(i = 0; i < bridge02_off.Length; i++){
			 	bridge02_off[i].active = false;
			 }
			 
			 for(i = 0; i < bridge02_on.Length; i++){
			 	bridge02_on[i].active = true;
			 }
			
		}
		
	}

	/// <summary>
	/// Restarts the Start coroutine to reapply both bridge flags.
	/// </summary>
	public virtual void OpenBridge (){
		StartCoroutine(Start());
	}

}
