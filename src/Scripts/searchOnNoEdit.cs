using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class searchOnNoEdit : MonoBehaviour {
	
	
	public Transform mSelectedObject;
	
	public virtual IEnumerator  Start (){		
		while(LevelSerializer.IsDeserializing)
			yield return null;
		
		SelectNew();
		
	}
	
	public virtual void SelectNew () {
		//I declare a temp variable, but it could some other randomizing logic
		var indexA = 0;
		// The int upper bound is exclusive, so any child can be picked; this needs at least one
		// child.
		indexA = Random.Range(0,transform.GetChildCount());
		mSelectedObject = transform.GetChild(indexA);
	}
}
