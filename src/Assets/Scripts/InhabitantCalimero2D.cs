/*
 * Drives a 2D Calimero inhabitant: it sets up a flat model with a fixed tilt, wanders between
 * random points, and mirrors the model horizontally to face its direction of travel. Start either
 * rebuilds the model from a fresh prefab copy after deserialization or uses the one already
 * attached, then starts freePointGenerator and caches the camera rig's right vector. Update waits
 * until Start has finished, then dispatches on state to toObjectMove, freeMovement or
 * ConstructMovement. The setGoTo methods and setFree only change state and target, and later
 * Update calls do the moving.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InhabitantCalimero2D : Inhabitant
{
	/// <summary>
	/// Right axis of the object tagged CamMove; freeMovement projects velocity onto it to choose
	/// which way the model faces.
	/// </summary>
	private Vector3 camTransformVector;
    #region common
    // Use this for initialization
    public override IEnumerator Start()
    {
        serialized = 0;
        if (LevelSerializer.IsDeserializing)
        {
            while (LevelSerializer.IsDeserializing)
            {
                yield return null;
            }

            GameObject inHabitant = (GameObject)GameObject.Instantiate(Resources.Load("InhabitantCalimero2D", typeof(GameObject)));
            Transform ant = inHabitant.transform.Find("Calimero_Ingame");
            Debug.Log("deserializando");

            ant.parent = transform;
            ant.localPosition = Vector3.zero;

            Vector3 newRotation = new Vector3(315f, 225, 0f);

            // Both branches apply the same 315, 225, 0 Euler rotation, so loaded and freshly
            // spawned models end up with the same orientation.
            Quaternion antRotation = ant.localRotation;
            antRotation.eulerAngles = newRotation;
            ant.localRotation = antRotation;

            animTarget = (Animation)transform.Find("Calimero_Ingame/Calimero_2D").GetComponent(typeof(Animation));

            mesh = ant;

            agent = (NavMeshAgent)GetComponent(typeof(NavMeshAgent));
            agent.enabled = true;
            // The agent lives on this object, so its tuning is copied from the prefab copy's agent
            // before that copy is destroyed.
            agent.acceleration = ((NavMeshAgent)inHabitant.GetComponent(typeof(NavMeshAgent))).acceleration;
            agent.angularSpeed = ((NavMeshAgent)inHabitant.GetComponent(typeof(NavMeshAgent))).angularSpeed;
            agent.stoppingDistance = ((NavMeshAgent)inHabitant.GetComponent(typeof(NavMeshAgent))).stoppingDistance;
          
            serialized++;
			Destroy(inHabitant);
        }
        else
        {
            Debug.Log("sin deserializar");
            animTarget = (Animation)transform.Find("Calimero_Ingame/Calimero_2D").GetComponent(typeof(Animation));
            mesh = (Transform)transform.Find("Calimero_Ingame").GetComponent(typeof(Transform));
            mesh.localPosition = Vector3.zero;

            Vector3 newRotation = new Vector3(315f, 225, 0f);

            Quaternion meshRotation = mesh.localRotation;
            meshRotation.eulerAngles = newRotation;
            mesh.localRotation = meshRotation;


            agent = (NavMeshAgent)GetComponent(typeof(NavMeshAgent));
            
            gameObject.name = gameObject.name + string.Empty + (((SceneManager)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager))).currentPrefabNumber++);
            serialized++;
        }
        while (LevelSerializer.IsDeserializing) yield return null;
        StartCoroutine(freePointGenerator());
		
		camTransformVector = GameObject.FindGameObjectWithTag("CamMove").transform.right;

        serialized++;
    }

	public override IEnumerator freePointGenerator(){
		while(true){
			
			// Integer Random.Range excludes the max, so x is -20 to 39, z is -10 to 39 and the
			// wait is 5 to 19 seconds; y follows the current height.
			freePoint.x = Random.Range(-20 , 40 );
			freePoint.z = Random.Range(-10 , 40 );
			freePoint.y = transform.position.y;
			
			yield return new WaitForSeconds(Random.Range(5 , 20 ));
		}
	}
	
    // Update is called once per frame.
    public override void Update()
    {
        // Start leaves serialized at 2 only after its last step, so this skips frames until setup
        // is done.
        if (serialized < 2) return;

        animation();

        if (!agent.enabled) return;

        if (state == InhState.goToBuild || state == InhState.goToPlant)
            toObjectMove();
        else if (state == InhState.Free)
        {
            freeMovement();
        }
        else if (state == InhState.Construct || state == InhState.Seeding)
        {
            ConstructMovement();
        }
    }//End(Update);
    #endregion
    public override void animation()
    {
    }//End(animation);

    public override void freeMovement()
    {        
		goToPoint = freePoint;
        goToPoint.y = transform.position.y;

        // Wanders at half speed. Within 1 unit of the point the agent is slowed to nearly zero
        // rather than stopped, and the state shows Idle.
        agent.speed = speed / 2;

		agent.Resume();
        agent.destination = goToPoint;

        if (agent.remainingDistance >= 1)
        {
			animState = InhAnimState.Walk; // Walking
			Vector3 velocity = agent.velocity;
			velocity.y = 0;
            // Example: velocity (2,0,0) with a right vector (1,0,0) gives a dot of 2, so scale.x
            // becomes -1. Dots between -0.1 and 0.1 keep the last facing.
            if (Vector3.Dot(velocity,camTransformVector) > 0.1f)
            {
                Vector3 scale = mesh.localScale;
                scale.x = -1;
                mesh.localScale = scale;
            }
			if (Vector3.Dot(velocity,camTransformVector) < -0.1f)
            {
                Vector3 scale = mesh.localScale;
                scale.x = 1;
                mesh.localScale = scale;
            }
        }//End(if remainintDistance);
        else
        {
			animState = InhAnimState.Idle; // Idle
			agent.speed = 0.001f;
        }//End(else remainingDistance);
    }//End(freeMovement);

    public override void ConstructMovement()
    {
		// Playing the construction animation
		animState = InhAnimState.Construct; // Work

		// Halts the agent while working; freeMovement calls Resume when the inhabitant wanders
		// again.
		agent.Stop(true);
    }//End(ConstructMovement);

    public override IEnumerator setGoToConstruct(GameObject _building)
    {
        building = _building;
        state = InhState.goToBuild;
        // Returns an empty enumerator without yielding; Update then moves the inhabitant through
        // toObjectMove.
        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }//End(setGoToConstruct);

    public override IEnumerator setGoToSeed(int _kind, GameObject _building)
    {
        kindOfPlant = _kind;
        building = _building;
        state = InhState.goToPlant;
        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }//End(setGoToSeed);

    public override void setFree()
    {
        building = null;
        state = InhState.Free;
        animState = InhAnimState.Idle;
    }//End(setFree);
}
