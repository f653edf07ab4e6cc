/*
 * Drives the in-game overlay for one stage scene: the pause, victory, defeat, ending, next-stage
 * popup, quit confirmation and settings panels. Awake caches the child panels by name and
 * publishes the component through a static instance. Start restores the sound and vibration
 * toggles from PlayerPrefs and picks Korean or default artwork by system language. Result handlers
 * freeze or release Time.timeScale and show the matching panel, and button handlers load scenes.
 * The static StageMgr.stageNum carries the chosen stage across those loads: NextStagePOP advances
 * it, and PlayAgain, PlayNext and the rewarded-ad callback reuse it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class InGameUICtrl : MonoBehaviour
{
    /// <summary>
    /// Static handle to the live overlay. The first instance to wake claims it, and a later copy
    /// destroys its own GameObject.
    /// </summary>
    public static InGameUICtrl instance = null;

    /// <summary>
    /// Tracks whether the pause panel is open so the Android back key can toggle it. OnPuase and
    /// OffPuase keep it in step when pause is opened or closed by buttons.
    /// </summary>
    public PopupState popupState;

    public enum PopupState
    {
        none,
        pause
    }


    /// <summary>
    /// Looks up every panel by its child name under this object, so each name used here must match
    /// the scene hierarchy exactly or the chained FindChild calls fail. Start relies on pnlSetting
    /// and stagePopup being set here, which Unity's Awake-before-Start order guarantees.
    /// </summary>
    void Awake()
    {
        // ------ 싱글톤 인스턴스 초기화 ------ 
        if (instance == null)
        {
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(this.gameObject);
        }

        // Player is found by tag and StageMgr by object name, so both must already exist in the
        // scene when the overlay wakes.
        pc = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerCtrl>();
        tr = GetComponent<Transform>();
        stageMgr = GameObject.Find("StageMgr").GetComponent<StageMgr>();
        resultImage = tr.FindChild("Result").GetComponent<Image>();
        pnlDefeated = tr.FindChild("Result").FindChild("Pnl_Defeated").gameObject;
        pnlVictory = tr.FindChild("Result").FindChild("Pnl_Victory").gameObject;
        pnlPause = tr.FindChild("Result").FindChild("Pnl_Puase").gameObject;
        pnlSetting = tr.FindChild("Result").FindChild("Pnl_Settings").gameObject;
        pnlQuit = tr.FindChild("Pnl_QUIT").gameObject;
        stagePopup = tr.FindChild("Pnl_POP").transform;
        uiAudio = this.gameObject.GetComponent<AudioSource>();
        // Every stage starts with the result panels hidden and time running at normal speed.
        ClosePnl();
    }

    /// <summary>
    /// Runs after all Awake calls in the scene and reads SoundMgr.instance, so SoundMgr is expected
    /// to be available by now.
    /// </summary>
    void Start()
    {
        ads = SoundMgr.instance.GetComponent<AdsState>();

        stagePopup.gameObject.SetActive(false);

        pnlQuit.SetActive(false);

        // A stored 1 means off and 0 means on. PlayerPrefs.GetInt returns 0 for a missing key, so
        // on a first launch every toggle shows on. Any other number matches neither branch and
        // leaves the field default and the scene's sprite in place.
        if (PlayerPrefs.GetInt("bgm") == 1)
        {
            bgmSound = false;
            //씬에 있는 버튼의 스프라이트를 변경하는 코드
            pnlSetting.transform.FindChild("Background_sou").FindChild("Btn_BGMOnOff").GetComponent<Image>().sprite = Resources.Load<Sprite>("settings_off");
            SoundMgr.instance.IsBGMOn = false;
        }
        else if (PlayerPrefs.GetInt("bgm") == 0)
        {
            bgmSound = true;
            //씬에 있는 버튼의 스프라이트를 변경하는 코드
            pnlSetting.transform.FindChild("Background_sou").FindChild("Btn_BGMOnOff").GetComponent<Image>().sprite = Resources.Load<Sprite>("settings_on");
            SoundMgr.instance.IsBGMOn = true;
        }


        //EFF사운드 체크
        if (PlayerPrefs.GetInt("sfx") == 1)
        {
            effSound = false;
            //씬에 있는 버튼의 스프라이트를 변경하는 코드
            pnlSetting.transform.FindChild("Background_sou").FindChild("Btn_EFFOnOff").GetComponent<Image>().sprite = Resources.Load<Sprite>("settings_off");
            SoundMgr.instance.IsSoundEffectOn = false;
        }
        else if (PlayerPrefs.GetInt("sfx") == 0)
        {
            effSound = true;
            //씬에 있는 버튼의 스프라이트를 변경하는 코드
            pnlSetting.transform.FindChild("Background_sou").FindChild("Btn_EFFOnOff").GetComponent<Image>().sprite = Resources.Load<Sprite>("settings_on");
            SoundMgr.instance.IsSoundEffectOn = true;
        }

        //VIBRATION OnOFF Check
        if (PlayerPrefs.GetInt("vibration") == 1)
        {
            vibration = false;
            //씬에 있는 버튼의 스프라이트를 변경하는 코드
            pnlSetting.transform.FindChild("Background_sou").FindChild("Btn_VibrationOnOff").GetComponent<Image>().sprite = Resources.Load<Sprite>("settings_off");
            SoundMgr.instance.isVibrationOn = false;
        }
        else if(PlayerPrefs.GetInt("vibration") == 0)
        {
            vibration = true;
            //씬에 있는 버튼의 스프라이트를 변경하는 코드
            pnlSetting.transform.FindChild("Background_sou").FindChild("Btn_VibrationOnOff").GetComponent<Image>().sprite = Resources.Load<Sprite>("settings_on");
            SoundMgr.instance.isVibrationOn = true;
        }


        // Any system language other than Korean gets the default settings and credits art. Korean
        // gets the files under the Korean resource folder.
        if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
        {
            pnlSetting.transform.FindChild("Background_sou").GetComponent<Image>().sprite = Resources.Load<Sprite>("settingwin");
            pnlSetting.transform.FindChild("Background_set").GetComponent<Image>().sprite = Resources.Load<Sprite>("creditwin");
        }
        else
        {
            pnlSetting.transform.FindChild("Background_sou").GetComponent<Image>().sprite = Resources.Load<Sprite>("Korean/settingwin_kor");
            pnlSetting.transform.FindChild("Background_set").GetComponent<Image>().sprite = Resources.Load<Sprite>("Korean/creditwin_kor");
        }
    }
    /// <summary>
    /// Only on Android, the Escape key opens pause when nothing is open and closes it when pause is
    /// open, playing the click sound either way. The victory, defeat and settings handlers never
    /// change popupState.
    /// </summary>
    void Update()
    {
        if (Application.platform.Equals(RuntimePlatform.Android))
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if(this.popupState == PopupState.none)
                {
                    this.OnPuase();
                    this.OnClickBtnSfx();

                    //popup 상태를 pause로 변경
                    this.popupState = PopupState.pause;
                }
                else if(this.popupState == PopupState.pause)
                {
                    this.OffPuase();
                    this.OnClickBtnSfx();

                    this.popupState = PopupState.none;
                }
            }
        }
    }

    [SerializeField]
    private AudioClip OnPopUpSound;

    /// <summary>
    /// Plays the victory music and sets timeScale to 0 so gameplay freezes behind the panel. Stage
    /// index 9 is treated as the last stage and leads to the ending popup instead of the victory
    /// panel; for example, stageNum 4 shows Pnl_Victory.
    /// </summary>
    public void OnVictory()
    {
        SoundMgr.instance.SwapBGM(victorySound);


        Time.timeScale = 0f;
        resultImage.enabled = true;
        pnlDefeated.SetActive(false);

        if (StageMgr.stageNum == 9) {
            OnBossEnd();
        } else {
            pnlVictory.SetActive(true);

            // Exactly one of the two backgrounds stays active, chosen by system language. The same
            // pair pattern repeats for the defeat panel and the ending popup.
            if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
            {
                pnlVictory.transform.FindChild("Img_PopBack").gameObject.SetActive(true);
                pnlVictory.transform.FindChild("Img_PopBack_Kor").gameObject.SetActive(false);
            }
            else
            {
                pnlVictory.transform.FindChild("Img_PopBack").gameObject.SetActive(false);
                pnlVictory.transform.FindChild("Img_PopBack_Kor").gameObject.SetActive(true);
            }
        }

    }
    public void OnBossEnd()
    {
        End();

    }

    /// <summary>
    /// stagePopup is replaced in Awake by the Pnl_POP child. endingPopup is never looked up here,
    /// so it must be assigned in the Inspector.
    /// </summary>
    public Transform stagePopup;
    public Transform endingPopup;

    /// <summary>
    /// Shows the ending popup and leaves timeScale at the 0 set by OnVictory.
    /// </summary>
    private void End()
    {
        SoundMgr.instance.SwapBGM(victorySound);

        endingPopup.gameObject.SetActive(true);

        if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
        {
            endingPopup.FindChild("Img_Ending").gameObject.SetActive(true);
            endingPopup.FindChild("Img_Ending_Kor").gameObject.SetActive(false);
        }
        else
        {
            endingPopup.FindChild("Img_Ending").gameObject.SetActive(false);
            endingPopup.FindChild("Img_Ending_Kor").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Stops every sound through SoundMgr, then loads the CI scene.
    /// </summary>
    public void OnFinalTouch()
    {
        Debug.Log("end");

        SoundMgr.instance.StopAllSound();

        SceneManager.LoadScene("CI");
    }

    [SerializeField]
    private AudioClip victorySound;
    [SerializeField]
    private AudioClip defeatedSound;

    /// <summary>
    /// Unlike victory, this sets timeScale to 1. Invoke counts scaled time, so the return to the
    /// main menu fires about five seconds later. Setting OnDead on the Img_Dead animator starts its
    /// death state, and AdsInToGame can cancel the pending return.
    /// </summary>
    public void OnDefeated()
    {
        SoundMgr.instance.PlaySFX(1.0f, defeatedSound);

        Time.timeScale = 1f;
        resultImage.enabled = true;
        pnlDefeated.SetActive(true);

        if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
        {
            pnlDefeated.transform.FindChild("Img_PopBack").gameObject.SetActive(true);
            pnlDefeated.transform.FindChild("Img_PopBack_Kor").gameObject.SetActive(false);
        }
        else
        {
            pnlDefeated.transform.FindChild("Img_PopBack").gameObject.SetActive(false);
            pnlDefeated.transform.FindChild("Img_PopBack_Kor").gameObject.SetActive(true);
        }

        pnlDefeated.transform.FindChild("Img_Dead").GetComponent<Animator>().SetBool("OnDead", true);
        pnlVictory.SetActive(false);
        pnlPause.SetActive(false);


        Invoke("GoToMainOnDefeated", 5f);
    }
    /// <summary>
    /// Plays the popup sound, freezes time and shows only the pause panel on the shared background.
    /// </summary>
    public void OnPuase()
    {
        SoundMgr.instance.PlaySFX(1.0f, OnPopUpSound);

        Time.timeScale = 0f;
        resultImage.enabled = true;
        pnlDefeated.SetActive(false);
        pnlVictory.SetActive(false);
        pnlPause.SetActive(true);
        popupState = PopupState.pause;
    }

    /// <summary>
    /// Restores normal time, hides the shared background and all three result panels, and clears
    /// popupState.
    /// </summary>
    public void OffPuase()
    {
        Time.timeScale = 1f;
        resultImage.enabled = false;
        pnlDefeated.SetActive(false);
        pnlVictory.SetActive(false);
        pnlPause.SetActive(false);
        popupState = PopupState.none;
    }

    public bool adsState = false;

    /// <summary>
    /// Shows the background and the settings panel without touching timeScale, so the game keeps
    /// running unless pause is already open.
    /// </summary>
    public void OnSetting()
    {
        resultImage.enabled = true;
        pnlSetting.SetActive(true);
    }

    /// <summary>
    /// Leaves resultImage enabled; only OffPuase in this class disables it.
    /// </summary>
    public void OffSetting()
    {
        pnlSetting.SetActive(false);
    }

    /// <summary>
    /// Resets timeScale to 1 and hides the three result panels, leaving resultImage and the
    /// settings panel as they are.
    /// </summary>
    private void ClosePnl()
    {
        Time.timeScale = 1;
        pnlDefeated.SetActive(false);
        pnlVictory.SetActive(false);
        pnlPause.SetActive(false);
    }

    /// <summary>
    /// Reloads through the scLoding scene with stageNum unchanged, so the same stage plays again;
    /// each case writes back the value it matched. A stageNum outside 0 to 9 matches no case, and
    /// nothing loads.
    /// </summary>
    public void PlayAgain()
    {
        Time.timeScale = 1;

        ClosePnl();

        switch (StageMgr.stageNum)
        {
            case 0:
                StageMgr.stageNum = 0;
                SceneManager.LoadScene("scLoding");
                break;
            case 1:
                StageMgr.stageNum = 1;
                SceneManager.LoadScene("scLoding");
                break;
            case 2:
                StageMgr.stageNum = 2;
                SceneManager.LoadScene("scLoding");
                break;
            case 3:
                StageMgr.stageNum = 3;
                SceneManager.LoadScene("scLoding");
                break;
            case 4:
                StageMgr.stageNum = 4;
                SceneManager.LoadScene("scLoding");
                break;
            case 5:
                StageMgr.stageNum = 5;
                SceneManager.LoadScene("scLoding");
                break;
            case 6:
                StageMgr.stageNum = 6;
                SceneManager.LoadScene("scLoding");
                break;
            case 7:
                StageMgr.stageNum = 7;
                SceneManager.LoadScene("scLoding");
                break;
            case 8:
                StageMgr.stageNum = 8;
                SceneManager.LoadScene("scLoding");
                break;
            case 9:
                StageMgr.stageNum = 9;
                SceneManager.LoadScene("scLoding");
                break;
        }
    }


    /// <summary>
    /// Loads Main without touching timeScale or sound.
    /// </summary>
    public void OnClickEnding()
    {
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// Only opens the quit confirmation. OnClickQUITOkBtn and OnClickQUITCancelBtn handle the
    /// answer.
    /// </summary>
    public void OnClickQuitBtn()
    {
        pnlQuit.SetActive(true);
    }

    /// <summary>
    /// Flips bgmSound and copies the new value into SoundMgr.IsBGMOn and the button sprite. Nothing
    /// in this method writes PlayerPrefs.
    /// </summary>
    public void OnClickBGMSoundOnOff()
    {
        if (!bgmSound)
        {
            bgmSound = true;
            SoundMgr.instance.IsBGMOn = true;
            //씬에 있는 버튼의 스프라이트를 변경하는 코드
            pnlSetting.transform.FindChild("Background_sou").FindChild("Btn_BGMOnOff").GetComponent<Image>().sprite = Resources.Load<Sprite>("settings_on");
        }
        else
        {
            bgmSound = false;
            SoundMgr.instance.IsBGMOn = false;
            //씬에 있는 버튼의 스프라이트를 변경하는 코드
            pnlSetting.transform.FindChild("Background_sou").FindChild("Btn_BGMOnOff").GetComponent<Image>().sprite = Resources.Load<Sprite>("settings_off");
        }
    }

    /// <summary>
    /// Uses the same toggle pattern for sound effects, through SoundMgr.IsSoundEffectOn.
    /// </summary>
    public void OnClickEFFSoundOnOff()
    {
        if (!effSound)
        {
            effSound = true;
            SoundMgr.instance.IsSoundEffectOn = true;
            //씬에 있는 버튼의 스프라이트를 변경하는 코드
            pnlSetting.transform.FindChild("Background_sou").FindChild("Btn_EFFOnOff").GetComponent<Image>().sprite = Resources.Load<Sprite>("settings_on");
        }
        else
        {
            effSound = false;
            SoundMgr.instance.IsSoundEffectOn = false;
            //씬에 있는 버튼의 스프라이트를 변경하는 코드
            pnlSetting.transform.FindChild("Background_sou").FindChild("Btn_EFFOnOff").GetComponent<Image>().sprite = Resources.Load<Sprite>("settings_off");
        }
    }

    /// <summary>
    /// Unlike the sound toggles, this saves the choice itself, using the same 0 for on and 1 for
    /// off that Start reads back.
    /// </summary>
    public void OnClickVibrationOnOff()
    {
        if (!vibration)
        {
            vibration = true;
            PlayerPrefs.SetInt("vibration", 0);
            //씬에 있는 버튼의 스프라이트를 변경하는 코드
            pnlSetting.transform.FindChild("Background_sou").FindChild("Btn_VibrationOnOff").GetComponent<Image>().sprite = Resources.Load<Sprite>("settings_on");
            SoundMgr.instance.isVibrationOn = true;
        }
        else
        {
            vibration = false;
            PlayerPrefs.SetInt("vibration", 1);
            //씬에 있는 버튼의 스프라이트를 변경하는 코드
            pnlSetting.transform.FindChild("Background_sou").FindChild("Btn_VibrationOnOff").GetComponent<Image>().sprite = Resources.Load<Sprite>("settings_off");
            SoundMgr.instance.isVibrationOn = false;
        }
    }

    /// <summary>
    /// Switches the settings panel between its sound page and its credits page, keeping exactly one
    /// of the two backgrounds active.
    /// </summary>
    public void OnClickSetSound()
    {
        pnlSetting.transform.FindChild("Background_sou").gameObject.SetActive(true);
        pnlSetting.transform.FindChild("Background_set").gameObject.SetActive(false);
    }

    public void OnClickSetCredit()
    {
        pnlSetting.transform.FindChild("Background_set").gameObject.SetActive(true);
        pnlSetting.transform.FindChild("Background_sou").gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads scLoding for any stageNum from 0 to 9 without changing it. The next stage therefore
    /// plays only if NextStagePOP has already advanced stageNum, and other values load nothing.
    /// </summary>
    public void PlayNext()
    {
        ClosePnl();
        Time.timeScale = 1;
        switch (StageMgr.stageNum)
        {
            case 0:
                SceneManager.LoadScene("scLoding");
                break;
            case 1:
                SceneManager.LoadScene("scLoding");
                break;
            case 2:
                SceneManager.LoadScene("scLoding");
                break;
            case 3:
                SceneManager.LoadScene("scLoding");
                break;
            case 4:
                SceneManager.LoadScene("scLoding");
                break;
            case 5:
                SceneManager.LoadScene("scLoding");
                break;
            case 6:
                SceneManager.LoadScene("scLoding");
                break;
            case 7:
                SceneManager.LoadScene("scLoding");
                break;
            case 8:
                SceneManager.LoadScene("scLoding");
                break;
            case 9:
                SceneManager.LoadScene("scLoding");
                break;
        }
    }
    public AdsState ads;

    /// <summary>
    /// Hides the result panels, shows the next-stage popup and advances stageNum by one for stages
    /// 0 to 8. Popup art names run one ahead of the new index: stageNum 2 becomes 3 and shows
    /// stage04, or Korean/stage04. At stageNum 9 or above no case matches, so the index stays and
    /// the popup keeps its previous sprite.
    /// </summary>
    public void NextStagePOP()
    {
        ClosePnl();
        stagePopup.gameObject.SetActive(true);

        switch (StageMgr.stageNum)
        {
            case 0:
                StageMgr.stageNum = 1;
                if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("stage02");
                }
                else
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Korean/stage02");
                }
                break;
            case 1:
                StageMgr.stageNum = 2;
                if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("stage03");
                }
                else
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Korean/stage03");
                }
                break;
            case 2:
                StageMgr.stageNum = 3;
                if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("stage04");
                }
                else
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Korean/stage04");
                }
                break;
            case 3:
                StageMgr.stageNum = 4;
                if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("stage05");
                }
                else
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Korean/stage05");
                }
                break;
            case 4:
                StageMgr.stageNum = 5;
                if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("stage06");
                }
                else
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Korean/stage06");
                }
                break;
            case 5:
                StageMgr.stageNum = 6;
                if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("stage07");
                }
                else
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Korean/stage07");
                }
                break;
            case 6:
                StageMgr.stageNum = 7;
                if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("stage08");
                }
                else
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Korean/stage08");
                }
                break;
            case 7:
                StageMgr.stageNum = 8;
                if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("stage09");
                }
                else
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Korean/stage09");
                }
                break;
            case 8:
                StageMgr.stageNum = 9;
                if (!Application.systemLanguage.Equals(SystemLanguage.Korean))
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("stage10");
                }
                else
                {
                    stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Korean/stage10");
                }
                break;
        }
    }

    /// <summary>
    /// Receives the outcome of the rewarded ad shown by AdsInToGame. Only a finished ad restarts
    /// the current stage, the same way PlayAgain does. A skipped or failed ad only logs, which
    /// leaves the defeat panel open with no return to the main menu scheduled.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Time.timeScale = 1;

                ClosePnl();

                switch (StageMgr.stageNum)
                {
                    case 0:
                        StageMgr.stageNum = 0;
                        SceneManager.LoadScene("scLoding");
                        break;
                    case 1:
                        StageMgr.stageNum = 1;
                        SceneManager.LoadScene("scLoding");
                        break;
                    case 2:
                        StageMgr.stageNum = 2;
                        SceneManager.LoadScene("scLoding");
                        break;
                    case 3:
                        StageMgr.stageNum = 3;
                        SceneManager.LoadScene("scLoding");
                        break;
                    case 4:
                        StageMgr.stageNum = 4;
                        SceneManager.LoadScene("scLoding");
                        break;
                    case 5:
                        StageMgr.stageNum = 5;
                        SceneManager.LoadScene("scLoding");
                        break;
                    case 6:
                        StageMgr.stageNum = 6;
                        SceneManager.LoadScene("scLoding");
                        break;
                    case 7:
                        StageMgr.stageNum = 7;
                        SceneManager.LoadScene("scLoding");
                        break;
                    case 8:
                        StageMgr.stageNum = 8;
                        SceneManager.LoadScene("scLoding");
                        break;
                    case 9:
                        StageMgr.stageNum = 9;
                        SceneManager.LoadScene("scLoding");
                        break;
                }

                Debug.Log("The ad was successfully shown.");

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");

                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");

                break;
        }
    }



    /// <summary>
    /// Hides the Pnl_Settings, Pnl02 and Pnl03 children found under pnlSetting.
    /// </summary>
    public void DownMenuClose()
    {
        pnlSetting.transform.FindChild("Pnl_Settings").gameObject.SetActive(false);
        pnlSetting.transform.FindChild("Pnl02").gameObject.SetActive(false);
        pnlSetting.transform.FindChild("Pnl03").gameObject.SetActive(false);


    }

    /// <summary>
    /// timeScale persists across scene loads, so it is reset first to keep Main from starting
    /// frozen after a pause.
    /// </summary>
    void GoToMain()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Main");
    }
    /// <summary>
    /// Called by the Invoke in OnDefeated; restores normal time and loads Main.
    /// </summary>
    void GoToMainOnDefeated()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Main");
        if (PlayerPrefs.GetInt("PSCN") <= StageMgr.stageNum)
        {
            PlayerPrefs.SetInt("PSCN", PlayerPrefs.GetInt("PSCN"));
        }
    }


    /// <summary>
    /// Cached in Awake from the object tagged Player.
    /// </summary>
    public PlayerCtrl pc;

    /// <summary>
    /// Cancels every pending Invoke on this component, which here is the delayed return to Main
    /// from OnDefeated. It then shows the rewardedVideo placement if the ads service has it ready,
    /// and HandleShowResult receives the outcome. When no ad is ready, nothing is shown and no
    /// scene change is scheduled.
    /// </summary>
    public void AdsInToGame()
    {
        CancelInvoke();

     

        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };

            Advertisement.Show("rewardedVideo", options);
        }

      
    }

    public AudioSource uiAudio;
    public AudioClip btnSound;

    /// <summary>
    /// The click plays only while sound effects are on, so button sounds obey the settings toggle.
    /// </summary>
    public void OnClickBtnSfx()
    {
        if (SoundMgr.instance.IsSoundEffectOn)
        {
            SoundMgr.instance.PlaySFX(1.0f, btnSound);
        }
    }

    /// <summary>
    /// UI-side copies of the settings, where true means on. Start sets them from PlayerPrefs and
    /// the OnClick toggles flip them.
    /// </summary>
    public bool bgmSound = true;
    public bool effSound = true;
    public bool vibration = true;

    private GameObject pnlQuit;
    /// <summary>
    /// Stops the music, then returns to Main with time reset through GoToMain.
    /// </summary>
    public void OnClickQUITOkBtn()
    {
        SoundMgr.instance.StopBGM();
        GoToMain();
    }
    public void OnClickQUITCancelBtn()
    {
        pnlQuit.SetActive(false);
    }
    /// <summary>
    /// Opens the mail app with a prefilled subject and a body that appends the device model and OS.
    /// Both parts pass through EscapeURL so that spaces and line breaks survive inside the mailto
    /// link.
    /// </summary>
    public void OnClickEmailBtn()
    {
        string email = "support@studio.example";
        string subject = EscapeURL("Bug Report / Other Queries");
        string body = EscapeURL("Put your descriptions here." + "\n" + "\n" + "\n" + "\n" + "________" +
                                "Device Model : " + SystemInfo.deviceModel + "\n" + "\n" + "Device OS : " + SystemInfo.operatingSystem + "\n" + "\n" +
                                "________");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    /// <summary>
    /// Cached in Awake. resultImage is the shared image on the Result object that the panel
    /// handlers enable and disable.
    /// </summary>
    private Transform tr;
    Image resultImage;

    public GameObject defeatCaution;

    GameObject pnlDefeated;
    GameObject pnlVictory;
    GameObject pnlPause;
    GameObject pnlSetting;

    StageMgr stageMgr;
}
