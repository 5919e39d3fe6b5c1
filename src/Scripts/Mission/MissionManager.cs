/*
 * Coordinates mission progress and the mission dialog popups for one scene. GetMissions collects a
 * SuperMission list and 28 per-character SimpleMission lists from named child transforms,
 * numbering the owners 1 to 28 in the same order GetPjNum uses, and records which missions are in
 * state 2 (or, for super missions, state 2 or 10). Game events arrive through ConstructedBuilding,
 * NewObject, NewEvento, NewVegetable and CollectedVegetable, which start each mission's matching
 * coroutine on this component. The show methods claim gProgress.currentPopUpLevel by setting it to
 * 100, fill the shared dialog array and run processDialog, whose ending calls exitDialog or
 * nextDialog to release the popup or move a conversation to its next page.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using Boo.Lang;

/// <summary>
/// Finds the SuperMission and SimpleMission components, forwards events to them, activates them one
/// step at a time and shows their texts. The mission arrays stay null until GetMissions has run, so
/// every broadcast method needs Start, or a direct GetMissions call, to have happened first.
/// </summary>
[Serializable]
public class MissionManager : MonoBehaviour
{
	/// <summary>
	/// Container under this transform whose children each carry a SuperMission. Like every
	/// Transform field below, it is found by name in GetMissions and looked up again on every call,
	/// including the calls made after a level load.
	/// </summary>
	[DoNotSerialize]
	public Transform superMission;

	/// <summary>
	/// Container for one character's SimpleMission children. The containers from here down follow
	/// the fixed order in which GetMissions numbers owners 1 to 28 through pj_owned.
	/// </summary>
	[DoNotSerialize]
	public Transform simpleMissions_Abrogio;

	[DoNotSerialize]
	public Transform simpleMissions_Alfredo;

	[DoNotSerialize]
	public Transform simpleMissions_Calimero;

	[DoNotSerialize]
	public Transform simpleMissions_Camila;

	[DoNotSerialize]
	public Transform simpleMissions_Cesira;

	[DoNotSerialize]
	public Transform simpleMissions_Children;

	[DoNotSerialize]
	public Transform simpleMissions_Cot;

	[DoNotSerialize]
	public Transform simpleMissions_Galletoni;

	[DoNotSerialize]
	public Transform simpleMissions_Gigi;

	[DoNotSerialize]
	public Transform simpleMissions_Giobatta;

	[DoNotSerialize]
	public Transform simpleMissions_Giovanni;

	[DoNotSerialize]
	public Transform simpleMissions_Gustavo;

	[DoNotSerialize]
	public Transform simpleMissions_Jojo;

	[DoNotSerialize]
	public Transform simpleMissions_Kinos;

	[DoNotSerialize]
	public Transform simpleMissions_Lila;

	[DoNotSerialize]
	public Transform simpleMissions_Mayor;

	[DoNotSerialize]
	public Transform simpleMissions_Mot;

	[DoNotSerialize]
	public Transform simpleMissions_Papi;

	[DoNotSerialize]
	public Transform simpleMissions_Papo;

	[DoNotSerialize]
	public Transform simpleMissions_Paulo;

	[DoNotSerialize]
	public Transform simpleMissions_Pierrot;

	[DoNotSerialize]
	public Transform simpleMissions_Pilou;

	[DoNotSerialize]
	public Transform simpleMissions_Pot;

	[DoNotSerialize]
	public Transform simpleMissions_Gallatec;

	[DoNotSerialize]
	public Transform simpleMissions_Sarah;

	[DoNotSerialize]
	public Transform simpleMissions_Valeriano;

	[DoNotSerialize]
	public Transform simpleMissions_Vielo;

	[DoNotSerialize]
	public Transform simpleMissions_Pepe;

	/// <summary>
	/// Filled in the child order of superMission. activeNewSuperMission walks it in that order, so
	/// the hierarchy order decides which super mission unlocks next.
	/// </summary>
	[DoNotSerialize]
	public SuperMission[] mSuperMissions;

	/// <summary>
	/// One array per character, rebuilt by GetMissions in child order. activeNewMissions searches
	/// it for the entry whose numMission matches the requested step.
	/// </summary>
	[DoNotSerialize]
	public SimpleMission[] mMissions_Abrogio;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Alfredo;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Calimero;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Camila;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Cesira;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Children;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Cot;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Galletoni;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Gigi;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Giobatta;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Giovanni;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Gustavo;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Jojo;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Kinos;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Lila;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Mayor;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Mot;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Papi;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Papo;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Paulo;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Pierrot;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Pilou;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Pot;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Gallatec;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Sarah;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Valeriano;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Vielo;

	[DoNotSerialize]
	public SimpleMission[] mMissions_Pepe;

	/// <summary>
	/// Holds every SimpleMission found in state 2 during the last GetMissions, plus any added
	/// through AddMissionActiveArray. MissionComplete removes entries, and each GetMissions call
	/// replaces it with a new empty Array.
	/// </summary>
	[DoNotSerialize]
	public UnityScript.Lang.Array mActiveMissions;

	/// <summary>
	/// Holds the last super mission in state 2 or 10 met by GetMissions, or the one passed to
	/// AddSuperMission. GetMissions never clears it, so when no super mission qualifies the
	/// previous value stays.
	/// </summary>
	[DoNotSerialize]
	public SuperMission mActiveSuperMission;

	/// <summary>
	/// Camera on this same GameObject. The show methods enable it, and exitDialog or
	/// waitAndPopUpLevel disable it together with the popup.
	/// </summary>
	[DoNotSerialize]
	protected Camera mCam;

	/// <summary>
	/// Quest list panel. The final-message coroutines wait while it is active, and MissionComplete
	/// first closes it through QuestListGUI's back button.
	/// </summary>
	[DoNotSerialize]
	public GameObject questList;

	/// <summary>
	/// Shared popup used by every single-speaker dialog. It is hidden at start, and exitDialog
	/// hides it again.
	/// </summary>
	[DoNotSerialize]
	public GameObject popUp;

	/// <summary>
	/// TextMesh inside popUp that processDialog types into for kind 1 dialogs.
	/// </summary>
	[DoNotSerialize]
	public TextMesh popUpText;

	/// <summary>
	/// Speaker portrait inside popUp, set from pj_materials before each dialog.
	/// </summary>
	[DoNotSerialize]
	public Renderer iconMesh;

	/// <summary>
	/// Portraits indexed by character number, taken from pj_owned or GetPjNum, so entries 1 to 28
	/// belong to the characters. The array needs at least 29 entries for index 28 to exist.
	/// </summary>
	[DoNotSerialize]
	public Material[] pj_materials;

	/// <summary>
	/// Shared game progress. Its currentPopUpLevel acts as a popup lock here: 100 while a dialog is
	/// showing, 1 when free, and the show methods either refuse or wait while it is above 1.
	/// </summary>
	[DoNotSerialize]
	protected GameProgress gProgress;

	/// <summary>
	/// Pages of the dialog now running. Each show method overwrites it before starting
	/// processDialog, and processDialog reads this field every frame, so a second dialog started
	/// while one runs replaces the first one's pages as well.
	/// </summary>
	[DoNotSerialize]
	public string[] dialog;

	[DoNotSerialize]
	protected int mNumDialog;

	/// <summary>
	/// True once a page has been loaded and until it is advanced. addText stops typing as soon as
	/// it turns false, which is how an advance cancels an unfinished typewriter effect.
	/// </summary>
	[DoNotSerialize]
	protected bool inDialog;

	/// <summary>
	/// Width passed to TextSize.FitToWidth, so each translated page is wrapped before it is typed.
	/// </summary>
	[DoNotSerialize]
	public float widthToFit;

	/// <summary>
	/// Called with an empty argument array each time a page is advanced. It defaults to
	/// EmptyDialogCallable, so processDialog can call it without a null check.
	/// </summary>
	[DoNotSerialize]
	public ICallable Dialog_delegate;

	/// <summary>
	/// Renderer for the mission's object picture (building, plant or item). showGUIMission sets its
	/// texture while the renderer is hidden, and nextPopUpText reveals it when the dialog reaches
	/// its last page.
	/// </summary>
	[DoNotSerialize]
	public Renderer ojbMat01;

	/// <summary>
	/// Panel activated after a super mission conversation and filled by infoModeMill.FillInfo. The
	/// Animator on its parent, when present, plays appearText.
	/// </summary>
	[DoNotSerialize]
	public GameObject infoMill;

	/// <summary>
	/// The two speech bubbles of ShowSuperMissionDialog. Speakers alternate between square 01 on
	/// even turns and square 02 on odd turns.
	/// </summary>
	[DoNotSerialize]
	public GameObject dialogSquare01;

	[DoNotSerialize]
	public GameObject dialogSquare02;

	/// <summary>
	/// Text areas of the two bubbles, typed by processDialog with kind 2.
	/// </summary>
	[DoNotSerialize]
	public TextMesh popUpText01;

	[DoNotSerialize]
	public TextMesh popUpText02;

	/// <summary>
	/// Portraits for the two bubbles. Only the bubble whose turn it is gets its material replaced.
	/// </summary>
	[DoNotSerialize]
	public Renderer iconMesh01;

	[DoNotSerialize]
	public Renderer iconMesh02;

	/// <summary>
	/// Set by nextDialog when a kind 2 dialog finishes and cleared before each page.
	/// ShowSuperMissionDialog polls it to know when to move to the next page.
	/// </summary>
	[DoNotSerialize]
	private bool nextD;

	/// <summary>
	/// Cleared before a kind 1 dialog starts and set by exitDialog. showGUIMission waits on it
	/// before accepting the mission.
	/// </summary>
	[DoNotSerialize]
	private bool acceptedClick;

	/// <summary>
	/// AudioSource found through the typeSound tag in Start. addText plays it once for every
	/// character it types.
	/// </summary>
	[DoNotSerialize]
	protected AudioSource typeSound;

	/// <summary>
	/// Item entries indexed by a SimpleMission's codeName. showGUIMission takes the picture from
	/// the entry's material.
	/// </summary>
	[DoNotSerialize]
	public ObjectInfo_min[] objectArray;

	/// <summary>
	/// Assigns the default page-advance callback when the component is created, before Start or any
	/// dialog can run.
	/// </summary>
	public MissionManager()
	{
		Dialog_delegate = new EmptyDialogCallable();
	}

	/// <summary>
	/// When LevelSerializer.IsDeserializing is true, StartSerialized waits for it to clear and then
	/// rebuilds the lists with GetMissions(false), which does not promote first missions. Otherwise
	/// normalStart builds the lists with promotion. gProgress, mCam and typeSound are read after
	/// this choice, and neither path uses them before its first yield or its return.
	/// </summary>
	public virtual void Start()
	{
		if (LevelSerializer.IsDeserializing)
		{
			StartCoroutine_Auto(StartSerialized());
		}
		else
		{
			normalStart();
		}
		// gProgress comes from the GameGlobal singleton. The show coroutines read it, so they
		// cannot run before Start has finished.
		gProgress = GameGlobal.GetInstance().gameProgress;
		mCam = (Camera)GetComponent(typeof(Camera));
		// Precondition: a GameObject tagged typeSound with an AudioSource must exist. If the tag
		// lookup returns null, this line throws.
		typeSound = (AudioSource)GameObject.FindGameObjectWithTag("typeSound").GetComponent(typeof(AudioSource));
	}

	/// <summary>
	/// Forwards a finished building's name to every super mission and to each character's simple
	/// missions by starting their ConstructedBuilding coroutines on this component. Those
	/// coroutines stop if this GameObject is deactivated or destroyed. They are started but not
	/// awaited, so the readyS sound plays right after they are launched, not after they finish.
	/// </summary>
	public virtual void ConstructedBuilding(string mName)
	{
		int num = 0;
		while (num < mSuperMissions.Length)
		{
			StartCoroutine_Auto(mSuperMissions[num].ConstructedBuilding(mName));
			num++;
		}
		// The same loop is repeated for each of the 28 character arrays, in the order GetMissions
		// fills them. A new character needs a block here and in every other broadcast method.
		num = 0;
		while (num < mMissions_Abrogio.Length)
		{
			StartCoroutine_Auto(mMissions_Abrogio[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Alfredo.Length)
		{
			StartCoroutine_Auto(mMissions_Alfredo[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Calimero.Length)
		{
			StartCoroutine_Auto(mMissions_Calimero[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Camila.Length)
		{
			StartCoroutine_Auto(mMissions_Camila[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Cesira.Length)
		{
			StartCoroutine_Auto(mMissions_Cesira[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Children.Length)
		{
			StartCoroutine_Auto(mMissions_Children[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Cot.Length)
		{
			StartCoroutine_Auto(mMissions_Cot[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Galletoni.Length)
		{
			StartCoroutine_Auto(mMissions_Galletoni[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gigi.Length)
		{
			StartCoroutine_Auto(mMissions_Gigi[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Giobatta.Length)
		{
			StartCoroutine_Auto(mMissions_Giobatta[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Giovanni.Length)
		{
			StartCoroutine_Auto(mMissions_Giovanni[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gustavo.Length)
		{
			StartCoroutine_Auto(mMissions_Gustavo[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Jojo.Length)
		{
			StartCoroutine_Auto(mMissions_Jojo[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Kinos.Length)
		{
			StartCoroutine_Auto(mMissions_Kinos[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Lila.Length)
		{
			StartCoroutine_Auto(mMissions_Lila[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Mayor.Length)
		{
			StartCoroutine_Auto(mMissions_Mayor[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Mot.Length)
		{
			StartCoroutine_Auto(mMissions_Mot[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Papi.Length)
		{
			StartCoroutine_Auto(mMissions_Papi[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Papo.Length)
		{
			StartCoroutine_Auto(mMissions_Papo[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Paulo.Length)
		{
			StartCoroutine_Auto(mMissions_Paulo[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pierrot.Length)
		{
			StartCoroutine_Auto(mMissions_Pierrot[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pilou.Length)
		{
			StartCoroutine_Auto(mMissions_Pilou[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pot.Length)
		{
			StartCoroutine_Auto(mMissions_Pot[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gallatec.Length)
		{
			StartCoroutine_Auto(mMissions_Gallatec[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Sarah.Length)
		{
			StartCoroutine_Auto(mMissions_Sarah[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Valeriano.Length)
		{
			StartCoroutine_Auto(mMissions_Valeriano[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Vielo.Length)
		{
			StartCoroutine_Auto(mMissions_Vielo[num].ConstructedBuilding(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pepe.Length)
		{
			StartCoroutine_Auto(mMissions_Pepe[num].ConstructedBuilding(mName));
			num++;
		}
		((AudioSource)GameObject.FindGameObjectWithTag("readyS").GetComponent(typeof(AudioSource))).Play();
	}

	/// <summary>
	/// Uses the same fan-out as ConstructedBuilding, but with an integer object identifier, and
	/// also reaches the super missions. Each call logs the identifier, and no sound is played.
	/// </summary>
	public virtual void NewObject(int mName)
	{
		UnityEngine.Debug.Log("NewObject conseguido " + mName);
		int num = 0;
		while (num < mSuperMissions.Length)
		{
			StartCoroutine_Auto(mSuperMissions[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Abrogio.Length)
		{
			StartCoroutine_Auto(mMissions_Abrogio[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Alfredo.Length)
		{
			StartCoroutine_Auto(mMissions_Alfredo[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Calimero.Length)
		{
			StartCoroutine_Auto(mMissions_Calimero[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Camila.Length)
		{
			StartCoroutine_Auto(mMissions_Camila[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Cesira.Length)
		{
			StartCoroutine_Auto(mMissions_Cesira[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Children.Length)
		{
			StartCoroutine_Auto(mMissions_Children[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Cot.Length)
		{
			StartCoroutine_Auto(mMissions_Cot[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Galletoni.Length)
		{
			StartCoroutine_Auto(mMissions_Galletoni[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gigi.Length)
		{
			StartCoroutine_Auto(mMissions_Gigi[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Giobatta.Length)
		{
			StartCoroutine_Auto(mMissions_Giobatta[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Giovanni.Length)
		{
			StartCoroutine_Auto(mMissions_Giovanni[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gustavo.Length)
		{
			StartCoroutine_Auto(mMissions_Gustavo[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Jojo.Length)
		{
			StartCoroutine_Auto(mMissions_Jojo[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Kinos.Length)
		{
			StartCoroutine_Auto(mMissions_Kinos[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Lila.Length)
		{
			StartCoroutine_Auto(mMissions_Lila[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Mayor.Length)
		{
			StartCoroutine_Auto(mMissions_Mayor[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Mot.Length)
		{
			StartCoroutine_Auto(mMissions_Mot[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Papi.Length)
		{
			StartCoroutine_Auto(mMissions_Papi[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Papo.Length)
		{
			StartCoroutine_Auto(mMissions_Papo[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Paulo.Length)
		{
			StartCoroutine_Auto(mMissions_Paulo[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pierrot.Length)
		{
			StartCoroutine_Auto(mMissions_Pierrot[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pilou.Length)
		{
			StartCoroutine_Auto(mMissions_Pilou[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pot.Length)
		{
			StartCoroutine_Auto(mMissions_Pot[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gallatec.Length)
		{
			StartCoroutine_Auto(mMissions_Gallatec[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Sarah.Length)
		{
			StartCoroutine_Auto(mMissions_Sarah[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Valeriano.Length)
		{
			StartCoroutine_Auto(mMissions_Valeriano[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Vielo.Length)
		{
			StartCoroutine_Auto(mMissions_Vielo[num].NewObject(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pepe.Length)
		{
			StartCoroutine_Auto(mMissions_Pepe[num].NewObject(mName));
			num++;
		}
	}

	/// <summary>
	/// Asks each simple mission to save itself by calling SaveMission synchronously, one character
	/// after another. Super missions are not included. Nothing is started as a coroutine, so all
	/// saves have run when this returns.
	/// </summary>
	public virtual void SendSaveEvent()
	{
		int num = 0;
		while (num < mMissions_Abrogio.Length)
		{
			mMissions_Abrogio[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Alfredo.Length)
		{
			mMissions_Alfredo[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Calimero.Length)
		{
			mMissions_Calimero[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Camila.Length)
		{
			mMissions_Camila[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Cesira.Length)
		{
			mMissions_Cesira[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Children.Length)
		{
			mMissions_Children[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Cot.Length)
		{
			mMissions_Cot[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Galletoni.Length)
		{
			mMissions_Galletoni[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Gigi.Length)
		{
			mMissions_Gigi[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Giobatta.Length)
		{
			mMissions_Giobatta[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Giovanni.Length)
		{
			mMissions_Giovanni[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Gustavo.Length)
		{
			mMissions_Gustavo[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Jojo.Length)
		{
			mMissions_Jojo[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Kinos.Length)
		{
			mMissions_Kinos[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Lila.Length)
		{
			mMissions_Lila[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Mayor.Length)
		{
			mMissions_Mayor[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Mot.Length)
		{
			mMissions_Mot[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Papi.Length)
		{
			mMissions_Papi[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Papo.Length)
		{
			mMissions_Papo[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Paulo.Length)
		{
			mMissions_Paulo[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Pierrot.Length)
		{
			mMissions_Pierrot[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Pilou.Length)
		{
			mMissions_Pilou[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Pot.Length)
		{
			mMissions_Pot[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Gallatec.Length)
		{
			mMissions_Gallatec[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Sarah.Length)
		{
			mMissions_Sarah[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Valeriano.Length)
		{
			mMissions_Valeriano[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Vielo.Length)
		{
			mMissions_Vielo[num].SaveMission();
			num++;
		}
		num = 0;
		while (num < mMissions_Pepe.Length)
		{
			mMissions_Pepe[num].SaveMission();
			num++;
		}
	}

	/// <summary>
	/// Forwards a named event to every simple mission's NewEvento coroutine. Unlike
	/// ConstructedBuilding and NewObject, it does not reach the super missions.
	/// </summary>
	public virtual void NewEvento(string mName)
	{
		int num = 0;
		while (num < mMissions_Abrogio.Length)
		{
			StartCoroutine_Auto(mMissions_Abrogio[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Alfredo.Length)
		{
			StartCoroutine_Auto(mMissions_Alfredo[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Calimero.Length)
		{
			StartCoroutine_Auto(mMissions_Calimero[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Camila.Length)
		{
			StartCoroutine_Auto(mMissions_Camila[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Cesira.Length)
		{
			StartCoroutine_Auto(mMissions_Cesira[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Children.Length)
		{
			StartCoroutine_Auto(mMissions_Children[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Cot.Length)
		{
			StartCoroutine_Auto(mMissions_Cot[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Galletoni.Length)
		{
			StartCoroutine_Auto(mMissions_Galletoni[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gigi.Length)
		{
			StartCoroutine_Auto(mMissions_Gigi[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Giobatta.Length)
		{
			StartCoroutine_Auto(mMissions_Giobatta[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Giovanni.Length)
		{
			StartCoroutine_Auto(mMissions_Giovanni[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gustavo.Length)
		{
			StartCoroutine_Auto(mMissions_Gustavo[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Jojo.Length)
		{
			StartCoroutine_Auto(mMissions_Jojo[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Kinos.Length)
		{
			StartCoroutine_Auto(mMissions_Kinos[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Lila.Length)
		{
			StartCoroutine_Auto(mMissions_Lila[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Mayor.Length)
		{
			StartCoroutine_Auto(mMissions_Mayor[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Mot.Length)
		{
			StartCoroutine_Auto(mMissions_Mot[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Papi.Length)
		{
			StartCoroutine_Auto(mMissions_Papi[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Papo.Length)
		{
			StartCoroutine_Auto(mMissions_Papo[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Paulo.Length)
		{
			StartCoroutine_Auto(mMissions_Paulo[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pierrot.Length)
		{
			StartCoroutine_Auto(mMissions_Pierrot[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pilou.Length)
		{
			StartCoroutine_Auto(mMissions_Pilou[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pot.Length)
		{
			StartCoroutine_Auto(mMissions_Pot[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gallatec.Length)
		{
			StartCoroutine_Auto(mMissions_Gallatec[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Sarah.Length)
		{
			StartCoroutine_Auto(mMissions_Sarah[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Valeriano.Length)
		{
			StartCoroutine_Auto(mMissions_Valeriano[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Vielo.Length)
		{
			StartCoroutine_Auto(mMissions_Vielo[num].NewEvento(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pepe.Length)
		{
			StartCoroutine_Auto(mMissions_Pepe[num].NewEvento(mName));
			num++;
		}
	}

	/// <summary>
	/// Forwards the name of a planted vegetable to every simple mission's NewVegetable coroutine,
	/// after logging it. Super missions are skipped.
	/// </summary>
	public virtual void NewVegetable(string mName)
	{
		UnityEngine.Debug.Log("Vegetable construido " + mName);
		int num = 0;
		while (num < mMissions_Abrogio.Length)
		{
			StartCoroutine_Auto(mMissions_Abrogio[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Alfredo.Length)
		{
			StartCoroutine_Auto(mMissions_Alfredo[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Calimero.Length)
		{
			StartCoroutine_Auto(mMissions_Calimero[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Camila.Length)
		{
			StartCoroutine_Auto(mMissions_Camila[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Cesira.Length)
		{
			StartCoroutine_Auto(mMissions_Cesira[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Children.Length)
		{
			StartCoroutine_Auto(mMissions_Children[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Cot.Length)
		{
			StartCoroutine_Auto(mMissions_Cot[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Galletoni.Length)
		{
			StartCoroutine_Auto(mMissions_Galletoni[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gigi.Length)
		{
			StartCoroutine_Auto(mMissions_Gigi[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Giobatta.Length)
		{
			StartCoroutine_Auto(mMissions_Giobatta[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Giovanni.Length)
		{
			StartCoroutine_Auto(mMissions_Giovanni[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gustavo.Length)
		{
			StartCoroutine_Auto(mMissions_Gustavo[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Jojo.Length)
		{
			StartCoroutine_Auto(mMissions_Jojo[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Kinos.Length)
		{
			StartCoroutine_Auto(mMissions_Kinos[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Lila.Length)
		{
			StartCoroutine_Auto(mMissions_Lila[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Mayor.Length)
		{
			StartCoroutine_Auto(mMissions_Mayor[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Mot.Length)
		{
			StartCoroutine_Auto(mMissions_Mot[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Papi.Length)
		{
			StartCoroutine_Auto(mMissions_Papi[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Papo.Length)
		{
			StartCoroutine_Auto(mMissions_Papo[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Paulo.Length)
		{
			StartCoroutine_Auto(mMissions_Paulo[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pierrot.Length)
		{
			StartCoroutine_Auto(mMissions_Pierrot[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pilou.Length)
		{
			StartCoroutine_Auto(mMissions_Pilou[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pot.Length)
		{
			StartCoroutine_Auto(mMissions_Pot[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gallatec.Length)
		{
			StartCoroutine_Auto(mMissions_Gallatec[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Sarah.Length)
		{
			StartCoroutine_Auto(mMissions_Sarah[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Valeriano.Length)
		{
			StartCoroutine_Auto(mMissions_Valeriano[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Vielo.Length)
		{
			StartCoroutine_Auto(mMissions_Vielo[num].NewVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pepe.Length)
		{
			StartCoroutine_Auto(mMissions_Pepe[num].NewVegetable(mName));
			num++;
		}
	}

	/// <summary>
	/// Works like NewVegetable but calls each simple mission's CollectedVegetable. Its log text is
	/// the same as NewVegetable's.
	/// </summary>
	public virtual void CollectedVegetable(string mName)
	{
		UnityEngine.Debug.Log("Vegetable construido " + mName);
		int num = 0;
		while (num < mMissions_Abrogio.Length)
		{
			StartCoroutine_Auto(mMissions_Abrogio[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Alfredo.Length)
		{
			StartCoroutine_Auto(mMissions_Alfredo[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Calimero.Length)
		{
			StartCoroutine_Auto(mMissions_Calimero[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Camila.Length)
		{
			StartCoroutine_Auto(mMissions_Camila[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Cesira.Length)
		{
			StartCoroutine_Auto(mMissions_Cesira[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Children.Length)
		{
			StartCoroutine_Auto(mMissions_Children[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Cot.Length)
		{
			StartCoroutine_Auto(mMissions_Cot[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Galletoni.Length)
		{
			StartCoroutine_Auto(mMissions_Galletoni[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gigi.Length)
		{
			StartCoroutine_Auto(mMissions_Gigi[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Giobatta.Length)
		{
			StartCoroutine_Auto(mMissions_Giobatta[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Giovanni.Length)
		{
			StartCoroutine_Auto(mMissions_Giovanni[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gustavo.Length)
		{
			StartCoroutine_Auto(mMissions_Gustavo[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Jojo.Length)
		{
			StartCoroutine_Auto(mMissions_Jojo[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Kinos.Length)
		{
			StartCoroutine_Auto(mMissions_Kinos[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Lila.Length)
		{
			StartCoroutine_Auto(mMissions_Lila[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Mayor.Length)
		{
			StartCoroutine_Auto(mMissions_Mayor[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Mot.Length)
		{
			StartCoroutine_Auto(mMissions_Mot[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Papi.Length)
		{
			StartCoroutine_Auto(mMissions_Papi[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Papo.Length)
		{
			StartCoroutine_Auto(mMissions_Papo[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Paulo.Length)
		{
			StartCoroutine_Auto(mMissions_Paulo[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pierrot.Length)
		{
			StartCoroutine_Auto(mMissions_Pierrot[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pilou.Length)
		{
			StartCoroutine_Auto(mMissions_Pilou[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pot.Length)
		{
			StartCoroutine_Auto(mMissions_Pot[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Gallatec.Length)
		{
			StartCoroutine_Auto(mMissions_Gallatec[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Sarah.Length)
		{
			StartCoroutine_Auto(mMissions_Sarah[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Valeriano.Length)
		{
			StartCoroutine_Auto(mMissions_Valeriano[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Vielo.Length)
		{
			StartCoroutine_Auto(mMissions_Vielo[num].CollectedVegetable(mName));
			num++;
		}
		num = 0;
		while (num < mMissions_Pepe.Length)
		{
			StartCoroutine_Auto(mMissions_Pepe[num].CollectedVegetable(mName));
			num++;
		}
	}

	/// <summary>
	/// Maps a character name to its number through a chain of case-sensitive Equals tests, in the
	/// same order as the pj_owned values GetMissions assigns, so the result indexes pj_materials
	/// consistently. For example, "Lila" gives 15 and "Pepe" gives 28. A name that matches none,
	/// including a different case such as "lila", gives 1, the same as Abrogio. A null name throws,
	/// because Equals is called on it.
	/// </summary>
	public virtual int GetPjNum(string mChar)
	{
		return (!mChar.Equals("Abrogio")) ? ((!mChar.Equals("Alfredo")) ? ((!mChar.Equals("Calimero")) ? ((!mChar.Equals("Camila")) ? ((!mChar.Equals("Cesira")) ? ((!mChar.Equals("Children")) ? ((!mChar.Equals("Cot")) ? ((!mChar.Equals("Galletoni")) ? ((!mChar.Equals("Gigi")) ? ((!mChar.Equals("Giobatta")) ? ((!mChar.Equals("Giovanni")) ? ((!mChar.Equals("Gustavo")) ? ((!mChar.Equals("Jojo")) ? ((!mChar.Equals("Kinos")) ? ((!mChar.Equals("Lila")) ? ((!mChar.Equals("Mayor")) ? ((!mChar.Equals("Mot")) ? ((!mChar.Equals("Papi")) ? ((!mChar.Equals("Papo")) ? ((!mChar.Equals("Paulo")) ? ((!mChar.Equals("Pierrot")) ? ((!mChar.Equals("Pilou")) ? ((!mChar.Equals("Pot")) ? ((!mChar.Equals("Gallatec")) ? ((!mChar.Equals("Sarah")) ? ((!mChar.Equals("Valeriano")) ? ((!mChar.Equals("Vielo")) ? ((!mChar.Equals("Pepe")) ? 1 : 28) : 27) : 26) : 25) : 24) : 23) : 22) : 21) : 20) : 19) : 18) : 17) : 16) : 15) : 14) : 13) : 12) : 11) : 10) : 9) : 8) : 7) : 6) : 5) : 4) : 3) : 2) : 1;
	}

	/// <summary>
	/// Parameterless overload that builds the lists as on a normal start, with first-mission
	/// promotion.
	/// </summary>
	public virtual void GetMissions()
	{
		GetMissions(true);
	}

	/// <summary>
	/// Rebuilds all mission lookups from the hierarchy. Each of the 29 containers must exist under
	/// this transform and each child must carry the matching component, or childCount or a field
	/// access throws. Each character block stamps pj_owned and pj_name on its missions, promotes
	/// the mission with numMission 0 from state -1 to 0 only when iSnormalStart is true, and
	/// collects missions in state 2 into a fresh mActiveMissions.
	/// </summary>
	public virtual void GetMissions(bool iSnormalStart)
	{
		superMission = transform.FindChild("00SUPER_Missions");
		simpleMissions_Abrogio = transform.FindChild("SimpleMissions_Abrogio");
		simpleMissions_Alfredo = transform.FindChild("SimpleMissions_Alfredo");
		simpleMissions_Calimero = transform.FindChild("SimpleMissions_Calimero");
		simpleMissions_Camila = transform.FindChild("SimpleMissions_Camila");
		simpleMissions_Cesira = transform.FindChild("SimpleMissions_Cesira");
		simpleMissions_Children = transform.FindChild("SimpleMissions_Children");
		simpleMissions_Cot = transform.FindChild("SimpleMissions_Cot");
		simpleMissions_Galletoni = transform.FindChild("SimpleMissions_Galletoni");
		simpleMissions_Gigi = transform.FindChild("SimpleMissions_Gigi");
		simpleMissions_Giobatta = transform.FindChild("SimpleMissions_Giobatta");
		simpleMissions_Giovanni = transform.FindChild("SimpleMissions_Giovanni");
		simpleMissions_Gustavo = transform.FindChild("SimpleMissions_Gustavo");
		simpleMissions_Jojo = transform.FindChild("SimpleMissions_Jojo");
		simpleMissions_Kinos = transform.FindChild("SimpleMissions_Kinos");
		simpleMissions_Lila = transform.FindChild("SimpleMissions_Lila");
		simpleMissions_Mayor = transform.FindChild("SimpleMissions_Mayor");
		simpleMissions_Mot = transform.FindChild("SimpleMissions_Mot");
		simpleMissions_Papi = transform.FindChild("SimpleMissions_Papi");
		simpleMissions_Papo = transform.FindChild("SimpleMissions_Papo");
		simpleMissions_Paulo = transform.FindChild("SimpleMissions_Paulo");
		simpleMissions_Pierrot = transform.FindChild("SimpleMissions_Pierrot");
		simpleMissions_Pilou = transform.FindChild("SimpleMissions_Pilou");
		simpleMissions_Pot = transform.FindChild("SimpleMissions_Pot");
		simpleMissions_Gallatec = transform.FindChild("SimpleMissions_Gallatec");
		simpleMissions_Sarah = transform.FindChild("SimpleMissions_Sarah");
		simpleMissions_Valeriano = transform.FindChild("SimpleMissions_Valeriano");
		simpleMissions_Vielo = transform.FindChild("SimpleMissions_Vielo");
		// The Pepe container is looked up as SimpleMissions_zPepe, not as the bare character name
		// the other containers use. If the scene name differs, this field is null and the Pepe
		// block below throws.
		simpleMissions_Pepe = transform.FindChild("SimpleMissions_zPepe");
		// A new Array on every call, so calling GetMissions twice, as StartSerialized does, does
		// not duplicate entries.
		mActiveMissions = new UnityScript.Lang.Array();
		// Sized from childCount before the enumeration, so the loop fills exactly one slot per
		// child, in hierarchy order.
		mSuperMissions = new SuperMission[superMission.childCount];
		int num = 0;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(superMission);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mSuperMissions[num] = (SuperMission)child.GetComponent(typeof(SuperMission));
			// States 2 and 10 both select the super mission. If several match, the last one in
			// child order wins, because each match overwrites the field.
			if (mSuperMissions[num].state == 2 || mSuperMissions[num].state == 10)
			{
				mActiveSuperMission = mSuperMissions[num];
			}
			num++;
		}
		mMissions_Abrogio = new SimpleMission[simpleMissions_Abrogio.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Abrogio);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Abrogio[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			// pj_owned is the character number (Abrogio 1 through Pepe 28) that GetPjNum and
			// activeNewMissions also use. pj_name is the tag activeNewMissions uses to find the
			// character's GameObject.
			mMissions_Abrogio[num].pj_owned = 1;
			mMissions_Abrogio[num].pj_name = "InhabitantAbrogio";
			// Only on a normal start: a mission with numMission 0 still in state -1 becomes state
			// 0, so each character's first mission is switched on. A deserialized start leaves all
			// states as they are.
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			// This check runs after the promotion above. Promotion sets state 0, never 2, so the
			// order of the two checks does not change which missions are collected. The Calimero
			// block tests them the other way round and gets the same result.
			if (mMissions_Abrogio[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Abrogio[num]);
			}
			num++;
		}
		mMissions_Alfredo = new SimpleMission[simpleMissions_Alfredo.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Alfredo);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Alfredo[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Alfredo[num].pj_owned = 2;
			mMissions_Alfredo[num].pj_name = "InhabitantAlfredo";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Alfredo[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Alfredo[num]);
			}
			num++;
		}
		mMissions_Calimero = new SimpleMission[simpleMissions_Calimero.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Calimero);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Calimero[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Calimero[num].pj_owned = 3;
			mMissions_Calimero[num].pj_name = "InhabitantCalimero";
			if (mMissions_Calimero[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Calimero[num]);
			}
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			num++;
		}
		mMissions_Camila = new SimpleMission[simpleMissions_Camila.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Camila);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Camila[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Camila[num].pj_owned = 4;
			mMissions_Camila[num].pj_name = "InhabitantCamila";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Camila[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Camila[num]);
			}
			num++;
		}
		mMissions_Cesira = new SimpleMission[simpleMissions_Cesira.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Cesira);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Cesira[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Cesira[num].pj_owned = 5;
			mMissions_Cesira[num].pj_name = "InhabitantCesira";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Cesira[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Cesira[num]);
			}
			num++;
		}
		mMissions_Children = new SimpleMission[simpleMissions_Children.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Children);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Children[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Children[num].pj_owned = 6;
			mMissions_Children[num].pj_name = "InhabitantChildren";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Children[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Children[num]);
			}
			num++;
		}
		mMissions_Cot = new SimpleMission[simpleMissions_Cot.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Cot);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Cot[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Cot[num].pj_owned = 7;
			mMissions_Cot[num].pj_name = "InhabitantCot";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Cot[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Cot[num]);
			}
			num++;
		}
		mMissions_Galletoni = new SimpleMission[simpleMissions_Galletoni.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Galletoni);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Galletoni[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Galletoni[num].pj_owned = 8;
			mMissions_Galletoni[num].pj_name = "InhabitantGalletoni";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Galletoni[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Galletoni[num]);
			}
			num++;
		}
		mMissions_Gigi = new SimpleMission[simpleMissions_Gigi.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Gigi);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Gigi[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Gigi[num].pj_owned = 9;
			mMissions_Gigi[num].pj_name = "InhabitantGigi";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Gigi[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Gigi[num]);
			}
			num++;
		}
		mMissions_Giobatta = new SimpleMission[simpleMissions_Giobatta.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Giobatta);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Giobatta[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Giobatta[num].pj_owned = 10;
			mMissions_Giobatta[num].pj_name = "InhabitantGiobatta";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Giobatta[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Giobatta[num]);
			}
			num++;
		}
		mMissions_Giovanni = new SimpleMission[simpleMissions_Giovanni.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Giovanni);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Giovanni[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Giovanni[num].pj_owned = 11;
			mMissions_Giovanni[num].pj_name = "InhabitantGiovanni";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Giovanni[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Giovanni[num]);
			}
			num++;
		}
		mMissions_Gustavo = new SimpleMission[simpleMissions_Gustavo.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Gustavo);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Gustavo[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Gustavo[num].pj_owned = 12;
			mMissions_Gustavo[num].pj_name = "InhabitantGustavo";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Gustavo[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Gustavo[num]);
			}
			num++;
		}
		mMissions_Jojo = new SimpleMission[simpleMissions_Jojo.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Jojo);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Jojo[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Jojo[num].pj_owned = 13;
			mMissions_Jojo[num].pj_name = "InhabitantJojo";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Jojo[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Jojo[num]);
			}
			num++;
		}
		mMissions_Kinos = new SimpleMission[simpleMissions_Kinos.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Kinos);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Kinos[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Kinos[num].pj_owned = 14;
			mMissions_Kinos[num].pj_name = "InhabitantKinos";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Kinos[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Kinos[num]);
			}
			num++;
		}
		mMissions_Lila = new SimpleMission[simpleMissions_Lila.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Lila);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Lila[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Lila[num].pj_owned = 15;
			mMissions_Lila[num].pj_name = "InhabitantLila";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Lila[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Lila[num]);
			}
			num++;
		}
		mMissions_Mayor = new SimpleMission[simpleMissions_Mayor.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Mayor);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Mayor[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Mayor[num].pj_owned = 16;
			mMissions_Mayor[num].pj_name = "InhabitantMayor";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Mayor[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Mayor[num]);
			}
			num++;
		}
		mMissions_Mot = new SimpleMission[simpleMissions_Mot.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Mot);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Mot[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Mot[num].pj_owned = 17;
			mMissions_Mot[num].pj_name = "InhabitantMot";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Mot[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Mot[num]);
			}
			num++;
		}
		mMissions_Papi = new SimpleMission[simpleMissions_Papi.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Papi);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Papi[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Papi[num].pj_owned = 18;
			mMissions_Papi[num].pj_name = "InhabitantPapi";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Papi[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Papi[num]);
			}
			num++;
		}
		mMissions_Papo = new SimpleMission[simpleMissions_Papo.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Papo);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Papo[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Papo[num].pj_owned = 19;
			mMissions_Papo[num].pj_name = "InhabitantPapo";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Papo[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Papo[num]);
			}
			num++;
		}
		mMissions_Paulo = new SimpleMission[simpleMissions_Paulo.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Paulo);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Paulo[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Paulo[num].pj_owned = 20;
			mMissions_Paulo[num].pj_name = "InhabitantPaulo";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Paulo[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Paulo[num]);
			}
			num++;
		}
		mMissions_Pierrot = new SimpleMission[simpleMissions_Pierrot.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Pierrot);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Pierrot[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Pierrot[num].pj_owned = 21;
			mMissions_Pierrot[num].pj_name = "InhabitantPierrot";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Pierrot[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Pierrot[num]);
			}
			num++;
		}
		mMissions_Pilou = new SimpleMission[simpleMissions_Pilou.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Pilou);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Pilou[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Pilou[num].pj_owned = 22;
			mMissions_Pilou[num].pj_name = "InhabitantPilou";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Pilou[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Pilou[num]);
			}
			num++;
		}
		mMissions_Pot = new SimpleMission[simpleMissions_Pot.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Pot);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Pot[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Pot[num].pj_owned = 23;
			mMissions_Pot[num].pj_name = "InhabitantPot";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Pot[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Pot[num]);
			}
			num++;
		}
		mMissions_Gallatec = new SimpleMission[simpleMissions_Gallatec.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Gallatec);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Gallatec[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Gallatec[num].pj_owned = 24;
			mMissions_Gallatec[num].pj_name = "InhabitantGallatec";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Gallatec[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Gallatec[num]);
			}
			num++;
		}
		mMissions_Sarah = new SimpleMission[simpleMissions_Sarah.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Sarah);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Sarah[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Sarah[num].pj_owned = 25;
			mMissions_Sarah[num].pj_name = "InhabitantSarah";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Sarah[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Sarah[num]);
			}
			num++;
		}
		mMissions_Valeriano = new SimpleMission[simpleMissions_Valeriano.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Valeriano);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Valeriano[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Valeriano[num].pj_owned = 26;
			mMissions_Valeriano[num].pj_name = "InhabitantValeriano";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Valeriano[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Valeriano[num]);
			}
			num++;
		}
		mMissions_Vielo = new SimpleMission[simpleMissions_Vielo.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Vielo);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Vielo[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			mMissions_Vielo[num].pj_owned = 27;
			mMissions_Vielo[num].pj_name = "InhabitantVielo";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Vielo[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Vielo[num]);
			}
			num++;
		}
		mMissions_Pepe = new SimpleMission[simpleMissions_Pepe.childCount];
		num = 0;
		enumerator = UnityRuntimeServices.GetEnumerator(simpleMissions_Pepe);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;
			mMissions_Pepe[num] = (SimpleMission)child.GetComponent(typeof(SimpleMission));
			// 28 is the last number, and it matches what GetPjNum returns for Pepe.
			mMissions_Pepe[num].pj_owned = 28;
			mMissions_Pepe[num].pj_name = "InhabitantPepe";
			if (iSnormalStart && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).numMission == 0 && ((SimpleMission)child.GetComponent(typeof(SimpleMission))).state == -1)
			{
				((SimpleMission)child.GetComponent(typeof(SimpleMission))).state = 0;
			}
			if (mMissions_Pepe[num].state == 2)
			{
				mActiveMissions.Add(mMissions_Pepe[num]);
			}
			num++;
		}
	}

	/// <summary>
	/// Yields one frame at a time until LevelSerializer finishes, then builds the lists without
	/// promotion. It waits one second and builds them again, so the second build sees the mission
	/// states as they stand a second later. Only after that are popUp and questList hidden.
	/// </summary>
	public virtual IEnumerator StartSerialized()
	{
		while (LevelSerializer.IsDeserializing)
		{
			yield return null;
		}
		GetMissions(false);
		yield return new WaitForSeconds(1f);
		GetMissions(false);
		popUp.active = false;
		questList.active = false;
	}

	/// <summary>
	/// Fresh-start path: builds the lists with first-mission promotion and hides popUp and
	/// questList in the same frame.
	/// </summary>
	public virtual void normalStart()
	{
		GetMissions(true);
		popUp.active = false;
		questList.active = false;
	}

	/// <summary>
	/// Unlocks the next super mission. The first one in mSuperMissions order still in state -1 is
	/// set to 0, its checkInitConditions_ coroutine starts, and a tagged Mill, if any, switches to
	/// newChest. Because of the break, at most one super mission unlocks per call. When none is at
	/// -1, nothing happens and the mill is left untouched.
	/// </summary>
	public virtual void activeNewSuperMission()
	{
		SuperMission[] missions = mSuperMissions;
		for (int i = 0; i < missions.Length; i++)
		{
			if (missions[i].state == -1)
			{
				missions[i].state = 0;
				StartCoroutine_Auto(missions[i].checkInitConditions_());
				GameObject mill = GameObject.FindGameObjectWithTag("Mill");
				// Unity's implicit bool test is also false for a destroyed object, so a missing
				// Mill is skipped.
				if (mill)
				{
					((BuildingMill)mill.GetComponent(typeof(BuildingMill))).SwitchState(BuildingMill.MillState.newChest);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Unlocks step nextNumMission of one character's chain. _pj selects the array with the same 1
	/// to 28 numbering as pj_owned. The first mission with that numMission still at state -1 moves
	/// to 0, shows its mesh on the character, is localised, and starts the check coroutine for its
	/// kind. Only one mission changes per call because of the break at the end.
	/// </summary>
	public virtual void activeNewMissions(int _pj, int nextNumMission)
	{
		SimpleMission[] missions = null;
		if (_pj == 1)
		{
			missions = mMissions_Abrogio;
		}
		if (_pj == 2)
		{
			missions = mMissions_Alfredo;
		}
		if (_pj == 3)
		{
			missions = mMissions_Calimero;
		}
		if (_pj == 4)
		{
			missions = mMissions_Camila;
		}
		if (_pj == 5)
		{
			missions = mMissions_Cesira;
		}
		if (_pj == 6)
		{
			missions = mMissions_Children;
		}
		// Characters 7, 17, 18, 19, 23 and 28 (Cot, Mot, Papi, Papo, Pot and Pepe) return here
		// without unlocking anything, so this method never advances their chains.
		if (_pj == 7)
		{
			return;
		}
		if (_pj == 8)
		{
			missions = mMissions_Galletoni;
		}
		if (_pj == 9)
		{
			missions = mMissions_Gigi;
		}
		if (_pj == 10)
		{
			missions = mMissions_Giobatta;
		}
		if (_pj == 11)
		{
			missions = mMissions_Giovanni;
		}
		if (_pj == 12)
		{
			missions = mMissions_Gustavo;
		}
		if (_pj == 13)
		{
			missions = mMissions_Jojo;
		}
		if (_pj == 14)
		{
			missions = mMissions_Kinos;
		}
		if (_pj == 15)
		{
			missions = mMissions_Lila;
		}
		if (_pj == 16)
		{
			missions = mMissions_Mayor;
		}
		if (_pj == 17)
		{
			return;
		}
		if (_pj == 18)
		{
			return;
		}
		if (_pj == 19)
		{
			return;
		}
		if (_pj == 20)
		{
			missions = mMissions_Paulo;
		}
		if (_pj == 21)
		{
			missions = mMissions_Pierrot;
		}
		if (_pj == 22)
		{
			missions = mMissions_Pilou;
		}
		if (_pj == 23)
		{
			return;
		}
		if (_pj == 24)
		{
			missions = mMissions_Gallatec;
		}
		if (_pj == 25)
		{
			missions = mMissions_Sarah;
		}
		if (_pj == 26)
		{
			missions = mMissions_Valeriano;
		}
		if (_pj == 27)
		{
			missions = mMissions_Vielo;
		}
		if (_pj == 28)
		{
			return;
		}
		// Precondition: _pj must be one of the mapped numbers. A value outside 1 to 28 leaves
		// missions null, and this Length read throws. If no entry matches, the loop ends with
		// nothing changed.
		for (int i = 0; i < missions.Length; i++)
		{
			// Example: with nextNumMission 2, a step-2 mission already at state 0 or 2 is skipped,
			// and only one still at -1 is switched on.
			if (missions[i].numMission != nextNumMission || missions[i].state != -1)
			{
				continue;
			}
			missions[i].state = 0;
			// pj_name is the tag stamped by GetMissions, for example InhabitantLila. Without a
			// tagged character the mesh step is skipped, but the mission still unlocks.
			GameObject mPJ = GameObject.FindGameObjectWithTag(missions[i].pj_name);
			if (mPJ)
			{
				((Inhabitant)mPJ.GetComponent(typeof(Inhabitant))).ShowMesh(missions[i].numMission);
			}
			StartCoroutine_Auto(missions[i].Localize2());
			// At most one of these kind tests matches, and each starts the mission's own
			// init-condition coroutine. A kind not listed here is still set to state 0, but no
			// coroutine is started.
			if (missions[i].mKind == SimpleMissionKind.putBuilding)
			{
				StartCoroutine_Auto(missions[i].checkInitConditions_PutBuilding());
			}
			if (missions[i].mKind == SimpleMissionKind.sendCharacter)
			{
				StartCoroutine_Auto(missions[i].checkInitConditions_sendCharacter());
			}
			if (missions[i].mKind == SimpleMissionKind.plantVegetable)
			{
				StartCoroutine_Auto(missions[i].checkInitConditions_plantVegetable());
			}
			if (missions[i].mKind == SimpleMissionKind.collectVegetable)
			{
				StartCoroutine_Auto(missions[i].checkInitConditions_collectVegetable());
			}
			if (missions[i].mKind == SimpleMissionKind.evento)
			{
				StartCoroutine_Auto(missions[i].checkInitConditions_evento());
			}
			if (missions[i].mKind == SimpleMissionKind.getObjects)
			{
				StartCoroutine_Auto(missions[i].checkInitConditions_getObject());
			}
			if (missions[i].mKind == SimpleMissionKind.findObject)
			{
				StartCoroutine_Auto(missions[i].checkInitConditions_findObject());
			}
			break;
		}
	}

	/// <summary>
	/// Replaces the tracked super mission. No list is kept, so only the most recent one is
	/// remembered.
	/// </summary>
	public virtual void AddSuperMission(SuperMission mMission)
	{
		mActiveSuperMission = mMission;
	}

	/// <summary>
	/// Adds a mission to mActiveMissions only if that exact instance is not already there. The
	/// check is a linear scan, so repeated calls keep a single entry.
	/// </summary>
	public virtual void AddMissionActiveArray(SimpleMission mMission)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(mActiveMissions);
		while (enumerator.MoveNext())
		{
			SimpleMission simpleMission = (SimpleMission)enumerator.Current;
			if (simpleMission == mMission)
			{
				return;
			}
		}
		mActiveMissions.Add(mMission);
	}

	/// <summary>
	/// Coroutine run when a simple mission finishes. It removes the mission from the active list,
	/// closes the quest list through its back button if it is open, waits until the list is
	/// inactive, and then starts the final-message popup.
	/// </summary>
	public virtual IEnumerator MissionComplete(SimpleMission mMission)
	{
		// Removal comes first, before any waiting, so the mission leaves the active list even if
		// the final popup is delayed for a long time.
		mActiveMissions.Remove(mMission);
		UnityEngine.Debug.Log("mission complete");
		// The back-button coroutine runs on QuestListGUI, so closing proceeds on its own while the
		// loop below polls questList.active every frame.
		if (questList.active)
		{
			((QuestListGUI)questList.GetComponent(typeof(QuestListGUI))).StartCoroutine_Auto(((QuestListGUI)questList.GetComponent(typeof(QuestListGUI)))._backButton_click());
		}
		while (questList.active)
		{
			yield return null;
		}
		StartCoroutine_Auto(showGUIMissionFinal(mMission));
	}

	/// <summary>
	/// Switches a tagged Mill to getReward, then queues the final message. That message waits for
	/// any open popup or quest list before it shows.
	/// </summary>
	public virtual void SuperMissionComplete(SuperMission mMission)
	{
		UnityEngine.Debug.Log("Super Mission complete");
		GameObject mill = GameObject.FindGameObjectWithTag("Mill");
		if (mill)
		{
			((BuildingMill)mill.GetComponent(typeof(BuildingMill))).SwitchState(BuildingMill.MillState.getReward);
		}
		StartCoroutine_Auto(showGUISuperMissionFinal(mMission));
	}

	/// <summary>
	/// Plays a super mission's conversation page by page in the two bubbles, then opens the mill
	/// info panel. It takes the popup lock without checking it first, and at the end it sets the
	/// level to 3 rather than 1.
	/// </summary>
	public virtual IEnumerator ShowSuperMissionDialog(SuperMission mMission)
	{
		gProgress.currentPopUpLevel = 100;
		string lastCharacter = string.Empty;
		// speakerTurn counts speaker changes, and its parity picks the bubble. For pages spoken by
		// A, A, B, A the turns are 0, 0, 1, 2, giving bubbles 01, 01, 02, 01. A change of speaker
		// always switches the bubble, while the same speaker stays in place.
		int speakerTurn = 0;
		int page = 0;
		while (page < mMission.mDialogPages.Length)
		{
			if (page == 0)
			{
				speakerTurn = 0;
			}
			else if (!lastCharacter.Equals(mMission.mDialogPages[page].character))
			{
				speakerTurn++;
			}
			popUpText.text = string.Empty;
			// A fresh one-element array per page, so processDialog treats each page as a complete
			// dialog and calls nextDialog once that single page is advanced.
			dialog = new string[1];
			dialog[0] = mMission.mDialogPages[page].text;
			if (speakerTurn % 2 == 0)
			{
				// Only the active bubble's portrait changes. The other bubble keeps the last
				// portrait it showed.
				iconMesh01.material = pj_materials[GetPjNum(mMission.mDialogPages[page].character)];
			}
			else
			{
				iconMesh02.material = pj_materials[GetPjNum(mMission.mDialogPages[page].character)];
			}
			if (speakerTurn % 2 == 0)
			{
				dialogSquare01.active = true;
				dialogSquare02.active = false;
			}
			else
			{
				dialogSquare01.active = false;
				dialogSquare02.active = true;
			}
			// Cleared before the page starts, so a nextD left over from the previous page cannot
			// skip this one.
			nextD = false;
			if (speakerTurn % 2 == 0)
			{
				StartCoroutine_Auto(processDialog(popUpText01, 2));
			}
			else
			{
				StartCoroutine_Auto(processDialog(popUpText02, 2));
			}
			lastCharacter = mMission.mDialogPages[page].character;
			// Waits until processDialog calls nextDialog, which happens after the player has
			// advanced this page.
			while (!nextD)
			{
				yield return null;
			}
			page++;
		}
		// Runs only after the last page has been advanced. The mission is accepted with an empty
		// string argument before the bubbles are hidden and the info panel opens.
		mMission.acceptMissionSend(string.Empty);
		// Level 3 keeps the lock above 1, so showGUIMission and showGUIDialogGeneric keep
		// refusing, and the final-message coroutines keep waiting, until something sets it to 1 or
		// lower. Nothing in this method does.
		gProgress.currentPopUpLevel = 3;
		dialogSquare01.active = false;
		dialogSquare02.active = false;
		GameObject info = infoMill;
		info.active = true;
		// The Animator sits on the panel's parent. When it exists it plays appearText; otherwise
		// the panel appears without animation.
		Animator animator = (Animator)info.transform.parent.GetComponent(typeof(Animator));
		if (animator)
		{
			animator.Play("appearText");
		}
		((infoModeMill)info.GetComponentInChildren(typeof(infoModeMill))).FillInfo(mMission);
	}

	/// <summary>
	/// Shows free-form pages in the shared popup with portrait index 3, the number GetPjNum gives
	/// Calimero. It returns at once if another popup holds the lock (level above 1). The lock is
	/// later released by exitDialog through waitAndPopUpLevel.
	/// </summary>
	public virtual IEnumerator showGUIDialogGeneric(string[] mTexts)
	{
		if (gProgress.currentPopUpLevel > 1)
		{
			yield break;
		}
		gProgress.currentPopUpLevel = 100;
		mCam.enabled = true;
		// Deactivating popUp and reactivating it a frame later makes it go through a fresh enable,
		// even if it was still active from an earlier dialog.
		popUp.active = false;
		yield return null;
		popUp.active = true;
		popUpText.text = string.Empty;
		dialog = mTexts;
		iconMesh.material = pj_materials[3];
		// Generic dialogs show no object picture. The texture is cleared and the renderer hidden,
		// so the texture check in nextPopUpText finds nothing to reveal.
		ojbMat01.material.mainTexture = null;
		ojbMat01.renderer.enabled = false;
		acceptedClick = false;
		StartCoroutine_Auto(processDialog(popUpText, 1));
	}

	/// <summary>
	/// Shows a simple mission's description with the owner's portrait and, for some kinds, a
	/// picture of the required building, plant or object. It then waits for the dialog to close and
	/// starts acceptMissionSend. Like showGUIDialogGeneric, it gives up at once if another popup
	/// holds the lock.
	/// </summary>
	public virtual IEnumerator showGUIMission(SimpleMission mMission)
	{
		if (gProgress.currentPopUpLevel > 1)
		{
			yield break;
		}
		gProgress.currentPopUpLevel = 100;
		mCam.enabled = true;
		popUp.active = false;
		yield return null;
		popUp.active = true;
		popUpText.text = string.Empty;
		dialog = mMission.description;
		// The portrait index is the mission's pj_owned, as stamped by GetMissions.
		iconMesh.material = pj_materials[mMission.pj_owned];
		ojbMat01.material.mainTexture = null;
		ojbMat01.renderer.enabled = false;
		GameObject house;
		// Building picture: the prefab named by buildings[0] is instantiated only to read
		// Building.mGuiTexture and is destroyed at once. This applies only below state 10, and
		// buildings must have at least one entry.
		if (mMission.mKind == SimpleMissionKind.putBuilding && mMission.state < 10)
		{
			house = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(mMission.buildings[0], typeof(GameObject)));
			if (((Building)house.GetComponent(typeof(Building))).mGuiTexture)
			{
				ojbMat01.material.SetTexture("_MainTex", ((Building)house.GetComponent(typeof(Building))).mGuiTexture);
			}
			UnityEngine.Object.Destroy(house);
		}
		GameObject mPlant;
		if (mMission.mKind == SimpleMissionKind.collectVegetable && mMission.state < 10)
		{
			// The Plantation prefab is instantiated just to call getPlantImage with vegetableName,
			// then destroyed. Collect and plant missions use the same lookup.
			mPlant = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Plantation", typeof(GameObject)));
			ojbMat01.material.SetTexture("_MainTex", ((BuildingPlantation)mPlant.GetComponent(typeof(BuildingPlantation))).getPlantImage(mMission.vegetableName));
			UnityEngine.Object.Destroy(mPlant);
		}
		else if (mMission.mKind == SimpleMissionKind.plantVegetable && mMission.state < 10)
		{
			mPlant = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Plantation", typeof(GameObject)));
			ojbMat01.material.SetTexture("_MainTex", ((BuildingPlantation)mPlant.GetComponent(typeof(BuildingPlantation))).getPlantImage(mMission.vegetableName));
			UnityEngine.Object.Destroy(mPlant);
		}
		else if (mMission.mKind == SimpleMissionKind.getObjects || mMission.mKind == SimpleMissionKind.findObject)
		{
			// codeName indexes objectArray directly, so it must be within the array's bounds. No
			// state check applies to these two kinds.
			ojbMat01.material.mainTexture = objectArray[mMission.codeName].mMaterial.mainTexture;
		}
		else if (mMission.mKind == SimpleMissionKind.evento && mMission.eventoName.Equals("plantGallatecHouse"))
		{
			// Only the two event names tested here get a picture, each taken from a house prefab's
			// mGuiTexture. Other events show none.
			house = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("GallatecHouse", typeof(GameObject)));
			if (((Building)house.GetComponent(typeof(Building))).mGuiTexture)
			{
				ojbMat01.material.SetTexture("_MainTex", ((Building)house.GetComponent(typeof(Building))).mGuiTexture);
			}
			UnityEngine.Object.Destroy(house);
		}
		else if (mMission.mKind == SimpleMissionKind.evento && mMission.eventoName.Equals("calimeroGame01"))
		{
			house = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("CalimeroHouse", typeof(GameObject)));
			if (((Building)house.GetComponent(typeof(Building))).mGuiTexture)
			{
				ojbMat01.material.SetTexture("_MainTex", ((Building)house.GetComponent(typeof(Building))).mGuiTexture);
			}
			UnityEngine.Object.Destroy(house);
		}
		// Reset before the dialog starts, so the wait below ends only when this dialog's
		// exitDialog runs.
		acceptedClick = false;
		StartCoroutine_Auto(processDialog(popUpText, 1));
		while (!acceptedClick)
		{
			yield return null;
		}
		// The mission is accepted only after the player has closed the popup.
		StartCoroutine_Auto(mMission.acceptMissionSend(string.Empty));
	}

	/// <summary>
	/// Waits its turn: first until no popup holds the lock, then until the quest list is closed. It
	/// then claims level 100 and shows description_final with the owner's portrait. The object
	/// picture is cleared first, so a final message never shows one.
	/// </summary>
	public virtual IEnumerator showGUIMissionFinal(SimpleMission mMission)
	{
		// Polls every frame. While another popup holds level 3 or 100, this coroutine keeps
		// waiting.
		while (gProgress.currentPopUpLevel > 1)
		{
			yield return null;
		}
		while (questList.active)
		{
			yield return null;
		}
		ojbMat01.material.mainTexture = null;
		ojbMat01.renderer.enabled = false;
		gProgress.currentPopUpLevel = 100;
		mCam.enabled = true;
		popUp.active = false;
		yield return null;
		popUp.active = true;
		popUpText.text = string.Empty;
		dialog = mMission.description_final;
		iconMesh.material = pj_materials[mMission.pj_owned];
		StartCoroutine_Auto(processDialog(popUpText, 1));
	}

	/// <summary>
	/// Follows the same sequence as showGUIMissionFinal, but for a super mission. The portrait
	/// comes from GetPjNum(df_character), so an unknown character name shows portrait 1.
	/// </summary>
	public virtual IEnumerator showGUISuperMissionFinal(SuperMission mMission)
	{
		while (gProgress.currentPopUpLevel > 1)
		{
			yield return null;
		}
		while (questList.active)
		{
			yield return null;
		}
		ojbMat01.material.mainTexture = null;
		ojbMat01.renderer.enabled = false;
		gProgress.currentPopUpLevel = 100;
		mCam.enabled = true;
		popUp.active = false;
		yield return null;
		popUp.active = true;
		popUpText.text = string.Empty;
		dialog = mMission.description_final;
		iconMesh.material = pj_materials[GetPjNum(mMission.df_character)];
		StartCoroutine_Auto(processDialog(popUpText, 1));
	}

	/// <summary>
	/// Runs one dialog over dialog[] as a per-frame state machine. It loads a page (translate, wrap
	/// to widthToFit, start typing), lets a key press finish the typing, lets a later key press
	/// advance, and after the last page calls exitDialog for kind 1 or nextDialog for kind 2. An
	/// empty dialog ends at once without calling either, so nothing here releases the lock its
	/// caller took.
	/// </summary>
	public virtual IEnumerator processDialog(TextMesh mPopUpTextMesh, int kind)
	{
		ojbMat01.renderer.enabled = false;
		if (dialog.Length == 0)
		{
			yield break;
		}
		int numDialog = 0;
		float mTapTime = 0f;
		inDialog = false;
		string completeText = null;
		while (true)
		{
			if (!inDialog && dialog.Length > numDialog)
			{
				inDialog = true;
				// Pages are translation keys resolved through mTranslate. FitToWidth then rewrites
				// the mesh text with line breaks, and that wrapped text is what gets typed and
				// compared as completeText.
				string textAutoBreakLine = GameGlobal.GetInstance().mTranslate.translate(dialog[numDialog]);
				mPopUpTextMesh.text = textAutoBreakLine;
				TextSize myTextSize = new TextSize(mPopUpTextMesh);
				UnityEngine.Debug.Log(myTextSize.width);
				myTextSize.FitToWidth(widthToFit);
				completeText = mPopUpTextMesh.text;
				// Only the first page waits one second before typing starts. Later pages begin
				// typing on the next frame.
				if (numDialog == 0)
				{
					StartCoroutine_Auto(addText(mPopUpTextMesh, mPopUpTextMesh.text, true));
				}
				else
				{
					StartCoroutine_Auto(addText(mPopUpTextMesh, mPopUpTextMesh.text, false));
				}
			}
			else if (mPopUpTextMesh.text.Length < completeText.Length && Input.anyKeyDown && numDialog < dialog.Length)
			{
				// A key pressed mid-typing jumps to the full text after one frame. mTapTime is set
				// to 0.9, so an advance is accepted after about 0.1 more seconds instead of a full
				// second. addText may append one more character during that frame, then stops
				// because the text is already full length.
				mTapTime = 0.9f;
				yield return null;
				mPopUpTextMesh.text = completeText;
			}
			else if (mPopUpTextMesh.text.Length >= completeText.Length && Input.anyKeyDown && numDialog < dialog.Length)
			{
				// Worked timing: mTapTime is 0 on a fresh page and grows only once typing is
				// complete. The page must therefore stay fully shown for over one second before a
				// key advances it, and earlier presses are ignored.
				if (mTapTime > 1f)
				{
					Dialog_delegate.Call(new object[0]);
					// numDialog + 2 == Length means the page being left is the second to last, so
					// the object picture appears together with the last page. With 3 pages it
					// triggers when leaving page 1. A one-page dialog never triggers it, and kind
					// 2 pages are always single, so they never do.
					if (numDialog + 2 == dialog.Length && kind == 1)
					{
						nextPopUpText();
					}
					mTapTime = 0f;
					// Setting inDialog to false lets the first branch load the next page on a
					// later loop, and it also tells addText to stop.
					inDialog = false;
					numDialog++;
					mNumDialog++;
					mPopUpTextMesh.text = string.Empty;
					// The 0.1 second pause leaves the text empty briefly before the next page is
					// loaded.
					yield return new WaitForSeconds(0.1f);
				}
			}
			else if (numDialog == dialog.Length)
			{
				// Reached on the first frame after the last advance, because the branches above
				// all need pages left. Kind 1 closes the popup, kind 2 only signals
				// ShowSuperMissionDialog, and any other kind ends without either.
				if (kind == 1)
				{
					exitDialog();
				}
				if (kind == 2)
				{
					nextDialog();
				}
				yield break;
			}
			// Time accumulates only while the full page is on screen, which is what the one-second
			// threshold above measures.
			if (mPopUpTextMesh.text.Length >= completeText.Length)
			{
				mTapTime += Time.deltaTime;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Typewriter effect: clears the mesh, optionally waits one second, then appends one character
	/// of mNewText per frame and plays typeSound for each. It stops when the text reaches full
	/// length, including when processDialog jumps to the full text. It also stops when inDialog
	/// turns false after an advance, or when the mesh text has become shorter than the count typed
	/// because something cleared it.
	/// </summary>
	public virtual IEnumerator addText(TextMesh mPopUpTextMesh, string mNewText, bool wait)
	{
		mPopUpTextMesh.text = string.Empty;
		int mCount = 0;
		if (wait)
		{
			yield return new WaitForSeconds(1f);
		}
		while (mPopUpTextMesh.text.Length < mNewText.Length && mCount < mNewText.Length)
		{
			typeSound.Play();
			mPopUpTextMesh.text += mNewText[mCount];
			mCount++;
			if (!inDialog)
			{
				break;
			}
			if (mPopUpTextMesh.text.Length < mCount)
			{
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Reveals the object picture only when a texture was set, and plays appearText if the
	/// renderer's parent has an Animator. With no texture, as in generic and final dialogs, nothing
	/// changes.
	/// </summary>
	public virtual void nextPopUpText()
	{
		if (ojbMat01.material.mainTexture != null)
		{
			Animator animator = (Animator)ojbMat01.transform.parent.GetComponent(typeof(Animator));
			if (animator)
			{
				animator.Play("appearText");
			}
			ojbMat01.renderer.enabled = true;
		}
	}

	/// <summary>
	/// Completion signal for kind 2 dialogs, polled by ShowSuperMissionDialog.
	/// </summary>
	public virtual void nextDialog()
	{
		nextD = true;
	}

	/// <summary>
	/// Closes a kind 1 dialog. It ends showGUIMission's wait, plays UnShow when popUp has an
	/// Animator (otherwise it hides popUp and the camera at once), and then starts the delayed lock
	/// release.
	/// </summary>
	public virtual void exitDialog()
	{
		acceptedClick = true;
		Animator animator = (Animator)popUp.GetComponent(typeof(Animator));
		if (animator)
		{
			animator.Play("UnShow");
		}
		else
		{
			popUp.active = false;
			mCam.enabled = false;
		}
		StartCoroutine_Auto(waitAndPopUpLevel());
	}

	/// <summary>
	/// Releases the popup lock 0.3 seconds after closing. One second later it hides popUp and the
	/// camera, unless a new dialog has claimed level 100 in between. Example: a waiting
	/// showGUIMissionFinal sees level 1 just after 0.3 seconds, sets 100 and reactivates the popup,
	/// so the hide at 1.3 seconds is skipped.
	/// </summary>
	public virtual IEnumerator waitAndPopUpLevel()
	{
		yield return new WaitForSeconds(0.3f);
		gProgress.currentPopUpLevel = 1;
		yield return new WaitForSeconds(1f);
		if (gProgress.currentPopUpLevel != 100)
		{
			popUp.active = false;
			mCam.enabled = false;
		}
	}

	/// <summary>
	/// Default page-advance callback; it does nothing and returns null.
	/// </summary>
	private sealed class EmptyDialogCallable : ICallable
	{
		public object Call(object[] args)
		{
			return null;
		}
	}
}
