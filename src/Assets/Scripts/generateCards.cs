/*
 * Deals a grid of cards in stages. createCards instantiates the "Carta" prefab once per card and
 * throws each into a stack, recording its grid cell and target posX/posY. It then shuffles the
 * cards, assigns pairs and images, and after a second slides them to their slots while rotating
 * each through y=0 and back to 180. isReady is cleared when a deal or clear starts and set again
 * once the rotations finish. Start must run first so the sound sources exist, and createCards must
 * fill mArrayCards before reCreateCards or cleanAll can move cards away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class generateCards : MonoBehaviour
{
	/// <summary>
	/// Holds the current deal in throw order until unSortAndLoadImages shuffles it; it stays null
	/// until the first createCards call.
	/// </summary>
	private GameObject[] mArrayCards;

	public int numeroCartas;

	private Camera mCam;

	public Texture2D[] easyImages;

	public Texture2D[] mediumImages;

	public Texture2D[] hardImages;

	public Texture2D[] hard_Images;

	public bool isReady;

	/// <summary>
	/// Seconds a card holds at y rotation 0 before turning back, and also the gap between the show
	/// and hide sounds.
	/// </summary>
	public float expTime;

	private AudioSource sound_Card_drop;

	private AudioSource sound_Card_drop2;

	private AudioSource sound_Card_hide;

	private AudioSource sound_Card_show;

	private AudioSource sound_building_done;

	private AudioSource sound_ui_exp_star;

	public generateCards()
	{
		this.numeroCartas = 2;
		this.expTime = 1f;
	}

	public virtual void Start()
	{
		this.sound_Card_drop = (AudioSource)GameObject.Find("00Music2D/Card_drop").GetComponent(typeof(AudioSource));
		this.sound_Card_drop2 = (AudioSource)GameObject.Find("00Music2D/Card_drop2").GetComponent(typeof(AudioSource));
		this.sound_Card_hide = (AudioSource)GameObject.Find("00Music2D/Card_hide").GetComponent(typeof(AudioSource));
		this.sound_Card_show = (AudioSource)GameObject.Find("00Music2D/Card_show").GetComponent(typeof(AudioSource));
		this.sound_building_done = (AudioSource)GameObject.Find("00Music2D/building_done").GetComponent(typeof(AudioSource));
		this.sound_ui_exp_star = (AudioSource)GameObject.Find("00Music2D/ui_exp_star").GetComponent(typeof(AudioSource));
		this.isReady = false;
		// Each image set is shuffled once per component, so the pair-to-image mapping changes
		// between runs but stays the same across deals.
		generateCards.RandomizeBuiltinArray(this.easyImages);
		generateCards.RandomizeBuiltinArray(this.mediumImages);
		generateCards.RandomizeBuiltinArray(this.hardImages);
		generateCards.RandomizeBuiltinArray(this.hard_Images);
	}

	/// <summary>
	/// The one-second wait gives the outgoing cards time to slide away before the new deal starts.
	/// </summary>
	public virtual IEnumerator reCreateCards(int mValue, bool inverse, bool bSide)
	{
		this.isReady = false;
		this.cleanCards(this.mArrayCards.Length);
		yield return new WaitForSeconds(1);
		this.StartCoroutine_Auto(this.createCards(mValue, inverse, bSide));
	}

	public virtual void cleanAll()
	{
		this.isReady = false;
		// Unlike the one-argument overload, this one starts no particle effect on the cards.
		this.cleanCards(this.mArrayCards.Length, true);
	}

	public virtual IEnumerator createCards(int amount, bool inverse, bool bSide)
	{
		this.isReady = false;
		this.mArrayCards = null;
		this.mArrayCards = new GameObject[amount];
		int filas = 0;
		int columnas = 0;
		// Each supported amount sets rows and columns and pulls the camera back to a z value; 2
		// cards keep the camera where it is. Any other amount leaves columnas at 0, and i /
		// columnas then throws DivideByZeroException.
		if (amount == 2)
		{
			filas = 1;
			columnas = 2;
		}
		if (amount == 4)
		{
			filas = 2;
			columnas = 2;
			this.StartCoroutine_Auto(this.repositionCamera(-30));
		}
		if (amount == 6)
		{
			filas = 2;
			columnas = 3;
			this.StartCoroutine_Auto(this.repositionCamera(-30));
		}
		if (amount == 8)
		{
			filas = 2;
			columnas = 4;
			this.StartCoroutine_Auto(this.repositionCamera(-34));
		}
		if (amount == 10)
		{
			filas = 2;
			columnas = 5;
			this.StartCoroutine_Auto(this.repositionCamera(-40));
		}
		if (amount == 12)
		{
			filas = 3;
			columnas = 4;
			this.StartCoroutine_Auto(this.repositionCamera(-36));
		}
		if (amount == 16)
		{
			filas = 4;
			columnas = 4;
			this.StartCoroutine_Auto(this.repositionCamera(-45));
		}
		if (amount == 20)
		{
			filas = 4;
			columnas = 5;
			this.StartCoroutine_Auto(this.repositionCamera(-45));
		}
		// Parity decides the centering: an even count puts cells at half-spacing offsets (±5,
		// ±15), while an odd count puts the middle cell at 0 and the others at multiples of 10.
		int fila_par = filas % 2;
		int columna_par = columnas % 2;
		for (int i = 0; i < amount; i++)
		{
			GameObject card = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Carta", typeof(GameObject)));
			Carta carta = (Carta)card.GetComponent(typeof(Carta));
			// Odd indices get sign -1, so the stack alternates sides: i=3 flies to (-0.75, 1.5,
			// -11.5) and i=4 to (1, 2, -12).
			int sign = 1;
			if (i == 0)
			{
				sign = 1;
			}
			else if (i % 2 > 0)
			{
				sign = -1;
			}
			Debug.Log(sign);
			Vector3 startAngles = card.transform.localEulerAngles;
			startAngles.z = UnityEngine.Random.Range(0, 359);
			card.transform.localEulerAngles = startAngles;
			card.transform.position = new Vector3(-20f, -20f, -80f);
			Vector3 futurePos = new Vector3(i * sign * 0.25f, i * 0.5f, -10f - i * 0.5f);
			this.StartCoroutine_Auto(this.lanzaCarta(card.transform, futurePos));
			// Cells are filled row by row, so with 4 columns i=6 gives y=1 and x=2.
			carta.y = i / columnas;
			carta.x = i - columnas * carta.y;
			carta.mId = i;
			this.mArrayCards[i] = card;
			int offset = 0;
			int distance = 10;
			if (columna_par == 0)
			{
				// With 4 columns, x=0..3 maps to -15, -5, 5 and 15.
				if (carta.x < columnas / 2)
				{
					offset = columnas / 2 - carta.x - 1;
					carta.posX = -distance * offset - distance / 2;
				}
				else if (carta.x >= columnas / 2)
				{
					offset = carta.x - columnas / 2;
					carta.posX = distance * offset + distance / 2;
				}
			}
			else if (columna_par > 0)
			{
				// With 5 columns the middle is x=2, so x=0 maps to -20 and x=4 to 20.
				if (carta.x == columnas / 2)
				{
					carta.posX = 0;
				}
				else if (carta.x < columnas / 2)
				{
					offset = columnas / 2 - carta.x;
					carta.posX = -distance * offset;
				}
				else if (carta.x > columnas / 2)
				{
					offset = carta.x - columnas / 2;
					carta.posX = distance * offset;
				}
			}
			// Rows use the same rule; with 2 rows, row 0 sits at -5 and row 1 at 5.
			if (fila_par == 0)
			{
				if (carta.y < filas / 2)
				{
					offset = filas / 2 - carta.y - 1;
					carta.posY = -distance * offset - distance / 2;
				}
				else if (carta.y >= filas / 2)
				{
					offset = carta.y - filas / 2;
					carta.posY = distance * offset + distance / 2;
				}
			}
			else if (fila_par > 0)
			{
				if (carta.y == filas / 2)
				{
					carta.posY = 0;
				}
				else if (carta.y < filas / 2)
				{
					offset = filas / 2 - carta.y;
					carta.posY = -distance * offset;
				}
				else if (carta.y > filas / 2)
				{
					offset = carta.y - filas / 2;
					carta.posY = distance * offset;
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
		// Pairs are assigned only after every card has been thrown. The extra second covers the
		// last one-second throw before the cards move to the grid.
		this.unSortAndLoadImages(amount, bSide);
		yield return new WaitForSeconds(1);
		this.rePositionCards(amount, inverse);
		yield break;
	}

	/// <summary>
	/// For two seconds, moves the main camera's z toward mZ, closing 10*deltaTime of the remaining
	/// gap each frame (about a sixth per frame at 60 fps).
	/// </summary>
	public virtual IEnumerator repositionCamera(int mZ)
	{
		float mTime = 0f;
		Transform camTransform = Camera.mainCamera.transform;
		while (mTime < 2f)
		{
			Vector3 position = camTransform.position;
			position.z = Mathf.Lerp(camTransform.position.z, mZ, 10f * Time.deltaTime);
			camTransform.position = position;
			mTime += Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Consecutive entries of the shuffled array share a pairId (0-1 get 0, 2-3 get 1), which
	/// places each pair in random cells. With bSide set, images come from the far end of
	/// easyImages: with amount 6, pair 0 uses index 5. That mode needs amount images; otherwise
	/// amount/2 are enough.
	/// </summary>
	public virtual void unSortAndLoadImages(int amount, bool bSide)
	{
		int pair = -1;
		// Array covariance lets the GameObject[] pass as object[], and the swaps only write back
		// elements taken from that same array.
		generateCards.RandomizeBuiltinArray(this.mArrayCards);
		for (int i = 0; i < amount; i++)
		{
			if (i % 2 == 0)
			{
				pair++;
			}
			GameObject card = this.mArrayCards[i];
			Carta carta = (Carta)card.GetComponent(typeof(Carta));
			carta.pairId = pair;
			if (!bSide)
			{
				carta.loadImage(this.easyImages[carta.pairId]);
			}
			else
			{
				carta.loadImage(this.easyImages[amount - 1 - carta.pairId]);
			}
		}
	}

	/// <summary>
	/// Fisher–Yates shuffle in place: each i from the end swaps with a uniform index in [0, i]. The
	/// int Range excludes its max, hence the i + 1. Arrays of length 0 or 1 stay unchanged.
	/// </summary>
	public static void RandomizeBuiltinArray(object[] arr)
	{
		for (int i = arr.Length - 1; i > 0; i--)
		{
			int swapIndex = UnityEngine.Random.Range(0, i + 1);
			object temp = arr[i];
			arr[i] = arr[swapIndex];
			arr[swapIndex] = temp;
		}
	}

	public virtual void rePositionCards(int amount, bool inverse)
	{
		this.StartCoroutine_Auto(this.playSoundShow());
		for (int i = 0; i < amount; i++)
		{
			GameObject card = this.mArrayCards[i];
			Carta carta = (Carta)card.GetComponent(typeof(Carta));
			Vector3 mPos = default(Vector3);
			mPos.x = carta.posX;
			mPos.y = carta.posY;
			// Depth rises by 0.1 per index, so overlapping cards stay at separate depths.
			mPos.z = -10f + i * 0.1f;
			this.StartCoroutine_Auto(this.rePosition_oneCard(card.transform, mPos, inverse));
			// All rotations start in the same frame and advance by the same deltaTime, so they
			// finish together.
			this.StartCoroutine_Auto(this.show_one_card(card.transform));
		}
	}

	public virtual IEnumerator playSoundShow()
	{
		this.sound_Card_show.Play();
		yield return new WaitForSeconds(this.expTime);
		this.sound_Card_hide.Play();
		yield break;
	}

	/// <summary>
	/// Sends each card toward (60, 0, -10) and starts its particle effect; a starting time of 0.5
	/// shortens each move to 1.5 s. amount must not exceed mArrayCards.Length.
	/// </summary>
	public virtual void cleanCards(int amount)
	{
		for (int i = 0; i < amount; i++)
		{
			GameObject card = this.mArrayCards[i];
			Carta carta = (Carta)card.GetComponent(typeof(Carta));
			Vector3 mPos = default(Vector3);
			mPos.x = 60f;
			mPos.y = 0f;
			mPos.z = -10f;
			this.StartCoroutine_Auto(carta.startParticle());
			this.StartCoroutine_Auto(this.rePosition_oneCard(card.transform, mPos, 0.5f));
		}
	}

	public virtual void cleanCards(int amount, bool ingoreParticle)
	{
		for (int i = 0; i < amount; i++)
		{
			GameObject card = this.mArrayCards[i];
			Carta carta = (Carta)card.GetComponent(typeof(Carta));
			Vector3 mPos = default(Vector3);
			mPos.x = 60f;
			mPos.y = 0f;
			mPos.z = -10f;
			this.StartCoroutine_Auto(this.rePosition_oneCard(card.transform, mPos, 0.5f));
		}
	}

	/// <summary>
	/// LerpAngle takes the short way around 360. The card turns toward 0 for 0.2 s at 20*deltaTime,
	/// holds for expTime, then turns toward 180 for 0.5 s.
	/// </summary>
	public virtual IEnumerator show_one_card(Transform mTransform)
	{
		float mTime = 0f;
		while (mTime < 0.2f)
		{
			Vector3 angles = mTransform.localEulerAngles;
			angles.y = Mathf.LerpAngle(mTransform.localEulerAngles.y, 0f, 20f * Time.deltaTime);
			mTransform.localEulerAngles = angles;
			mTime += Time.deltaTime;
			yield return null;
		}
		yield return new WaitForSeconds(this.expTime);
		mTime = 0f;
		while (mTime < 0.5f)
		{
			Vector3 angles2 = mTransform.localEulerAngles;
			angles2.y = Mathf.LerpAngle(mTransform.localEulerAngles.y, 180f, 10f * Time.deltaTime);
			mTransform.localEulerAngles = angles2;
			mTime += Time.deltaTime;
			yield return null;
		}
		this.isReady = true;
		yield break;
	}

	/// <summary>
	/// Moves the card toward mPos for 2 s. Unless inverse is set, it also unwinds the random z spin
	/// from the throw back to 0.
	/// </summary>
	public virtual IEnumerator rePosition_oneCard(Transform mTransform, Vector3 mPos, bool inverse)
	{
		float mTime = 0f;
		while (mTime < 2f)
		{
			mTransform.position = Vector3.Lerp(mTransform.position, mPos, 10f * Time.deltaTime);
			if (!inverse)
			{
				Vector3 angles = mTransform.localEulerAngles;
				angles.z = Mathf.LerpAngle(mTransform.localEulerAngles.z, 0f, 10f * Time.deltaTime);
				mTransform.localEulerAngles = angles;
			}
			mTime += Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// After a random drop sound, the card eases toward mPos for 1 s while spinning on z: 200°/s up
	/// to 0.4 s, then 50°/s until 0.6 s.
	/// </summary>
	public virtual IEnumerator lanzaCarta(Transform mTransform, Vector3 mPos)
	{
		if (UnityEngine.Random.value > 0.5f)
		{
			this.sound_Card_drop.Play();
		}
		else
		{
			this.sound_Card_drop2.Play();
		}
		float mTime = 0f;
		while (mTime < 1f)
		{
			mTransform.position = Vector3.Lerp(mTransform.position, mPos, 10f * Time.deltaTime);
			if (mTime < 0.4f)
			{
				Vector3 angles = mTransform.localEulerAngles;
				angles.z = mTransform.localEulerAngles.z + 200f * Time.deltaTime;
				mTransform.localEulerAngles = angles;
			}
			else if (mTime < 0.6f)
			{
				Vector3 angles2 = mTransform.localEulerAngles;
				angles2.z = mTransform.localEulerAngles.z + 50f * Time.deltaTime;
				mTransform.localEulerAngles = angles2;
			}
			mTime += Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// The loop ends at 2 s of elapsed time, so a starting mTime of 0.5 gives a 1.5 s move.
	/// </summary>
	public virtual IEnumerator rePosition_oneCard(Transform mTransform, Vector3 mPos, float mTime)
	{
		while (mTime < 2f)
		{
			mTransform.position = Vector3.Lerp(mTransform.position, mPos, 10f * Time.deltaTime);
			mTime += Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	public virtual void Main()
	{
	}
}
