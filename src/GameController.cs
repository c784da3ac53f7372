/*
 * Runs one puzzle level in Unity. Start builds a grid of tile objects from the current board
 * model, sizes it to the camera and starts a timer coroutine. Each tap on a tile cycles it through
 * empty, dot and star, and then the whole board is checked again. Update turns mouse and Escape
 * input into button actions with a press, scale and release scheme, giving the quit dialog, then
 * the free-star dialog, then the menu priority over the board. When every placement rule holds, a
 * finish coroutine animates the tiles, rates the elapsed time and loads the victory scene; side
 * flows show rewarded video ads and run Facebook login, invite and share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Codes for the scene to load once the quit dialog is confirmed; the chosen one is kept in
	/// sceneQuit and read by OnQuitYesClick.
	/// </summary>
	private static int HOME = 0;
	private static int LEVEL = 1;
	private static int RESET = 2;
	
	// Buttons
	public GameObject menuBt;
	public GameObject backBt;
	public GameObject soundBt;
	public GameObject musicBt;
	public GameObject rateBt;
	public GameObject getFreeStarsBt;
	public GameObject facebookShareBt;
	public GameObject levelBt;
	public GameObject homeBt;
	
	//Objects
	public GameObject menuLayer;
	public GameObject soundIcon;
	public GameObject musicIcon;
	public GameObject starIcon;
	
	public GameObject packText;
	public GameObject levelText;
	
	// Sprites
	public Sprite soundOn;
	public Sprite soundOff;
	public Sprite musicOn;
	public Sprite musicOff;
	
	// Tag
	public GameObject kingTag;
	
	// King
	public GameObject king1;
	public GameObject king2;

// Reset
	public GameObject resetBt;

// Text
	public GameObject starNumberText;

// Star
	public GameObject starObj;

// Free Coin Dialog
	public GameObject freeCoinDialog;
	public GameObject freeCoinBg;
	public GameObject freeCoinVideoAdsBt;
	public GameObject freeCoinInviteBt;
	public GameObject freeCoinNoBt;
	public GameObject freeCoinMessageText;
	public GameObject freeCoinVideoAdsIcon;
	public GameObject freeCoinVideoAdsActiveObj;
	public GameObject freeCoinVideoAdsLoadingText;
	
// Quit Dialog
	public GameObject quitDialog;
	public GameObject quitBg;
	public GameObject quitYesBt;
	public GameObject quitNoBt;
	public GameObject quitMessageText;
	
	// Prefabs
	public GameObject tilePrefab;
	public GameObject tile16Prefab;
	
	public GameObject timeBg;
	public GameObject timeText;
	
	// Board
	private BoardModel boardModel;
	/// <summary>
	/// Parallel grids indexed [i,j], with i below dimension.x and j below dimension.y. InitBoard
	/// allocates all four, so none of them can be used before Start has run InitBoard.
	/// </summary>
	private GameObject[,] tiles;
	private TileController[,] tileControllers;
	/// <summary>
	/// Per-tile state: 0 empty, 1 dot, 2 star. Only value 2 counts toward kingPlaced and the rule
	/// checks; dots only change the tile's look.
	/// </summary>
	private int[,] boardStatus;
	/// <summary>
	/// Scratch marks cleared at the start of every CheckBoard and set by CheckLand, so each region
	/// is counted once per pass.
	/// </summary>
	private bool[,] boardCheck;
	/// <summary>
	/// Set by InitUIAttributes from the camera width; InitBoard uses tileSize and tileBound to
	/// place tiles, so their order in Start matters.
	/// </summary>
	private float tileScale;
	private float tileSize;
	private float tileBound;
	
	/// <summary>
	/// Number of cells whose status is 2, kept in step by OnTileClick and compared with dimension.x
	/// * stars to tell when the board is full.
	/// </summary>
	private int kingPlaced;
	/// <summary>
	/// Set true by FinishSched; it blocks further taps, ends the timer loop and lets the navigation
	/// buttons skip the confirm dialog.
	/// </summary>
	private bool gamePassed;
	/// <summary>
	/// Multiplier on elapsed time: 0 while the menu layer is open and 1 otherwise, so the clock
	/// pauses during the menu.
	/// </summary>
	private float timeScale = 1;
	
	private int sceneQuit = HOME;
	
	// Facebook
	protected string lastResponse = string.Empty;
	/// <summary>
	/// Sent with a share only when IncludeFeedProperties is true; nothing in this class adds
	/// entries to it.
	/// </summary>
	private Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]> ();
	
	public bool IncludeFeedProperties;

	// Button selected
	private GameObject selectedObj;
	/// <summary>
	/// Button grabbed on mouse down and its scale before the press; mouse up restores that scale
	/// and fires the action only if the release lands on the same object.
	/// </summary>
	private Vector3 selectedScl;

	private AudioSource placedDot;
	private AudioSource placedStar;
	private AudioSource buttonClick;

	/// <summary>
	/// Grey tints used for the video button and its icon while no ad is ready.
	/// </summary>
	private static Color VIDEO_ADS_DEACTIVE_BUTTON_COLOR = new Color(103f/255f, 103f/255f, 103f/255f);
	private static Color VIDEO_ADS_DEACTIVE_ICON_COLOR = new Color(154f/255f, 154f/255f, 154f/255f);

	/// <summary>
	/// Keeps the screen from dimming while this scene is alive; OnDestroy returns to the system
	/// setting.
	/// </summary>
	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void OnDestroy()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	void Start()
	{
		// Pack 0 shows an interstitial depending on the play count, while other packs request one
		// at every level start.
		if (Settings.currentPack == 0)
			AdmobUtils.showInterstitialByPlayCount ();
		else
			AdmobUtils.showInterstitial ();
		
		boardModel = DataFactory.GetCurrentBoardModel();
		
		Settings.Reset();
		
		// InitUIAttributes must run before InitBoard because it computes the tile scale, size and
		// bound that tile placement uses, and it rescales the prefabs that InitBoard instantiates.
		InitUIAttributes();
		InitUIColors();
		InitBoard();
		
		starNumberText.GetComponent<TextMesh>().text = "" + Settings.stars;
		
		quitMessageText.GetComponent<TextMesh>().text = "Game progress will be erased.\nAre you sure?";
		
		UpdateSoundBt();
		UpdateMusicBt();

		// Needs three AudioSource components on this object in a fixed order: dot sound, star
		// sound, button click. With fewer than three, indexing here throws.
		AudioSource[] asrs = this.GetComponents<AudioSource>();
		placedDot = asrs [0];
		placedStar = asrs [1];
		buttonClick = asrs [2];

		// The timer is a coroutine that advances once per frame until the level is passed.
		StartCoroutine(TimeCountSched());
	}
	
	// Update is called once per frame
	void Update()
	{
		// Escape closes the topmost open layer, in the same priority order as taps. With nothing
		// open it acts as the home button, which asks for confirmation unless the level is passed.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (quitDialog.activeSelf)
			{
				OnQuitNoClick();
			}
			else if (freeCoinDialog.activeSelf)
			{
				OnFreeCoinNoClick();
			}
			else if (menuLayer.activeSelf)
			{
				OnMenuBackClick();
			}
			else
			{
				OnMenuHomeClick();
			}
			
			// This return, like every return below, skips UpdateVideoRewardBt for this frame.
			return;
		}
		else if(Input.GetMouseButtonDown(0))
		{
			// A ray with zero direction makes RaycastAll a point query that returns every 2D
			// collider under the cursor.
			Vector3 tap = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			RaycastHit2D[] hitAll = Physics2D.RaycastAll(tap, Vector2.zero);
			
			// Only the topmost open layer accepts presses, so buttons on layers underneath cannot
			// be grabbed while a dialog is shown.
			if(quitDialog.activeSelf)
			{
				foreach(RaycastHit2D hit in hitAll)
				{
					if(hit.collider != null)
					{
						GameObject go = hit.collider.gameObject;
						
						if(go == quitYesBt || go == quitNoBt)
						{
							selectedObj = go;
							selectedScl = go.transform.localScale;
							
							// The slight enlargement is the pressed look; mouse up puts
							// selectedScl back.
							go.transform.localScale = go.transform.localScale * 1.02f;
							
							return;
						}
					}
				}
			}
			else if (freeCoinDialog.activeSelf)
			{
				foreach(RaycastHit2D hit in hitAll)
				{
					if(hit.collider != null)
					{
						GameObject go = hit.collider.gameObject;
						
						if(go == freeCoinVideoAdsBt || go == freeCoinInviteBt || go == freeCoinNoBt)
						{
							selectedObj = go;
							selectedScl = go.transform.localScale;
							
							go.transform.localScale = go.transform.localScale * 1.02f;
							
							return;
						}
					}
				}
			}
			else if (menuLayer.activeSelf)
			{
				foreach(RaycastHit2D hit in hitAll)
				{
					if(hit.collider != null)
					{
						GameObject go = hit.collider.gameObject;
						
						if(go == backBt || go == levelBt || go == homeBt || 
						   go == soundBt || go == musicBt || go == rateBt ||
						   go == getFreeStarsBt || go == facebookShareBt)
						{
							selectedObj = go;
							selectedScl = go.transform.localScale;
							
							go.transform.localScale = go.transform.localScale * 1.03f;
							
							return;
						}
					}
				}
			}
			else
			{
				foreach(RaycastHit2D hit in hitAll)
				{
					if(hit.collider != null)
					{
						GameObject go = hit.collider.gameObject;
						
						if(go == menuBt || go == resetBt)
						{
							selectedObj = go;
							selectedScl = go.transform.localScale;
							
							go.transform.localScale = go.transform.localScale * 1.03f;
							
							return;
						}
						
						// Tiles act at once on press rather than on release. A menu or reset
						// button earlier in the hit array wins over a tile under the same point.
						if(go.tag.Equals("Tile"))
						{
							OnTileClick(go);
							
							return;
						}
					}
				}
			}
		}
		else if(Input.GetMouseButtonUp(0))
		{
			// The scale is restored before the hit test, so a press that ends away from its button
			// still returns it to normal size.
			if(selectedObj != null)
			{
				selectedObj.transform.localScale = selectedScl;
			}
			
			Vector3 tap = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			RaycastHit2D[] hitAll = Physics2D.RaycastAll(tap, Vector2.zero);
			
			foreach(RaycastHit2D hit in hitAll)
			{
				// Each action needs the released-over object and the pressed object to be the
				// same, so dragging from one button onto another triggers nothing.
				if(hit.collider != null)
				{
					// Menu
					if(hit.collider.gameObject == menuBt && selectedObj == menuBt)
					{
						OnMenuClick();
					}
					else if(hit.collider.gameObject == resetBt && selectedObj == resetBt)
					{
						OnResetClick();
					}
					else if(hit.collider.gameObject == backBt && selectedObj == backBt)
					{
						OnMenuBackClick();
					}
					else if(hit.collider.gameObject == levelBt && selectedObj == levelBt)
					{
						OnMenuLevelClick();
					}
					else if(hit.collider.gameObject == homeBt && selectedObj == homeBt)
					{
						OnMenuHomeClick();
					}
					else if(hit.collider.gameObject == soundBt && selectedObj == soundBt)
					{
						OnMenuSoundClick();
					}
					else if(hit.collider.gameObject == musicBt && selectedObj == musicBt)
					{
						OnMenuMusicClick();
					}
					else if(hit.collider.gameObject == rateBt && selectedObj == rateBt)
					{
						OnMenuRateClick();
					}
					else if(hit.collider.gameObject == getFreeStarsBt && selectedObj == getFreeStarsBt)
					{
						OnMenuGetFreeStarsClick();
					}
					else if(hit.collider.gameObject == facebookShareBt && selectedObj == facebookShareBt)
					{
						OnMenuFacebookShareClick();
					}
					
					// Free coin dialog
					else if(hit.collider.gameObject == freeCoinVideoAdsBt && selectedObj == freeCoinVideoAdsBt)
					{
						OnFreeCoinVideoAdsClick();
					}
					else if(hit.collider.gameObject == freeCoinInviteBt && selectedObj == freeCoinInviteBt)
					{
						OnFreeCoinInviteClick();
					}
					else if(hit.collider.gameObject == freeCoinNoBt && selectedObj == freeCoinNoBt)
					{
						OnFreeCoinNoClick();
					}
					
					// Quit dialog
					else if(hit.collider.gameObject == quitYesBt && selectedObj == quitYesBt)
					{
						OnQuitYesClick();
					}
					else if(hit.collider.gameObject == quitNoBt && selectedObj == quitNoBt)
					{
						OnQuitNoClick();
					}
					
					// Only the first hit with a collider is examined; after it the selection is
					// cleared and the method returns.
					selectedObj = null;
					selectedScl = Vector3.zero;
					
					return;
				}
			}
			// A release over no collider ends the press too.
			selectedObj = null;
		}

		// Runs on every frame that does not return early, and refreshes the video button while the
		// free-star dialog is open.
		UpdateVideoRewardBt ();
	}
	
	// Core game
	void OnTileClick(GameObject go)
	{
		// Once FinishSched has started, taps no longer change the board.
		if(gamePassed) return;
		
		// Finds the tapped object by a linear search over the grid; the flag breaks out of both
		// loops after the match.
		bool found = false;
		
		for(int i = 0; i < boardModel.dimension.x; i++)
		{
			for(int j = 0; j < boardModel.dimension.y; j++)
			{
				if(go == tiles[i,j])
				{
					// Tap cycle is 0 → 1 → 2 → 0. kingPlaced rises on entering 2 and falls on
					// leaving it, so it always equals the number of stars. For example, a tile
					// tapped three times goes dot, star, empty and leaves kingPlaced where it was.
					if(boardStatus[i,j] == 0)
					{
						boardStatus[i,j] = 1;
						tileControllers[i,j].ActiveDot();

						Settings.PlaySound(placedDot);
					}
					else if(boardStatus[i,j] == 1)
					{
						boardStatus[i,j] = 2;
						kingPlaced++;
						tileControllers[i,j].ActiveStar();

						Settings.PlaySound(placedStar);
					}
					else if(boardStatus[i,j] == 2)
					{
						boardStatus[i,j] = 0;
						kingPlaced--;
						tileControllers[i,j].Reset();

						Settings.PlaySound(placedDot);
					}
					
					found = true;
					break;
				}
			}
			
			if(found) break;
		}
		
		// Runs after every tap, even when no tile matched, so the alerts always match the current
		// board.
		CheckBoard();
	}
	
	// Menu
	void OnMenuClick()
	{
		Settings.PlaySound(buttonClick);
		
		SetMenuLayerActive(true);
	}
	
	/// <summary>
	/// After the level is passed the scene reloads at once; otherwise the choice waits in sceneQuit
	/// for the confirm dialog.
	/// </summary>
	void OnResetClick()
	{
		Settings.PlaySound(buttonClick);
		
		if(gamePassed)
		{
			Application.LoadLevel(Application.loadedLevel);
		}
		else
		{
			sceneQuit = RESET;
			
			quitDialog.SetActive(true);
		}
	}
	
	void OnMenuBackClick()
	{
		Settings.PlaySound(buttonClick);
		
		SetMenuLayerActive(false);
	}
	
	void OnMenuLevelClick()
	{
		Settings.PlaySound(buttonClick);
		
		if(gamePassed)
		{
			Application.LoadLevel(Settings.CHOOSE_LEVEL_SCENE);
		}
		else
		{
			sceneQuit = LEVEL;
			
			quitDialog.SetActive(true);
		}
	}
	
	void OnMenuHomeClick()
	{
		Settings.PlaySound(buttonClick);
		
		if(gamePassed)
		{
			Application.LoadLevel(Settings.HOME_SCENE);
		}
		else
		{
			sceneQuit = HOME;
			
			quitDialog.SetActive(true);
		}
	}
	
	void OnMenuSoundClick()
	{
		Settings.PlaySound(buttonClick);
		
		Settings.SetSound(!Settings.sound);
		UpdateSoundBt();
	}
	
	void OnMenuMusicClick()
	{
		Settings.PlaySound(buttonClick);
		
		Settings.SetMusic(!Settings.music);
		UpdateMusicBt();
	}
	
	void OnMenuRateClick()
	{
		Settings.PlaySound(buttonClick);
		
		RateUtils.Rate();
	}
	
	void OnMenuGetFreeStarsClick()
	{
		Settings.PlaySound(buttonClick);
		
		SetActiveFreeCoinDialog(true);
	}
	
	/// <summary>
	/// With an active login the post goes out at once. Otherwise initialization or login starts,
	/// and their callbacks carry the chain on to CallFBShareFeed.
	/// </summary>
	void OnMenuFacebookShareClick()
	{
		Settings.PlaySound(buttonClick);
		
		if(FB.IsLoggedIn)
		{
			CallFBShareFeed();
		}
		else
		{
			if(!FB.IsInitialized)
			{
				CallFBShareInit();
			}
			else
			{
				if(!FB.IsLoggedIn)
				{
					CallFBShareLogin();
				}
			}
		}
	}
	
	// Free coin dialog
	void OnFreeCoinVideoAdsClick()
	{
		Settings.PlaySound(buttonClick);
		
		// Only the result callback credits stars. A null placement id leaves the choice of
		// placement to the Unity Ads library.
		var options = new ShowOptions { resultCallback = HandleShowResult };
		Advertisement.Show(null, options);
	}
	
	/// <summary>
	/// Follows the same init, login, action chain as sharing, but ends in InviteFacebook through
	/// OnInitComplete and LoginCallback.
	/// </summary>
	void OnFreeCoinInviteClick()
	{
		Settings.PlaySound(buttonClick);
		
		if(FB.IsLoggedIn)
		{
			InviteFacebook();
		}
		else
		{
			if(!FB.IsInitialized)
			{
				CallFBInit();
			}
			else
			{
				if(!FB.IsLoggedIn)
				{
					CallFBLogin();
				}
			}
		}
	}
	
	void OnFreeCoinNoClick()
	{
		Settings.PlaySound(buttonClick);
		
		SetActiveFreeCoinDialog(false);
	}
	
	// Quit dialog
	void OnQuitYesClick()
	{
		Settings.PlaySound(buttonClick);
		
		// Reads the destination saved by whichever button opened the dialog; LEVEL falls through
		// to the last branch.
		if(sceneQuit == HOME)
		{
			if (Settings.currentPack == 0)
				AdmobUtils.showInterstitialByPlayCount ();
			Application.LoadLevel(Settings.HOME_SCENE);
		}
		else if(sceneQuit == RESET)
		{
			Application.LoadLevel(Application.loadedLevel);
		}
		else
		{
			Application.LoadLevel(Settings.CHOOSE_LEVEL_SCENE);
		}
	}
	
	void OnQuitNoClick()
	{
		Settings.PlaySound(buttonClick);
		
		quitDialog.SetActive(false);
	}
	
	void UpdateSoundBt()
	{
		Sprite newSprite = Settings.sound ? soundOn : soundOff;
		
		soundIcon.GetComponent<SpriteRenderer>().sprite = newSprite;
	}
	
	void UpdateMusicBt()
	{
		Sprite newSprite = Settings.music ? musicOn : musicOff;
		
		musicIcon.GetComponent<SpriteRenderer>().sprite = newSprite;
	}
	
	/// <summary>
	/// Any earlier toast message is hidden whenever the dialog opens or closes.
	/// </summary>
	void SetActiveFreeCoinDialog(bool isActive)
	{
		freeCoinMessageText.SetActive (false);
		
		freeCoinDialog.SetActive(isActive);
	}
	
	/// <summary>
	/// Opening pauses the clock through timeScale. Closing may show an interstitial and resumes the
	/// clock.
	/// </summary>
	void SetMenuLayerActive(bool isActive)
	{
		if(isActive)
		{
			timeScale = 0;
		}
		else
		{
			AdmobUtils.showInterstitialByPlayCount();
			
			timeScale = 1;
		}
		
		menuLayer.SetActive(isActive);
	}
	
	/// <summary>
	/// Validates the board with early exit. It first clears all alerts, then checks in order that
	/// no two stars touch (diagonals included), the region counts, the row counts and the column
	/// counts. Only when the star total reaches dimension.x * stars does it check that every row
	/// and column holds exactly stars. The first failing check lights its alerts and stops, so only
	/// one violation shows at a time. Example: an 8x8 board with stars = 1 finishes once 8 stars
	/// are placed and every check passes.
	/// </summary>
	void CheckBoard()
	{
		for(int i = 0; i < boardModel.dimension.x; i++)
		{
			for(int j = 0; j < boardModel.dimension.y; j++)
			{
				tileControllers[i,j].DeactiveAlert();
				boardCheck[i,j] = false;
			}
		}
		
		for(int i = 0; i < boardModel.dimension.x; i++)
		{
			for(int j = 0; j < boardModel.dimension.y; j++)
			{
				bool result = CheckNeighbourPos(new Vec2(i,j));
				
				if(!result) return;
			}
		}
		
		// Cells already marked by an earlier CheckLand call belong to a region already counted, so
		// they are skipped.
		for(int i = 0; i < boardModel.dimension.x; i++)
		{
			for(int j = 0; j < boardModel.dimension.y; j++)
			{
				if(!boardCheck[i,j])
				{
					bool result = CheckLand(new Vec2(i,j));
					
					if(!result) return;
				}
			}
		}
		
		for(int i = 0; i < boardModel.dimension.x; i++)
		{
			bool result = CheckRow(i);
			
			if(!result) return;
		}
		
		for(int j = 0; j < boardModel.dimension.y; j++)
		{
			bool result = CheckCol(j);
			
			if(!result) return;
		}
		
		// Exact counts are checked only on a full board; before that, rows and columns may hold
		// fewer stars without any alert.
		if(kingPlaced == boardModel.dimension.x * boardModel.stars)
		{
			for(int i = 0; i < boardModel.dimension.x; i++)
			{
				bool result = CheckRowFull(i);
				
				if(!result) return;
			}
			
			for(int j = 0; j < boardModel.dimension.y; j++)
			{
				bool result = CheckColFull(j);
				
				if(!result) return;
			}
			
			StartCoroutine(FinishSched(0.7f, 0.5f, 2));
		}
	}
	
	/// <summary>
	/// Sets gamePassed first so taps stop, the timer loop ends and the reset and menu buttons
	/// vanish. After waitTime it fades the dots, after dotTime it plays the star animation, and
	/// after starTime it rates the time and leaves.
	/// </summary>
	IEnumerator FinishSched(float waitTime, float dotTime, float starTime)
	{
		gamePassed = true;
		
		resetBt.SetActive(false);
		menuBt.SetActive(false);
		
		yield return new WaitForSeconds(waitTime);
		
		for(int i = 0; i < boardModel.dimension.x; i++)
		{
			for(int j = 0; j < boardModel.dimension.y; j++)
			{
				if(boardStatus[i,j] == 1)
				{
					tileControllers[i,j].DisableDot();
				}
			}
		}
		
		yield return new WaitForSeconds(dotTime);
		
		for(int i = 0; i < boardModel.dimension.x; i++)
		{
			for(int j = 0; j < boardModel.dimension.y; j++)
			{
				if(boardStatus[i,j] == 2)
				{
					tileControllers[i,j].ActiveFinishStar();
				}
			}
		}
		
		yield return new WaitForSeconds(starTime);
		
		// Time is rated in milliseconds against two thresholds from the board model: above rating1
		// earns 1, above rating3 earns 2, otherwise 3. Example: 75.4 seconds gives 75400; with
		// rating1 = 90000 and rating3 = 60000 the player gets 2.
		int miliSeconds = (int)(Settings.seconds * 1000);
		
		if(miliSeconds > boardModel.rating1)
		{
			Settings.completeStars = 1;
		}
		else if(miliSeconds > boardModel.rating3)
		{
			Settings.completeStars = 2;
		}
		else
		{
			Settings.completeStars = 3;
		}
		
		Application.LoadLevel(Settings.VICTORY_SCENE);
	}
	
	/// <summary>
	/// Non-star cells always pass. For a star, all eight surrounding offsets are scanned. Every
	/// in-board neighbour that is also a star is alerted, and the star itself is alerted too before
	/// false is returned.
	/// </summary>
	bool CheckNeighbourPos(Vec2 pos)
	{
		if(boardStatus[pos.x,pos.y] != 2)
			return true;
		
		bool result = true;
		
		int[] arrX = new int[] {-1,0,1,1,1,0,-1,-1};
		int[] arrY = new int[] {-1,-1,-1,0,1,1,1,0};
		
		for(int i = 0; i < arrX.Length; i++)
		{
			int X = pos.x + arrX[i];
			int Y = pos.y + arrY[i];
			
			if(IsInBoard(new Vec2(X,Y)))
			{
				if(boardStatus[pos.x,pos.y] == boardStatus[X,Y])
				{
					tileControllers[X,Y].ActiveAlert();
					result = false;
				}
			}
		}
		
		if(!result)
		{
			tileControllers[pos.x,pos.y].ActiveAlert();
			
			return false;
		}
		
		return true;
	}
	
	bool CheckRow(int row)
	{
		int count = 0;
		
		for(int i = 0; i < boardModel.dimension.y; i++)
		{
			if(boardStatus[row,i] == 2)
			{
				count++;
			}
		}
		
		// Only an excess fails here; a row that is short is left to CheckRowFull once the board is
		// full.
		if(count > boardModel.stars)
		{
			for(int i = 0; i < boardModel.dimension.y; i++)
			{
				tileControllers[row,i].ActiveAlert();
			}
			
			return false;
		}
		
		return true;
	}
	
	bool CheckRowFull(int row)
	{
		int count = 0;
		
		for(int i = 0; i < boardModel.dimension.y; i++)
		{
			if(boardStatus[row,i] == 2)
			{
				count++;
			}
		}
		
		if(count != boardModel.stars)
		{
			for(int i = 0; i < boardModel.dimension.y; i++)
			{
				tileControllers[row,i].ActiveAlert();
			}
			
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// A region is the set of cells sharing the boardModel.board value found at pos; the whole grid
	/// is scanned to collect them, and each is marked in boardCheck. The region fails if it has too
	/// many stars. Once kingPlaced reaches the full total, it also fails if its count differs from
	/// stars, so a region left short is alerted even though nothing is exceeded.
	/// </summary>
	bool CheckLand(Vec2 pos)
	{
		int count = 0;
		
		List<Vec2> check = new List<Vec2>();
		
		for(int i = 0; i < boardModel.dimension.x; i++)
		{
			for(int j = 0; j < boardModel.dimension.y; j++)
			{
				if(boardModel.board[i,j] == boardModel.board[pos.x,pos.y])
				{
					check.Add(new Vec2(i,j));
					boardCheck[i,j] = true;
				}
			}
		}
		
		foreach(Vec2 v in check)
		{
			if(boardStatus[v.x, v.y] == 2)
			{
				count++;
			}
		}
		
		if(count > boardModel.stars)
		{
			foreach(Vec2 v in check)
			{
				tileControllers[v.x, v.y].ActiveAlert();
			}
			
			return false;
		}
		else if(kingPlaced >= boardModel.dimension.x * boardModel.stars && count != boardModel.stars)
		{
			foreach(Vec2 v in check)
			{
				tileControllers[v.x, v.y].ActiveAlert();
			}
			
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Mirrors CheckRow along the first index.
	/// </summary>
	bool CheckCol(int col)
	{
		int count = 0;
		
		for(int i = 0; i < boardModel.dimension.x; i++)
		{
			if(boardStatus[i,col] == 2)
			{
				count++;
			}
		}
		
		if(count > boardModel.stars)
		{
			for(int i = 0; i < boardModel.dimension.x; i++)
			{
				tileControllers[i,col].ActiveAlert();
			}
			
			return false;
		}
		
		return true;
	}
	
	bool CheckColFull(int col)
	{
		int count = 0;
		
		for(int i = 0; i < boardModel.dimension.x; i++)
		{
			if(boardStatus[i,col] == 2)
			{
				count++;
			}
		}
		
		if(count != boardModel.stars)
		{
			for(int i = 0; i < boardModel.dimension.x; i++)
			{
				tileControllers[i,col].ActiveAlert();
			}
			
			return false;
		}
		
		return true;
	}
	
	// Init
	void InitUIColors()
	{
		// Colors come from Settings arrays indexed by the current page, so the palette follows the
		// page.
		menuBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
		resetBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
		
		timeBg.GetComponent<SpriteRenderer>().color = Settings.GAME_HEADER_COLORS[Settings.currentPage];
		
		backBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
		soundBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
		musicBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
		rateBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
		getFreeStarsBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
		homeBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
		levelBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
		
		starIcon.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
		
		freeCoinBg.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
		freeCoinInviteBt.GetComponent<SpriteRenderer>().color = Settings.CURRENT_COLORS[Settings.currentPage];
		freeCoinNoBt.GetComponent<SpriteRenderer>().color = Settings.CURRENT_COLORS[Settings.currentPage];
		
		quitBg.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
		quitYesBt.GetComponent<SpriteRenderer>().color = Settings.CURRENT_COLORS[Settings.currentPage];
		quitNoBt.GetComponent<SpriteRenderer>().color = Settings.CURRENT_COLORS[Settings.currentPage];
	}
	
	void InitUIAttributes()
	{
		SpriteRenderer tileSR = tilePrefab.GetComponent<SpriteRenderer>();
		
		// Without a SpriteRenderer on the tile prefab, the method returns before computing any
		// layout value, leaving them at 0.
		if(tileSR == null) return;
		
		tilePrefab.transform.localScale = new Vector3(1,1,1);
		float normalTileSize = tileSR.sprite.bounds.size.x;
		
		// Example: orthographicSize 5 on a 1080x1920 screen gives cameraH 10 and cameraW 5.625.
		// Since 1081/1920 ≈ 0.563 is below 0.75, the width is not reduced. An 8-wide board then
		// gets tileSize 5.625*0.98/8 ≈ 0.689 and tileBound ≈ 2.756.
		float cameraH = Camera.main.orthographicSize * 2;
		
		float cameraW = cameraH / Screen.height * Screen.width;
		
		// Screens of 3:4 or wider give the board only 85% of the width; the +1 lets a screen one
		// pixel short of 3:4 count as well.
		if((float)(Screen.width + 1)/Screen.height >= 3f/4)
		{
			cameraW *= 0.85f;
		}
		
		// The scale is set on the prefabs, so the instances made in InitBoard inherit it;
		// tileScale maps the sprite's native width onto tileSize.
		tileScale = cameraW * 0.98f / (normalTileSize * boardModel.dimension.x);
		tilePrefab.transform.localScale = new Vector3(tileScale, tileScale, 1);
		tile16Prefab.transform.localScale = new Vector3(tileScale, tileScale, 1);
		
		tileSize = cameraW * 0.98f / boardModel.dimension.x;
		tileBound = boardModel.dimension.x * tileSize / 2;
		
		// menu button
		SpriteRenderer menuSR = menuBt.GetComponent<SpriteRenderer>();
		float spriteSize = menuSR.sprite.bounds.size.x;
		
		spriteSize *= menuBt.transform.localScale.x;
		
		// The menu button sits three quarters of its scaled width in from the right edge; reset
		// and back mirror it on the left.
		menuBt.transform.localPosition = new Vector3(cameraW/2 - spriteSize*3/4, menuBt.transform.localPosition.y, menuBt.transform.localPosition.z);
		
		resetBt.transform.localPosition = new Vector3(-cameraW/2 + spriteSize*3/4, resetBt.transform.localPosition.y, resetBt.transform.localPosition.z);
		backBt.transform.localPosition = new Vector3(-cameraW/2 + spriteSize*3/4, backBt.transform.localPosition.y, backBt.transform.localPosition.z);
		
		// star
		SpriteRenderer starSR = starObj.GetComponent<SpriteRenderer>();
		float starSize = starSR.sprite.bounds.size.x;
		
		starSize *= starObj.transform.localScale.x;
		
		starObj.transform.localPosition = new Vector3(cameraW/2 - starSize/2 - spriteSize/4, starObj.transform.localPosition.y, starObj.transform.localPosition.z);
		
		// With one star per line, the second star graphic in the header is hidden and the first is
		// centred.
		if(boardModel.stars == 1)
		{
			king2.SetActive(false);
			
			Vector3 pos = king1.transform.localPosition;
			pos.x = 0;
			
			king1.transform.localPosition = pos;
		}
		
		// pack & stage text
		packText.GetComponent<TextMesh>().text = "Pack: " + DataFactory.packs[Settings.currentPack].name;
		// Stage shows a one-based index out of the pack's board count.
		levelText.GetComponent<TextMesh>().text = "Stage: " + (Settings.currentLevels[Settings.currentPack] + 1) + "/" + DataFactory.packs[Settings.currentPack].boardIds.Count;
	}
	
	void InitBoard()
	{
		tiles = new GameObject[boardModel.dimension.x, boardModel.dimension.y];
		tileControllers = new TileController[boardModel.dimension.x, boardModel.dimension.y];
		boardStatus = new int[boardModel.dimension.x, boardModel.dimension.y];
		boardCheck = new bool[boardModel.dimension.x, boardModel.dimension.y];
		
		int[] arrX = new int[] {0,1,0,-1};
		int[] arrY = new int[] {-1,0,1,0};
		
		// One flag per grid corner, keyed by the cell whose upper-right corner it is, so a corner
		// shared by up to four cells gets at most one marker.
		bool[,] isHasDots = new bool[boardModel.dimension.x, boardModel.dimension.y];
		
		for(int i = 0; i < boardModel.dimension.x; i++)
		{
			for(int j = 0; j < boardModel.dimension.y; j++)
			{
				// Tile (i,j) is placed with j along x and i along y, centred on the origin.
				// Example with tileSize 0.689 and tileBound 2.756: j = 0 gives posX ≈ -2.411.
				float posX = -tileBound + tileSize * j + tileSize/2;
				float posY = -tileBound + tileSize * i + tileSize/2;
				
				GameObject tileTemp = (GameObject) Instantiate(tilePrefab, new Vector3(posX, posY, -1), tilePrefab.transform.rotation);
				
				TileController tileController = tileTemp.GetComponent<TileController>();
				
				tileController.val = boardModel.board[i,j];
				tileController.boardModel = boardModel;
				tileController.pos = new Vec2(i, j);
				
				tileController.UpdateSprite();
				tileController.DeactiveAlert();
				
				tiles[i,j] = tileTemp;
				tileControllers[i,j] = tileController;
				
				// Offsets: tileCheckLeftUp is (i, j-1), to the left; tileCheckRightUp is (i+1, j),
				// above; tileCheckRightDown is (i, j+1), to the right; tileCheckLeftDown is (i-1,
				// j), below.
				Vec2 tileCheckLeftUp = new Vec2(i + arrX[0], j + arrY[0]);
				Vec2 tileCheckRightUp = new Vec2(i + arrX[1], j + arrY[1]);
				Vec2 tileCheckRightDown = new Vec2(i + arrX[2], j + arrY[2]);
				Vec2 tileCheckLeftDown = new Vec2(i + arrX[3], j + arrY[3]);
				
				// A corner marker is drawn where this cell differs from both edge neighbours
				// meeting at that corner. This one is the upper-left corner, which is also the
				// upper-right corner of cell (i, j-1).
				if(IsInBoard(tileCheckLeftUp) && IsInBoard(tileCheckRightUp)
				   && boardModel.board[i,j] != boardModel.board[tileCheckLeftUp.x, tileCheckLeftUp.y]
				   && boardModel.board[i,j] != boardModel.board[tileCheckRightUp.x, tileCheckRightUp.y]
				   && !DotsGened(new Vec2(i, j - 1), isHasDots))
				{
					Instantiate(tile16Prefab, new Vector3(posX - tileSize/2, posY + tileSize/2, -2), tile16Prefab.transform.rotation);
					
					isHasDots[i, j - 1] = true;
				}
				
				// Upper-right corner of this cell, keyed by the cell itself.
				if(IsInBoard(tileCheckRightUp) && IsInBoard(tileCheckRightDown)
				   && boardModel.board[i,j] != boardModel.board[tileCheckRightUp.x, tileCheckRightUp.y]
				   && boardModel.board[i,j] != boardModel.board[tileCheckRightDown.x, tileCheckRightDown.y]
				   && !DotsGened(new Vec2(i, j), isHasDots))
				{
					Instantiate(tile16Prefab, new Vector3(posX + tileSize/2, posY + tileSize/2, -2), tile16Prefab.transform.rotation);
					
					isHasDots[i, j] = true;
				}
				
				// Lower-left corner, keyed by (i-1, j-1); with both neighbours in the board, that
				// cell is in the board too.
				if(IsInBoard(tileCheckLeftUp) && IsInBoard(tileCheckLeftDown)
				   && boardModel.board[i,j] != boardModel.board[tileCheckLeftUp.x, tileCheckLeftUp.y]
				   && boardModel.board[i,j] != boardModel.board[tileCheckLeftDown.x, tileCheckLeftDown.y]
				   && !DotsGened(new Vec2(i - 1, j - 1), isHasDots))
				{
					Instantiate(tile16Prefab, new Vector3(posX - tileSize/2, posY - tileSize/2, -2), tile16Prefab.transform.rotation);
					
					isHasDots[i - 1, j - 1] = true;
				}
				
				// Lower-right corner, keyed by (i-1, j), the cell below.
				if(IsInBoard(tileCheckRightDown) && IsInBoard(tileCheckLeftDown)
				   && boardModel.board[i,j] != boardModel.board[tileCheckRightDown.x, tileCheckRightDown.y]
				   && boardModel.board[i,j] != boardModel.board[tileCheckLeftDown.x, tileCheckLeftDown.y]
				   && !DotsGened(new Vec2(i - 1, j), isHasDots))
				{
					Instantiate(tile16Prefab, new Vector3(posX + tileSize/2, posY - tileSize/2, -2), tile16Prefab.transform.rotation);
					
					isHasDots[i - 1, j] = true;
				}
			}
		}
	}
	
	bool IsInBoard(Vec2 v)
	{
		return (v.x >= 0 && v.x < boardModel.dimension.x && v.y >= 0 && v.y < boardModel.dimension.y);
	}

	/// <summary>
	/// Positions outside the board count as not yet drawn.
	/// </summary>
	bool DotsGened(Vec2 v, bool[,] dots)
	{
		if (!IsInBoard (v))
			return false;

		return dots [v.x, v.y];
	}
	
	// Time!
	IEnumerator TimeCountSched()
	{
		// Example: with Settings.seconds at 125.7 the text reads "2:05". The total builds up in
		// Settings.seconds, which FinishSched later rates.
		while(!gamePassed)
		{
			Settings.seconds += Time.deltaTime * timeScale;
			
			int secondsInt = (int)Settings.seconds;
			int minute = secondsInt/60;
			int secs = secondsInt % 60;
			
			timeText.GetComponent<TextMesh>().text = "" + minute + ":" + secs.ToString("D2");
			
			yield return null;
		}
	}

	/// <summary>
	/// The two toast methods share one text object and differ only in tint, red for failure and
	/// green for success.
	/// </summary>
	void ToastFailed(string message)
	{
		freeCoinMessageText.GetComponent<TextMesh> ().text = message;
		freeCoinMessageText.GetComponent<TextMesh> ().color = new Color (1f, 193f / 255f, 193f / 255f);
		freeCoinMessageText.SetActive (true);
	}
	
	void ToastSuccessed(string message)
	{
		freeCoinMessageText.GetComponent<TextMesh> ().text = message;
		freeCoinMessageText.GetComponent<TextMesh> ().color = new Color (193f / 255f, 1f, 227f / 255f);
		freeCoinMessageText.SetActive (true);
	}

	/// <summary>
	/// Called every frame. With no ad ready, the button is greyed, shows loading text and has its
	/// collider disabled, so a press cannot grab it.
	/// </summary>
	void UpdateVideoRewardBt()
	{
		if (freeCoinDialog.activeSelf) {
			if (Advertisement.IsReady ()) {
				freeCoinVideoAdsBt.GetComponent<SpriteRenderer> ().color = Settings.CURRENT_COLORS[Settings.currentPage];
				freeCoinVideoAdsIcon.GetComponent<SpriteRenderer> ().color = Color.white;
				freeCoinVideoAdsActiveObj.SetActive (true);
				freeCoinVideoAdsLoadingText.SetActive (false);

				freeCoinVideoAdsBt.GetComponent<Collider2D> ().enabled = true;
			} else {
				freeCoinVideoAdsBt.GetComponent<SpriteRenderer>().color = VIDEO_ADS_DEACTIVE_BUTTON_COLOR;
				freeCoinVideoAdsIcon.GetComponent<SpriteRenderer>().color = VIDEO_ADS_DEACTIVE_ICON_COLOR;
				freeCoinVideoAdsActiveObj.SetActive (false);
				freeCoinVideoAdsLoadingText.SetActive (true);

				freeCoinVideoAdsBt.GetComponent<Collider2D> ().enabled = false;
			}
		}
	}

	/// <summary>
	/// Only a finished video credits STARS_PER_VIDEO stars; skipped or failed results only show a
	/// failure toast.
	/// </summary>
	void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("Video completed. User rewarded!");
			ToastSuccessed ("Video completed. " + Settings.STARS_PER_VIDEO + " star added!");
			Settings.SetStars (Settings.stars + Settings.STARS_PER_VIDEO);
			starNumberText.GetComponent<TextMesh> ().text = "" + Settings.stars;
			break;
		case ShowResult.Skipped:
			Debug.LogWarning("Video was skipped.");
			ToastFailed("Video was skipped.");
			break;
		case ShowResult.Failed:
			Debug.LogError("Video failed to show.");
			ToastFailed("Video failed to show.");
			break;
		}
	}
	
	// Facebook
	// Login
	void CallFBInit()
	{
		FB.Init(OnInitComplete, OnHideUnity);
	}
	
	void OnInitComplete()
	{
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		
		CallFBLogin();
	}
	
	/// <summary>
	/// While the Facebook overlay hides the game, the video and invite colliders are disabled.
	/// </summary>
	void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
		
		if (!isGameShown)
		{
			freeCoinVideoAdsBt.GetComponent<Collider2D>().enabled = false;
			freeCoinInviteBt.GetComponent<Collider2D>().enabled = false;
		}
		else
		{
			freeCoinVideoAdsBt.GetComponent<Collider2D>().enabled = true;
			freeCoinInviteBt.GetComponent<Collider2D>().enabled = true;
		}
	}
	
	void CallFBLogin()
	{
		FB.Login("public_profile,email,user_friends", LoginCallback);
	}
	
	void CallFBLoginForPublish()
	{
		FB.Login("publish_actions", LoginCallback);
	}
	
	/// <summary>
	/// An SDK error and a still logged-out state both show a failure toast. Success is then
	/// confirmed by is_logged_in in the response JSON before the invite is sent. Empty or
	/// unparsable text shows no toast.
	/// </summary>
	void LoginCallback(FBResult result)
	{
		if(result.Error != null)
		{
			ToastFailed("Facebook login failed!");
			
			return;
		}
		
		if(!FB.IsLoggedIn)
		{
			ToastFailed("Facebook login failed!");
			
			return;
		}
		
		lastResponse = result.Text;
		
		JSONNode jsonResult = ProcessDataFromServer(result.Text);
		
		if(jsonResult != null)
		{
			bool isLoggedIn = jsonResult["is_logged_in"].AsBool;
			
			if(isLoggedIn)
			{
				InviteFacebook();
			}
			else
			{
				ToastFailed("Facebook login failed!");
			}
		}
	}
	
	void CallFBLogout()
	{
		FB.Logout();
	}
	
	// Invite friend
	void InviteFacebook()
	{
		// Arguments: message, no explicit recipients, a filter for people not yet using the app,
		// the already credited ids as exclusions, at most 15 recipients, empty data, title,
		// callback.
		FB.AppRequest(
			"Play game King Of Land",
			null,
			new List<object>() {"app_non_users"},
			Settings.fbList.ToArray(),
			15,
			"",
			"King Of Land",
			InviteCallback);
	}
	
	void InviteCallback(FBResult result)
	{
		if(result.Error != null)
		{
			ToastFailed("Facebook invite failed!");
			
			return;
		}
		
		// On failure the response JSON carries an error node, and the chosen ids arrive under
		// "to"; an empty list means the dialog was cancelled.
		JSONNode data = ProcessDataFromServer(result.Text);
		
		if(data != null)
		{
			JSONNode error = data["error"];
			
			// Facebook invite failed!
			if(error != null)
			{
				ToastFailed("Facebook invite failed!");
				
				return;
			}
			
			JSONArray jsonData = data["to"].AsArray;
			
			if(jsonData.Count > 0)
			{
				int newUser = 0;
				// tempList starts as a copy of the credited ids, so repeated ids, including
				// repeats within this response, count once.
				List<string> tempList = new List<string>();
				
				for(int i = 0; i < Settings.fbList.Count; i++)
				{
					tempList.Add(Settings.fbList[i]);
				}
				
				for(int i = 0; i < jsonData.Count; i++)
				{
					string fbId = jsonData[i].Value.Trim();
					
					if(!tempList.Contains(fbId))
					{
						newUser++;
						
						tempList.Add(fbId);
					}
				}
				
				if(newUser > 0)
				{
					int addStars = newUser * Settings.STARS_PER_FRIEND;
					
					string s = " stars added!";
					
					// Singular wording when fewer than two stars are added.
					if(addStars < 2) s = " star added!";
					
					ToastSuccessed("" + newUser + " new users invited. " + addStars + s);
					
					Settings.SetStars(Settings.stars + addStars);
					starNumberText.GetComponent<TextMesh>().text = "" + Settings.stars;
					
					// Keeps only the most recent EXCLUDE_SIZE_LIST ids. Example with a limit of 3
					// and five ids: i = 1 copies tempList[4] into newTemp[2], and i = 3 copies
					// tempList[2] into newTemp[0], keeping the last three in order.
					if(tempList.Count <= Settings.EXCLUDE_SIZE_LIST)
					{
						Settings.fbList.Clear();
						Settings.fbList.AddRange(tempList);
					}
					else
					{
						string[] newTemp = new string[Settings.EXCLUDE_SIZE_LIST];
						
						for(int i = 1; i <= Settings.EXCLUDE_SIZE_LIST; i++)
						{
							newTemp[Settings.EXCLUDE_SIZE_LIST - i] = tempList[tempList.Count - i];
						}
						
						Settings.fbList.Clear();
						Settings.fbList.AddRange(newTemp);
					}
					
					// The id list and an expiry CACHED_TIME from now are both saved through
					// Settings.
					Settings.expire_at = DateTime.Now.Add(Settings.CACHED_TIME);
					
					Settings.SaveFbList();
					Settings.SaveExpire();
				}
				else
				{
					ToastFailed("Invited already! Try with others");
				}
			}
			else
			{
				ToastFailed("Facebook invite cancelled!");
			}
		}
	}
	
	// Util
	public JSONNode ProcessDataFromServer(string data)
	{
		// Returns null for null or empty text and when the parser yields null, so callers test for
		// null instead of catching.
		if(!String.IsNullOrEmpty(data))
		{
			JSONNode result = JSON.Parse(data);
			
			if(result != null)
			{
				return result;
			}
		}
		
		return null;
	}
	
	void CallFBShareInit()
	{
		FB.Init(OnShareInitComplete, OnHideUnity);
	}
	
	void OnShareInitComplete()
	{
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		
		CallFBShareLogin();
	}
	
	void CallFBShareLogin()
	{
		FB.Login("public_profile,email,user_friends", LoginShareCallback);
	}
	
	void CallFBShareLoginForPublish()
	{
		FB.Login("publish_actions", LoginShareCallback);
	}
	
	/// <summary>
	/// The share flow stores the response text or error in lastResponse but shows no toast; a
	/// confirmed login posts the feed.
	/// </summary>
	void LoginShareCallback(FBResult result)
	{
		if(result.Error != null)
		{
			lastResponse = "Error Response:\n" + result.Error;
			
			return;
		}
		
		if(!FB.IsLoggedIn)
		{
			lastResponse = result.Text;
			
			return;
		}
		
		lastResponse = result.Text;
		
		JSONNode jsonResult = ProcessDataFromServer(result.Text);
		
		if(jsonResult != null)
		{
			bool isLoggedIn = jsonResult["is_logged_in"].AsBool;
			
			if(isLoggedIn)
			{
				CallFBShareFeed();
			}
		}
	}
	
	/// <summary>
	/// Posts a feed story with fixed link and text fields and no callback, so its outcome is never
	/// reported here.
	/// </summary>
	void CallFBShareFeed()
	{
		Dictionary<string, string[]> feedProperties = null;
		
		if (IncludeFeedProperties)
		{
			feedProperties = FeedProperties;
		}
		
		FB.Feed(
			toId: "",
			link: "https://play.google.com/store/apps/details?id=com.sudoku.kings",
			linkName: "King Of Land",
			linkCaption: "King Of Land for Mobile!",
			linkDescription: "Play King Of Land Free on Mobile now!",
			picture: "",
			mediaSource: "",
			actionName: "",
			actionLink: "",
			reference: "",
			properties: feedProperties,
			callback: null);
	}
}
