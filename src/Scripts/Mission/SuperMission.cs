// A mill chest: a super mission that opens with a key, asks for buildings and up to three kinds of objects, and pays at the Mill.
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class SuperMission : MonoBehaviour
{
	/// <summary>
	/// The field state steps through -1 (idle), 0 or 1 (waiting for a Ready Mill, 1 meaning
	/// offered), 2 (accepted, counting progress) and 10 (complete); only state and the three kinds
	/// of collected counters plus numBuildingsConstructed are saved, so targets, names and rewards
	/// are not restored from a save.
	/// </summary>
	[SerializeThis]
	public int state = -1;

	[DoNotSerialize]
	public int numMission;

	[DoNotSerialize]
	public string title;

	[DoNotSerialize]
	public string subTitle;

	[DoNotSerialize]
	public string description;

	[DoNotSerialize]
	public DialogPage[] mDialogPages = new DialogPage[0];

	[DoNotSerialize]
	public string df_character;

	[DoNotSerialize]
	public string[] description_final = new string[1];

	[DoNotSerialize]
	public Material objectMatFixed;

	[DoNotSerialize]
	public Material objectMatBroken;

	[DoNotSerialize]
	public int softReward;

	[DoNotSerialize]
	public int hardReward;

	[DoNotSerialize]
	public int expReward;

	[DoNotSerialize]
	public int numBuildings;

	[SerializeThis]
	public int numBuildingsConstructed;

	[DoNotSerialize]
	public string[] buildings = new string[0];

	[DoNotSerialize]
	public int codeName;

	[DoNotSerialize]
	public int numObjects;

	[SerializeThis]
	public int numCollectedObject;

	[DoNotSerialize]
	public int codeName02;

	[DoNotSerialize]
	public int numObjects02;

	[SerializeThis]
	public int numCollectedObject02;

	[DoNotSerialize]
	public int codeName03;

	[DoNotSerialize]
	public int numObjects03;

	[SerializeThis]
	public int numCollectedObject03;

	public virtual IEnumerator Start()
	{
		// Waits for LevelSerializer to finish restoring, so the saved state and counters are read
		// rather than the scene values; a state of -1 or 10 starts nothing here.
		while (LevelSerializer.IsDeserializing)
		{
			yield return null;
		}
		if (state == 0 || state == 1 || state == 2)
		{
			StartCoroutine_Auto(checkInitConditions_());
		}
	}

	public virtual IEnumerator checkInitConditions_()
	{
		if (state == 0 || state == 1)
		{
			yield return new WaitForSeconds(1f);
			GameObject mMill = GameObject.FindGameObjectWithTag("Mill");
			// Polls every 5 s until an object tagged Mill exists and its Building is Ready, then
			// marks the chest as offered.
			while (mMill == null || ((Building)mMill.GetComponent(typeof(Building))).state != BuildingState.Ready)
			{
				yield return new WaitForSeconds(5f);
				mMill = GameObject.FindGameObjectWithTag("Mill");
			}
			state = 1;
			// Holds until acceptMissionSend moves state to 2, then registers the chest with
			// MissionManager once before counting starts.
			while (state < 2)
			{
				yield return null;
			}
			((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).AddSuperMission(this);
		}
		if (state == 2)
		{
			StartCoroutine_Auto(CheckState_());
		}
	}

	public virtual IEnumerator CheckState_()
	{
		while (state < 10)
		{
			// A kind whose target is 0 is met at once, since its counter starts at 0 and NewObject
			// never raises it.
			if (numBuildingsConstructed >= numBuildings && numCollectedObject >= numObjects && numCollectedObject02 >= numObjects02 && numCollectedObject03 >= numObjects03)
			{
				// Set before the call so the loop ends and SuperMissionComplete runs only once.
				state = 10;
				((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).SuperMissionComplete(this);
			}
			yield return null;
		}
	}

	public virtual IEnumerator ConstructedBuilding(string mName)
	{
		yield return new WaitForSeconds(2f);
		// The state is checked after the 2 s delay, so what decides is the state 2 s after the
		// report, not at the moment of it.
		if (state != 2)
		{
			yield break;
		}
		for (int i = 0; i < buildings.Length; i++)
		{
			// Stops at the first match, so a name listed twice in buildings still counts one
			// building per construction.
			if (mName.Equals(buildings[i]))
			{
				numBuildingsConstructed++;
				yield break;
			}
		}
	}

	public virtual IEnumerator NewObject(int mName)
	{
		yield return new WaitForSeconds(2f);
		if (state != 2)
		{
			yield break;
		}
		// The three checks are independent: if codeName and codeName02 are equal and both targets
		// are above 0, one object raises both counters.
		if (mName == codeName && numObjects > 0)
		{
			numCollectedObject++;
		}
		if (mName == codeName02 && numObjects02 > 0)
		{
			numCollectedObject02++;
		}
		if (mName == codeName03 && numObjects03 > 0)
		{
			numCollectedObject03++;
		}
	}

	public virtual void acceptMissionSend(string mName)
	{
		// Only an offered chest (state 1) is accepted; any other state is left as it is.
		if (state == 1)
		{
			state = 2;
		}
	}
}
