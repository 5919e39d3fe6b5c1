using System;
using UnityEngine;

[System.Serializable]
public class CheckPlacing : MonoBehaviour
{
	public bool isPlacing;
	/// <summary>
	/// Counts overlapping colliders, not a flag: above 0 shows red, 0 or less shows green.
	/// </summary>
	public int canPlaceIt;
	public Material mMat;
	protected bool shouldUpdate;
	protected NavMeshObstacle navObstacle;
	protected MoveObject mMoveObject;
	
	public CheckPlacing() :
		base()
	{
		this.shouldUpdate = true;
	}
	
	public virtual void Start() 
	{
		this.mMat = ((Renderer)this.transform.Find("Placing").GetComponent(typeof(Renderer))).material;
		BoxCollider collider = ((BoxCollider)this.GetComponent(typeof(BoxCollider)));
		int size = 10;
		
		Vector3 colliderSize = collider.size;
		// Shrinks the footprint to 95% so colliders that only touch its edges don't block it. The
		// height is fixed at 10.
		colliderSize.x = colliderSize.x * 0.95f;
		colliderSize.z = colliderSize.z * 0.95f;
		colliderSize.y = size;
		collider.size = colliderSize;
		this.mMoveObject = (MoveObject)(GameObject.FindGameObjectWithTag("CamMove")).GetComponent(typeof(MoveObject));
		this.navObstacle = ((NavMeshObstacle)this.transform.parent.GetComponentInChildren(typeof(NavMeshObstacle)));
	}
	
	// Function that shows red building if cant place
	public virtual void OnTriggerEnter(Collider other) 
	{
		// Layer 11 never changes the count.
		if(other.gameObject.layer == 11) //RTS
			return;

		if (mMoveObject != null && mMoveObject.inEditMode)
		{
			// Only counts while in edit mode.
			canPlaceIt++;
			if(this.canPlaceIt > 0)
			{
				Color matColor = Color.red;
				matColor.a = 0.4f; //< fica meio vermelho, as vezes da pra ver a cor do terreno, acho que esse transparente devia ser 50%, ai ficaria melhor
				if(mMat) mMat.SetColor("_Color", matColor);
				//desativa o navmeshobstacle do objeto	
				if(navObstacle) navObstacle.enabled = false;
				
			}
		}
	}
	
	// Function that change the color of building when shows red building
	public virtual void OnTriggerExit(Collider other) 
	{
		if(other.gameObject.layer == 11) //RTS
			return;

		// Also decrements after edit mode ends while the count is positive, so a pending overlap
		// can still clear. The count can go below zero; that still reads as free.
		if (mMoveObject != null && (mMoveObject.inEditMode || canPlaceIt > 0))
		{
			canPlaceIt--;
			if(this.canPlaceIt <= 0)
			{
				Color matColor = Color.green;
				matColor.a = 0.4f;
				if(mMat) mMat.SetColor("_Color", matColor);
	        	//ativa o navmeshobstacle do objeto
				if(navObstacle) navObstacle.enabled = true;
			}
		}
	}
	
	public virtual void Main() 
	{
	}
	
}
