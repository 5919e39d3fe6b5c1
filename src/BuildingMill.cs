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

	/// <summary>
	/// Pays out every super mission whose state is 10, spawning each nonzero reward at the mill's
	/// "center" child. Setting it to 11 keeps a repeated call from paying the same mission twice.
	/// </summary>
	public virtual void RewardSuperMission()
	{
		gProgress = GameGlobal.GetInstance().gameProgress;
		SuperMission[] superMissions = ((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).mSuperMissions;
		for (int i = 0; i < superMissions.Length; i++)
		{
			if (superMissions[i].state == 10)
			{
				if (superMissions[i].softReward > 0)
					gProgress.spawnSoftMoney(transform.Find("center"), superMissions[i].softReward, false);
				if (superMissions[i].hardReward > 0)
					gProgress.spawnHardMoney(transform.Find("center"), superMissions[i].hardReward, false);
				if (superMissions[i].expReward > 0)
					gProgress.spawnExperience(transform.Find("center"), superMissions[i].expReward, false);
				superMissions[i].state = 11;
			}
		}
		// Only after paying does the mill go back to waiting for a new chest.
		SwitchState(MillState.newChest);
		((MissionManager)GameObject.FindGameObjectWithTag("MissionManager").GetComponent(typeof(MissionManager))).activeNewSuperMission();
	}
}
