/*
 * Keeps the scene's inhabitants in two lists, free and busy. It creates new inhabitants from
 * prefabs loaded through Resources and moves them between the lists as they are sent to construct,
 * sent to seed or released. Every method that changes the lists then rewrites the total, free and
 * busy counts on the shared game progress object from the list sizes. On start it either spawns a
 * first pair of inhabitants or, while a saved level is being restored, waits for that to finish
 * and rebuilds the lists from the GameObject arrays that OnSerializing filled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SceneManager : MonoBehaviour
{
	private GameProgress gProgress;
	public bool isDebug = false;


	public int currentPrefabNumber = 0;
	
	
	/// <summary>
	/// These lists are not saved directly: OnSerializing copies them into the plain GameObject
	/// arrays below, and Start copies them back.
	/// </summary>
	[DoNotSerialize]
	public UnityScript.Lang.Array freeInhabitants; // array with all free inhabitants
	
	[DoNotSerialize]
	public UnityScript.Lang.Array busyInhabitants; // array with all busy inhabitants

	[SerializeThis]
	public GameObject[] freeInhabitantsJS; // array serialize
	[SerializeThis]
	public GameObject[] busyInhabitantsJS; // array serialize
	
	[DoNotSerialize]
	public CompilerGenerated.VoidCallable levelUpDelegate = delegate{};
	
	
	[DoNotSerialize]
	public string generateEvent = "";
	[DoNotSerialize]
	public bool generate = true;
	
	
	public virtual void Awake()
	{
		
		gameObject.tag = "SM";
			
		// The translation system is initialised only when no object tagged "Singleton" exists yet
		// in the scene.
		if(GameObject.FindGameObjectWithTag("Singleton")){
			return;
		}else{
			
			Debug.Log("init translate system");
			GameGlobal.GetInstance();
			GameGlobal.GetInstance().mTranslate.translate("init");
		}
		
	}
	
	public virtual IEnumerator Start()
	{
		
		
		generateEvent = "calimeroGame01";
		
		// gProgress must be assigned before createInhabitant runs, because every create call
		// writes counts into it.
		gProgress = GameGlobal.GetInstance().gameProgress;
		
		// On a fresh start, one random inhabitant is added to the free list. "InhabitantCalimero"
		// is then created with isGeneric false, so it is placed in the scene but not tracked, and
		// the free count reads 1.
		if (!LevelSerializer.IsDeserializing) 
		{
			freeInhabitants = new UnityScript.Lang.Array();
			busyInhabitants = new UnityScript.Lang.Array();
			createInhabitant();
			createInhabitant("InhabitantCalimero", false);
			
			
		}else{
			// The JS arrays hold saved data only after deserializing ends, so the coroutine yields
			// one frame at a time until then.
			while (LevelSerializer.IsDeserializing)
				yield return null;
			
			if (freeInhabitantsJS != null)
				freeInhabitants = new UnityScript.Lang.Array(freeInhabitantsJS);
			else
				freeInhabitants = new UnityScript.Lang.Array();
			
			if (busyInhabitantsJS != null)
				busyInhabitants = new UnityScript.Lang.Array(busyInhabitantsJS);
			else
				busyInhabitants = new UnityScript.Lang.Array();
			
			
			gProgress.totalInhabitants = freeInhabitants.Count + busyInhabitants.Count;
			gProgress.freeInhabitants = freeInhabitants.Count;
			gProgress.busyInhabitants = busyInhabitants.Count;
		}
		
		// On the fresh path this loop exits at once, because the flag was already false.
		while (LevelSerializer.IsDeserializing)
			yield return null;

		loadFromSaved();
		
		
		// Music starts half a second after the saved state has been loaded.
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine_Auto (GameGlobal.GetInstance().mMusic.mStart());
		
	}
	
	public virtual void OnSerializing()
	{
		// Null lists are replaced with empty ones so ToBuiltin always has a list to convert.
		if (freeInhabitants == null)
			freeInhabitants = new UnityScript.Lang.Array();
		if (busyInhabitants == null)
			busyInhabitants = new UnityScript.Lang.Array();
		
		freeInhabitantsJS = freeInhabitants.ToBuiltin(typeof(GameObject)) as GameObject[];
		busyInhabitantsJS = busyInhabitants.ToBuiltin(typeof(GameObject)) as GameObject[];
	}
	
	
	public virtual void loadFromSaved()
	{
	}
	
	
	public virtual void saveScene()
	{
	}

	
	public virtual void createInhabitant() // when click the build button, this is invoked
	{
		GameObject g = null;
		
		// Random.value lies in [0, 1], so the "InhabitantB" prefab is chosen about half the time.
		if(UnityEngine.Random.value <= 0.5f)
			g = (GameObject) Instantiate((GameObject) Resources.Load("InhabitantB", typeof(GameObject)));
		else
			g = (GameObject) Instantiate((GameObject) Resources.Load("Inhabitant", typeof(GameObject)));
		
		((Inhabitant)g.GetComponent(typeof(Inhabitant))).Spawn();
		freeInhabitants.Add(g);
		
		gProgress.totalInhabitants = freeInhabitants.Count + busyInhabitants.Count;
		gProgress.freeInhabitants = freeInhabitants.Count;
		gProgress.busyInhabitants = busyInhabitants.Count;
		
	}
	
	/// <summary>
	/// Unlike the random variant, this one puts the object at (-22, 0, 0) and updates the counts
	/// before calling Spawn.
	/// </summary>
	public virtual void createInhabitant(string prefabName)
	{
		GameObject g = (GameObject) Instantiate((GameObject) Resources.Load(prefabName, typeof(GameObject)));
		g.transform.position = new Vector3(-22, 0, 0);
		freeInhabitants.Add(g);
		
		gProgress.totalInhabitants = freeInhabitants.Count + busyInhabitants.Count;
		gProgress.freeInhabitants = freeInhabitants.Count;
		gProgress.busyInhabitants = busyInhabitants.Count;
		
		((Inhabitant)g.GetComponent(typeof(Inhabitant))).Spawn();
		
	}
	
	public virtual void createInhabitant(string prefabName, bool isGeneric)
	{
		GameObject g = (GameObject) Instantiate((GameObject) Resources.Load(prefabName, typeof(GameObject)));
		g.transform.position = new Vector3(-22, 0, 0);
		
		// With isGeneric false the object stays in the scene without being added to a list,
		// counted or spawned.
		if(isGeneric){
			freeInhabitants.Add(g);
			gProgress.totalInhabitants = freeInhabitants.Count + busyInhabitants.Count;
			gProgress.freeInhabitants = freeInhabitants.Count;
			gProgress.busyInhabitants = busyInhabitants.Count;	
			
			((Inhabitant)g.GetComponent(typeof(Inhabitant))).Spawn();
		}
		
	}
	
	
	public virtual void assignInhabitantsToConstruct(int minFreeInh, GameObject build)
	{
		
		// Check if there's enough free inhabitants
		if (freeInhabitants.Count < minFreeInh){
			return;
		}
		
		for (int i = 0; i < minFreeInh; i++) {
			
			GameObject inHabitant = (GameObject) freeInhabitants.Pop();
			busyInhabitants.Add(inHabitant);
			freeInhabitants.Remove(inHabitant);
			
			Inhabitant mInhabitant = (Inhabitant) inHabitant.GetComponent(typeof(Inhabitant));
			
			// The walk runs as a coroutine owned by this SceneManager rather than by the
			// inhabitant.
			StartCoroutine_Auto(mInhabitant.setGoToConstruct(build));
			
		}
		
		gProgress.totalInhabitants = freeInhabitants.Count + busyInhabitants.Count;
		gProgress.freeInhabitants = freeInhabitants.Count;
		gProgress.busyInhabitants = busyInhabitants.Count;
	}
	
	public virtual void assignInhabitantsToSeed(int kind, GameObject plant)
	{
		// With no free inhabitant nothing happens, and the plant is not marked by preSeed.
		if (freeInhabitants.Count > 0) {
			
			GameObject inHabitant = (GameObject) freeInhabitants.Pop();
			busyInhabitants.Add(inHabitant);
			freeInhabitants.Remove(inHabitant);
			
			Inhabitant mInhabitant = (Inhabitant) inHabitant.GetComponent(typeof(Inhabitant));
			((BuildingPlantation)(plant.GetComponent(typeof(BuildingPlantation)))).preSeed(); // pra evitar quando tem dois inhabitants indo plantar na mesma planta
			StartCoroutine_Auto(mInhabitant.setGoToSeed(kind, plant));
			
			gProgress.totalInhabitants = freeInhabitants.Count + busyInhabitants.Count;
			gProgress.freeInhabitants = freeInhabitants.Count;
			gProgress.busyInhabitants = busyInhabitants.Count;
		}
	}
	
	public virtual void inMediateConstruct(GameObject build)
	{
	}
	
	
	public virtual void setInhabitantFree(GameObject _inHabitant)
	{
		// If the object is not in the busy list, Remove changes nothing, but the object is still
		// added to the free list.
		busyInhabitants.Remove(_inHabitant);
		freeInhabitants.Add(_inHabitant);
		
		gProgress.totalInhabitants = freeInhabitants.Count + busyInhabitants.Count;
		gProgress.freeInhabitants = freeInhabitants.Count;
		gProgress.busyInhabitants = busyInhabitants.Count;
		
		Inhabitant mInhabitant = (Inhabitant) _inHabitant.GetComponent(typeof(Inhabitant));
		// setFree runs only after the lists and counts already show the inhabitant as free.
		mInhabitant.setFree();
	}
}
