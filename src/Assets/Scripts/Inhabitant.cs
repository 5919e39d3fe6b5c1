// Base of the village inhabitants: walks freely on the NavMesh, goes to a building to construct or to a plantation to seed, works there until it is freed.
using UnityEngine;
using System.Collections;

/// <summary>
/// animation() plays Run and Walk both on the "Walk" clip, at speed 1 and 0.5, and Construct on
/// "Work".
/// </summary>
public enum InhAnimState { Idle = 0, Walk, Construct, Run };

[System.Serializable]
public class Inhabitant : MonoBehaviour
{
	public InhState state = InhState.Free;
	public InhAnimState animState = InhAnimState.Idle;
	/// <summary>
	/// Full agent speed when heading to a building; free roaming uses half, so 3 gives 1.5.
	/// </summary>
	public float speed = 3;
	public bool quick = false;
	[DoNotSerialize]
	public Animation animTarget;
	[DoNotSerialize]
	public Transform mesh;
	[DoNotSerialize]
	public NavMeshAgent agent;
	[DoNotSerialize]
	public SkinnedMeshRenderer skinedRender;
	[DoNotSerialize]
	public Vector3 goToPoint;
	[DoNotSerialize]
	public Vector3 freePoint;
	[DoNotSerialize]
	public int goToPointState = 0;
	/// <summary>
	/// Set-up counter: Start raises it to 2 once the model, agent and roaming coroutine exist, and
	/// Update does nothing before that.
	/// </summary>
	[DoNotSerialize]
	public int serialized = 0;
	[DoNotSerialize]
	public bool isServerObject = false;
	public GameObject building;
	public int kindOfPlant = 0;

	public virtual IEnumerator Start()
	{
		serialized = 0;
		// A restored inhabitant waits for loading to end, then takes "specialChar" from a fresh
		// copy of its prefab and destroys the copy.
		if (LevelSerializer.IsDeserializing)
		{
			while (LevelSerializer.IsDeserializing) yield return null;
			// The prefab name is this object's name without "(Clone)", so "InhabitantB(Clone)"
			// loads "InhabitantB".
			GameObject inHabitant = (GameObject)Instantiate(Resources.Load(name.Replace("(Clone)", ""), typeof(GameObject)));
			Transform ant = inHabitant.transform.Find("specialChar");
			ant.parent = transform;
			ant.localPosition = Vector3.zero;
			ant.localRotation = Quaternion.identity;
			skinedRender = ((Inhabitant)inHabitant.GetComponent(typeof(Inhabitant))).skinedRender;
			Destroy(inHabitant);
		}
		animTarget = (Animation)transform.Find("specialChar").GetComponent(typeof(Animation));
		mesh = (Transform)transform.Find("specialChar").GetComponent(typeof(Transform));
		// The NavMeshAgent goes on the model child, not on this root, so the model is what moves.
		createAgent(mesh.gameObject);
		serialized++;
		StartCoroutine(freePointGenerator());
		serialized++;
	}

	public virtual IEnumerator StartSerialized_server()
	{
		yield break;
	}

	public virtual void createAgent(GameObject _object)
	{
		agent = (NavMeshAgent)_object.GetComponent(typeof(NavMeshAgent));
		if (!agent) agent = (NavMeshAgent)_object.AddComponent(typeof(NavMeshAgent));
	}

	public virtual void Spawn()
	{
		state = InhState.Free;
	}

	public virtual IEnumerator freePointGenerator()
	{
		while (true)
		{
			// Integer Random.Range excludes the maximum: x is -20..39, z is -10..39, and the pause
			// is 5..19 seconds.
			freePoint.x = Random.Range(-20, 40);
			freePoint.z = Random.Range(-10, 40);
			freePoint.y = mesh.position.y;

			yield return new WaitForSeconds(Random.Range(5, 20));
		}
	}

	public virtual void Update()
	{
		if (serialized < 2) return;

		animation();

		// With the agent off, the animation still plays but no movement runs.
		if (!agent.enabled) return;

		if (state == InhState.goToBuild || state == InhState.goToPlant)
			toObjectMove();
		else if (state == InhState.Free)
			freeMovement();
		else if (state == InhState.Construct || state == InhState.Seeding)
			ConstructMovement();
	}

	public virtual void animation()
	{
		if (animState == InhAnimState.Idle) animTarget.CrossFade("Idle", .1f);
		if (animState == InhAnimState.Run)
		{
			animTarget["Walk"].speed = 1;
			animTarget.CrossFade("Walk", .1f);
		}
		if (animState == InhAnimState.Walk)
		{
			animTarget["Walk"].speed = .5f;
			animTarget.CrossFade("Walk", .1f);
		}
		if (animState == InhAnimState.Construct) animTarget.CrossFade("Work", .1f);
	}

	public virtual void freeMovement()
	{
		goToPoint = freePoint;
		goToPoint.y = mesh.position.y;

		agent.speed = speed / 2;

		agent.Resume();
		agent.destination = goToPoint;

		// Within 1 unit it idles and crawls at 0.001 rather than stopping; the next frame sets
		// half speed and resumes again.
		if (agent.remainingDistance >= 1)
			animState = InhAnimState.Walk;
		else
		{
			animState = InhAnimState.Idle;
			agent.speed = 0.001f;
		}
	}

	public virtual void toObjectMove()
	{
		goToPoint = building.transform.position;
		goToPoint.y = mesh.position.y;

		agent.speed = speed;

		agent.Resume();
		agent.destination = goToPoint;

		// Runs until a path exists and the target is under 3 units away; on arrival the state
		// changes, so the building is told only once.
		if (agent.pathPending || agent.remainingDistance >= 3)
		{
			animState = InhAnimState.Run;
			return;
		}

		Building mBuilding = (Building)building.GetComponent(typeof(Building));
		// goToBuild becomes Construct; the other state reaching here, goToPlant, becomes Seeding
		// with the stored plant kind.
		if (state == InhState.goToBuild)
		{
			state = InhState.Construct;
			mBuilding.addInhabitantToConstruct(gameObject);
		}
		else
		{
			state = InhState.Seeding;
			mBuilding.addInhabitantToSeed(gameObject, kindOfPlant);
		}
	}

	public virtual void ConstructMovement()
	{
		animState = InhAnimState.Construct;

		// Stopped again every frame while working; freeMovement resumes the agent after setFree.
		agent.Stop(true);
	}

	public virtual IEnumerator setGoToConstruct(GameObject _building)
	{
		building = _building;
		state = InhState.goToBuild;
		// Not an iterator, so the state changes as soon as this is called, whether or not the
		// empty enumerator is run.
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}

	public virtual IEnumerator setGoToSeed(int _kind, GameObject _building)
	{
		kindOfPlant = _kind;
		building = _building;
		state = InhState.goToPlant;
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}

	public virtual void setFree()
	{
		// Clearing the building and returning to Free hands movement back to freeMovement on the
		// next Update.
		building = null;
		state = InhState.Free;
		animState = InhAnimState.Idle;
	}

	public virtual void ShowMesh(int _numMission)
	{
		skinedRender.enabled = true;
	}

	public virtual void unShowMesh(int _numMission)
	{
		skinedRender.enabled = false;
	}
}
