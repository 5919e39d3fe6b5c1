/*
 * Keeps a building being placed marked placeable only while its parent sits at fixedPos, rather
 * than by counting trigger contacts. Start sizes the collider like the base class and launches
 * checkPos, which each frame, while the parent Building is still placing, sets canPlaceIt to 0 or
 * 1, tints the Placing material green or red at 40% alpha, and enables or disables the nav
 * obstacle to match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CheckPlacingFixedPos : CheckPlacing
{
	public bool isOnSite;
	private bool lastIsOnSite;
	public Vector3 fixedPos;
	private Building mBuild;
	
	public CheckPlacingFixedPos() :
		base()
	{
		this.lastIsOnSite = true;
	}
	
	public override void Start() 
	{
		this.navObstacle = ((NavMeshObstacle)this.transform.parent.GetComponentInChildren(typeof(NavMeshObstacle)));
		this.mMat = ((Renderer)this.transform.Find("Placing").GetComponent(typeof(Renderer))).material;
		BoxCollider collider = ((BoxCollider)this.GetComponent(typeof(BoxCollider)));
		int size = 10;
		
		Vector3 colliderSize = collider.size;
		colliderSize.x = colliderSize.x * 0.95f;
		colliderSize.z = colliderSize.z * 0.95f;
		colliderSize.y = size;
		collider.size = colliderSize;
		this.mMoveObject = (MoveObject)(GameObject.FindGameObjectWithTag("CamMove")).GetComponent(typeof(MoveObject));
		
		// Polling starts here, and checkPos needs a Building component on the parent.
		this.StartCoroutine(this.checkPos());
	}
	
	public virtual void OnTriggerEnter() 
	{
	}
	
	public virtual void OnTriggerExit() 
	{
	}

	// Function that verifies if the building object is on fixed pos and shows red building if cant place
	public virtual IEnumerator checkPos() 
	{
		this.mBuild = (Building)this.transform.parent.GetComponent(typeof(Building));
		// Once the building leaves the placing state the loop ends, so the last colour and
		// canPlaceIt value stay as they were.
		while(this.mBuild.state == BuildingState.placing)
		{
			if(this.transform.parent.transform.position == this.fixedPos)
				this.isOnSite = true;
			else
				this.isOnSite = false;
			if(this.isOnSite)
			{
				this.canPlaceIt = 0;
				Color matColor = Color.green;
				matColor.a = 0.4f;
				if(mMat) mMat.SetColor("_Color", matColor);
	        	//ativa o navmeshobstacle do objeto
				if(navObstacle) navObstacle.enabled = true;
			}
			else
			{
				this.canPlaceIt = 1;
				Color matColor = Color.red;
				matColor.a = 0.4f;
				if(mMat) mMat.SetColor("_Color", matColor);
				//desativa o navmeshobstacle do objeto	
				if(navObstacle) navObstacle.enabled = false;
			}
			this.lastIsOnSite = this.isOnSite;
			yield return null;
		}
	}
}
