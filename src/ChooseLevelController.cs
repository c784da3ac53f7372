/*
 * Runs the level-choice screen. Start lays out one level button per board of the current pack,
 * five a row, and gives each its state: the current level, the played ones and the first
 * unplayed one are active, the rest locked. Taps use the same press-enlarge,
 * release-on-same-button scheme as the tutorial: a level opens the game at it, back goes home.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseLevelController : MonoBehaviour {

	private static int LEVELS_PER_ROW = 5;

	public GameObject backBt;
	public GameObject levelButtonPrefab;

	private List<GameObject> levelButtons = new List<GameObject> ();

	private GameObject selectedObj;
	private Vector3 selectedScl;

	private AudioSource buttonClick;

	void Start () {

		buttonClick = GetComponent<AudioSource> ();
		backBt.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];

		int pack = Settings.currentPack;
		int count = DataFactory.packs [pack].boardIds.Count;
		// Buttons are spaced by their own size, in rows centred on the screen.
		float space = levelButtonPrefab.GetComponent<SpriteRenderer> ().sprite.bounds.size.x * levelButtonPrefab.transform.localScale.x;
		int rows = (count + LEVELS_PER_ROW - 1) / LEVELS_PER_ROW;
		for (int i = 0; i < count; i++) {
			float x = (i % LEVELS_PER_ROW - (LEVELS_PER_ROW - 1) / 2.0f) * space;
			float y = ((rows - 1) / 2.0f - i / LEVELS_PER_ROW) * space;
			GameObject go = (GameObject) Instantiate (levelButtonPrefab, new Vector3 (x, y, -1), levelButtonPrefab.transform.rotation);
			LevelButtonController button = go.GetComponent<LevelButtonController> ();
			button.SetLevel (i + 1);
			if (i == Settings.currentLevels [pack]) {
				button.SetCurrent ();
			} else if (i <= Settings.passedLevels [pack] + 1) {
				button.SetActive ();
			} else {
				button.SetDeactive ();
			}
			levelButtons.Add (go);
		}
	}

	void Update () {

		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnBackClick ();
			return;
		}

		if (Input.GetMouseButtonDown (0)) {
			Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);

			RaycastHit2D[] hits = Physics2D.RaycastAll (mousePos, Vector2.zero);
			foreach (var hit in hits) {
				if (hit.collider != null) {
					GameObject hitObj = hit.collider.gameObject;
					if (hitObj == backBt || levelButtons.Contains (hitObj)) {
						selectedObj = hitObj;
						selectedScl = hitObj.transform.localScale;
						hitObj.transform.localScale *= 1.02f;
						return;
					}
				}
			}

		} else if (Input.GetMouseButtonUp (0)) {
			if (selectedObj != null) {
				selectedObj.transform.localScale = selectedScl;
			}

			Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);

			RaycastHit2D[] hits = Physics2D.RaycastAll (mousePos, Vector2.zero);
			foreach (var hit in hits) {
				if (hit.collider != null) {
					if (hit.collider.gameObject == backBt && selectedObj == backBt) {
						OnBackClick ();
					} else if (hit.collider.gameObject == selectedObj && levelButtons.Contains (selectedObj)) {
						OnLevelClick (levelButtons.IndexOf (selectedObj));
					}

					selectedObj = null;
					selectedScl = Vector3.zero;
					return;
				}
			}
			// A release over no collider ends the press too.
			selectedObj = null;
		}
	}

	private void OnBackClick () {
		Settings.PlaySound (buttonClick);
		Application.LoadLevel (Settings.HOME_SCENE);
	}

	private void OnLevelClick (int level) {
		Settings.PlaySound (buttonClick);
		Settings.SetCurrentLevels (Settings.currentPack, level);
		Application.LoadLevel (Settings.GAME_SCENE);
	}
}
