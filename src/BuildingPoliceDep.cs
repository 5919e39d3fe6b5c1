// The police station: its special button starts the PotCotMot game (Pot, Cot and Mot hide among the villagers and the player taps each one); when all are found it waits waitTime before the next game.
using System.Collections;
using UnityEngine;

[System.Serializable]
public class BuildingPoliceDep : Building
{
	public virtual IEnumerator InitPotcotMotGame()
	{
		state = BuildingState.InGame;

		string[] pjNames = new string[] { "Pot", "Cot", "Mot" };
		// A slot stays null when its character is not in the scene. The slot index doubles as
		// numCollider, so setCollider(i) reaches the one made here.
		colliderPotCotMot[] colliders = new colliderPotCotMot[pjNames.Length];
		for (int i = 0; i < pjNames.Length; i++)
		{
			GameObject mPJ = GameObject.FindGameObjectWithTag("Inhabitant" + pjNames[i]);
			if (mPJ == null)
				continue;
			GameObject mCollider = (GameObject)Instantiate((GameObject)Resources.Load("colliderPotCotMot", typeof(GameObject)));
			colliders[i] = (colliderPotCotMot)mCollider.GetComponent(typeof(colliderPotCotMot));
			colliders[i].mPJ = mPJ;
			colliders[i].mesh = ((Inhabitant)mPJ.GetComponent(typeof(Inhabitant))).mesh;
			colliders[i].numCollider = i;
		}

		bool allFound = false;
		// Checked from the next frame on. Null slots count as found, so with no characters present
		// the game ends after one frame.
		while (!allFound)
		{
			yield return null;
			allFound = true;
			for (int i = 0; i < colliders.Length; i++)
				if (colliders[i] && !colliders[i].finished)
					allFound = false;
		}

		yield return new WaitForSeconds(1);
		for (int i = 0; i < colliders.Length; i++)
			if (colliders[i])
				Destroy(colliders[i].gameObject);
		setWaitTime();
	}

	// the player found the one hidden with this number
	public virtual void setCollider(int numCollider)
	{
		foreach (colliderPotCotMot mCollider in FindObjectsOfType(typeof(colliderPotCotMot)))
			if (mCollider.numCollider == numCollider)
				mCollider.finished = true;
	}
}
