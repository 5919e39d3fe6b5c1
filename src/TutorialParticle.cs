/*
 * Runs tutorial steps by putting a copy of particle01 on a building or button as a pointer and
 * waiting for the player to click it. Each mission coroutine starts pointer coroutines in order
 * and waits on the shared readyButton flag. A pointer subscribes click_Button to its target's
 * clickDelegate, waits for the flag, then unsubscribes and destroys the pointer. Every wait inside
 * a pointer coroutine also ends once currentMission.state exceeds 3. Start must run first, because
 * the scroll pointer uses gProgress.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TutorialParticle : MonoBehaviour
{
	public Transform particle01;

	public ScrollView scrollTouch;

	public ScrollView scrollTouchMill;

	public Transform constructButton;

	public Transform caliHouseScrollButton;

	public Transform millScrollButton;

	public Transform minecartButton;

	/// <summary>
	/// Set by click_Button; each step resets it to false before waiting, so a click from an earlier
	/// step is not counted.
	/// </summary>
	public bool readyButton;

	protected GameProgress gProgress;

	public SimpleMission currentMission;

	public virtual void Start()
	{
		this.gProgress = GameGlobal.GetInstance().gameProgress;
	}

	/// <summary>
	/// Does nothing if a CalimeroHouse-tagged object exists. Otherwise it points at the construct
	/// button, waits for that click and for scrollTouch to become active, then points at the house
	/// entry inside the scroll.
	/// </summary>
	public virtual IEnumerator CalimeroMision00_01()
	{
		if (GameObject.FindGameObjectWithTag("CalimeroHouse") != null)
		{
			yield break;
		}
		this.readyButton = false;
		this.StartCoroutine_Auto(this.ShowPointerOnButton01((GenericButton)this.constructButton.GetComponent(typeof(GenericButton))));
		while (!this.readyButton)
		{
			yield return null;
		}
		while (!this.scrollTouch.gameObject.active)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		this.readyButton = false;
		this.StartCoroutine_Auto(this.ShowPointerOnButton_Scroll((GenericButton)this.caliHouseScrollButton.GetComponent(typeof(GenericButton)), this.scrollTouch));
	}

	/// <summary>
	/// Same sequence as CalimeroMision00_01, keyed on the Mill tag and the mill scroll button.
	/// </summary>
	public virtual IEnumerator CalimeroMision01_01()
	{
		if (GameObject.FindGameObjectWithTag("Mill") != null)
		{
			yield break;
		}
		this.readyButton = false;
		this.StartCoroutine_Auto(this.ShowPointerOnButton01((GenericButton)this.constructButton.GetComponent(typeof(GenericButton))));
		while (!this.readyButton)
		{
			yield return null;
		}
		while (!this.scrollTouch.gameObject.active)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		this.readyButton = false;
		this.StartCoroutine_Auto(this.ShowPointerOnButton_Scroll((GenericButton)this.millScrollButton.GetComponent(typeof(GenericButton)), this.scrollTouch));
	}

	/// <summary>
	/// Throws if no CalimeroHouse-tagged object exists. It does not wait for the minecart click.
	/// </summary>
	public virtual IEnumerator CalimeroMision02_01()
	{
		this.readyButton = false;
		this.StartCoroutine_Auto(this.ShowPointerOnHouse((Building)GameObject.FindGameObjectWithTag("CalimeroHouse").GetComponent(typeof(Building))));
		while (!this.readyButton)
		{
			yield return null;
		}
		this.readyButton = false;
		this.StartCoroutine_Auto(this.ShowPointerOnButton01((GenericButton)this.minecartButton.GetComponent(typeof(GenericButton))));
	}

	/// <summary>
	/// After the minecart click it waits for the mill scroll view, then points at its first child.
	/// </summary>
	public virtual IEnumerator CalimeroMision03_01()
	{
		this.readyButton = false;
		this.StartCoroutine_Auto(this.ShowPointerOnHouse((Building)GameObject.FindGameObjectWithTag("Mill").GetComponent(typeof(Building))));
		while (!this.readyButton)
		{
			yield return null;
		}
		this.readyButton = false;
		this.StartCoroutine_Auto(this.ShowPointerOnButton01((GenericButton)this.minecartButton.GetComponent(typeof(GenericButton))));
		while (!this.readyButton)
		{
			yield return null;
		}
		while (!this.scrollTouchMill.gameObject.active)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		this.readyButton = false;
		// The first childArray entry must be a GameObject, or the cast throws.
		GameObject chestButton = (GameObject)this.scrollTouchMill.childArray[0];
		this.StartCoroutine_Auto(this.ShowPointerOnButton_Scroll((GenericButton)chestButton.GetComponent(typeof(GenericButton)), this.scrollTouchMill));
	}

	public virtual IEnumerator ShowPointerOnHouse(Building house)
	{
		GameObject pointer = (GameObject)UnityEngine.Object.Instantiate(this.particle01.gameObject, this.constructButton.position, this.constructButton.rotation);
		// The pointer is reparented under the house's "center" child and zeroed, so it sits at
		// that child's origin.
		pointer.transform.parent = house.transform.Find("center").transform;
		pointer.transform.localPosition = Vector3.zero;
		pointer.gameObject.layer = house.gameObject.layer;
		pointer.active = true;
		((ParticleSystem)pointer.GetComponent(typeof(ParticleSystem))).startSize = 10f;
		this.readyButton = false;
		house.clickDelegate += this.click_Button;
		while (!this.readyButton)
		{
			yield return null;
			// Checked after each yield, so a mission past state 3 ends the wait without a click
			// and leaves readyButton false.
			if (this.currentMission.state > 3)
			{
				break;
			}
		}
		// Unsubscribing before destroying stops later clicks on the target from setting
		// readyButton.
		house.clickDelegate -= this.click_Button;
		UnityEngine.Object.Destroy(pointer);
	}

	public virtual IEnumerator ShowPointerOnButton01(GenericButton myButton)
	{
		GameObject pointer = (GameObject)UnityEngine.Object.Instantiate(this.particle01.gameObject, this.constructButton.position, this.constructButton.rotation);
		pointer.transform.parent = myButton.transform;
		pointer.transform.position = myButton.transform.position;
		// Offsets the pointer one unit along negative z from the button.
		pointer.transform.position = pointer.transform.position + Vector3.forward * -1f;
		pointer.gameObject.layer = myButton.gameObject.layer;
		pointer.active = true;
		this.readyButton = false;
		myButton.clickDelegate += this.click_Button;
		while (!this.readyButton)
		{
			yield return null;
			if (this.currentMission.state > 3)
			{
				break;
			}
		}
		myButton.clickDelegate -= this.click_Button;
		UnityEngine.Object.Destroy(pointer);
	}

	/// <summary>
	/// Raises the popup levels to 100000 and puts the scroll view in manual mode. It then scrolls
	/// the content until the button is in view, waits for the click and restores the button's
	/// popUpLevel.
	/// </summary>
	public virtual IEnumerator ShowPointerOnButton_Scroll(GenericButton myButton, ScrollView _scrollTouch)
	{
		GameObject pointer = (GameObject)UnityEngine.Object.Instantiate(this.particle01.gameObject, this.constructButton.position, this.constructButton.rotation);
		pointer.transform.parent = myButton.transform;
		pointer.transform.position = myButton.transform.position;
		pointer.transform.position = pointer.transform.position + Vector3.forward * -1f;
		pointer.gameObject.layer = myButton.gameObject.layer;
		pointer.active = true;
		((ParticleSystem)pointer.GetComponent(typeof(ParticleSystem))).startSize = 10f;
		int savedPopUpLevel = myButton.popUpLevel;
		this.gProgress.currentPopUpLevel = 100000;
		myButton.popUpLevel = 100000;
		_scrollTouch.manualMode = true;
		// For example, with the top at 5, the button at 2 and sizeOfTier 1: y = 3 and yMax = 7.
		float y = _scrollTouch.childrenTopPos.position.y - myButton.transform.position.y;
		float yMax = _scrollTouch.childrenTopPos.position.y + y - _scrollTouch.sizeOfTier;
		// Lerp closes a tenth-of-deltaTime-times-100 share of the gap each frame and only
		// approaches yMax, hence the 0.5 tolerance. If the top is already within it, nothing
		// moves.
		while (_scrollTouch.childrenTopPos.position.y < yMax - 0.5f)
		{
			float newY = Mathf.Lerp(_scrollTouch.childrenTopPos.position.y, yMax, Time.deltaTime * 10f);
			Vector3 topPos = _scrollTouch.childrenTopPos.position;
			topPos.y = newY;
			_scrollTouch.childrenTopPos.position = topPos;
			yield return null;
		}
		this.readyButton = false;
		myButton.clickDelegate += this.click_Button;
		while (!this.readyButton)
		{
			// Reapplied every frame, so other code cannot lower the level during the wait.
			this.gProgress.currentPopUpLevel = 100000;
			yield return null;
			if (this.currentMission.state > 3)
			{
				this.gProgress.currentPopUpLevel = savedPopUpLevel;
				break;
			}
		}
		myButton.clickDelegate -= this.click_Button;
		_scrollTouch.manualMode = false;
		UnityEngine.Object.Destroy(pointer);
		myButton.popUpLevel = savedPopUpLevel;
	}

	/// <summary>
	/// Handler added to and removed from targets' clickDelegate by the pointer coroutines.
	/// </summary>
	public virtual void click_Button()
	{
		this.readyButton = true;
	}

	public virtual void Main()
	{
	}
}
