/*
 * Drives the building edit UI and the pointer handling for choosing, dragging and dropping
 * buildings. Each frame Update compares the three mode flags with the active state of the play,
 * edit and info panels and switches the panels when they differ. While editing, it passes input to
 * pickUpObjectRemove, which chooses a building into gProgress.lastBuilding, and to pickUpObject,
 * which drags that building. A press held on the chosen building for over 0.10 s lifts it, it
 * follows the ground point under the pointer, and after release it eases into place for 30 frames
 * before dropping with a squash, particles and sound. The isUpping flag is shared by the lift and
 * drop coroutines so they wait for each other.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MoveObject : MonoBehaviour
{

	/// <summary>
	/// Camera on the first child, used for every pointer ray; picking stops while it is disabled.
	/// </summary>
	private Camera mCam;
	private MoveCamera moveCam;
	/// <summary>
	/// Press state: -1 idle, 0 pressed on an object, small positive values are seconds held on the
	/// chosen building, 10 means dragging.
	/// </summary>
	private float clickState = -1;
	/// <summary>
	/// Frames since release. The drop runs while this is below 30, and 100 marks it finished.
	/// Dragging resets it to 0 each frame.
	/// </summary>
	private int waitFrames;
	/// <summary>
	/// Parent transform of the building being dragged; null when nothing is dragged.
	/// </summary>
	private Transform moveObject;
	/// <summary>
	/// Last grid X and Z the building was dragged to; the drop eases toward them and then snaps to
	/// them.
	/// </summary>
	private int lastX, lastZ;
	/// <summary>
	/// Mode requests. Update compares them with the panel objects' active state and switches the
	/// UI.
	/// </summary>
	public bool inEditAndRemoveMode = false;
	public bool inEditMode = false;
	public bool inInfoMode = false;
	public GameObject  playModeObj;
	public GameObject  editModeObj;
	public GameObject  infoModeObj;
	
	/// <summary>
	/// 0 while waiting, 1 after OK, -1 after cancel; only RemoveButton waits on it.
	/// </summary>
	private int dialogResult;
	public GenericButton dialogER_okButton;
	public GenericButton dialogER_cancelButton;
	/// <summary>
	/// Panels 00 to 02 are the edit controls, and 03 is the remove confirmation that replaces them.
	/// </summary>
	public GameObject  editRemoveModeObj00;
	public GameObject  editRemoveModeObj01;
	public GameObject  editRemoveModeObj02;
	public GameObject  editRemoveModeObj03;
	
	protected GameProgress gProgress; 
	protected SceneManager sManager;
	
	public GenericButton closeInfoButton;
	public GenericButton closeEditRemoveButton;
	
	/*When up a building in movement*/
	private float xOffset = 0.0f;
	/// <summary>
	/// Distance on X and Z between the ground point first hit and the building position, so
	/// dragging keeps the grab point under the pointer instead of jumping.
	/// </summary>
	private float zOffset = 0.0f;
	
	/// <summary>
	/// 0 idle, 1 while the lift animation runs, -1 while the drop runs. lerpUp and lerpDown stop
	/// once it leaves their value.
	/// </summary>
	private int isUpping = 0;
	
	/*Caer Particle effect*/
	private Transform mCaerParticle;
	private AudioSource mCaerSound;
	/// <summary>
	/// Shown only when the selected building cannot rotate.
	/// </summary>
	public Renderer nopRotate;
	public TextMesh costText;
	
	/*Cancel will be used only for remove help*/
	
	// Use this for initialization
	virtual public void Start ()
	{
		// Caches shared objects, resets all modes to play with the edit, info and remove panels
		// hidden, and subscribes the dialog and close buttons. The objects tagged "SM",
		// "caerParticle" and "caerSound" must exist.
		gProgress = GameGlobal.GetInstance().gameProgress;
		
		sManager = (SceneManager)GameObject.FindGameObjectWithTag("SM").GetComponent(typeof(SceneManager));
		
		moveCam = (MoveCamera)GetComponent(typeof(MoveCamera));
		mCam = (Camera)transform.GetChild(0).GetComponent(typeof(Camera));
		
		inEditMode = false;
		inEditAndRemoveMode = false;
		inInfoMode = false;
		
		editModeObj.active = false;
		editRemoveModeObj00.active = false;
		editRemoveModeObj01.active = false;
		editRemoveModeObj02.active = false;
		editRemoveModeObj03.active = false;
		infoModeObj.active = false;
		
		
		moveCam.shouldMove = true;
		
		closeInfoButton.clickDelegate += closeInfoButton_click;
		closeEditRemoveButton.clickDelegate += closeEditRemoveButton_click;
		
		dialogER_okButton.clickDelegate += dialogER_okButton_click;
		dialogER_cancelButton.clickDelegate += dialogER_cancelButton_click;
		
		mCaerParticle = GameObject.FindGameObjectWithTag("caerParticle").transform;
		mCaerSound = (AudioSource)GameObject.FindGameObjectWithTag("caerSound").GetComponent(typeof(AudioSource));
	}
	
	/// <summary>
	/// Does nothing unless edit-and-remove mode is on; otherwise it clears the selection so the
	/// next click in pickUpObjectRemove can choose another building.
	/// </summary>
	virtual public void closeAndOpenEditAndRemoveMode()
	{

		if(inEditAndRemoveMode == false)
			return;
		
		gProgress.lastBuilding = null;
		
		inEditAndRemoveMode = true;
	}
	
	/// <summary>
	/// Coroutine that swaps the edit panels for the confirmation panel and waits frame by frame
	/// until a dialog button sets dialogResult.
	/// </summary>
	virtual public IEnumerator RemoveButton(GameObject  _lastBuilding)
	{
		editRemoveModeObj00.active = false;
		editRemoveModeObj01.active = false;
		editRemoveModeObj02.active = false;
		editRemoveModeObj03.active = true;
		
		dialogResult = 0;
		while(dialogResult == 0)
			yield return null;
		
		if(dialogResult == 1)
		{
			// OK charges the building's removal cost from soft money, then leaves both edit modes
			// so the next Update restores the play UI.
			gProgress.soft_money -= ((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).softMoneyToRemove;
			
			inEditAndRemoveMode = false;
			inEditMode = false;
			
			if(gProgress.lastBuilding.GetComponent(typeof(BuildingDecor01)))
				((BuildingDecor01)gProgress.lastBuilding.GetComponent(typeof(BuildingDecor01))).CancelBuilding();
			
			// Destruction is delayed 0.1 s by DestroyBuilding; the selection is cleared right
			// away.
			if(gProgress.lastBuilding)
				StartCoroutine(DestroyBuilding(gProgress.lastBuilding));
			
			gProgress.lastBuilding = null;
			gProgress.minNumLastBuilding = -1;
			
		}
		else if(dialogResult == -1)
		{
					// Cancel puts the edit panels back and keeps the building selected.
					editRemoveModeObj03.active = false;
					editRemoveModeObj00.active = true;
					editRemoveModeObj01.active = true;
					editRemoveModeObj02.active = true;
		}
		
		// Resets the result so a later RemoveButton waits again.
		dialogResult = 0;
	}
	
	virtual public IEnumerator DestroyBuilding(GameObject  mObject)
	{
		yield return new WaitForSeconds(0.1f);
		Destroy(mObject);
	}
	
	/// <summary>
	/// Turns the mode flags into UI changes, then routes input. The leave-edit and leave-info
	/// branches run before anything else, and input is only handled in frames where no mode is
	/// being left.
	/// </summary>
	virtual public void  Update ()
	{
		// Entering edit-and-remove mode starts with no selection and forces inEditMode on, which
		// the next block turns into the edit UI.
		if(inEditAndRemoveMode == true && inEditMode == false)
		{
			gProgress.lastBuilding = null;
			inEditMode = true;
			
			editRemoveModeObj00.active = true;
			editRemoveModeObj01.active = true;
			editRemoveModeObj02.active = true;
			
		}
		
		// editModeObj.active doubles as a "UI already switched" marker, so this runs once per
		// entry into edit mode.
		if(inEditMode == true && editModeObj.active == false)
		{
			playModeObj.active = false;
			editModeObj.active = true;
			
			infoModeObj.active = false;
			editRemoveModeObj00.active = true;
			
			checkRotate();
		}
		
		// Leaving edit mode restores the play UI and camera movement and hides every remove panel,
		// including the confirmation.
		if(inEditMode == false && editModeObj.active == true)
		{
			playModeObj.active = true;
			infoModeObj.active = false;
			
			editModeObj.active = false;
			
			moveCam.shouldMove = true;
			
			editRemoveModeObj00.active = false;
			editRemoveModeObj01.active = false;
			editRemoveModeObj02.active = false;
			editRemoveModeObj03.active = false;
		}
		else if(inInfoMode == false && infoModeObj.active == true)
		{
			playModeObj.active = true;
			infoModeObj.active = false;
			
			editModeObj.active = false;
			
			moveCam.shouldMove = true;
		}
		else
		{
		
		// Entering info mode slides the info panel in via showMode.
		if(inInfoMode == true && infoModeObj.active == false)
		{
			StartCoroutine(showMode(infoModeObj.transform));
			
			playModeObj.active = false;
			editModeObj.active = false;
			
			infoModeObj.active = true;
			
		}
		
		if(inEditMode == false)
			return;
		
		// Both pickers can run in one frame. pickUpObjectRemove only selects while nothing is
		// chosen, and pickUpObject only runs once something is.
		if(inEditAndRemoveMode == true)
			pickUpObjectRemove();
		
		if(gProgress.lastBuilding)		
			pickUpObject();
		}
	}
	
	/// <summary>
	/// Puts the panel at local x = 5 and for 2 seconds moves x toward 0 by a fraction of
	/// deltaTime*10 per frame. At 60 fps that is about 1/6 of the remaining gap, so 5 becomes about
	/// 4.17 after one frame.
	/// </summary>
	virtual public IEnumerator showMode(Transform mTransform)
	{
		Vector3 startPos = mTransform.localPosition;
		startPos.x = 5;
		mTransform.localPosition = startPos;
		
		float mTime = 0;
		while(mTime < 2)
		{
		Vector3 pos = mTransform.localPosition;
		pos.x = Mathf.Lerp(mTransform.localPosition.x, 0, Time.deltaTime * 10);
		mTransform.localPosition = pos;
		mTime+=Time.deltaTime;
		yield return null;
		}
		
	}
	
	/// <summary>
	/// With no selection the indicator is left as it was.
	/// </summary>
	virtual public void checkRotate()
	{
		if(gProgress.lastBuilding == null)
			return;
		
		nopRotate.enabled = false;
		if(	((Building)(gProgress.lastBuilding.GetComponent(typeof(Building)))).canRotate == false)
		{
			nopRotate.enabled = true;
		}
	}
	
	/// <summary>
	/// Chooses a building on layer 9 when the pointer is pressed and then released over it. It is
	/// skipped while a popup above level 1 is open, the camera is off, or more than one finger
	/// touches.
	/// </summary>
	virtual public void pickUpObjectRemove ()
	{
		/*for use only on InteractiveLayer*/
		int interactiveLayerMask = 1 << 9;
		/*Only pick up if PopUp are closed*/	
		if(gProgress.currentPopUpLevel > 1)
		{
			return;	
		}
		
		/*Only one camera its enabled*/
		if(mCam.enabled == false)
		{
			return;
		}			
		
		/*Only pick up with one finger*/
		if(Input.touchCount > 1)
		{
			return;			
		}
			

		// On release only the first hit is acted on: it is either rejected or selected, and both
		// paths return.
		if(Input.GetMouseButtonUp(0))
		{
			RaycastHit[] hits;
			Ray ray = mCam.ScreenPointToRay(Input.mousePosition);
			
				hits = Physics.RaycastAll(ray, 100, interactiveLayerMask);
				for (int i=0; i<hits.Length; i++)
			{
		
				if(clickState == 0)
				{
					if(gProgress.lastBuilding == null)
					{
				
						// Rejected when its SueloCollider child has a CheckPlacingFixedPos, when
						// canEdit is false, or while it is in the Construct, PreSeeding or Seeding
						// state.
						if(((CheckPlacingFixedPos)hits[i].collider.transform.parent.FindChild("SueloCollider").GetComponent(typeof(CheckPlacingFixedPos))) )
						{
							clickState = -1;
							return;							
						}
					
						if(((Building)hits[i].collider.transform.parent.GetComponent(typeof(Building))).canEdit == false)
						{
							clickState = -1;
							return;
						}
				
						if(((Building)hits[i].collider.transform.parent.GetComponent(typeof(Building))).state == BuildingState.Construct)
						{
							clickState = -1;
							return;
						}
				
						if(((Building)hits[i].collider.transform.parent.GetComponent(typeof(Building))).state == BuildingState.PreSeeding)
						{
							clickState = -1;
							return;
						}
						if(((Building)hits[i].collider.transform.parent.GetComponent(typeof(Building))).state == BuildingState.Seeding)
						{
							clickState = -1;
							return;
						}

			
						// The collider's parent is the building root.
						gProgress.lastBuilding = hits[i].collider.transform.parent.gameObject;
			
						((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).toEditAndRemoveBuildingStart();
			
						clickState = -1;
						/*Make cost text up*/
						string cText = "Remove Cost : ";
						cText = GameGlobal.GetInstance().mTranslate.translate(cText);
						string cTex2 = "cannot be deleted";
						cTex2 = GameGlobal.GetInstance().mTranslate.translate(cTex2);
						
						// Cost label is the translated prefix plus softMoneyToRemove, or plus the
						// translated "cannot be deleted". It is copied to the label's first child
						// TextMesh.
						if( ((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).canRemove)
							costText.text = cText + ((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).softMoneyToRemove;
						else
							costText.text = cText + cTex2;
						
						((TextMesh)costText.transform.GetChild(0).GetComponent(typeof(TextMesh))).text = costText.text;
						
						checkRotate();
						return;
					}
				}
			
			}
			// Any release that did not select clears the press.
			clickState = -1;
		}
		else if(Input.GetMouseButtonDown(0))
 		{
			
			RaycastHit[] hits;
			Ray ray = mCam.ScreenPointToRay(Input.mousePosition);
			// A press only counts if the ray hits something on layer 9.
			hits = Physics.RaycastAll(ray, 100, interactiveLayerMask);
			for (int i=0; i<hits.Length; i++)
			{
				 clickState = 0;
				  break;
			}
		}
	}
	
	/// <summary>
	/// Drags the already chosen building. Press marks it, a hold longer than 0.10 s lifts it, and
	/// holding moves it. Release snaps the drag to -1, and the following frames ease it into place
	/// and drop it.
	/// </summary>
	virtual public void pickUpObject ()
	{
		
		/*mask for interactive layer = 9*/
		int interactiveLayerMask = 1 << 9;
		
		/*Only pick up if PopUp are closed*/	
		if(gProgress.currentPopUpLevel > 1)
		{
			return;	
		}
		
		/*Only one camera its enabled*/
		if(mCam.enabled == false)
		{
			return;
		}		
		
		/*Only pick up with one finger*/
		if(Input.touchCount > 1)
		{
			return;			
		}
		
		// Buildings with canMove false ignore all drag input.
		if(!((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).canMove)
			return;
		
		
		
		if(Input.GetMouseButtonUp(0))
		{
			RaycastHit[] hits;
			Ray ray = mCam.ScreenPointToRay(Input.mousePosition);
			hits = Physics.RaycastAll(ray, 100, interactiveLayerMask);
			// On release camera panning is turned back on only if the ray hits something on layer
			// 9. The drop itself starts on the next frame, in the not-held branch.
			for (int i=0; i<hits.Length; i++)
			{
					clickState = -1;
					moveCam.shouldMove = true;
			}
			
			clickState = -1;
		}
		else if(Input.GetMouseButtonDown(0))
 		{
			RaycastHit[] hits;
			Ray ray = mCam.ScreenPointToRay(Input.mousePosition);
			
			hits = Physics.RaycastAll(ray, 100, interactiveLayerMask);
			for (int i=0; i<hits.Length; i++)
			{
				// Only a press on the chosen building arms the drag and flags it as mooving.
				if(gProgress.lastBuilding == hits[i].collider.transform.parent.gameObject)
				{
					/*Set state for start clicking on maybe touched building*/
					clickState = 0;
					((Building)hits[i].collider.transform.parent.GetComponent(typeof(Building))).mooving = true;
				}
			}
		}
		else
		{
			RaycastHit[] hits;
			Ray ray;
			Ray rayOut;
			RaycastHit hitOut;
			
			if(Input.GetMouseButton(0))
			{
				ray = mCam.ScreenPointToRay(Input.mousePosition);
				
				/// here start lift up
				if(!(clickState < 0) && !(clickState >= 10))
				{
					// Hold timing counts only while the pointer stays on the chosen building. If
					// the building has a parent transform the timer is held at 0. At 60 fps about
					// 7 frames (7 × 0.0167 ≈ 0.117 s) pass 0.10.
					hits = Physics.RaycastAll(ray, 100, interactiveLayerMask);
					for (int i=0; i<hits.Length; i++)
					{
						if(!(clickState < 0) && !(clickState >= 10))
						{	
							if(gProgress.lastBuilding == hits[i].collider.transform.parent.gameObject)
							{
								
									if(gProgress.lastBuilding.transform.parent == null)
									{
										clickState += Time.deltaTime;
									}
									else
									{
										clickState = 0;
									} 
									
									if (clickState > 0.10f)
						
									{
										// Lift starts on the constructed object, and the offset is
										// taken from the ground point under the pointer now.
										StartCoroutine(noticeIsMovable(((Building)hits[i].collider.transform.parent.GetComponent(typeof(Building))).constructedObject.transform));
									
										clickState = 10;
									 
									 	moveCam.shouldMove = false;
										moveObject = hits[i].collider.transform.parent;
										calculateOffset();
										break;
									}
								}
						}
					}
				}
				
				/// here move object
				rayOut = mCam.ScreenPointToRay(Input.mousePosition);
				hitOut = new RaycastHit();
				
				// While dragging, the building eases toward the even-rounded ground point on layer
				// 8 minus the grab offset. It moves about 1/6 of the gap per frame at 60 fps.
				if(clickState == 10)
				{
				
				/*mask for suelo = 8*/
				if(Physics.Raycast(rayOut, out hitOut, 100, (1 << 8)))
				{
				
					moveCam.shouldMove = false;
					clickState = 10;
					
					Vector3 movePos = moveObject.position;
					movePos.x = Mathf.Lerp(moveObject.position.x, Utils.roundToEven(hitOut.point.x - xOffset), Time.deltaTime * 10);
					moveObject.position = movePos;
					movePos = moveObject.position;
					movePos.z = Mathf.Lerp(moveObject.position.z, Utils.roundToEven(hitOut.point.z - zOffset), Time.deltaTime * 10);
					moveObject.position = movePos;
					lastX = Utils.roundToEven(hitOut.point.x - xOffset);
					lastZ = Utils.roundToEven(hitOut.point.z - zOffset);
					
					// Keeps the drop countdown at 0 so it restarts after each release.
					waitFrames = 0;
				}
				}
			}
			else
			{
				// After release: frame 0 starts the drop animation, frames 0 to 29 ease toward
				// lastX and lastZ, and frame 30 snaps there exactly. The moveObject checks let the
				// countdown pass harmlessly when nothing was dragged.
				if(waitFrames < 30)
				{
					if(waitFrames == 0)
					{
						if(moveObject)
							StartCoroutine(scaleDown(((Building)moveObject.GetComponent(typeof(Building))).constructedObject.transform));
					}
					
					waitFrames++;
					
					if(moveObject)
					{
						Vector3 dropPos = moveObject.position;
						dropPos.x = Mathf.Lerp(moveObject.position.x, lastX, Time.deltaTime * 10);
						moveObject.position = dropPos;
					}
					
					if(moveObject)
					{
						Vector3 dropPos = moveObject.position;
						dropPos.z = Mathf.Lerp(moveObject.position.z, lastZ, Time.deltaTime * 10);
						moveObject.position = dropPos;
					}
					
					// At frame 30 the building is placed exactly, EndMoveEditing is started,
					// mooving is cleared, and the countdown is parked at 100.
					if(waitFrames == 30)
					{
						if(moveObject)
						{
							Vector3 finalPos = moveObject.position;
							finalPos.x = lastX;
							moveObject.position = finalPos;
						}
						
						if(moveObject)
						{
							Vector3 finalPos = moveObject.position;
							finalPos.z = lastZ;
							moveObject.position = finalPos;
						}
						
						if(moveObject)
						{
								if(moveObject.GetComponent(typeof(Building)))
								{
									StartCoroutine(((Building)moveObject.GetComponent(typeof(Building))).EndMoveEditing());
								}
						}
						if(moveObject)
						{	
								if(moveObject.GetComponent(typeof(Building)))
								{
									((Building)moveObject.GetComponent(typeof(Building))).mooving = false;
								}
						}
						
						moveObject = null;
						waitFrames = 100;
					}
				}
				else
				{
					
					// Runs on every idle frame once the drop has finished, keeping the drag state
					// reset and the camera free.
					moveObject = null;
					clickState = -1;
					moveCam.shouldMove = true;
					waitFrames = 100;
				}
			}
		}

	}
	
	/// <summary>
	/// Waits until no lift or drop is running, then claims the isUpping flag for the lift.
	/// </summary>
	virtual public IEnumerator noticeIsMovable(Transform mTransform)
	{
		while(isUpping != 0)
			yield return null;
		isUpping = 1;			
		StartCoroutine(scaleUp(mTransform));	
		
	}
	
	/// <summary>
	/// Waits for any running lift, then drops the object to y = 0 with lerpDown. Next it squashes X
	/// down to 0.85 while Z grows, stretches X to 1.15, settles back to 1, and releases the flag.
	/// </summary>
	virtual public IEnumerator scaleDown(Transform mTransform)
	{	
		while(isUpping != 0)
			yield return null;
		
		isUpping = -1;	
		
		yield return StartCoroutine(lerpDown(mTransform));	
		
		// From X = 1 at 2 per second, the squash takes about 0.075 s.
		while(mTransform.localScale.x > 0.85f)
		{
			Vector3 scale = mTransform.localScale;
			scale.x = scale.x - Time.deltaTime * 2;
			scale.y = scale.y - Time.deltaTime * 1;
			scale.z = scale.z + Time.deltaTime * 2;
			mTransform.localScale = scale;
			yield return null;
		}
		
		while(mTransform.localScale.x < 1.15f)
		{
			Vector3 scale = mTransform.localScale;
			scale.x = scale.x + Time.deltaTime * 2;
			scale.y = scale.y + Time.deltaTime * 1;
			scale.z = scale.z - Time.deltaTime * 2;
			mTransform.localScale = scale;
			yield return null;
		}
		
		while(mTransform.localScale.x > 1)
		{
			Vector3 scale = mTransform.localScale;
			scale.x = scale.x - Time.deltaTime * 2;
			scale.y = scale.y - Time.deltaTime * 1;
			scale.z = scale.z + Time.deltaTime * 2;
			mTransform.localScale = scale;
			yield return null;
		}
	
		mTransform.localScale = new Vector3(1,1,1);
		isUpping = 0;
	}
	
	/// <summary>
	/// Falls at 40 units per second, adding deltaTime to that speed each frame, until y reaches 0
	/// or the flag changes. The particle is then placed 1 unit above the parent's "center" child, y
	/// is snapped to 0, and the effects play.
	/// </summary>
	virtual public IEnumerator lerpDown(Transform mTransform)
	{
		float yPos = mTransform.position.y;
		float mGravity = 40;
		while(isUpping == -1 && mTransform.position.y > 0)
		{	
			Vector3 pos = mTransform.position;
			pos.y = mTransform.position.y - Time.deltaTime *mGravity;
			mTransform.position = pos;
			mGravity+= Time.deltaTime;
			yield return null;
		}
		mCaerParticle.position = mTransform.parent.Find("center").position;
		Vector3 particlePos = mCaerParticle.position;
		particlePos.y = mCaerParticle.position.y + 1;
		mCaerParticle.position = particlePos;
		
		Vector3 groundPos = mTransform.position;
		groundPos.y = 0;
		mTransform.position = groundPos;
		playParticle();
	}
	
	virtual public void playParticle()
	{
		((ParticleSystem)mCaerParticle.GetComponent(typeof(ParticleSystem))).Play();
		mCaerSound.Play();
	}
	
	/// <summary>
	/// Squashes X and Y to 0.75 while Z grows, stretches to 1.25, then starts lerpUp while settling
	/// back to 1. Resetting isUpping to 0 at the end also ends lerpUp.
	/// </summary>
	virtual public IEnumerator scaleUp(Transform mTransform)
	{	
		while(mTransform.localScale.x > 0.75f)
		{
			Vector3 scale = mTransform.localScale;
			scale.x = scale.x - Time.deltaTime * 3;
			scale.y = scale.y - Time.deltaTime * 3;
			scale.z = scale.z + Time.deltaTime * 4;
			mTransform.localScale = scale;
			yield return null;
		}
		
		while(mTransform.localScale.x < 1.25f)
		{
			Vector3 scale = mTransform.localScale;
			scale.x = scale.x + Time.deltaTime * 3;
			scale.y = scale.y + Time.deltaTime * 3;
			scale.z = scale.z - Time.deltaTime * 4;
			mTransform.localScale = scale;
			yield return null;
		}
		
		// lerpUp runs at the same time as the settle loop, so the lift height depends on how long
		// that loop lasts.
		StartCoroutine(lerpUp(mTransform));
		
		while(mTransform.localScale.x > 1)
		{
			Vector3 scale = mTransform.localScale;
			scale.x = scale.x - Time.deltaTime * 3;
			scale.y = scale.y - Time.deltaTime * 3;
			scale.z = scale.z + Time.deltaTime * 4;
			mTransform.localScale = scale;
			yield return null;
		}
		
		mTransform.localScale = new Vector3(1,1,1);
		isUpping = 0;
	}
	
	virtual public IEnumerator lerpUp(Transform mTransform)
	{	float yPos = mTransform.position.y;
		// Eases toward 5 units above the start and stops at 4 above, or when isUpping is no longer
		// 1.
		while(isUpping == 1 && mTransform.position.y < yPos+4)
		{
			Vector3 pos = mTransform.position;
			pos.y = Mathf.Lerp(mTransform.position.y, yPos+5, Time.deltaTime * 7);
			mTransform.position = pos;
			yield return null;
		}
		
	}
	
	/// <summary>
	/// If the pointer ray misses the ground layer, both offsets stay 0 and the building centers
	/// under the pointer.
	/// </summary>
	virtual public void calculateOffset(){
		Ray ray = mCam.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		xOffset = 0;
		zOffset = 0;
		if(Physics.Raycast(ray, out hit, 100, (1<<8))){
			xOffset = hit.point.x - moveObject.position.x ;
			zOffset = hit.point.z - moveObject.position.z;
		}
	}
	
	/// <summary>
	/// Ends RemoveButton's wait with a confirm.
	/// </summary>
	virtual public void dialogER_okButton_click()
	{
		dialogResult = 1;
	}
	
	virtual public void dialogER_cancelButton_click()
	{
		dialogResult = -1;
	}
	
	/// <summary>
	/// Closing info only clears the flag, construct selection and popup level; Update restores the
	/// play UI next frame.
	/// </summary>
	virtual public void closeInfoButton_click()
	{
		inInfoMode = false;
		gProgress.lastBuildingInConstruct = null;
		gProgress.currentPopUpLevel = 1;
		
		((ClickBuilding)GetComponent(typeof(ClickBuilding))).removeDelegates();
	}
	
	/// <summary>
	/// With a building chosen, edit mode is left only when its CheckPlacing.canPlaceIt is 0;
	/// otherwise nothing changes and editing continues.
	/// </summary>
	virtual public void closeEditRemoveButton_click()
	{
		if(gProgress.lastBuilding)
		{
			CheckPlacing mCheckPlacing = (CheckPlacing)gProgress.lastBuilding.transform.FindChild("SueloCollider").GetComponent(typeof(CheckPlacing));
			if(mCheckPlacing.canPlaceIt == 0)
			{
				// The flags are cleared on the MoveObject found by the "CamMove" tag, and the
				// final rotation is stored in gProgress.
				gProgress.lastRotationBuilding = gProgress.lastBuilding.transform.rotation.eulerAngles.y;
				((Building)gProgress.lastBuilding.GetComponent(typeof(Building))).toEditAndRemoveBuildingEnd();
				((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditAndRemoveMode = false;
				((MoveObject)GameObject.FindGameObjectWithTag("CamMove").GetComponent(typeof(MoveObject))).inEditMode = false;
				
				gProgress.lastBuilding = null;
			}
		}
		else
		{
			// With nothing chosen, both edit flags are cleared directly.
			inEditAndRemoveMode = false;
			inEditMode = false;
			
			gProgress.lastBuilding = null;
		}
	}
	
	
}
