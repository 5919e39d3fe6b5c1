/*
 * Runs a popup dialog and reports its outcome in response. The value is -1 while the dialog is
 * open, 1 once faceBookButton has been held for over two seconds, and -2 after the exit button.
 * initButtons hooks the button handlers and disableButtons unhooks them. A press on faceBookButton
 * runs kids_click, which shows kidsDialog with a bar (barraDialog) that fills while the button
 * stays down.
 */
using System.Collections;
using UnityEngine;

public class DialogResponse : MonoBehaviour {
    public TextMesh mText;
    public GenericButton faceBookButton;
    public GenericButton exitButton;
    public int response = -1;
    public GameObject kidsDialog;
    public Transform barraDialog;
    /// <summary>
    /// Holds either the seconds faceBookButton has been held, or the time left in a one-second
    /// grace countdown after an early release; 0 means no hold is in progress.
    /// </summary>
    private float kidsTime;

    public void Start () {
	}

    public void initButtons () {
	    Debug.Log("init buttons");
            faceBookButton.start_clickDelegate += faceBookButton_click;
            exitButton.clickDelegate += exitButton_click;
    }

    public void disableButtons () {
            // RemoveAll strips every copy of the handler, so repeated initButtons calls are fully
            // undone.
            faceBookButton.start_clickDelegate = (System.Action)System.Delegate.RemoveAll(faceBookButton.start_clickDelegate, new System.Action(faceBookButton_click));
            exitButton.clickDelegate = (System.Action)System.Delegate.RemoveAll(exitButton.clickDelegate, new System.Action(exitButton_click));
    }

    public void OnEnable () {
        if(GetComponent(typeof(Animator))) 
	        (GetComponent(typeof(Animator)) as Animator).Play("PopUpShow",0);
    }

    public void faceBookButton_click () {
	Debug.Log("kids_click");
	StartCoroutine(kids_click());
    }
	
    public IEnumerator _faceBookButton_click () {
	Debug.Log("connect to facebook");
	// INIT DIALOG OFF
	if(GetComponent(typeof(Animator))) 
		(GetComponent(typeof(Animator)) as Animator).Play("Base Layer.UnShow");
	yield return(new WaitForSeconds(0.5f));
	response = 1;
    }
	
	public IEnumerator kids_click () {
	Animator kidsAnimator = kidsDialog.GetComponent(typeof(Animator)) as Animator;
	Vector3 barraScale;
	// A nonzero value means the button was pressed again during the grace countdown, so kidsDialog
	// is already showing and only the timer restarts.
	if(kidsTime == 0)
		{
		// Turning kidsDialog off for one frame and back on resets it before PopUpShow plays.
		kidsDialog.active = false;
		yield return null;
		kidsDialog.active = true;
		kidsAnimator.Play("PopUpShow");
		barraScale = barraDialog.localScale;
		barraScale.x = 0;
		barraDialog.localScale = barraScale;
		}
	else kidsTime = 0;
	while(faceBookButton.isPressed)
		{
		barraScale = barraDialog.localScale;
		// The bar width is half the time held, e.g. 1 second gives x = 0.5 and 2 seconds gives
		// full width.
		barraScale.x = kidsTime/2;
		barraDialog.localScale = barraScale;
		kidsTime+=Time.deltaTime;
		yield return null;
		if(kidsTime > 2) break;
		}
	if(kidsTime > 2){
	    	StartCoroutine(_faceBookButton_click());
		Debug.Log("facebook click");
		kidsAnimator.Play("UnShow");
		kidsTime = 0;
		}
	else
		{
		barraScale = barraDialog.localScale;
		barraScale.x = 0;
		barraDialog.localScale = barraScale;
		    // Opens a one-second window in which a new press keeps kidsDialog open; that press's
		    // kids_click takes the nonzero branch above.
		    kidsTime = 1;
		    while(kidsTime > 0 && !faceBookButton.isPressed)
			{
			kidsTime-=Time.deltaTime;
			yield return null;
			}
		    // A new press takes over the dialog, so this coroutine hides it only if the window ran
		    // out without one.
		    if(!faceBookButton.isPressed)
		    	{
		    	kidsTime = 0;
		        kidsAnimator.Play("UnShow");
		    	}
		}
    }

    public void exitButton_click () {
	StartCoroutine(_exitButton_click());
    }

    public IEnumerator _exitButton_click () {
	Debug.Log("cerrar dialogo");
	if(GetComponent(typeof(Animator))) 
		(GetComponent(typeof(Animator)) as Animator).Play("UnShow",0);
	yield return(new WaitForSeconds(0.5f));
	response = -2;
    }
}
