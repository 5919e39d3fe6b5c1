/*
 * Only holds two GameObject references assigned in the inspector; it has no logic.
 */
using UnityEngine;

[System.Serializable]
public class toolBones : MonoBehaviour {
	
	public GameObject tool01;
	public GameObject tool02;
}
