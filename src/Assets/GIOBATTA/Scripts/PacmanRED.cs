/*
 * Uses the same level setup and point roaming as the plain roaming agent, but switches between two
 * modes. In Scatter it heads to random points in the level rectangle. In Chase it targets a spot
 * just ahead of the GameController-tagged object's truckController mesh. Start enters Chase at
 * once and starts the point generator. After 10 seconds it launches changeState, which gives
 * Scatter 5 seconds and Chase a random 7 to 12 seconds. A chase that slows to a crawl starts
 * changeStateManual, which forces 3 seconds of Scatter and pauses the timed cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum PacmamState { Scatter = 0, Chase };

[System.Serializable]

public class PacmanRED : MonoBehaviour {
	public PacmamState state = PacmamState.Scatter;
	public InhAnimState animState = InhAnimState.Idle;
	public float speed = 3;
	protected Animation animTarget;
	protected Transform mesh;
	protected NavMeshAgent agent;
	protected Vector3 goToPoint;
	protected Vector3 freePoint;
	bool nextPoint = false;
	/// <summary>
	/// Found once in Start; ChaseMovement reads truckC.mesh.forward every frame, so both must exist
	/// before the first Update in Chase.
	/// </summary>
	private Transform truckTransform;private truckController truckC;
	int currentLevel = 1;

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
	/// <summary>
	/// True while a forced Scatter runs; changeState waits on it before flipping state.
	/// </summary>
	public bool isManualChanging = false;

	/// <summary>
	/// Declared as IEnumerator so Unity runs Start as a coroutine, which allows the 10-second delay
	/// before timed switching begins.
	/// </summary>
	public IEnumerator Start()
	{
		GameProgress gProgress = GameGlobal.GetInstance().gameProgress;
		currentLevel = gProgress.gioLevel;
		
		if(currentLevel == 1) speed = 2;
		if(currentLevel == 2) speed = 3;
		if(currentLevel == 3) speed = 4;
		if(currentLevel == 4) speed = 5;
		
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

		truckTransform = GameObject.FindGameObjectWithTag("GameController").transform;
		truckC = truckTransform.GetComponent(typeof(truckController)) as truckController;
								
		state = PacmamState.Chase;
		StartCoroutine(freePointGenerator());
								
		yield return new WaitForSeconds(10);		
		StartCoroutine(changeState());				

	}

	public IEnumerator changeState()
	{
 
	 while(true)
	 {		
		// The wait is chosen from the state at the start of the loop. The integer overload
		// Random.Range(7,13) excludes 13, so Chase lasts 7 to 12 whole seconds.
		if(state == PacmamState.Scatter) yield return new WaitForSeconds(5); else yield return new WaitForSeconds(Random.Range(7,13));
		while(isManualChanging) yield return null;
		// This flips whatever state holds after the waits. If a forced Scatter was running when
		// the timer ran out, it ends by setting Chase, and this flips straight to Scatter.
		if(state == PacmamState.Scatter) state=PacmamState.Chase; else if(state == PacmamState.Chase) state=PacmamState.Scatter;		
	 }//while

	}

	/// <summary>
	/// The state changes before the first yield, so Update stops calling ChaseMovement from the
	/// next frame; Chase returns after 3 seconds.
	/// </summary>
	public IEnumerator changeStateManual()
	{
		isManualChanging = true;
		state=PacmamState.Scatter;
		yield return new WaitForSeconds(3);
		state=PacmamState.Chase;
		isManualChanging = false;
	}
 	 	 	 

	/// <summary>
	/// The same nextPoint flag is raised on arrival in both modes, so reaching the chase target
	/// also advances the scatter point.
	/// </summary>
	public IEnumerator freePointGenerator()
	{
		while (true) 
		{ 
			freePoint.x = Random.Range(packagePos01, packagePos02);
			freePoint.z = Random.Range(packagePos03, packagePos04);
			freePoint.y = transform.position.y;
			while (!this.nextPoint) yield return null;nextPoint=false;
		}
	}


 	
	public void Update ()
	{
		animation();	
		if (!agent.enabled) return;
		// Scatter is tested first. A forced Scatter started inside ChaseMovement only takes effect
		// on the following frame.
		if(state == PacmamState.Scatter) ScatterMovement();
		if(state == PacmamState.Chase) ChaseMovement();

	}
 
	public void animation()
	{	
	}

	public void ScatterMovement()
	{				
			goToPoint = freePoint;
			goToPoint.y = transform.position.y;			
			agent.speed = speed;				
			agent.Resume();
			agent.destination = goToPoint;	
						
			if(agent.remainingDistance < 1) 
			{
				animState = InhAnimState.Idle;
				agent.speed = 0.001f;			
				nextPoint = true;																											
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

	public void ChaseMovement()
	{
			// The target sits 0.5 units along the truck mesh's forward direction from the truck
			// position.
			goToPoint = truckTransform.position + (truckC.mesh.forward * .5f);
			goToPoint.y = transform.position.y;			
			agent.speed = speed;				
			agent.Resume();
			agent.destination = goToPoint;	

			// A squared speed under 2 means under about 1.41 units per second. At level 1 full
			// speed, 2, gives 4. This also holds while the agent is still accelerating from rest.
			if(agent.velocity.sqrMagnitude < 2f) 
			StartCoroutine(changeStateManual());		
			
			// Arrival handling matches Scatter: crawl speed plus the nextPoint signal.
			if(agent.remainingDistance < 1) 
			{
				animState = InhAnimState.Idle;
				agent.speed = 0.001f;			
				nextPoint = true;																											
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
