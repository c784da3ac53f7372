/*
 * Shows a level-select button in one of three states (active, current or disabled) by recolouring
 * its sprite and the TextMesh on levelText and switching its 2D collider. SetLevel writes the
 * level number as the button's text.
 */
using UnityEngine;

public class LevelButtonController : MonoBehaviour {

	public GameObject levelText;
	private static Color DISABLE = new Color(103f/255, 103f/255, 103f/255);
	private static Color DISABLE_TEXT_COLOR = new Color(154f/255, 154f/255, 154f/255);
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetLevel(int i) {
		levelText.GetComponent<TextMesh>().text = "" + i;
	}

	public void SetActive() {
		// The palette index is Settings.currentPage, so it must be 0 to 3 to fit the four-entry
		// colour arrays.
		GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
		levelText.GetComponent<TextMesh>().color = Color.white;
		collider2D.enabled = true;
	}

	public void SetDeactive() {
		GetComponent<SpriteRenderer>().color = DISABLE;
		levelText.GetComponent<TextMesh>().color = DISABLE_TEXT_COLOR;
		collider2D.enabled = false;
	}

	public void SetCurrent() {
		GetComponent<SpriteRenderer>().color = Settings.CURRENT_COLORS[Settings.currentPage];
		levelText.GetComponent<TextMesh>().color = Color.white;
		collider2D.enabled = true;
	}
}
