/*
 * Rounds to the nearest integer, moving an odd result down if the input is below it, else up: 2.6
 * gives 2, 3.4 gives 4.
 */
using UnityEngine;

[System.Serializable]
public class Utils : MonoBehaviour {
	
	public static int roundToEven(float mValue) {	
		int roundedValue = (int)Mathf.Round(mValue);
		int mod = roundedValue % 2;
		if(mod != 0) {
			if(mValue < roundedValue)
				return roundedValue-1;
			else
				return roundedValue+1;
		}
		else
			return roundedValue;
	}
}
