/*
 * Heads toward truckC.yellowPoint unless freeMove is set, in which case it goes to a random point
 * in the per-level rectangle. Each arrival restarts freePointGenerator. That coroutine picks a
 * point, holds freeMove true for 3 seconds, then clears it, so the agent alternates between the
 * yellow point and short random detours. Level handling, spawn and mesh rotation follow the other
 * roaming agents. An object named "Cube_debug" is moved to the agent's destination every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 

[System.Serializable]

public class PacmanYellow : MonoBehaviour {
	public InhState state = InhState.Free;
	public InhAnimState animState = InhAnimState.Idle;
	public float speed = 3;
	protected Animation animTarget;
	protected Transform mesh;
	protected NavMeshAgent agent;
	protected Vector3 goToPoint;
	protected Vector3 freePoint;
	int currentLevel = 1;
	bool nextPoint = false;

	public Transform initPos01;
	public Transform initPos02;
	public Transform initPos03;
	public Transform initPos04;
	float packagePos01;
	float packagePos02;
	float packagePos03;
	float packagePos04;

	public float[] packagePosLevel01;
	public float[] packagePosLevel02;
	public float[] packagePosLevel03;
	public float[] packagePosLevel04;
	truckController truckC;
	public Transform cubeDebug;
	
	public void Start()
	{
		// GameObject.Find returns null when nothing has this name, and reading .transform then
		// throws, so the scene must contain it.
		cubeDebug = GameObject.Find("Cube_debug").transform;
		GameProgress gp = GameGlobal.GetInstance().gameProgress;
		currentLevel = gp.gioLevel;
		
		
		if(currentLevel == 1) speed =2;
		if(currentLevel == 2) speed=3;
		if(currentLevel == 3) speed=4;
		if(currentLevel == 4) speed=5;
		
		agent = GetComponent(typeof(NavMeshAgent)) as NavMeshAgent;				
		agent.enabled = false;
		if (currentLevel == 1) transform.position = initPos01.position;
		if (currentLevel == 2) transform.position = initPos02.position;
		if (currentLevel == 3) transform.position = initPos03.position;
		if (currentLevel == 4) transform.position = initPos04.position;
		
		if(currentLevel == 1) 
		{
			packagePos01 = packagePosLevel01[0]; packagePos02=packagePosLevel01[1]; packagePos03=packagePosLevel01[2]; packagePos04=packagePosLevel01[3];
		}
		if(currentLevel == 2) 
		{
			packagePos01 = packagePosLevel02[0]; packagePos02=packagePosLevel02[1]; packagePos03=packagePosLevel02[2]; packagePos04=packagePosLevel02[3];
		}
		if(currentLevel == 3) 
		{
			packagePos01 = packagePosLevel03[0]; packagePos02=packagePosLevel03[1]; packagePos03=packagePosLevel03[2]; packagePos04=packagePosLevel03[3];
		}
		if(currentLevel == 4) 
		{
			packagePos01 = packagePosLevel04[0]; packagePos02=packagePosLevel04[1]; packagePos03=packagePosLevel04[2]; packagePos04=packagePosLevel04[3];
		}
		
		agent.enabled = true;
		Debug.Log("poisiton pacman");

		mesh = transform.Find("Car").GetComponent(typeof(Transform)) as Transform;
		
		truckC = GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(truckController)) as truckController;
	}
 	 	 	 

 	/// <summary>
 	/// True during the 3-second random detour; while set, freePointGenerator exits without choosing
 	/// a new point.
 	/// </summary>
 	public bool freeMove = false;

	public IEnumerator freePointGenerator()
	{
		if(freeMove == true) yield break;
			
			freePoint.x = Random.Range(packagePos01, packagePos02);
			freePoint.z = Random.Range(packagePos03, packagePos04);
			freePoint.y = transform.position.y;			
			freeMove =true;
											
			// After 3 seconds the target falls back to yellowPoint, unless an arrival restarted
			// the coroutine first.
			yield return new WaitForSeconds(3);
			freeMove = false;
	}


 	
	public void Update ()
	{
		animation();	
		if (!agent.enabled) return;
		freeMovement();
	}
 
	public void animation()
	{	
	}

	public void freeMovement()
	{		
		// This is set before the new destination is assigned, so it shows the previous frame's
		// target.
		cubeDebug.position = agent.destination;
		if(freeMove == false) goToPoint = truckC.yellowPoint; else goToPoint = freePoint;

		
				goToPoint.y = transform.position.y;			
				agent.speed = speed;				
				agent.Resume();
				agent.destination = goToPoint;	
							
				// pathPending is checked because remainingDistance is not yet valid for a path
				// still being computed.
				if(!agent.pathPending && agent.remainingDistance < 1) 
				{
					animState = InhAnimState.Idle;
					
					// Stopping by name works because the coroutine was started by name. Clearing
					// freeMove lets the restart pick a fresh point. For example, reaching
					// yellowPoint gives a random point and a 3-second detour; reaching that point
					// early gives another point and a new 3-second window.
					StopCoroutine("freePointGenerator"); freeMove = false;
					StartCoroutine("freePointGenerator");

				}
				else
				{			
					animState = InhAnimState.Walk;
					Vector3 rotateDir = agent.velocity;	
					rotateDir.y = 0;
					if (rotateDir != Vector3.zero) ///rotation
					{
						 Quaternion rotDir = Quaternion.LookRotation(rotateDir);
						 if ( (Quaternion.Angle (mesh.rotation, rotDir)) > 2) mesh.rotation = Quaternion.Lerp(mesh.rotation, rotDir, Time.deltaTime * 10);
					}
				}
 
 
	}

 

}
