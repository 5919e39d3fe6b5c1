/*
 * Fills four text labels with a building prefab's soft and hard cost, required level and needed
 * inhabitants. Start spawns the prefab named by resourceName, reads these values from its Building
 * component, writes each label and copies the same text into that label's first child TextMesh,
 * then destroys the spawned copy. Update does nothing.
 */
using UnityEngine;

public class ButtonInfo : MonoBehaviour {
 
	public string resourceName = "OnePlaceTest";
 
	public TextMesh softMoneyText;
 
	public TextMesh hardMoneyText;
 
	public TextMesh levelText;
	
	public TextMesh inhabitantsText;
 
 	private int freeInhabitants;
	private int soft_money;
	private int hard_money;
	
	private int level;
 
	void Start()
 
	{
		// A live copy is spawned only so its Building values can be read; it is destroyed at the
		// end of Start.
		GameObject building = (GameObject)Instantiate((GameObject)Resources.Load(resourceName, typeof(GameObject)));
 
		soft_money = ((Building) building.GetComponent(typeof(Building))).softMoneyNeeded;
		hard_money = ((Building) building.GetComponent(typeof(Building))).hardMoneyNeeded;
 
		level = ((Building) building.GetComponent(typeof(Building))).requestedLevel;
 
		freeInhabitants = ((Building) building.GetComponent(typeof(Building))).minNumToConstruct;
 
		// Each label needs a TextMesh as its first child, which gets the same text; for example, a
		// minimum of 3 shows "3 Inhabitants" on both.
		inhabitantsText.text = freeInhabitants + " Inhabitants";
		((TextMesh) (inhabitantsText.transform.GetChild(0)).GetComponent(typeof(TextMesh))).text = inhabitantsText.text;
 
		softMoneyText.text = "S " + soft_money;
		((TextMesh) (softMoneyText.transform.GetChild(0)).GetComponent(typeof(TextMesh))).text = softMoneyText.text;
 
		hardMoneyText.text = "H " + hard_money;
		((TextMesh) (hardMoneyText.transform.GetChild(0)).GetComponent(typeof(TextMesh))).text = hardMoneyText.text;
 
		string str = "Level";
        // Only the word is translated; the number is appended after it.
        str = GameGlobal.GetInstance().mTranslate.translate(str);
        levelText.text = str + " " + level;
		((TextMesh) (levelText.transform.GetChild(0)).GetComponent(typeof(TextMesh))).text = levelText.text;
 
		Destroy(building);
 
	
 
	}
 
 
 
	void Update() {
	 
	}
 
}
