/*
 * Runs the title and stage-select scene. On Start it finds the panels under the Canvas by name,
 * restores saved progress, sound and vibration settings, and equipment from PlayerPrefs, picks
 * Korean or default sprites from the system language, and starts a coroutine that fades the title
 * in. Store price buttons are filled later, once IAPMgr reports it is initialized, because their
 * text reads localized prices from its store controller. UI buttons call the public handlers,
 * which show and hide panels, record the open popup in popupState or the popUpTree stack, and
 * write settings to PlayerPrefs and SoundMgr.instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System;
using UnityEngine.Advertisements;

public class GameEngine : MonoBehaviour
{
    // Main Share!
    private const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
    /// <summary>
    /// Base address of the feed dialog; ShareToFacebook appends the app id and the escaped share
    /// fields as query parameters.
    /// </summary>
    private const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";

    /// <summary>
    /// Set to the matching value when ShowPopup, SettingsPopup or OnHitEscape opens a panel, and
    /// reset to none by their close handlers.
    /// </summary>
    public enum PopupState
    {
        none,
        nextStage,
        store,
        settings,
        google,
        quit,
    }
    /// <summary>
    /// Read by OnClickPopUpClose: with no stacked popups, a back press while in store only switches
    /// state to lobby.
    /// </summary>
    public enum State
    {
        none,
        store,
        lobby,
        others,
    }
    /// <summary>
    /// Set to HEART by OnClickStoreLife and to RACKET by OnClickStoreWeapon, alongside the store
    /// images each one shows.
    /// </summary>
    public enum StoreState
    {
        HEART,
        RACKET,
    }

    public State               state = State.lobby;

    /// <summary>
    /// Taken from SoundMgr's GameObject in Start; HandleShowResult records whether the last
    /// rewarded ad finished.
    /// </summary>
    public AdsState ads;

    public PopupState          popupState;


    // Title Animation Field
    private Animator comAnim;
    /// <summary>
    /// Stays false until Start has applied saved settings. Assigning Toggle.isOn there fires the
    /// toggle listeners, and this flag keeps those calls from playing the click sound.
    /// </summary>
    private bool isRun;

    /// <summary>
    /// When true, a back press with an empty popup stack fires the Canvas "ChallengeBack" trigger
    /// instead of opening the quit panel.
    /// </summary>
    public bool isChallengeNow = false;

    // Variables for Title init
    private Transform intro;
    private Transform title;
    /// <summary>
    /// Fade length of each title step. With 0.5, TitleScreen waits 0.1 + 1 + 1 + 1 + 0.5 = 3.6 s in
    /// total. A touch before the first fade sets it to 0.1, giving 0.1 + 0.2 * 3 + 0.1 = 0.8 s.
    /// Start does not reset it.
    /// </summary>
    private float animTime = .5f;

    private Image pongEyes;
    private Image subTitle;
    private Image mainTitle;
    private Image playImage;
    private Image challengeImage;

    /// <summary>
    /// True only while TitleScreen runs, so Update shortens animTime only during the intro
    /// sequence.
    /// </summary>
    private bool isTouchAffectingTitle = false;

    private Transform stage;
    public Transform setting;
    private Transform quitPnl;

    private GameObject dailyReward;

    [SerializeField] private Button storyPlayStartBtn;
    [SerializeField] private Button challengePlayStartBtn;

    private float timeSaved = float.MaxValue;
    private float timeSaved2 = float.MaxValue;
    private float timeSaved3 = float.MaxValue;
    private float tellme;
    private float why;

    private bool isFirst = true;

    private Vector2 freestyle;

    // UI Mask
    public Graphic eyeMask;
    public Graphic btnMask;
    public Graphic japScript;
    public Graphic japScriptBlur;
    public Graphic subScript;
    public Graphic arrow;
    public Graphic subScriptKor;

    public int touchStage;

    /// <summary>
    /// Index of the next stage to play, equal to the number of stages cleared. Start raises it to
    /// the saved "PSCN" value when that is larger and never lowers it.
    /// </summary>
    public int  playerStageClearNum; //= 0

    /// <summary>
    /// Singleton reference set by the first instance's Awake; other scripts reach this object
    /// through it.
    /// </summary>
    public static GameEngine instance;

    public Transform store;

    public GameObject firstStageButton;

    public Sprite[] titleImages;

    public StoreState   storeState;

    /// <summary>
    /// Stack of popups opened through OnClickPopUpOpen. OnClickPopUpClose hides and removes the
    /// newest one first.
    /// </summary>
    [SerializeField] private List<GameObject> popUpTree = new List<GameObject>();

    // 사운드 부분
    public AudioClip clip;                  // 버튼 누르는 소리.
    public AudioClip btnSound;
    public AudioClip introSound;
    public AudioSource source;
    public AudioSource cameraAudio;


    // 설정 옵션 관련.
    public bool bgmSound = true;
    public bool effSound = true;
    public bool vibration = true;
    public bool storeheart = true;

    [Header("Settings")]
    [SerializeField] private Toggle bgmTog;
    [SerializeField] private Toggle sfxTog;
    [SerializeField] private Toggle vibTog;

    // 구글 로그인 관련.
    public GameObject pnlGoogle;
    public GameObject beforeLogIn;
    public GameObject afterLogIn;

    // 장비창 변화.
    public Image settingEquipmentImage;
    public RawImage accImage;
    public Text accName;

    // IAP button..
    public Button[] storePurchaseButtons = new Button[12];

    public AudioSource bgmSource;

    protected bool isSignedIn = false;

    /// <summary>
    /// The setter swaps beforeLogIn and afterLogIn, so both panels must be assigned before anything
    /// writes this property.
    /// </summary>
    public bool IsSignedIn
    {
        get { return isSignedIn; }
        set
        {
            isSignedIn = value;
            if (value == true)
            {
                beforeLogIn.SetActive(false);
                afterLogIn.SetActive(true);
            }
            else
            {
                beforeLogIn.SetActive(true);
                afterLogIn.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Keeps one GameEngine: the first one registers itself and caps the frame rate at 60, and any
    /// later copy destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;

            Application.targetFrameRate = 60;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Start runs after every Awake, so SoundMgr.instance is expected to exist here. If it is
        // null, the whole setup stops with an exception.
        ads = SoundMgr.instance.GetComponent<AdsState>();

        // A missing key reads as 0, so a fresh install keeps the serialized value.
        if (PlayerPrefs.GetInt("PSCN") > playerStageClearNum)
        {
            playerStageClearNum = PlayerPrefs.GetInt("PSCN");
        }

        // Every lookup here is by exact child name and path. Renaming or moving one of these
        // objects makes FindChild return null, and the next call throws.
        title       = transform.FindChild("Canvas").FindChild("Pnl_Title");
        stage       = transform.FindChild("Canvas").FindChild("Pnl_Stage");
        intro       = transform.FindChild("Canvas").FindChild("Pnl_Intro");
        setting     = stage.FindChild("Pnl_Settings");
        quitPnl     = stage.FindChild("Pnl_QUIT");
        store       = stage.FindChild("Pnl_STOREPOP");
        cameraAudio = transform.FindChild("Main Camera").GetComponent<AudioSource>();

        pongEyes        = title.FindChild("Img_Eyes").GetComponent<Image>();
        subTitle        = title.FindChild("Img_SubTitle").GetComponent<Image>();
        mainTitle       = title.FindChild("Img_MainTitle").GetComponent<Image>();
        playImage       = title.FindChild("Img_Play").GetComponent<Image>();
        challengeImage   = title.FindChild("Img_Challenge").GetComponent<Image>();


        // titleImages needs at least two entries: index 1 is used for Korean, index 0 for every
        // other language.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                mainTitle.sprite = titleImages[1];
                break;
            default:
                mainTitle.sprite = titleImages[0];
                break;
        }

        // Image Init

        timeSaved = float.MaxValue;
        timeSaved2 = float.MaxValue;
        timeSaved3 = float.MaxValue;

        isFirst = true;

        // The saved index picks the equipment sprite. A missing key reads as 0, the first item.
        // The call also writes the same value back.
        OnClickEquipBtn(PlayerPrefs.GetInt("Equipment"));

        // Sets up the store to match OnClickStoreLife: only the Watanabe image in the current
        // language is visible. The settings backgrounds are swapped for the matching language as
        // well.
        if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
        {
            subScript.gameObject.SetActive(true);
            subScriptKor.gameObject.SetActive(false);

            store.FindChild("Img_Watanabe").gameObject.SetActive(true);
            store.FindChild("Img_Hard").gameObject.SetActive(false);
            store.FindChild("Img_Watanabe_Kor").gameObject.SetActive(false);
            store.FindChild("Img_Hard_Kor").gameObject.SetActive(false);

            setting.FindChild("Background_sou").GetComponent<Image>().sprite = Resources.Load<Sprite>("settingwin");
            setting.FindChild("Background_set").GetComponent<Image>().sprite = Resources.Load<Sprite>("creditwin");
        }
        else
        {
            subScript.gameObject.SetActive(false);
            subScriptKor.gameObject.SetActive(true);

            store.FindChild("Img_Watanabe_Kor").gameObject.SetActive(true);
            store.FindChild("Img_Hard_Kor").gameObject.SetActive(false);
            store.FindChild("Img_Watanabe").gameObject.SetActive(false);
            store.FindChild("Img_Hard").gameObject.SetActive(false);

            setting.FindChild("Background_sou").GetComponent<Image>().sprite = Resources.Load<Sprite>("Korean/settingwin_kor");
            setting.FindChild("Background_set").GetComponent<Image>().sprite = Resources.Load<Sprite>("Korean/creditwin_kor");
        }
        // A duration of 0 applies the alpha at once: the scripts and eye mask start fully visible,
        // and the titles and buttons start invisible, so TitleScreen can fade them in.
        japScript.CrossFadeAlpha(1f, 0f, true);
        japScriptBlur.CrossFadeAlpha(1f, 0f, true);
        subScript.CrossFadeAlpha(1f, 0f, true);
        subScriptKor.CrossFadeAlpha(1f, 0f, true);
        subTitle.CrossFadeAlpha(0f, 0f, true);
        mainTitle.CrossFadeAlpha(0f, 0f, true);
        playImage.CrossFadeAlpha(0f, 0f, true);
        challengeImage.CrossFadeAlpha(0f, 0f, true);
        eyeMask.CrossFadeAlpha(1f, 0f, true);

        // Runs alongside the title fade; the coroutine waits for the store before it touches any
        // button.
        StartCoroutine(StoreButtonInitialize());

        // The listeners are added before the saved values are assigned to isOn, so each restore
        // also goes through OnBGMToggle, OnSFXToggle or OnVibrationToggle.
        bgmTog.onValueChanged.AddListener(delegate (bool value)
        {
            OnBGMToggle(value);
        });
        sfxTog.onValueChanged.AddListener(delegate (bool value)
        {
            OnSFXToggle(value);
        });
        vibTog.onValueChanged.AddListener(delegate (bool value)
        {
            OnVibrationToggle(value);
        });

        // Values are stored inverted: 1 means off and 0 means on, so a missing key (read as 0)
        // defaults to on. Any other value leaves the toggle as serialized.
        if (PlayerPrefs.GetInt("bgm") == 1)
        {
            bgmSound = false;
            setting.FindChild("Background_sou").FindChild("Btn_BGMOnOff").GetComponent<Toggle>().isOn = false;
            SoundMgr.instance.IsBGMOn = false;
        }
        else if (PlayerPrefs.GetInt("bgm") == 0)
        {
            bgmSound = true;
            setting.FindChild("Background_sou").FindChild("Btn_BGMOnOff").GetComponent<Toggle>().isOn = true;
            SoundMgr.instance.IsBGMOn = true;
        }

        if (PlayerPrefs.GetInt("sfx") == 1)
        {
            effSound = false;
            setting.FindChild("Background_sou").FindChild("Btn_EFFOnOff").GetComponent<Toggle>().isOn = false;
            SoundMgr.instance.IsSoundEffectOn = false;
        }
        else if (PlayerPrefs.GetInt("sfx") == 0)
        {
            effSound = true;
            setting.FindChild("Background_sou").FindChild("Btn_EFFOnOff").GetComponent<Toggle>().isOn = true;
            SoundMgr.instance.IsSoundEffectOn = true;
        }

        if (PlayerPrefs.GetInt("vibration") == 1)
        {
            vibration = false;
            setting.FindChild("Background_sou").FindChild("Btn_VibrationOnOff").GetComponent<Toggle>().isOn = false;
            SoundMgr.instance.isVibrationOn = false;
        }
        else if (PlayerPrefs.GetInt("vibration") == 0)
        {
            vibration = true;
            setting.FindChild("Background_sou").FindChild("Btn_VibrationOnOff").GetComponent<Toggle>().isOn = true;
            SoundMgr.instance.isVibrationOn = true;
        }

        // From here on the toggle handlers play the click sound, because only user changes remain.
        isRun = true;

        // Resets the time scale in case an earlier scene left it paused or slowed, since
        // WaitForSeconds in TitleScreen depends on it.
        Time.timeScale = 1;

        StartCoroutine(TitleScreen());

        SoundMgr.instance.SwapBGM(introSound);

        // Goes through Stage1 to Stage(N+1), where N is playerStageClearNum. Cleared stages show a
        // Tombstone, and the next stage shows the marker when its index is below 10. For N = 3,
        // Stage1–3 get tombstones and Stage4 gets the marker. For N = 10, Stage1–10 get tombstones
        // and Stage11 is left untouched.
        for (int x_StageIndex = 0; x_StageIndex <= playerStageClearNum; ++x_StageIndex)
        {
            string st_StageName;
            st_StageName = "Stage" + (x_StageIndex + 1);

            if (x_StageIndex == playerStageClearNum)
            {
                if (x_StageIndex < 10)
                {
                    stage.FindChild(st_StageName).FindChild("Img_Stay").gameObject.SetActive(true);
                    stage.FindChild(st_StageName).FindChild("Img_Arrow").gameObject.SetActive(true);
                    stage.FindChild(st_StageName).FindChild("Image").gameObject.SetActive(true);
                    stage.FindChild(st_StageName).FindChild("Tombstone").gameObject.SetActive(false);
                }

            }
            else
            {
                stage.FindChild(st_StageName).FindChild("Img_Stay").gameObject.SetActive(false);
                stage.FindChild(st_StageName).FindChild("Img_Arrow").gameObject.SetActive(false);
                stage.FindChild(st_StageName).FindChild("Image").gameObject.SetActive(false);
                stage.FindChild(st_StageName).FindChild("Tombstone").gameObject.SetActive(true);
            }
        }
    }

    public IEnumerator StoreButtonInitialize()
    {
        // IAPMgr.storeController is only read after initialization, because the price text comes
        // from its product metadata.
        yield return new WaitUntil(() => IAPMgr.IsInitialized());

        // weapon1
        if (PlayerPrefs.GetInt("watanabeBought") == 1)
        {
            setting.FindChild("Background_sou").FindChild("Img_EquipmentSelect").FindChild("Btn_Watanabe").gameObject.SetActive(true);

            for (int i = 0; i < 6; ++i)
            {
                storePurchaseButtons[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("store_weapon_pricebutton_purchased");
                storePurchaseButtons[i].transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            }
        }
        else
        {
            setting.FindChild("Background_sou").FindChild("Img_EquipmentSelect").FindChild("Btn_Watanabe").gameObject.SetActive(false);
            for (int i = 0; i < 6; ++i)
            {
                // Only the pressed sprite is set, so the other transition sprites in the new
                // SpriteState stay unset.
                SpriteState state = new SpriteState();
                state.pressedSprite = Resources.Load<Sprite>("store_pricebutton1");
                storePurchaseButtons[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("store_pricebutton");
                storePurchaseButtons[i].spriteState = state;
                storePurchaseButtons[i].transform.GetChild(0).GetComponent<Text>().text = IAPMgr.storeController.products.WithID(IAPMgr.wataID).metadata.localizedPriceString;
            }
        }

        // weapon2
        if (PlayerPrefs.GetInt("hardBought") == 1)
        {
            setting.FindChild("Background_sou").FindChild("Img_EquipmentSelect").FindChild("Btn_Hard").gameObject.SetActive(true);

            for (int i = 6; i < 12; ++i)
            {
                storePurchaseButtons[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("store_weapon_pricebutton_purchased");
                storePurchaseButtons[i].transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            }
        }
        else
        {
            setting.FindChild("Background_sou").FindChild("Img_EquipmentSelect").FindChild("Btn_Hard").gameObject.SetActive(false);
            for (int i = 6; i < 12; ++i)
            {
                SpriteState state = new SpriteState();
                state.pressedSprite = Resources.Load<Sprite>("store_pricebutton1");
                storePurchaseButtons[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("store_pricebutton");
                storePurchaseButtons[i].spriteState = state;
                storePurchaseButtons[i].transform.GetChild(0).GetComponent<Text>().text = IAPMgr.storeController.products.WithID(IAPMgr.hardID).metadata.localizedPriceString;
            }
        }

        // Applies the saved equipment again now that the equip buttons reflect ownership.
        OnClickEquipBtn(PlayerPrefs.GetInt("Equipment"));
    }

    #region 구글 로그인 파트 (v 1.0)
    IEnumerator GPGSInit()
    {
        yield return null;
    }
    #endregion

    #region 타이틀 파트 (v 1.3)
    /// <summary>
    /// Each step waits twice animTime, so one fade finishes before the next one starts. Each wait
    /// reads animTime when it is created, so a touch speeds up only the steps that follow it.
    /// </summary>
    IEnumerator TitleScreen()
    {
        isTouchAffectingTitle = true;               // v 1.3
        yield return new WaitForSeconds(.1f);       // v 1.3

        // eyeMask.
        eyeMask.CrossFadeAlpha(0f, animTime, true);
        yield return new WaitForSeconds(animTime * 2);
        // subTitle.
        subTitle.CrossFadeAlpha(1f, animTime, true);
        yield return new WaitForSeconds(animTime * 2);
        // mainTitle.
        mainTitle.CrossFadeAlpha(1f, animTime, true);
        yield return new WaitForSeconds(animTime * 2);
        //playImage.
        btnMask.CrossFadeAlpha(0f, animTime, true);
        playImage.CrossFadeAlpha(1f, animTime, true);
        yield return new WaitForSeconds(animTime);

        // Turning off the mask Graphic stops it from drawing and from receiving raycasts, so the
        // play button can be tapped.
        btnMask.enabled = false;

        isTouchAffectingTitle = false;               // v 1.3
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
        if (isTouchAffectingTitle == true)          // v 1.3
        {
            if (Input.touchCount > 0)               // v 1.3
            {
                animTime = 0.1f;                    // v 1.3
            }
        }


    }

    

    #region 창관련.
    /// <summary>
    /// Saves PlayerPrefs and turns on the stage panel before the play animation starts; IntoStage
    /// runs 0.6 s later.
    /// </summary>
    public void OnClickPlayBtn()
    {
        SoundMgr.instance.PlaySFX(1f, clip);

        PlayerPrefs.Save();

        stage.gameObject.SetActive(true);

        title.FindChild("Img_Play").GetComponent<Animator>().SetBool("ClickPlay", true);

        // Invoke finds the method by its name string, so renaming IntoStage breaks this call
        // without a compile error.
        Invoke("IntoStage", 0.6f);
    }

    public void OnClickSkipBtn()
    {
        intro.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the settings panel and clears popupState.
    /// </summary>
    public void DownMenuClose()
    {
        setting.gameObject.SetActive(false);

        popupState = PopupState.none;
    }

    //---------------

    private void IntoStage()
    {
        // Starts the Canvas transition to the stage screen and stops the title animation.
        transform.FindChild("Canvas").GetComponent<Animator>().SetBool("Touch", true);
        title.GetComponent<Animator>().SetBool("titleAnim", false);
    }

    /// <summary>
    /// Clears the two animator bools that OnClickPlayBtn and IntoStage set, so the Canvas goes back
    /// to the title.
    /// </summary>
    public void BackBtn()
    {
        title.FindChild("Img_Play").GetComponent<Animator>().SetBool("ClickPlay", false);
        transform.FindChild("Canvas").GetComponent<Animator>().SetBool("Touch", false);

        ReTitle();
    }


    public void GooglePop()
    {

    }

    public void GoogleExit()
    {
        popupState = PopupState.none;
        pnlGoogle.SetActive(false);
    }

    /// <summary>
    /// Only sends a "storeOpened" analytics event with one parameter; it does not show any panel.
    /// </summary>
    public void StorePOP()
    {
        string eventName = "storeOpened";
        var eventParameters = new Dictionary<string, object>();
        eventParameters.Add("opened", true);

        Analytics.CustomEvent(eventName, eventParameters);

    }

    public void StorePOPExit()
    {
        stage.FindChild("Pnl_STOREPOP").gameObject.SetActive(false);
        popupState = PopupState.none;
    }

    public void ShowPopup()
    {
        stage.transform.FindChild("Pnl_POP").gameObject.SetActive(true);
        popupState = PopupState.nextStage;
    }

    public void ClosePopup()
    {
        stage.transform.FindChild("Pnl_POP").gameObject.SetActive(false);
        popupState = PopupState.none;

    }    

    public void SettingsPopup()
    {
        setting.gameObject.SetActive(true);
        popupState = PopupState.settings;

    }

    /// <summary>
    /// Turns off this scene's camera and canvas first, then loads the scene named "scLoding" by
    /// name.
    /// </summary>
    public void IntoGame()
    {
        popupState = PopupState.none;

        transform.FindChild("Main Camera").gameObject.SetActive(false);
        transform.FindChild("Canvas").gameObject.SetActive(false);

        SceneManager.LoadScene("scLoding");

    }

    /// <summary>
    /// Only a finished ad sets adsState to true and moves into the game. A skipped or failed ad
    /// sets it to false and stays in the menu.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                ads.adsState = true;
                IntoGame();
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                ads.adsState = false;
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                ads.adsState = false;
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// If the "rewardedVideo" placement is not ready, nothing is shown and HandleShowResult is
    /// never called.
    /// </summary>
    public void AdsInToGame()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }
    #endregion

    #region 셋팅 관련.

    /// <summary>
    /// Passes the value to SoundMgr and saves it inverted (on is 0, off is 1), matching the read in
    /// Start.
    /// </summary>
    public void OnBGMToggle(bool isOn)
    {
        SoundMgr.instance.IsBGMOn = isOn;

        if (isOn == true)
        {
            PlayerPrefs.SetInt("bgm", 0);
        }
        else
        {
            PlayerPrefs.SetInt("bgm", 1);
        }

        if (isRun == true)
        {
            SoundMgr.instance.PlaySFX(1f, btnSound);
        }
    }


    /// <summary>
    /// Same pattern as OnBGMToggle, using the "sfx" key and the sound-effect flag.
    /// </summary>
    public void OnSFXToggle(bool isOn)
    {
        SoundMgr.instance.IsSoundEffectOn = isOn;

        if (isOn == true)
        {
            PlayerPrefs.SetInt("sfx", 0);
        }
        else
        {
            PlayerPrefs.SetInt("sfx", 1);
        }

        if (isRun == true)
        {
            SoundMgr.instance.PlaySFX(1f, btnSound);
        }
    }

    /// <summary>
    /// Same pattern again, using the "vibration" key and SoundMgr's vibration field.
    /// </summary>
    public void OnVibrationToggle(bool isOn)
    {
        SoundMgr.instance.isVibrationOn = isOn;

        if (isOn == true)
        {
            PlayerPrefs.SetInt("vibration", 0);
        }
        else
        {
            PlayerPrefs.SetInt("vibration", 1);
        }

        if (isRun == true)
        {
            SoundMgr.instance.PlaySFX(1f, btnSound);
        }
    }

    /// <summary>
    /// Exactly one of the four store images ends up visible: the Watanabe image in the current
    /// language.
    /// </summary>
    public void OnClickStoreLife()
    {
        storeState = StoreState.HEART;

        if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
        {
            store.FindChild("Img_Watanabe").gameObject.SetActive(true);
            store.FindChild("Img_Hard").gameObject.SetActive(false);
            store.FindChild("Img_Watanabe_Kor").gameObject.SetActive(false);
            store.FindChild("Img_Hard_Kor").gameObject.SetActive(false);
        }
        else
        {
            store.FindChild("Img_Watanabe_Kor").gameObject.SetActive(true);
            store.FindChild("Img_Hard_Kor").gameObject.SetActive(false);
            store.FindChild("Img_Watanabe").gameObject.SetActive(false);
            store.FindChild("Img_Hard").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the Hard image in the current language and hides the other three.
    /// </summary>
    public void OnClickStoreWeapon()
    {
        storeState = StoreState.RACKET;

        if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
        {
            store.FindChild("Img_Watanabe").gameObject.SetActive(false);
            store.FindChild("Img_Hard").gameObject.SetActive(true);
            store.FindChild("Img_Watanabe_Kor").gameObject.SetActive(false);
            store.FindChild("Img_Hard_Kor").gameObject.SetActive(false);
        }
        else
        {
            store.FindChild("Img_Watanabe_Kor").gameObject.SetActive(false);
            store.FindChild("Img_Hard_Kor").gameObject.SetActive(true);
            store.FindChild("Img_Watanabe").gameObject.SetActive(false);
            store.FindChild("Img_Hard").gameObject.SetActive(false);
        }
    }

    //  : 사운드 창과 크리딧 창을 전환시켜줄 메소드 작성
    public void OnClickSetSound()
    {
        setting.FindChild("Background_sou").gameObject.SetActive(true);
        setting.FindChild("Background_set").gameObject.SetActive(false);

        OnClickBtnSfx(); //소리 추가
    }

    // 프라시트 URL 연결
    public void WatanabeURLBtn()
    {
        Application.OpenURL("https://www.wilson.com/en-us/explore/tennis/federer-pro-staff");
    }

    // 프라시트 URL 연결
    public void HardURLBtn()
    {
        Application.OpenURL("http://shop.head.com/en/tennis/racquets/graphene-xt-instinct-mp-6.html");
    }

    /// <summary>
    /// Shows the credit background, hides the sound one, and plays the click sound.
    /// </summary>
    public void OnClickSetCredit()
    {
        setting.FindChild("Background_set").gameObject.SetActive(true);
        setting.FindChild("Background_sou").gameObject.SetActive(false);

        OnClickBtnSfx(); //소리 추가
    }

    //  : 셋팅창을 켜주는 메소드 생성
    public void OnClickSettingBtn()
    {
        setting.gameObject.SetActive(true);
    }
    #endregion

    #region
    // Appliaction을 통해서 위에 URI넣기 (v 1.2.0)

    public void OnClickBtn02()
    {
        Application.OpenURL("https://www.facebook.com/selnotia");
    }

    #endregion

    #region
    public void OnClickBtn03()
    {

    }
    #endregion

    public void OnClickShowAds()
    {
    }

    public void OnClickBtnSfx()
    {
        SoundMgr.instance.PlaySFX(1f, btnSound);
    }

    /// <summary>
    /// stageNum is zero-based; the number shown is stageNum + 1 padded to two digits. For stageNum
    /// 4 the text is "Stage 05" and the sprite is "stage05" or "Korean/stage05". The lock appears
    /// when stageNum &gt; playerStageClearNum, so with 3 cleared, index 3 is open and index 4 is
    /// locked. StageMgr.stageNum is set even for a locked stage.
    /// </summary>
    public void OnClickStage(int stageNum)
    {
        string stageStr = string.Format("{0:00}", stageNum + 1);
        StageMgr.stageNum = stageNum;
        //파일이름 맞춰주기
        if (playerStageClearNum >= stageNum)
        {
            stage.transform.FindChild("Pnl_POP").FindChild("Img_Lock").gameObject.SetActive(false);
        }
        else
        {
            stage.transform.FindChild("Pnl_POP").FindChild("Img_Lock").gameObject.SetActive(true);
        }

        stage.transform.FindChild("Pnl_POP").FindChild("Txt_StageNum").GetComponent<Text>().text = "Stage " + stageStr;

        if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
        {
            stage.transform.FindChild("Pnl_POP").FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("stage" + stageStr);
        }
        else
        {
            stage.transform.FindChild("Pnl_POP").FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Korean/stage" + stageStr);
        }
    }

    /// <summary>
    /// Shows the quit panel and sets popupState to quit; CancelEscape undoes both.
    /// </summary>
    public void OnHitEscape()
    {
        quitPnl.gameObject.SetActive(true);

        popupState = PopupState.quit;
    }

    public void CancelEscape()
    {
        quitPnl.gameObject.SetActive(false);

        popupState = PopupState.none;
    }

    public void QuitApp()
    {
        Application.Quit();
    }

    public void OnSignInBtn()
    {
    }

    public void OnSignOutBtn()
    {
    }

    IEnumerator GetInfo()
    {
        Debug.Log("Getting info...");

        yield return null;
    }

    public void OnClickAchievementBtn()
    {
    }

    /// <summary>
    /// Passes the product id straight to the IAPMgr singleton; this handler does not update the
    /// store buttons.
    /// </summary>
    public void OnClickBuyBtn(string productId)
    {
        Singleton<IAPMgr>.GetInstance.BuyProductID(productId);
    }

    /// <summary>
    /// Only indexes 0, 1 and 2 are handled. Each one sets the equipment sprite for the current
    /// language and saves the index. Any other index changes nothing.
    /// </summary>
    public void OnClickEquipBtn(int index)
    {
        switch (index)
        {
            case 0:
                if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
                {
                    settingEquipmentImage.sprite = Resources.Load<Sprite>("settings_katana_on");
                }
                else
                {
                    settingEquipmentImage.sprite = Resources.Load<Sprite>("Korean/kor_settings_katana_on");
                }

                PlayerPrefs.SetInt("Equipment", 0);
                break;
            case 1:       
                if(!Application.systemLanguage.Equals(SystemLanguage.Korean))
                {
                    settingEquipmentImage.sprite = Resources.Load<Sprite>("settings_watanabe_on");
                }
                else
                {
                    settingEquipmentImage.sprite = Resources.Load<Sprite>("Korean/kor_settings_watanabe_on");
                }

                PlayerPrefs.SetInt("Equipment", 1);
                break;
            case 2:
                if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
                {
                    settingEquipmentImage.sprite = Resources.Load<Sprite>("settings_hard_on");
                }
                else
                {
                    settingEquipmentImage.sprite = Resources.Load<Sprite>("Korean/kor_settings_hard_on");
                }

                PlayerPrefs.SetInt("Equipment", 2);
                break;
        }
    }

    /// <summary>
    /// Adds the popup without checking for duplicates. Opening the same object twice adds two
    /// entries, so it takes two closes to clear them.
    /// </summary>
    public void OnClickPopUpOpen(GameObject obj)
    {
        popUpTree.Add(obj);
        obj.SetActive(true);
    }

    /// <summary>
    /// Back handling in order of priority: close the newest stacked popup; otherwise leave the
    /// store; otherwise open the quit panel, or go back from challenge mode.
    /// </summary>
    public void OnClickPopUpClose()
    {
        if (popUpTree.Count > 0)
        {
            popUpTree[popUpTree.Count - 1].SetActive(false);
            popUpTree.RemoveAt(popUpTree.Count - 1);
        }
        else if (state.Equals(State.store))
        {
            state = State.lobby;
        }
        else
        {
            if (!isChallengeNow)
            {
                OnClickPopUpOpen(quitPnl.gameObject);
            }
            else
            {
                transform.FindChild("Canvas").GetComponent<Animator>().SetTrigger("ChallengeBack");
            }
        }
    }

    public static void ShareToFacebook(string linkParameter, string nameParameter, string captionParameter, string descriptionParameter, string pictureParameter, string redirectParameter)
    {
        Application.OpenURL(FACEBOOK_URL +
                                "?app_id=" + FACEBOOK_APP_ID +
                                "&link=" + WWW.EscapeURL(linkParameter) +
                                "&name=" + WWW.EscapeURL(nameParameter) +
                                "&caption=" + WWW.EscapeURL(captionParameter) +
                                "&description=" + WWW.EscapeURL(descriptionParameter) +
                                "&picture=" + WWW.EscapeURL(pictureParameter) +
                                "&redirect_uri=" + WWW.EscapeURL(redirectParameter));
    }

    /// <summary>
    /// Shares the same link and picture in both cases; only the title and description change with
    /// the system language.
    /// </summary>
    public void OnClickShareBtn()
    {
        if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
        {
            ShareToFacebook("https://play.google.com/store/apps/details?id=com.dalvemex.tennis", "Tennis Ninja: Revenge of Pong", "Sample Studio", "Get ready for the most dangerous Tennis Game", "https://lh3.googleusercontent.com/KopB1WMeZ3lW78GAQ5eBty4R10rqjyfBTl4PgwSf0d2YZEV0YOF6s9SEqu4Ut6bww5o=h80-rw", "http://www.facebook.com");
        }
        else
        {
            ShareToFacebook("https://play.google.com/store/apps/details?id=com.dalvemex.tennis", "테니스 닌자: 퐁의 복수", "Sample Studio", "가장 위험한 테니스 경기에 도전하세요", "https://lh3.googleusercontent.com/KopB1WMeZ3lW78GAQ5eBty4R10rqjyfBTl4PgwSf0d2YZEV0YOF6s9SEqu4Ut6bww5o=h80-rw", "http://www.facebook.com");
        }
    }

    /// <summary>
    /// Opens the leaderboard UI of whichever social platform is active.
    /// </summary>
    public void OnClickLeaderboardBtn()
    {
        Social.ShowLeaderboardUI();
    }
    
    void ReTitle()
    {

    }
}
