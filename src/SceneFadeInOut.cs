using UnityEngine;
using System.Collections;

/// <summary>
/// Covers the screen with a GUITexture and fades it out at scene start; EndScene fades back in.
/// </summary>
public class SceneFadeInOut : MonoBehaviour {
	public float fadeSpeed;
	private bool sceneStarting = true;
	// Use this for initialization
	void Awake () {
		// One extra pixel each way so no edge is left uncovered.
		guiTexture.pixelInset = new Rect(0f,0f,Screen.width+1, Screen.height+1);
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (sceneStarting) {
            // Speed grows 10% per frame, so the Lerp converges faster and the fade cannot creep on
            // forever.
            fadeSpeed = fadeSpeed * 1.1f;
			StartScene();
		}


	}
	
	IEnumerator startSchedule() {
		yield return new WaitForSeconds(2.5f);
		sceneStarting = true;
	}

	void FadeToClear(){
		// Lerp by speed times frame time moves a fraction of the remaining gap, so alpha
		// approaches zero but never hits it exactly.
		guiTexture.color = Color.Lerp(guiTexture.color, Color.clear, fadeSpeed * Time.deltaTime);
	}
	void FadeToBlack(){
		guiTexture.color = Color.Lerp(guiTexture.color, Color.black, fadeSpeed * Time.deltaTime);
	}
	void StartScene(){
		FadeToClear();
		// Snap to clear below 0.01 because the Lerp alone would never finish.
		if(guiTexture.color.a <= 0.01f) {
			guiTexture.color = Color.clear;
			guiTexture.enabled = false;
			sceneStarting = false;
		}
	}
	/// <summary>
	/// Must be called every frame until the threshold is met; one call only moves one step toward
	/// black.
	/// </summary>
	public void EndScene() {
		guiTexture.enabled = true;
		FadeToBlack();


		// Loads the home scene once alpha reaches 0.95, since the Lerp never reaches full black.
		if(guiTexture.color.a>= 0.95f) {
			Application.LoadLevel(Settings.HOME_SCENE);
		}
	}
}
