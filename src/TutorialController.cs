/*
 * Shows a two-page rules tutorial, with one-King rules on the first page and two-King rules on the
 * second. It switches pages by sliding guideObj along x between 0 and -8.06. Start fills the eight
 * text meshes, optionally jumps straight to page two, then positions and tints the buttons. Update
 * handles Escape and taps: a press enlarges a button, and its action runs only if the release
 * lands on that same button.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour {

	public GameObject guideObj;
	public GameObject des11;
	public GameObject des12;
	public GameObject des13;
	public GameObject des14;
	public GameObject des21;
	public GameObject des22;
	public GameObject des23;
	public GameObject des24;
	public GameObject backBt;
	public GameObject nextBt;
	public GameObject prevBt;
	public GameObject bg1;
	public GameObject bg2;

	private GameObject selectedObj;
	private Vector3 selectedScl;

	private AudioSource buttonClick;

	void Start () {

		des11.GetComponent<TextMesh> ().text = "The Kings should not\nbe close to other Kings.";
		des12.GetComponent<TextMesh> ().text = "There is only one King\nper land.";
		des13.GetComponent<TextMesh> ().text = "There is only one King\nper row.";
		des14.GetComponent<TextMesh> ().text = "There is only one King\nper column.";

		des21.GetComponent<TextMesh> ().text = "The Kings should not\nbe close to other Kings.";
		des22.GetComponent<TextMesh> ().text = "There are exactly 2\nKings per land.";
		des23.GetComponent<TextMesh> ().text = "There are exactly 2\nKings per row.";
		des24.GetComponent<TextMesh> ().text = "There are exactly 2\nKings per column.";

		// When this flag is set, the tutorial opens on page two: guideObj is placed at the same x
		// that ChangePageNext slides to, and only the previous arrow is shown.
		if (Settings.isTutorial2King) {
			Vector3 objPos = guideObj.transform.localPosition;
			objPos.x = -8.06f;
			guideObj.transform.localPosition = objPos;
			prevBt.SetActive(true);
			nextBt.SetActive(false);
		}

		buttonClick = GetComponent<AudioSource> ();
		InitUIAttributes ();
	}

	void Update () {

		if (Input.GetKeyDown (KeyCode.Escape)) {
			OnBackClick();
			return;
		}

		if (Input.GetMouseButtonDown(0))
		{
			// A zero-length raycast at the touch point returns every 2D collider under it; the
			// first of the three buttons found becomes the pressed one.
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			RaycastHit2D[] hits = Physics2D.RaycastAll(mousePos, Vector2.zero);
			foreach(var hit in hits) {
				if(hit.collider != null) {
					GameObject hitObj = hit.collider.gameObject;
					if(hitObj == backBt || hitObj == nextBt || hitObj == prevBt) {
						selectedObj = hitObj;
						// The original scale is stored so the release can restore it exactly
						// rather than dividing by 1.02.
						selectedScl = hitObj.transform.localScale;
						hitObj.transform.localScale *= 1.02f;
						return;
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
					// An action fires only if the collider under the release is the button that
					// was pressed, so dragging off a button cancels it.
					if(hit.collider.gameObject == backBt && selectedObj == backBt) {
						OnBackClick();
					} else if(hit.collider.gameObject == nextBt && selectedObj == nextBt) {
						OnNextClick();
					} else if(hit.collider.gameObject == prevBt && selectedObj == prevBt) {
						OnPrevClick();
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

	private void InitUIAttributes() {
		// Visible world width, derived from the camera height. Example: orthographicSize 5 gives
		// h=10, and at 1080x1920 w = 10/1920*1080 = 5.625; (1081)/1920 ≈ 0.56 is below 0.75, so no
		// shrink. A 1536x2048 screen reaches 0.75, so its w is scaled by 0.85.
		float h = Camera.main.orthographicSize * 2.0f;
		float w = h / Screen.height * Screen.width;
		if ((float)(Screen.width + 1) / Screen.height >= 3.0f / 4) {
			w = w * 0.85f;
		}
		
		SpriteRenderer srRenderer = backBt.GetComponent<SpriteRenderer>();
		float bw = srRenderer.sprite.bounds.size.x;
		bw *= backBt.transform.localScale.x;
		// Centres the back button three quarters of its scaled width in from the left edge. With
		// w=5.625 and bw=0.8: -2.8125+0.6 = -2.2125.
		backBt.transform.localPosition = new Vector3(- w / 2 + bw * 3.0f / 4, backBt.transform.localPosition.y, backBt.transform.localPosition.z);

		// All tints come from the colour table indexed by Settings.currentPage, so that index must
		// be inside ACTIVE_COLORS.
		backBt.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
		nextBt.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
		prevBt.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
		bg1.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
		bg2.GetComponent<SpriteRenderer> ().color = Settings.ACTIVE_COLORS [Settings.currentPage];
	}

	private void OnBackClick() {

		Settings.PlaySound (buttonClick);
		AdmobUtils.showInterstitialByPlayCount ();
		Application.LoadLevel(Settings.HOME_SCENE);
	}

	private void OnNextClick() {

		Settings.PlaySound (buttonClick);
		StartCoroutine(ChangePageNext (0.2f));
	}

	private void OnPrevClick() {

		Settings.PlaySound (buttonClick);
		StartCoroutine(ChangePagePrev (0.2f));
	}

	private IEnumerator ChangePageNext (float overTime) {

		Vector3 guideObjOrgPos = guideObj.transform.localPosition;
		float desX = -8.06f;

		float orgX = guideObjOrgPos.x;

		float time = Time.time;

		// Both arrows stay hidden during the 0.2 s slide, so a second tap cannot start an
		// overlapping animation.
		nextBt.SetActive(false);
		prevBt.SetActive(false);

		while (Time.time < time + overTime) {
			// t runs from 0 toward 1 over overTime. The last frame can stop short of 1, which is
			// why x is snapped to desX after the loop.
			float t = (Time.time - time) / overTime;
			float x = Mathf.Lerp(orgX, desX, t);
			guideObjOrgPos.x = x;
			guideObj.transform.localPosition = guideObjOrgPos;
			yield return null;
		}

		guideObjOrgPos.x = desX;
		guideObj.transform.localPosition = guideObjOrgPos;

		// Page two shows only the previous arrow.
		prevBt.SetActive(true);
	}

	private IEnumerator ChangePagePrev (float overTime) {

		Vector3 guideObjOrgPos = guideObj.transform.localPosition;
		// Page one sits at x = 0, the reverse of ChangePageNext.
		float desX = 0;
		
		float orgX = guideObjOrgPos.x;
		
		float time = Time.time;
		
		nextBt.SetActive(false);
		prevBt.SetActive(false);

		while (Time.time < time + overTime) {
			float t = (Time.time - time) / overTime;
			float x = Mathf.Lerp(orgX, desX, t);
			guideObjOrgPos.x = x;
			guideObj.transform.localPosition = guideObjOrgPos;
			yield return null;
		}
		
		guideObjOrgPos.x = desX;
		guideObj.transform.localPosition = guideObjOrgPos;

		nextBt.SetActive(true);
	}
}
