/*
 * Sets up a Calimero inhabitant by attaching its "specialChar" model, wiring its animation and
 * navigation agent, and mapping animation states onto clips. Start takes one of three paths:
 * server loading hands setup to StartSerialized_server, a pending deserialization waits and then
 * borrows the model from a fresh prefab copy, and a normal spawn uses the model already under this
 * object. Every path then waits for deserialization to end and starts freePointGenerator. The
 * serialized counter reaches 2 once both the model step and the closing step have run.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InhabitantCalimero : Inhabitant
{
    #region common
    // Use this for initialization
    public override IEnumerator Start()
    {
        serialized = 0;
        GameProgress gProgress = GameGlobal.GetInstance().gameProgress;
        if(gProgress.serverLoading){
            // Started but not awaited, so Start falls through to the shared wait below, and this
            // coroutine's increment and the closing one may land in either order.
            StartCoroutine(StartSerialized_server());
        }
        else if (LevelSerializer.IsDeserializing)
        {
            while (LevelSerializer.IsDeserializing)
            {
                yield return null;
            }

            GameObject inHabitant = (GameObject)GameObject.Instantiate(Resources.Load("InhabitantCalimero", typeof(GameObject)));
            Transform ant = inHabitant.transform.Find("specialChar");
            ant.parent = transform;            
            ant.localPosition = Vector3.zero;
            ant.localRotation = Quaternion.identity;
            animTarget = (Animation)ant.GetComponent(typeof(Animation));
            mesh = ant;
            createAgent(mesh.gameObject);
            agent.enabled = true;
            skinedRender = ((Inhabitant)inHabitant.GetComponent(typeof(Inhabitant))).skinedRender;
            serialized++;
            // Runs after the model has been reparented, so the borrowed model survives while the
            // rest of the prefab copy is destroyed.
            Destroy(inHabitant);
        }
        else
        {
            animTarget = (Animation)transform.Find("specialChar").GetComponent(typeof(Animation));
            mesh = (Transform)transform.Find("specialChar").GetComponent(typeof(Transform));
            createAgent(mesh.gameObject);
			// Appends the scene manager's current prefab number and then post-increments it, so
			// each normally spawned inhabitant gets a distinct name suffix.
			gameObject.name = gameObject.name + string.Empty + (((SceneManager)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager))).currentPrefabNumber++);
			serialized++;
        }
        while (LevelSerializer.IsDeserializing) {
			yield return null;
			}

        StartCoroutine(freePointGenerator());
        serialized++;
    }

	public override IEnumerator StartSerialized_server(){
		isServerObject = true;
		while (LevelSerializer.IsDeserializing)
        {
            yield return null;
        }
        GameObject inHabitant = (GameObject)GameObject.Instantiate(Resources.Load("InhabitantCalimero", typeof(GameObject)));
        Transform ant = inHabitant.transform.Find("specialChar");
        ant.parent = transform;            
        ant.localPosition = Vector3.zero;
        ant.localRotation = Quaternion.identity;
        animTarget = (Animation)ant.GetComponent(typeof(Animation));
        mesh = ant;
        createAgent(mesh.gameObject);
        agent.enabled = true;
        skinedRender = ((Inhabitant)inHabitant.GetComponent(typeof(Inhabitant))).skinedRender;
        serialized++;
        Destroy(inHabitant);
	}
    public override void animation(){
        if(animState == InhAnimState.Idle) animTarget.CrossFade("Idle",.1f);
        if(animState == InhAnimState.Run)
        {
            // Run and Walk share the Walk clip and differ only in playback speed: full for Run,
            // half for Walk.
            animTarget["Walk"].speed = 1;
            animTarget.CrossFade("Walk",.1f);
        }
        if(animState == InhAnimState.Walk)
        {
            animTarget["Walk"].speed = .5f;
            animTarget.CrossFade("Walk",.1f);
        }
        if(animState == InhAnimState.Construct) animTarget.CrossFade("Work",.1f);        
    }
    #endregion
}
