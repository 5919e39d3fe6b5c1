/*
 * Logs the level that levelWithExp returns for experience values one below, at and one above 50,
 * 150 and 2750, and for 40000. This checks results on each side of those values; Update does
 * nothing.
 */
using UnityEngine;
using System;
[Serializable]
public class calculate_exp : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start ()
	{
		GameProgress gProg = GameGlobal.GetInstance().gameProgress;
		
		Debug.Log(gProg.levelWithExp(49));
		Debug.Log(gProg.levelWithExp(50));
		Debug.Log(gProg.levelWithExp(51));
		Debug.Log("-------");
		Debug.Log(gProg.levelWithExp(149));
		Debug.Log(gProg.levelWithExp(150));
		Debug.Log(gProg.levelWithExp(151));
		Debug.Log("-------");
		Debug.Log(gProg.levelWithExp(2749));
		Debug.Log(gProg.levelWithExp(2750));
		Debug.Log(gProg.levelWithExp(2751));
		Debug.Log(gProg.levelWithExp(40000));
	}
		
	// Update is called once per frame
	public virtual void Update ()
	{
		
	}
}
