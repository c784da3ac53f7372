using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using SimpleJSON;

public class HomeController : MonoBehaviour
{
    private static Vector3 CIRCLE_ACTIVE_SCALE = new Vector3(0.20f, 0.20f, 1);
    private static Vector3 CIRCLE_DEACTIVE_SCALE = new Vector3(0.15f, 0.15f, 1);

    private static Color VIDEO_ADS_DEACTIVE_BUTTON_COLOR = new Color(0.4039216f, 0.4039216f, 0.4039216f);
    private static Color VIDEO_ADS_DEACTIVE_ICON_COLOR = new Color(0.6039216f, 0.6039216f, 0.6039216f);

    private static float PAGE_SPACE = 6.2f;
    private static float PROGRESS_TILE_Y = 0.15f;
    private static float PROGRESS_TILE_START_X = -0.185f;
    private static float PROGRESS_TILE_SPACE_X = 0.012f;
    private static float PROGRESS_TILE_SPACE_Y = 0.0544f;

    #region FB_properties	
    private string androidGameId = "YOUR_ANDROID_GAME_ID";
    private string iosGameId = "not yet";
    public bool IncludeFeedProperties = false;
    Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();
    protected string lastResponse = string.Empty;
    #endregion

    #region variables
    public GameObject menuBt;
    public GameObject prevBt;
    public GameObject nextBt;
    public GameObject guideBt;

    public GameObject backBt;
    public GameObject soundBt;
    public GameObject musicBt;
    public GameObject rateBt;
    public GameObject getFreeStarsBt;
    public GameObject facebookShareBt;

    public GameObject unlockGetFreeCoinBt;
    public GameObject unlockCloseBt;
    public GameObject unlockYesBt;
    public GameObject unlockNoBt;

    public GameObject freeCoinVideoAdsBt;
    public GameObject freeCoinInviteBt;
    public GameObject freeCoinNoBt;

    public GameObject packsObj;
    public GameObject menuLayer;
    public GameObject soundIcon;
    public GameObject musicIcon;

    public Sprite soundOn;
    public Sprite soundOff;
    public Sprite musicOn;
    public Sprite musicOff;

    public GameObject[] circles;
    public GameObject prevIcon;
    public GameObject nextIcon;

    public GameObject starObj;
    public GameObject starIcon;
    public GameObject starNumberText;
    public GameObject unlockDialog;
    public GameObject unlockDesText;
    public GameObject unlockDialogBg;

    public GameObject freeCoinDialog;
    public GameObject freeCoinMessageText;
    public GameObject freeCoinVideoAdsIcon;
    public GameObject freeCoinVideoAdsActiveObj;
    public GameObject freeCoinVideoAdsLoadingText;
    public GameObject freeCoinDialogBg;

    public GameObject thanksLayer;
    public GameObject thanksCloseBt;
    public GameObject thanksRate1Bt;
    public GameObject thanksRate2Bt;

    public GameObject[] packButtons;
    public GameObject[] packTitles;
    public GameObject[] packLevels;
    public GameObject[] packDescs;
    public GameObject[] packCollectedStars;

    public GameObject[] packLockIcons;
    public GameObject[] packArrowIcons;
    public GameObject[] packTypeBgs;
    public GameObject[] packKing1s;
    public GameObject[] packKing2s;

    public TextAsset boardTxt;
    public TextAsset bundleTxt;

    private GameObject selectedObj;
    private Vector3 selectedScl;

    private int packClicked;

    private bool enableTestMode = false;
    private AudioSource buttonClick;
    #endregion

    #region MonoBehaviour_methods
    void Awake()
    {
        DataFactory.LoadBoardsFromJson(this.boardTxt);
        DataFactory.LoadPacksFromJson(this.bundleTxt);
        Settings.GetDataFromPref();

        AdmobUtils.showAdmobBanner();

        if (!AdmobUtils.isInterstitialLoaded())
        {
            AdmobUtils.loadInterstitial();
        }
    }

    void Start()
    {
        InitUIAttributes();
        UpdateUIs();
        UpdateListUI();
        UpdateSoundBt();
        UpdateMusicBt();
        InitVideoAds();
        buttonClick = GetComponent<AudioSource>();
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (freeCoinDialog.activeSelf)
            {
                OnFreeCoinNoClick();
            }
            else if (unlockDialog.activeSelf)
            {
                OnUnlockCloseClick();
            }
            else if (thanksLayer.activeSelf)
            {
                OnThanksCloseClick();
            }
            else if (menuLayer.activeSelf)
            {
                OnMenuBackClick();
            }
            else
            {
                Application.Quit();
            }
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Vector2 t = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D[] hits = Physics2D.RaycastAll(t, Vector2.zero);

            if (freeCoinDialog.activeSelf)
            {
                foreach (RaycastHit2D h in hits)
                {
                    if (h.collider != null)
                    {
                        GameObject go = h.collider.gameObject;
                        if (go == freeCoinVideoAdsBt || go == freeCoinInviteBt || go == freeCoinNoBt)
                        {
                            selectedObj = go;
                            selectedScl = go.transform.localScale;
                            go.transform.localScale = go.transform.localScale * 1.02f;
                            return;
                        }
                    }
                }
            }
            else if (unlockDialog.activeSelf)
            {
                foreach (RaycastHit2D h in hits)
                {
                    if (h.collider != null)
                    {
                        GameObject go = h.collider.gameObject;
                        if (go == unlockGetFreeCoinBt || go == unlockCloseBt || go == unlockYesBt || go == unlockNoBt)
                        {
                            selectedObj = go;
                            selectedScl = go.transform.localScale;
                            go.transform.localScale = go.transform.localScale * 1.02f;
                            return;
                        }
                    }
                }
            }
            else if (thanksLayer.activeSelf)
            {
                foreach (RaycastHit2D h in hits)
                {
                    if (h.collider != null)
                    {
                        GameObject go = h.collider.gameObject;
                        if (go == thanksRate1Bt || go == thanksRate2Bt || go == thanksCloseBt)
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
                foreach (RaycastHit2D h in hits)
                {
                    if (h.collider != null)
                    {
                        GameObject go = h.collider.gameObject;
                        if (go == backBt || go == soundBt || go == musicBt || go == rateBt || go == getFreeStarsBt || go == facebookShareBt)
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
                foreach (RaycastHit2D h in hits)
                {
                    if (h.collider != null)
                    {
                        GameObject go = h.collider.gameObject;
                        if (go.tag.Equals("PackBt"))
                        {
                            selectedObj = go;
                            selectedScl = go.transform.localScale;
                            go.transform.localScale = go.transform.localScale * 1.01f;
                        }
                        else if (go == menuBt || go == guideBt || go == nextBt || go == prevBt)
                        {
                            selectedObj = go;
                            selectedScl = go.transform.localScale;
                            go.transform.localScale = go.transform.localScale * 1.03f;
                        }
                        return;
                    }
                }
            }

        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (selectedObj != null)
            {
                selectedObj.transform.localScale = selectedScl;
            }
            Vector2 t = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D[] hits = Physics2D.RaycastAll(t, Vector2.zero);
            foreach (RaycastHit2D h in hits)
            {
                if (h.collider != null)
                {
                    if (h.collider.gameObject == menuBt && selectedObj == menuBt)
                    {
                        OnMenuClick();
                    }
                    else if (h.collider.gameObject == guideBt && selectedObj == guideBt)
                    {
                        OnGuideClick();
                    }
                    else if (h.collider.gameObject == prevBt && selectedObj == prevBt)
                    {
                        OnPrevClick();
                    }
                    else if (h.collider.gameObject == nextBt && selectedObj == nextBt)
                    {
                        OnNextClick();
                    }
                    else if (h.collider.gameObject == backBt && selectedObj == backBt)
                    {
                        OnMenuBackClick();
                    }
                    else if (h.collider.gameObject == soundBt && selectedObj == soundBt)
                    {
                        OnMenuSoundClick();
                    }
                    else if (h.collider.gameObject == musicBt && selectedObj == musicBt)
                    {
                        OnMenuMusicClick();
                    }
                    else if (h.collider.gameObject == rateBt && selectedObj == rateBt)
                    {
                        OnMenuRateClick();
                    }
                    else if (h.collider.gameObject == getFreeStarsBt && selectedObj == getFreeStarsBt)
                    {
                        OnMenuGetFreeStarsClick();
                    }
                    else if (h.collider.gameObject == facebookShareBt && selectedObj == facebookShareBt)
                    {
                        OnMenuFacebookShareClick();
                    }
                    else if (h.collider.gameObject == unlockGetFreeCoinBt && selectedObj == unlockGetFreeCoinBt)
                    {
                        OnUnlockGetFreeCoinClick();
                    }
                    else if (h.collider.gameObject == unlockCloseBt && selectedObj == unlockCloseBt)
                    {
                        OnUnlockCloseClick();
                    }
                    else if (h.collider.gameObject == unlockYesBt && selectedObj == unlockYesBt)
                    {
                        OnUnlockYesClick();
                    }
                    else if (h.collider.gameObject == unlockNoBt && selectedObj == unlockNoBt)
                    {
                        OnUnlockNoClick();
                    }
                    else if (h.collider.gameObject == freeCoinVideoAdsBt && selectedObj == freeCoinVideoAdsBt)
                    {
                        OnFreeCoinVideoAdsClick();
                    }
                    else if (h.collider.gameObject == freeCoinInviteBt && selectedObj == freeCoinInviteBt)
                    {
                        OnFreeCoinInviteClick();
                    }
                    else if (h.collider.gameObject == freeCoinNoBt && selectedObj == freeCoinNoBt)
                    {
                        OnFreeCoinNoClick();
                    }
                    else if (h.collider.gameObject == thanksRate2Bt && selectedObj == thanksRate2Bt)
                    {
                        OnThanksRate2Click();
                    }
                    else if (h.collider.gameObject == thanksRate1Bt && selectedObj == thanksRate1Bt)
                    {
                        OnThanksRate1Click();
                    }
                    else if (h.collider.gameObject == thanksCloseBt && selectedObj == thanksCloseBt)
                    {
                        OnThanksCloseClick();
                    }
                    else if (h.collider.gameObject.tag.Equals("PackBt") && h.collider.gameObject == selectedObj)
                    {
                        OnPackClick(h.collider.gameObject);
                    }
                    selectedObj = null;
                    selectedScl = Vector3.zero;
                    return;
                }
            }
            // A release over no collider ends the press too.
            selectedObj = null;
        }
        UpdateVideoRewardBt();
    }
    #endregion

    #region methods
    void InitUIAttributes()
    {
        float t = Camera.main.orthographicSize * 2;
        float orgWidth = t / Screen.height * Screen.width;
        float ratio = (float)(Screen.width + 1) / Screen.height;
        if (ratio >= 0.75f)
        {
            orgWidth = orgWidth * 0.85f;
        }
        SpriteRenderer sp = menuBt.GetComponent<SpriteRenderer>();
        float boundSize = sp.sprite.bounds.size.x;
        boundSize *= menuBt.transform.localScale.x;
        menuBt.transform.localPosition = new Vector3(orgWidth / 2 - boundSize * 3 / 4, menuBt.transform.localPosition.y, menuBt.transform.localPosition.z);
        guideBt.transform.localPosition = new Vector3(-orgWidth / 2 + boundSize * 3 / 4, guideBt.transform.localPosition.y, guideBt.transform.localPosition.z);
        backBt.transform.localPosition = new Vector3(-orgWidth / 2 + boundSize * 3 / 4, backBt.transform.position.y, backBt.transform.position.z);
    }

    void OnPackClick(GameObject go)
    {
        Settings.PlaySound(buttonClick);
        if (go == packButtons[packButtons.Length - 1])
        {
            this.thanksLayer.SetActive(true);
            return;
        }
        for (int i = 0; i < packButtons.Length; i++)
        {
            if (go == packButtons[i])
            {
                packClicked = i;
                if (Settings.unlockeds[i])
                {
                    Settings.SetCurrentPack(i);
                    if (DataFactory.packs[i].stars == 1)
                    {
                        if (!Settings.hasPlay1King)
                        {
                            Settings.SetHasPlay1King(true);
                            Settings.isTutorial2King = false;
                            Application.LoadLevel(Settings.TUTORIAL_SCENE);
                        }
                        else
                        {
                            Application.LoadLevel(Settings.GAME_SCENE);
                        }
                    }
                    else if (DataFactory.packs[i].stars > 1)
                    {
                        if (!Settings.hasPlay2Kings)
                        {
                            Settings.SetHasPlay2Kings(true);
                            Settings.isTutorial2King = true;
                            Application.LoadLevel(Settings.TUTORIAL_SCENE);
                        }
                        else
                        {
                            Application.LoadLevel(Settings.GAME_SCENE);
                        }
                    }
                }
                else
                {
                    if (Settings.stars >= DataFactory.packs[i].starUnlock)
                    {
                        this.SetActiveUnlockDialog(true, true, "Use " + DataFactory.packs[i].starUnlock + " stars to unlock this!\nAre you sure?");
                    }
                    else
                    {
                        this.SetActiveUnlockDialog(true, false, "You need " + (DataFactory.packs[i].starUnlock - Settings.stars) + " more stars!");
                    }

                }
                break;
            }
        }
    }

    void OnMenuClick()
    {
        Settings.PlaySound(buttonClick);
        menuLayer.SetActive(true);
    }

    void OnGuideClick()
    {
        Settings.PlaySound(buttonClick);
        if (!Settings.hasPlay1King)
        {
            Settings.SetHasPlay1King(true);
        }
        Settings.isTutorial2King = false;
        Application.LoadLevel(Settings.TUTORIAL_SCENE);
    }

    void OnPrevClick()
    {
        Settings.PlaySound(buttonClick);
        if (Settings.currentPage == 0)
        {
            return;
        }
        Settings.currentPage--;
        StartCoroutine(this.ChangePagePrev(0.2f));
    }

    void OnNextClick()
    {
        Settings.PlaySound(buttonClick);
        if (Settings.currentPage == 3)
        {
            return;
        }
        Settings.currentPage++;
        StartCoroutine(this.ChangePageNext(0.2f));
    }

    void OnMenuBackClick()
    {
        Settings.PlaySound(buttonClick);

        AdmobUtils.showInterstitialByPlayCount();

        menuLayer.SetActive(false);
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
        this.OnUnlockGetFreeCoinClick();
    }

    void OnMenuFacebookShareClick()
    {
        Settings.PlaySound(buttonClick);
        if (FB.IsLoggedIn)
        {
            CallFBShareFeed();
        }
        else if (!FB.IsInitialized)
        {
            CallFBShareInit();
        }
        else if (!FB.IsLoggedIn)
        {
            CallFBShareLogin();
        }
    }

    void OnUnlockGetFreeCoinClick()
    {
        Settings.PlaySound(buttonClick);
        this.SetActiveUnlockDialog(false);
        this.SetActiveFreeCoinDialog(true);
    }

    void OnUnlockCloseClick()
    {
        Settings.PlaySound(buttonClick);
        this.SetActiveUnlockDialog(false);
    }

    void OnUnlockYesClick()
    {
        Settings.PlaySound(buttonClick);
        Settings.SetStars(Settings.stars - DataFactory.packs[packClicked].starUnlock);
        Settings.SetUnlockeds(packClicked, true);
        UpdateUIs();
        this.SetActiveUnlockDialog(false);
    }

    void OnUnlockNoClick()
    {
        Settings.PlaySound(buttonClick);
        this.SetActiveUnlockDialog(false);
    }

    void OnFreeCoinVideoAdsClick()
    {
        Settings.PlaySound(buttonClick);
        var options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(null, options);
    }

    void OnFreeCoinInviteClick()
    {
        Settings.PlaySound(buttonClick);
        if (FB.IsLoggedIn)
        {
            InviteFacebook();
        }
        else if (!FB.IsInitialized)
        {
            CallFBInit();
        }
        else if (!FB.IsLoggedIn)
        {
            CallFBLogin();
        }
    }

    void OnFreeCoinNoClick()
    {
        Settings.PlaySound(buttonClick);
        this.SetActiveFreeCoinDialog(false);
    }

    void OnThanksCloseClick()
    {
        Settings.PlaySound(buttonClick);
        this.thanksLayer.SetActive(false);
    }

    void OnThanksRate1Click()
    {
        Settings.PlaySound(buttonClick);
        this.OnMenuRateClick();
    }

    void OnThanksRate2Click()
    {
        Settings.PlaySound(buttonClick);
        this.OnMenuRateClick();
    }

    void SetActiveUnlockDialog(bool isActive, bool enoughStars = false, string desText = "")
    {
        if (isActive)
        {
            if (enoughStars)
            {
                this.unlockYesBt.SetActive(true);
                this.unlockNoBt.SetActive(true);
                this.unlockGetFreeCoinBt.SetActive(false);
                this.unlockCloseBt.SetActive(false);
            }
            else
            {
                this.unlockYesBt.SetActive(false);
                this.unlockNoBt.SetActive(false);
                this.unlockGetFreeCoinBt.SetActive(true);
                this.unlockCloseBt.SetActive(true);
            }
            this.unlockDesText.GetComponent<TextMesh>().text = desText;
            this.unlockDialog.SetActive(true);
        }
        else
        {
            this.unlockDialog.SetActive(false);
        }
    }

    void SetActiveFreeCoinDialog(bool isActive)
    {
        this.freeCoinMessageText.SetActive(false);
        this.freeCoinDialog.SetActive(isActive);
    }

    void UpdateSoundBt()
    {
        Sprite sp = Settings.sound ? soundOn : soundOff;
        this.soundIcon.GetComponent<SpriteRenderer>().sprite = sp;
    }

    void UpdateMusicBt()
    {
        Sprite sp = Settings.music ? musicOn : musicOff;
        this.musicIcon.GetComponent<SpriteRenderer>().sprite = sp;
    }

    void SetActivePrevBt(bool b)
    {
        if (b)
        {
            this.prevBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
            this.prevIcon.GetComponent<SpriteRenderer>().color = Color.white;
            this.prevBt.collider2D.enabled = true;
        }
        else
        {
            this.prevBt.GetComponent<SpriteRenderer>().color = new Color(0.4470588f, 0.4470588f, 0.4470588f);
            this.prevIcon.GetComponent<SpriteRenderer>().color = new Color(0.6392157f, 0.6392157f, 0.6392157f);
            this.prevBt.collider2D.enabled = false;
        }

    }

    void SetActiveNextBt(bool b)
    {
        if (b)
        {
            this.nextBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
            this.nextIcon.GetComponent<SpriteRenderer>().color = Color.white;
            this.nextBt.collider2D.enabled = true;
        }
        else
        {
            this.nextBt.GetComponent<SpriteRenderer>().color = new Color(0.4470588f, 0.4470588f, 0.4470588f);
            this.nextIcon.GetComponent<SpriteRenderer>().color = new Color(0.6392157f, 0.6392157f, 0.6392157f);
            this.nextBt.collider2D.enabled = false;
        }

    }

    void UpdateListUI()
    {
        // circles
        for (int i = 0; i < 4; i++)
        {
            GameObject circle = this.circles[i];
            if (i == Settings.currentPage)
            {
                circle.transform.localScale = CIRCLE_ACTIVE_SCALE;
                circle.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[i];
            }
            else
            {
                circle.transform.localScale = CIRCLE_DEACTIVE_SCALE;
                circle.GetComponent<SpriteRenderer>().color = Settings.DEACTIVE_COLORS[i];
            }
        }

        starIcon.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
        menuBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];

        Vector3 po = packsObj.transform.localPosition;
        float desX = -Settings.currentPage * PAGE_SPACE;
        po.x = desX;
        packsObj.transform.localPosition = po;

        this.UpdateUIByPage();

        if (Settings.currentPage < 3)
        {
            this.SetActiveNextBt(true);
        }
        else
        {
            this.SetActiveNextBt(false);
        }
        if (Settings.currentPage > 0)
        {
            this.SetActivePrevBt(true);
        }
        else
        {
            this.SetActivePrevBt(false);
        }
    }

    void UpdateUIByPage()
    {
        this.unlockDialogBg.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
        this.unlockNoBt.GetComponent<SpriteRenderer>().color = Settings.CURRENT_COLORS[Settings.currentPage];
        this.unlockYesBt.GetComponent<SpriteRenderer>().color = Settings.CURRENT_COLORS[Settings.currentPage];
        this.unlockGetFreeCoinBt.GetComponent<SpriteRenderer>().color = Settings.CURRENT_COLORS[Settings.currentPage];
        this.unlockCloseBt.GetComponent<SpriteRenderer>().color = Settings.CURRENT_COLORS[Settings.currentPage];

        this.freeCoinDialogBg.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
        this.freeCoinNoBt.GetComponent<SpriteRenderer>().color = Settings.CURRENT_COLORS[Settings.currentPage];
        this.freeCoinInviteBt.GetComponent<SpriteRenderer>().color = Settings.CURRENT_COLORS[Settings.currentPage];

        backBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
        guideBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
        soundBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
        musicBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
        rateBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
        getFreeStarsBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
    }

    void UpdateUIs()
    {
        starNumberText.GetComponent<TextMesh>().text = "" + Settings.stars;
        for (int i = 0; i < DataFactory.packs.Count; i++)
        {
            PackModel pack = DataFactory.packs[i];
            this.packTitles[i].GetComponent<TextMesh>().text = pack.name;
            this.packDescs[i].GetComponent<TextMesh>().text = pack.description;
            if (Settings.unlockeds[i])
            {
                this.packLockIcons[i].SetActive(false);
                this.packArrowIcons[i].SetActive(true);
                this.packLevels[i].GetComponent<TextMesh>().text = "" + (Settings.currentLevels[i] + 1) + "/" + pack.boardIds.Count;
                this.packCollectedStars[i].GetComponent<TextMesh>().text = "" + Settings.collectedStars[i] + "/" + (pack.boardIds.Count * 3) + " stars collected";
            }
            else
            {
                this.packLockIcons[i].SetActive(true);
                this.packArrowIcons[i].SetActive(false);
                this.packLevels[i].GetComponent<TextMesh>().text = "" + (Settings.currentLevels[i]) + "/" + pack.boardIds.Count;
                if (pack.starUnlock == -1)
                {
                    this.packCollectedStars[i].GetComponent<TextMesh>().text = "invite facebook friends to unlock";
                }
                else if (pack.starUnlock == -2)
                {
                    this.packCollectedStars[i].GetComponent<TextMesh>().text = "pay to unlock";
                }
                else
                {
                    this.packCollectedStars[i].GetComponent<TextMesh>().text = "need " + pack.starUnlock + " stars to unlock";
                }
            }
            if (pack.stars < 2)
            {
                this.packKing2s[i].SetActive(false);
                this.packKing1s[i].transform.localPosition = new Vector3(0.1712f, this.packKing1s[i].transform.localPosition.y, this.packKing1s[i].transform.localPosition.z);
            }
            else
            {
                this.packTypeBgs[i].GetComponent<SpriteRenderer>().color = new Color(0.8588235f, 0.3490196f, 0.3490196f);
            }
        }
    }

    IEnumerator ChangePageNext(float overTime)
    {
        Vector3 packsObjOrgPos = this.packsObj.transform.localPosition;
        float desX = -Settings.currentPage * PAGE_SPACE;
        float orgX = packsObjOrgPos.x;

        GameObject circleOrg = circles[Settings.currentPage - 1];
        GameObject circleDes = circles[Settings.currentPage];

        UpdateUIByPage();

        float startTime = Time.time;
        SetActiveNextBt(false);
        SetActivePrevBt(false);
        while (Time.time < startTime + overTime)
        {
            float r = (Time.time - startTime) / overTime;
            float x = Mathf.Lerp(orgX, desX, r);
            Vector3 scl1 = Vector3.Lerp(CIRCLE_ACTIVE_SCALE, CIRCLE_DEACTIVE_SCALE, r);
            Vector3 scl2 = Vector3.Lerp(CIRCLE_DEACTIVE_SCALE, CIRCLE_ACTIVE_SCALE, r);
            Color color1 = Color.Lerp(Settings.ACTIVE_COLORS[Settings.currentPage - 1], Settings.DEACTIVE_COLORS[Settings.currentPage - 1], r);
            Color color2 = Color.Lerp(Settings.DEACTIVE_COLORS[Settings.currentPage], Settings.ACTIVE_COLORS[Settings.currentPage], r);
            Color color4 = Color.Lerp(Settings.ACTIVE_COLORS[Settings.currentPage - 1], Settings.ACTIVE_COLORS[Settings.currentPage], r);

            packsObjOrgPos.x = x;
            packsObj.transform.localPosition = packsObjOrgPos;

            circleOrg.transform.localScale = scl1;
            circleOrg.GetComponent<SpriteRenderer>().color = color1;

            circleDes.transform.localScale = scl2;
            circleDes.GetComponent<SpriteRenderer>().color = color2;

            starIcon.GetComponent<SpriteRenderer>().color = color4;
            menuBt.GetComponent<SpriteRenderer>().color = color4;
            guideBt.GetComponent<SpriteRenderer>().color = color4;

            yield return null;
        }
        packsObjOrgPos.x = desX;
        packsObj.transform.localPosition = packsObjOrgPos;

        circleOrg.transform.localScale = CIRCLE_DEACTIVE_SCALE;
        circleOrg.GetComponent<SpriteRenderer>().color = Settings.DEACTIVE_COLORS[Settings.currentPage - 1];

        circleDes.transform.localScale = CIRCLE_ACTIVE_SCALE;
        circleDes.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];

        starIcon.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
        menuBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
        guideBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];

        if (Settings.currentPage < 3)
        {
            this.SetActiveNextBt(true);
        }
        if (Settings.currentPage > 0)
        {
            this.SetActivePrevBt(true);
        }
    }

    IEnumerator ChangePagePrev(float overTime)
    {
        Vector3 packsObjOrgPos = this.packsObj.transform.localPosition;
        float desX = -Settings.currentPage * PAGE_SPACE;
        float orgX = packsObjOrgPos.x;

        GameObject circleOrg = circles[Settings.currentPage + 1];
        GameObject circleDes = circles[Settings.currentPage];

        UpdateUIByPage();

        float startTime = Time.time;
        SetActiveNextBt(false);
        SetActivePrevBt(false);
        while (Time.time < startTime + overTime)
        {
            float r = (Time.time - startTime) / overTime;
            float x = Mathf.Lerp(orgX, desX, r);
            Vector3 scl1 = Vector3.Lerp(CIRCLE_ACTIVE_SCALE, CIRCLE_DEACTIVE_SCALE, r);
            Vector3 scl2 = Vector3.Lerp(CIRCLE_DEACTIVE_SCALE, CIRCLE_ACTIVE_SCALE, r);
            Color color1 = Color.Lerp(Settings.ACTIVE_COLORS[Settings.currentPage + 1], Settings.DEACTIVE_COLORS[Settings.currentPage + 1], r);
            Color color2 = Color.Lerp(Settings.DEACTIVE_COLORS[Settings.currentPage], Settings.ACTIVE_COLORS[Settings.currentPage], r);
            Color color4 = Color.Lerp(Settings.ACTIVE_COLORS[Settings.currentPage + 1], Settings.ACTIVE_COLORS[Settings.currentPage], r);

            packsObjOrgPos.x = x;
            packsObj.transform.localPosition = packsObjOrgPos;

            circleOrg.transform.localScale = scl1;
            circleOrg.GetComponent<SpriteRenderer>().color = color1;

            circleDes.transform.localScale = scl2;
            circleDes.GetComponent<SpriteRenderer>().color = color2;

            starIcon.GetComponent<SpriteRenderer>().color = color4;
            menuBt.GetComponent<SpriteRenderer>().color = color4;
            guideBt.GetComponent<SpriteRenderer>().color = color4;

            yield return null;
        }
        packsObjOrgPos.x = desX;
        packsObj.transform.localPosition = packsObjOrgPos;

        circleOrg.transform.localScale = CIRCLE_DEACTIVE_SCALE;
        circleOrg.GetComponent<SpriteRenderer>().color = Settings.DEACTIVE_COLORS[Settings.currentPage + 1];

        circleDes.transform.localScale = CIRCLE_ACTIVE_SCALE;
        circleDes.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];

        starIcon.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
        menuBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];
        guideBt.GetComponent<SpriteRenderer>().color = Settings.ACTIVE_COLORS[Settings.currentPage];

        if (Settings.currentPage < 3)
        {
            this.SetActiveNextBt(true);
        }
        if (Settings.currentPage > 0)
        {
            this.SetActivePrevBt(true);
        }
    }

    private void ToastFailed(string message)
    {
        this.freeCoinMessageText.GetComponent<TextMesh>().text = message;
        this.freeCoinMessageText.GetComponent<TextMesh>().color = new Color(1f, 0.7568628f, 0.7568628f);
        this.freeCoinMessageText.SetActive(true);
    }

    private void ToastSuccessed(string message)
    {
        this.freeCoinMessageText.GetComponent<TextMesh>().text = message;
        this.freeCoinMessageText.GetComponent<TextMesh>().color = new Color(0.7568628f, 1f, 0.8901961f);
        this.freeCoinMessageText.SetActive(true);
    }
    #endregion

    #region VIDEO_ADS_methods
    private void InitVideoAds()
    {
        string gameId = null;
        #if UNITY_EDITOR
        gameId = androidGameId;
        #elif UNITY_ANDROID
        gameId = androidGameId;
        #elif UNITY_IOS
        gameId = iosGameId;
        #endif

        // Make sure the Game ID is set.
        if (string.IsNullOrEmpty(gameId))
        {
            Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
            return;
        }

        // Make sure this platform has been enabled for Unity Ads
        if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
            return;
        }

        // Check for incorrectly calling this initialization code multiple times.
        if (Advertisement.isInitialized)
        {
            Debug.Log("Unity Ads is already initialized.");
            return;
        }

        Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.",
            gameId, enableTestMode ? "enabled" : "disabled"));
        Advertisement.Initialize(gameId, enableTestMode);
    }

    private void UpdateVideoRewardBt()
    {
        if (freeCoinDialog.activeSelf)
        {
            if (Advertisement.IsReady())
            {
                this.freeCoinVideoAdsBt.GetComponent<SpriteRenderer>().color = Settings.CURRENT_COLORS[Settings.currentPage];
                this.freeCoinVideoAdsIcon.GetComponent<SpriteRenderer>().color = Color.white;
                this.freeCoinVideoAdsActiveObj.SetActive(true);
                this.freeCoinVideoAdsLoadingText.SetActive(false);
                this.freeCoinVideoAdsBt.collider2D.enabled = true;
            }
            else
            {
                this.freeCoinVideoAdsBt.GetComponent<SpriteRenderer>().color = VIDEO_ADS_DEACTIVE_BUTTON_COLOR;
                this.freeCoinVideoAdsIcon.GetComponent<SpriteRenderer>().color = VIDEO_ADS_DEACTIVE_ICON_COLOR;
                this.freeCoinVideoAdsActiveObj.SetActive(false);
                this.freeCoinVideoAdsLoadingText.SetActive(true);
                this.freeCoinVideoAdsBt.collider2D.enabled = false;
            }
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded!");
                this.ToastSuccessed("Video completed. " + Settings.STARS_PER_VIDEO + " star added!");
                Settings.SetStars(Settings.stars + Settings.STARS_PER_VIDEO);
                this.starNumberText.GetComponent<TextMesh>().text = "" + Settings.stars;
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                this.ToastFailed("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                this.ToastFailed("Video failed to show.");
                break;
        }
    }
    #endregion

    #region FB_methods
    void CallFBInit()
    {
        FB.Init(OnInitComplete, OnHideUnity);
    }

    private void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        CallFBLogin();
    }

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
        if (!isGameShown)
        {
            this.freeCoinVideoAdsBt.collider2D.enabled = false;
            this.freeCoinInviteBt.collider2D.enabled = false;
        }
        else
        {
            this.freeCoinVideoAdsBt.collider2D.enabled = true;
            this.freeCoinInviteBt.collider2D.enabled = true;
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

    void LoginCallback(FBResult result)
    {
        if (result.Error != null)
        {
            ToastFailed("Facebook login failed!");
        }
        else if (!FB.IsLoggedIn)
        {
            ToastFailed("Facebook login failed!");
        }
        else
        {
            lastResponse = result.Text;
            JSONNode data = ProcessDataFromServer(result.Text);
            if (data != null)
            {
                bool is_logged_in = data["is_logged_in"].AsBool;
                if (is_logged_in)
                {
                    InviteFacebook();
                }
                else
                {
                    ToastFailed("Facebook login failed!");
                }
            }
        }
    }

    void CallFBLogout()
    {
        FB.Logout();
    }

    void InviteFacebook()
    {
        FB.AppRequest(
            "Play game King Of Land",
            null,
            new List<object>() { "app_non_users" },
            Settings.fbList.ToArray(),
            15,
            string.Empty,
            "King Of Land",
            InviteCallback
        );
    }

    void InviteCallback(FBResult result)
    {
        if (result.Error != null)
        {
            ToastFailed("Facebook invite failed!");
        }
        else
        {
            JSONNode data = ProcessDataFromServer(result.Text);
            if (data != null)
            {
                JSONNode error = data["error"];
                if (error != null)
                {
                    ToastFailed("Facebook invite failed!");
                }
                else
                {
                    JSONArray to = data["to"].AsArray;
                    if (to.Count > 0)
                    {
                        int count = 0;
                        List<string> ids = new List<string>();
                        for (int i = 0; i < Settings.fbList.Count; i++)
                        {
                            ids.Add(Settings.fbList[i]);
                        }
                        for (int i = 0; i < to.Count; i++)
                        {
                            String id = to[i].Value.Trim();
                            if (!ids.Contains(id))
                            {
                                count++;
                                ids.Add(id);
                            }
                        }

                        if (count > 0)
                        {
                            int addStars = count * Settings.STARS_PER_FRIEND;
                            string starSuffix = " stars added!";
                            if (addStars < 2)
                            {
                                starSuffix = " star added!";
                            }
                            ToastSuccessed("" + count + " new users invited. " + addStars + starSuffix);
                            Settings.SetStars(Settings.stars + addStars);
                            this.starNumberText.GetComponent<TextMesh>().text = "" + Settings.stars;

                            if (ids.Count <= Settings.EXCLUDE_SIZE_LIST)
                            {
                                Settings.fbList.Clear();
                                Settings.fbList.AddRange(ids);
                            }
                            else
                            {
                                String[] arrays = new String[Settings.EXCLUDE_SIZE_LIST];
                                for (int i = 1; i <= Settings.EXCLUDE_SIZE_LIST; i++)
                                {
                                    arrays[Settings.EXCLUDE_SIZE_LIST - i] = ids[ids.Count - i];
                                }
                                Settings.fbList.Clear();
                                Settings.fbList.AddRange(arrays);
                            }
                            Settings.expire_at = DateTime.Now.Add(Settings.CACHED_TIME);
                            Settings.SaveFbList();
                            Settings.SaveExpire();

                        }
                        else
                        {
                            this.ToastFailed("Invited already! Try with others");
                        }
                    }
                    else
                    {
                        this.ToastFailed("Facebook invite cancelled!");
                    }
                }
            }
        }
    }

    public JSONNode ProcessDataFromServer(string data)
    {
        if (!string.IsNullOrEmpty(data))
        {
            var json = JSONNode.Parse(data);
            if (json != null)
            {
                return json;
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

    void LoginShareCallback(FBResult result)
    {
        if (result.Error != null)
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!FB.IsLoggedIn)
        {
            lastResponse = result.Text;
        }
        else
        {
            lastResponse = result.Text;
            JSONNode data = ProcessDataFromServer(result.Text);
            if (data != null)
            {
                bool is_logged_in = data["is_logged_in"].AsBool;
                if (is_logged_in)
                {
                    CallFBShareFeed();
                }
            }
        }
    }

    void CallFBShareFeed()
    {

        Dictionary<string, string[]> feedProperties = null;
        if (IncludeFeedProperties)
        {
            feedProperties = this.FeedProperties;
        }

        FB.Feed(
            string.Empty,
            "https://play.google.com/store/apps/details?id=com.sudoku.kings",
            "King Of Land",
            "King Of Land for Mobile!",
            "Play King Of Land Free on Mobile now!",
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            feedProperties
        );
    }
    #endregion
}
