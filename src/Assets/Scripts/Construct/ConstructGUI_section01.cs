/*
 * Places a building picked in the construction shop. putBuild loads the named prefab from
 * Resources and records the instance and its minNumToConstruct in the shared GameProgress. It then
 * checks the building against the player's free inhabitants, soft money, hard money and level. If
 * any check fails, the instance is destroyed and those fields are reset. Otherwise the building is
 * set near the CamMove target, MoveObject is put into edit mode and the view returns to the
 * in-game cameras.
 */
using System;
using UnityEngine;

[Serializable]
public class ConstructGUI_section01 : MonoBehaviour
{
	public Camera constructCam;
	public Camera inGameCam;
	public Camera imGameGUICam;

	protected GameProgress gProgress;
	protected SceneManager sManager;

	// Use this for initialization

	public virtual void Start ()
	{
		gProgress = GameGlobal.GetInstance ().gameProgress;
		sManager = ((SceneManager)GameObject.FindGameObjectWithTag ("SM").GetComponent (typeof(SceneManager)));
		initButtons ();
	}

	public virtual void initButtons ()
	{
	}

	public virtual void disableButtons ()
	{
	}

	public virtual void putBuild (string prefabName)
	{
		gProgress = GameGlobal.GetInstance ().gameProgress;
		Transform camPos = GameObject.FindGameObjectWithTag ("CamMove").transform;
		// The prefab is instantiated before the checks because the requirements are read from its
		// Building component.
		GameObject _lastBuilding = ((GameObject)UnityEngine.Object.Instantiate ((GameObject)Resources.Load (prefabName, typeof(GameObject))));
		gProgress.lastBuilding = _lastBuilding;
		gProgress.minNumLastBuilding = ((Building)_lastBuilding.GetComponent (typeof(Building))).minNumToConstruct;
		if (gProgress.freeInhabitants < gProgress.minNumLastBuilding || gProgress.soft_money < ((Building)_lastBuilding.GetComponent (typeof(Building))).softMoneyNeeded || gProgress.hard_money < ((Building)_lastBuilding.GetComponent (typeof(Building))).hardMoneyNeeded || gProgress.getLevel () < ((Building)_lastBuilding.GetComponent (typeof(Building))).requestedLevel) {                   
					Debug.Log ("no enought free habitants to construct");
					Debug.Log (gProgress.freeInhabitants);
					Debug.Log (gProgress.soft_money);
			        Debug.Log (gProgress.hard_money);
					Debug.Log (gProgress.getLevel());
					Debug.Log ("--------------------");
					Debug.Log (gProgress.minNumLastBuilding);
					Debug.Log (((Building)_lastBuilding.GetComponent (typeof(Building))).softMoneyNeeded);
			        Debug.Log (((Building)_lastBuilding.GetComponent (typeof(Building))).hardMoneyNeeded);
					Debug.Log (((Building)_lastBuilding.GetComponent (typeof(Building))).requestedLevel);
						
			        // Both GameProgress fields are cleared (null and -1), so they no longer refer
			        // to the destroyed instance.
			        UnityEngine.Object.Destroy (_lastBuilding);
					gProgress.lastBuilding = null;
					gProgress.minNumLastBuilding = -1;
				} else {
			// transform.position returns a Vector3 copy, so each axis is changed on a local and
			// written back. With the CamMove target at x = 12.3, x becomes
			// Utils.roundToEven(42.3); z is offset by 30 the same way and y is set to 0.
			Vector3 current = _lastBuilding.transform.position;
			current.x = Utils.roundToEven (camPos.position.x + 30);
			_lastBuilding.transform.position = current;
			current = _lastBuilding.transform.position;
			current.z = Utils.roundToEven (camPos.position.z + 30);
			_lastBuilding.transform.position = current;
			current = _lastBuilding.transform.position;
			current.y = 0;
			_lastBuilding.transform.position = current;
			((MoveObject)GameObject.FindGameObjectWithTag ("CamMove").GetComponent (typeof(MoveObject))).inEditMode = true;
			constructCam.enabled = false;
			inGameCam.enabled = true;
			imGameGUICam.enabled = true;
			gProgress.currentPopUpLevel = 2;
			gProgress.currentPopUpLevel = 1;
			((InGameGUI)imGameGUICam.transform.GetComponent (typeof(InGameGUI))).initButtons ();
				}
	}

	public virtual void Main ()
	{
	}
}
