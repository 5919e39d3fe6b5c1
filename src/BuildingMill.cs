// The Mill: the building that holds the super mission chests; it knows when a new chest waits and when a finished chest's reward is ready to collect.
using System;
using UnityEngine;

[System.Serializable]
public class BuildingMill : Building
{
	public enum MillState
	{
		newChest,
		getReward
	}

	public MillState millState;

	public virtual void SwitchState(MillState mState)
	{
		millState = mState;
	}

	public virtual void RewardSuperMission()
	{
		gProgress = GameGlobal.GetInstance().gameProgress;
		SuperMission[] array = ((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).mSuperMissions;
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i].state == 10)
			{
				if (array[i].softReward > 0)
					gProgress.spawnSoftMoney(transform.Find("center"), array[i].softReward, false);
				if (array[i].hardReward > 0)
					gProgress.spawnHardMoney(transform.Find("center"), array[i].hardReward, false);
				if (array[i].expReward > 0)
					gProgress.spawnExperience(transform.Find("center"), array[i].expReward, false);
				array[i].state = 11;
			}
		}
		SwitchState(MillState.newChest);
		((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).activeNewSuperMission();
	}
}
