/*
 * Sets up an inhabitant whose body comes from the resource prefab named by prefabName. When
 * loading from a deserialized level or from the server, it first destroys every existing child,
 * then moves the specialChar child of a fresh prefab copy onto this object. A plain scene spawn
 * reuses the existing specialChar child and numbers the object's name. After startup,
 * freePointGenerator repeatedly picks a random point and keeps the character idle with its agent
 * stopped. animation maps animState to clips and plays nothing for Construct.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InhabitantSpecial : Inhabitant{
		
		/// <summary>
		/// Resource path passed to Resources.Load when the body is rebuilt. The prefab needs a
		/// specialChar child and an Inhabitant component, because the Find and cast below depend on
		/// both.
		/// </summary>
		public String prefabName;

        public override IEnumerator Start() {
            serialized = 0;
            var gProgress = GameGlobal.GetInstance().gameProgress;
            if (gProgress.serverLoading) {
                StartCoroutine(StartSerialized_server());
            } else {
                if (LevelSerializer.IsDeserializing) {
                    while (LevelSerializer.IsDeserializing) { yield return null; }
                    // The children are copied into an array before any are destroyed, so the loop
                    // does not change the collection it walks. This copy is made before the new
                    // specialChar is attached, so only the old children are destroyed.
                    var m_childs = new Transform[transform.GetChildCount()];
                    var m_numChilds = transform.GetChildCount();

                    for (int m_i = 0; m_i < transform.GetChildCount(); m_i++) {
                        m_childs[m_i] = transform.GetChild(m_i);
                    }

                    for (int m_i = 0; m_i < m_numChilds; m_i++) {
                        Destroy(m_childs[m_i].gameObject);
                    }

                    var inHabitant = (GameObject)Instantiate(Resources.Load(prefabName, typeof(GameObject)));
                    var ant = inHabitant.transform.Find("specialChar");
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
                } else {
                    animTarget = (Animation)transform.Find("specialChar").GetComponent(typeof(Animation));
                    mesh = (Transform)transform.Find("specialChar").GetComponent(typeof(Transform));
                    createAgent(mesh.gameObject);
                    gameObject.name = gameObject.name + "" + ((SceneManager)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager))).currentPrefabNumber++;
                    serialized++;
                }
            }
            while (LevelSerializer.IsDeserializing) { yield return null; }
            StartCoroutine(freePointGenerator());
            serialized++;
            // Runs after every startup path, so it replaces whatever speed was loaded or set by
            // default.
            speed = 3;
        }

        public override IEnumerator StartSerialized_server() {
		  while (LevelSerializer.IsDeserializing) { yield return null; }
		  var m_childs = new Transform[transform.GetChildCount()];
		  var m_numChilds = transform.GetChildCount();
		  for (int m_i = 0; m_i < transform.GetChildCount(); m_i++) {
		      m_childs[m_i] = transform.GetChild(m_i);
		  }
		  
		  for (int m_i = 0; m_i < m_numChilds; m_i++) {
		      Destroy(m_childs[m_i].gameObject);
		  }

		  var inHabitant = (GameObject)Instantiate(Resources.Load(prefabName, typeof(GameObject)));
		  var ant = inHabitant.transform.Find("specialChar");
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

		public override void animation() {
			if(animState == InhAnimState.Idle)
				animTarget.CrossFade("Idle", 0.1f);
			
			if(animState == InhAnimState.Run){
				animTarget["Walk"].speed = 1;
				animTarget.CrossFade("Walk", 0.1f);
			}
			
			if(animState == InhAnimState.Walk){
				animTarget["Walk"].speed = 1;
				animTarget.CrossFade("Walk", 0.1f);
			}
			
			// Returns without calling CrossFade, so the clip already playing keeps running.
			if(animState == InhAnimState.Construct)
				return;
		}
		
		/// <summary>
		/// Runs for the object's lifetime. Random.Range with int arguments excludes its maximum, so
		/// x falls in -20 to 39 and z in -10 to 39. The height stays at the body's current y.
		/// </summary>
		public override IEnumerator freePointGenerator(){
			while(true){
			freePoint.x = UnityEngine.Random.Range(-20, 40);
			freePoint.z = UnityEngine.Random.Range(-10, 40);
			freePoint.y = mesh.position.y;
			
			goToPointState = 0;
			animState = InhAnimState.Idle;
			
			// A near-zero speed together with Stop keeps the agent in place during the idle wait.
			agent.speed = 0.001f;
			agent.Stop(true);
			
			float mTime = 0;
			// Normally waits a whole number of seconds from 5 to 9, or 1 second when quick is set.
			if(!quick)
				mTime = UnityEngine.Random.Range(5, 10);
			else
				mTime = 1;
			
			while(mTime > 0){
				// If quick turns on during a long wait, the remaining time is cut to one second.
				if(quick && mTime > 1)
					mTime = 1;
					
				mTime -= Time.deltaTime;
				yield return null; }
			}
		}

}
