/*
 * Runs the level-complete screen. Start tints and fills the stars, the time, the stage and the
 * pack texts, adds earned stars to the saved totals, then calls Settings.NextLevel. Both
 * UpdateUIByPage and AddStars read the current level before that call. Taps use the same
 * press-enlarge, release-on-same-button scheme as the tutorial. While the rate layer is open, only
 * its three buttons respond. Leaving for the next level when that level is index 5 can first raise
 * a rating prompt, whose answer is stored through Settings.
 */
using UnityEngine;

public class VictoryController : MonoBehaviour {

	/// <summary>
	/// Grey used for stars that were not earned.
	/// </summary>
	private static Color DISABLE_STAR = new Color (0.6039216f, 0.6039216f, 0.6039216f);
	/// <summary>
	/// Positions used for the home and level buttons when the next-level button is hidden: x =
	/// ∓0.75, y = -2.91.
	/// </summary>
	private static float BUTTON_Y_CLEARED = -2.91f;
	private static float BUTTON_X_CLEARED = 0.75f;
	
	public GameObject nextLevelBt;
	public GameObject homeBt;
	public GameObject levelBt;
	public GameObject packText;
	public GameObject clearedPackText;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject stageText;
	public GameObject timeText;
	public GameObject collectedStarsText;
	public GameObject logoText;
	public GameObject victoryIcon;
	public GameObject lightBg;
	public GameObject rateLayer;
	public GameObject rateOkBt;
	public GameObject rateLaterBt;
	public GameObject rateNeverBt;
	public GameObject rateBg;

	private GameObject selectedObj;
	private Vector3 selectedScl;

	/// <summary>
	/// Only lives for this scene instance, so choosing "later" suppresses the prompt until the
	/// victory scene is loaded again.
	/// </summary>
	private bool laterClicked = false;

	private AudioSource buttonClick;
	private AudioSource passedSound;

	void Start () {
		UpdateUIByPage ();
		AddStars ();
		Settings.NextLevel ();	
		
		// The object needs at least two AudioSource components, in order: the click first, then
		// the completion sound.
		AudioSource[] sources = GetComponents<AudioSource> ();
		buttonClick = sources [0];
		passedSound = sources [1];

		Settings.PlaySound (passedSound);
	}

	void Update () {

		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape acts as "later" while the prompt is open, otherwise as home.
			if (rateLayer.activeSelf) {
				OnRateLaterClick ();
			} else {
				OnHomeClick ();
			}
			return;
		}

		if (Input.GetMouseButtonDown(0))
		{
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			RaycastHit2D[] hits = Physics2D.RaycastAll(mousePos, Vector2.zero);
			// While the rate layer is active, the buttons beneath it cannot become selected even
			// if the ray hits them. Their release branches therefore never fire.
			if (rateLayer.activeSelf) {
				foreach (var hit in hits) {
					if (hit.collider != null) {
						GameObject hitObj = hit.collider.gameObject;
						if (hitObj == rateOkBt || hitObj == rateLaterBt || hitObj == rateNeverBt) {
							selectedObj = hitObj;
							selectedScl = hitObj.transform.localScale;
							hitObj.transform.localScale *= 1.02f;
							return;
						}
					}
				}
			} else {
				foreach(var hit in hits) {
					if(hit.collider != null) {
						GameObject hitObj = hit.collider.gameObject;
						if(hitObj == nextLevelBt || hitObj == homeBt || hitObj == levelBt) {
							selectedObj = hitObj;
							selectedScl = hitObj.transform.localScale;
							hitObj.transform.localScale *= 1.02f;
							return;
						}
					}
				}
			}
			
		} else if(Input.GetMouseButtonUp(0)) {
			if(selectedObj != null) {
				selectedObj.transform.localScale = selectedScl;
			}
			
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			RaycastHit2D[] hits = Physics2D.RaycastAll(mousePos, Vector2.zero);
			foreach(var hit in hits) {
				if(hit.collider != null) {
					if(hit.collider.gameObject == nextLevelBt && selectedObj == nextLevelBt) {
						OnNextLevelClick();
					} else if(hit.collider.gameObject == homeBt && selectedObj == homeBt) {
						OnHomeClick();
					} else if(hit.collider.gameObject == levelBt && selectedObj == levelBt) {
						OnLevelClick();
					} else if(hit.collider.gameObject == rateLaterBt && selectedObj == rateLaterBt) {
						OnRateLaterClick();
					} else if(hit.collider.gameObject == rateOkBt && selectedObj == rateOkBt) {
						OnRateOkClick();
					} else if(hit.collider.gameObject == rateNeverBt && selectedObj == rateNeverBt) {
						OnRateNeverClick();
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

	private void UpdateUIByPage() {

		nextLevelBt.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
		homeBt.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
		levelBt.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
		
		// Values 1 to 3 light that many stars; any other value, such as 0, greys all three.
		if (Settings.completeStars == 1) {
			star1.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
			star2.GetComponent<SpriteRenderer> ().color = DISABLE_STAR;
			star3.GetComponent<SpriteRenderer> ().color = DISABLE_STAR;
		} else if (Settings.completeStars == 2) {
			star1.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
			star2.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
			star3.GetComponent<SpriteRenderer> ().color = DISABLE_STAR;
		} else if (Settings.completeStars == 3) {
			star1.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
			star2.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
			star3.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
		} else {
			star1.GetComponent<SpriteRenderer> ().color = DISABLE_STAR;
			star2.GetComponent<SpriteRenderer> ().color = DISABLE_STAR;
			star3.GetComponent<SpriteRenderer> ().color = DISABLE_STAR;
		}
		
		// Fractional seconds are truncated. For example, 125.7 becomes 125, shown as "02:05". At
		// 100 minutes or more, D2 widens, so 6000 shows as "100:00".
		int seconds = (int)Settings.seconds;
		int min = seconds / 60;
		int sec = seconds % 60;
		timeText.GetComponent<TextMesh> ().text = "" + min.ToString ("D2") + ":" + sec.ToString("D2");
		
		// The singular form is used only for exactly 1, so 0 reads "0 stars collected!".
		string collectedStarsString = " stars collected!";
		if (Settings.completeStars == 1) {
			collectedStarsString = " star collected!";
		}
		collectedStarsText.GetComponent<TextMesh> ().text = "" + Settings.completeStars + collectedStarsString;
		logoText.GetComponent<TextMesh> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
		victoryIcon.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
		lightBg.GetComponent<SpriteRenderer> ().color = Settings.LIGHT_COLORS [Settings.currentPage];
		
		stageText.GetComponent<TextMesh> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
		// The level index is zero-based, so it is shown plus one: index 4 shows as "STAGE 05".
		stageText.GetComponent<TextMesh> ().text = "STAGE " + (Settings.currentLevels[Settings.currentPack] + 1).ToString ("D2");
		
		// last level of current pack with first time complete
		int currentLevel = Settings.currentLevels [Settings.currentPack];
		// The last index is the board count minus one. With 10 boards, index 9 hides the next
		// button, moves home and level to the centred pair, and shows the pack texts.
		if (currentLevel == DataFactory.packs [Settings.currentPack].boardIds.Count - 1) {
			nextLevelBt.SetActive(false);
			homeBt.transform.localPosition = new Vector3(-BUTTON_X_CLEARED, BUTTON_Y_CLEARED, homeBt.transform.localPosition.z);
			levelBt.transform.localPosition = new Vector3(BUTTON_X_CLEARED, BUTTON_Y_CLEARED, levelBt.transform.localPosition.z);

			clearedPackText.GetComponent<TextMesh> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
			packText.GetComponent<TextMesh> ().text = "Pack: " + DataFactory.packs [Settings.currentPack].name;
			
			packText.SetActive (true);
			clearedPackText.SetActive (true);
		}

		rateBg.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
		// The rate buttons take CURRENT_COLORS while their background takes ACTIVE_COLORS, keeping
		// the two visually distinct.
		rateLaterBt.GetComponent<SpriteRenderer> ().color = Settings.CURRENT_COLORS [Settings.currentPage];
		rateOkBt.GetComponent<SpriteRenderer> ().color = Settings.CURRENT_COLORS [Settings.currentPage];
		rateNeverBt.GetComponent<SpriteRenderer> ().color = Settings.CURRENT_COLORS [Settings.currentPage];
	}

	private void AddStars() {
		int maxLevel = Settings.currentLevels [Settings.currentPack];
		int passedLevel = Settings.passedLevels [Settings.currentPack];
		// Stars are added to both the overall and the per-pack totals only when the current level
		// index is above the pack's passed index. Replaying a level at or below it adds nothing.
		if (maxLevel > passedLevel) {
			Settings.SetStars (Settings.stars + Settings.completeStars);
			Settings.SetCollectedStars (Settings.currentPack, Settings.collectedStars [Settings.currentPack] + Settings.completeStars);
		}
	}

	private void OnHomeClick() {
		Settings.PlaySound (buttonClick);
		Application.LoadLevel(Settings.HOME_SCENE);
	}

	private void OnNextLevelClick() {
		Settings.PlaySound (buttonClick);
		// Start has already moved the current level on, so the prompt appears only when the next
		// level is index 5 (STAGE 05 was won), and only if the user has not rated and has not
		// chosen "later" this visit. Otherwise the game scene loads; after "later", the next press
		// goes straight on.
		if(!Settings.userRated && !laterClicked && Settings.currentLevels [Settings.currentPack] == 5) {
			rateLayer.SetActive(true);
		}else {
			Application.LoadLevel(Settings.GAME_SCENE);
		}
	}
	
	private void OnLevelClick() {
		Settings.PlaySound (buttonClick);
		Application.LoadLevel(Settings.CHOOSE_LEVEL_SCENE);
	}

	private void OnRateLaterClick() {
		Settings.PlaySound (buttonClick);
		laterClicked = true;
		rateLayer.SetActive (false);
	}

	private void OnRateOkClick() {
		Settings.PlaySound (buttonClick);
		// Both OK and Never call SetUserRated(true), and the next-level check is gated on
		// Settings.userRated. Only OK goes on to RateUtils.Rate.
		Settings.SetUserRated (true);
		rateLayer.SetActive (false);
		RateUtils.Rate ();
	}

	private void OnRateNeverClick() {
		Settings.PlaySound (buttonClick);
		Settings.SetUserRated (true);
		rateLayer.SetActive (false);
	}
}
