/*
 * Routes spell bar assignments to the six buttons of the touch spell bar through the static
 * current set in Awake, and forwards a nearest-enemy targeting request to SelectScript.
 */
using UnityEngine;

public class SpellBarTouchUIScript : MonoBehaviour {

	public static SpellBarTouchUIScript current;
	public GameObject button1;
	public GameObject button2;
	public GameObject button3;
	public GameObject button4;
	public GameObject button5;
	public GameObject button6;

	void Awake () {

		current = this;
	}

	/// <summary>
	/// Each case needs a SpellButtonUIScript on that button's object. A number outside 1–6 only
	/// writes the log line.
	/// </summary>
	public void SetButton(int button, int spellTypeID) {

		Debug.Log("SpellBarUIScript-SetButton: setting button " + button + " to " + spellTypeID);
		switch (button) {
			case 1:
				button1.GetComponent<SpellButtonUIScript>().SetSpell(spellTypeID);
				break;

			case 2:
				button2.GetComponent<SpellButtonUIScript>().SetSpell(spellTypeID);
				break;

			case 3:
				button3.GetComponent<SpellButtonUIScript>().SetSpell(spellTypeID);
				break;

			case 4:
				button4.GetComponent<SpellButtonUIScript>().SetSpell(spellTypeID);
				break;

			case 5:
				button5.GetComponent<SpellButtonUIScript>().SetSpell(spellTypeID);
				break;

			case 6:
				button6.GetComponent<SpellButtonUIScript>().SetSpell(spellTypeID);
				break;
		}
	}

	/// <summary>
	/// Hands targeting to SelectScript.current, so that instance must exist when this runs.
	/// </summary>
	public void TargetNearestEnemey () {

		SelectScript.current.SelectNearestEnemy();
	}

}
