/*
 * Exercises the in-game menus, cameras and effects through the simulated engine. Play enters a
 * stage through the base class's Match, runs two frames, then caches the InGameUICtrl singleton
 * and its "Result" child in static fields that On, Sprite and most assertions read. Play must
 * therefore run before those helpers. Tests drive the game by setting Input fields and advancing
 * frames, or by calling UI handlers directly. They assert on panel activity, sprite names, sound
 * state, Time.timeScale and the current scene.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : World
{
    /// <summary>
    /// Shared by every test and overwritten by each Play; it goes stale once a scene reload
    /// replaces the singleton, so tests re-read InGameUICtrl.instance after one.
    /// </summary>
    static InGameUICtrl ui;
    static Transform result;

    static void Play(int stage)
    {
        Match(stage);
        // The singleton and its "Result" child are read only after these two frames have run.
        Engine.Frames(2);
        ui = InGameUICtrl.instance;
        result = ui.transform.FindChild("Result");
    }

    /// <summary>
    /// Reads the child's own activeSelf flag, so a child switched on under an inactive parent still
    /// counts as on.
    /// </summary>
    static bool On(Transform t, string name) => t.FindChild(name).gameObject.activeSelf;

    static string Sprite(string button) => result.FindChild("Pnl_Settings").FindChild("Background_sou").FindChild(button).GetComponent<Image>().sprite.name;

    /// <summary>
    /// The key is set before the frame runs, so that frame's updates see the press.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.keyDown = key;
        Engine.Frames(1);
    }

    [Fact]
    public void BackKeyPausesThenSettingsAndQuitGoToMain()
    {
        Play(0);
        Press(KeyCode.Escape);
        Assert.True(On(result, "Pnl_Puase"));
        // Pausing freezes time; quitting to Main must bring it back to 1, as checked below.
        Assert.Equal(0f, Time.timeScale);
        ui.OnSetting();
        ui.OnClickBGMSoundOnOff();
        Assert.True(On(result, "Pnl_Settings"));
        Assert.Equal("settings_off", Sprite("Btn_BGMOnOff"));
        Assert.True(SoundMgr.instance.bgmSource.mute);
        ui.OnClickQuitBtn();
        ui.OnClickQUITOkBtn();
        Assert.False(SoundMgr.instance.bgmSource.isPlaying);
        Engine.Frames(1);
        Assert.Equal("Main", Engine.scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CameraFollowsThePlayerOverTheStagesCourt()
    {
        Play(4);
        GameObject.Find("Player").transform.position = new Vector3(14, -25, 0);
        Engine.Frames(200);
        // With the player at (14, -25, 0), two hundred frames leave the stage 4 camera at (2,
        // -38.1, -79.1).
        Assert.Equal(new Vector3(2, -38.1f, -79.1f), GameObject.Find("Main Camera").transform.position);
        Assert.Equal(65f, Camera.main.fieldOfView);
        Transform court = GameObject.Find("Court").transform;
        // Of the court's first ten children, only index 4 is active, the one matching stage 4.
        for (int i = 0; i < 10; i++) Assert.Equal(i == 4, court.GetChild(i).gameObject.activeSelf);
        // A 20 ms frame gives 1000 / 20 = 50 fps.
        Assert.Equal("20.0 ms (50 fps)", GUI.label);
    }

    [Fact]
    public void BackKeyResumesWithAClickOnlyOnAndroid()
    {
        Play(0);
        Press(KeyCode.Escape);
        var played = SoundMgr.instance.sfxSource.played;
        // The pause press plays the popup sound and then the button sound, in that order.
        Assert.Equal(new[] { "OnPopUpSound", "btnSound" }, played.GetRange(played.Count - 2, 2).ConvertAll(c => c.name));
        int n = played.Count;
        Press(KeyCode.Escape);
        Assert.False(On(result, "Pnl_Puase"));
        Assert.False(result.GetComponent<Image>().enabled);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("btnSound", played[n].name);
        // Off Android the back key has no effect: no pause panel, and no sound beyond the one
        // counted at n.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Press(KeyCode.Escape);
        Assert.False(On(result, "Pnl_Puase"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(n + 1, played.Count);
    }

    [Fact]
    public void SettingButtonsFlipAndTheTitleReadsThemBack()
    {
        // A stored vibration value of 1 shows the "settings_off" sprite; one click then reads
        // "settings_on".
        PlayerPrefs.SetInt("vibration", 1);
        Play(0);
        Assert.Equal("settings_off", Sprite("Btn_VibrationOnOff"));
        ui.OnClickVibrationOnOff();
        ui.OnClickEFFSoundOnOff();
        ui.OnClickBGMSoundOnOff();
        Assert.Equal("settings_on", Sprite("Btn_VibrationOnOff"));
        Assert.Equal("settings_off", Sprite("Btn_EFFOnOff"));
        Assert.True(SoundMgr.instance.isVibrationOn);
        Assert.False(SoundMgr.instance.IsSoundEffectOn);
        Assert.False(SoundMgr.instance.IsBGMOn);
        // Reloading the lobby makes its toggles reflect the three settings just changed in the
        // match.
        Transform sou = Title().transform.FindChild("Canvas").FindChild("Pnl_Stage").FindChild("Pnl_Settings").FindChild("Background_sou");
        Assert.True(sou.FindChild("Btn_VibrationOnOff").GetComponent<Toggle>().isOn);
        Assert.False(sou.FindChild("Btn_EFFOnOff").GetComponent<Toggle>().isOn);
        Assert.False(sou.FindChild("Btn_BGMOnOff").GetComponent<Toggle>().isOn);
        Assert.False(SoundMgr.instance.IsBGMOn);
    }

    [Fact]
    public void NextStageShowsItsBackgroundByLanguageAndPlayAgainKeepsTheStage()
    {
        Play(3);
        // NextStagePOP moves stageNum from 3 to 4, yet the popup shows "stage05", one higher than
        // the index.
        ui.NextStagePOP();
        Assert.Equal(4, StageMgr.stageNum);
        Assert.True(ui.stagePopup.gameObject.activeSelf);
        Assert.Equal("stage05", ui.stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite.name);
        ui.PlayNext();
        Engine.Frames(2);
        Assert.Equal("scLoding", Engine.scene);
        Assert.NotSame(ui, InGameUICtrl.instance);
        Assert.True(GameObject.Find("Enemy5").activeSelf);
        // Under a Korean UI culture the background sprite name gains a "Korean/" prefix.
        CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
        ui = InGameUICtrl.instance;
        ui.NextStagePOP();
        Assert.Equal(5, StageMgr.stageNum);
        Assert.Equal("Korean/stage06", ui.stagePopup.FindChild("Img_Background").GetComponent<Image>().sprite.name);
        // PlayAgain reloads the match without advancing, so stageNum stays 5 and Enemy6 is shown.
        ui.PlayAgain();
        Engine.Frames(2);
        Assert.NotSame(ui, InGameUICtrl.instance);
        Assert.Equal(5, StageMgr.stageNum);
        Assert.True(GameObject.Find("Enemy6").activeSelf);
    }

    [Fact]
    public void QuitCancelClosesTheDialog()
    {
        Play(0);
        ui.OnClickQuitBtn();
        Assert.True(On(ui.transform, "Pnl_QUIT"));
        ui.OnClickQUITCancelBtn();
        Assert.False(On(ui.transform, "Pnl_QUIT"));
        // Cancelling leaves the current scene as it was.
        Assert.Equal("scLoding", Engine.scene);
    }

    [Fact]
    public void CamerasClampZoomFadeAndGoBackWhenDisabled()
    {
        Play(0);
        Transform player = GameObject.Find("Player").transform;
        player.position = new Vector3(-70, -25, 0);
        Input.touchCount = 1;
        // While touched, the player at x = -70 pins the camera at x = -4 and narrows the field of
        // view to 55; eleven untouched frames restore 65.
        Engine.Frames(12);
        Assert.Equal(-4f, Camera.main.transform.position.x);
        Assert.Equal(55f, Camera.main.fieldOfView);
        Input.touchCount = 0;
        Engine.Frames(11);
        Assert.Equal(65f, Camera.main.fieldOfView);

        Transform death = player.GetChild(0).GetChild(2), blue = death.FindChild("BlueCam"), cam = death.FindChild("DeathCam");
        death.gameObject.SetActive(true);
        Vector3 blue0 = blue.position, cam0 = cam.position;
        CameraZoomInOut zoom = cam.GetComponent<CameraZoomInOut>();
        GameObject fade = cam.GetChild(0).gameObject;
        // Fade-in ends fully opaque and fade-out does not. In both directions the fade object is
        // still active after 120 frames and is switched off 40 frames later.
        foreach (bool fadeIn in new[] { true, false })
        {
            zoom.CameraFadeInOut(fadeIn);
            Engine.Frames(120);
            Assert.True(fade.activeSelf);
            Assert.Equal(fadeIn, fade.GetComponent<SpriteRenderer>().color.a >= 1f);
            Engine.Frames(40);
            Assert.False(fade.activeSelf);
        }
        zoom.CameraMoveCor(10, 0.5f, 0, 0);
        Engine.Frames(10);
        // The expected x shift is 5 after ten frames, compared to three decimal places.
        Assert.Equal(cam0.x + 5, cam.position.x, 3);
        Assert.True(blue.position.y > blue0.y + 9);
        // Disabling the parent puts both cameras back at the positions recorded before the move.
        death.gameObject.SetActive(false);
        Assert.Equal(cam0, cam.position);
        Assert.Equal(blue0, blue.position);
    }

    [Fact]
    public void BloodFadesInOutAndOffAndTheBarrierStopsAtItsBound()
    {
        Play(0);
        GameObject blood = GameObject.FindWithTag("Player").GetComponent<PlayerCtrl>().bloodPlayer;
        SpriteRenderer sr = blood.GetComponent<SpriteRenderer>();
        blood.SetActive(true);
        Engine.Frames(10);
        // After 10 frames the blood is opaque, and it is at half alpha 25 frames later. It is
        // switched off within a further 26 frames.
        Assert.Equal(1f, sr.color.a, 3);
        Engine.Frames(25);
        Assert.Equal(0.5f, sr.color.a, 3);
        Assert.True(blood.activeSelf);
        Engine.Frames(26);
        Assert.False(blood.activeSelf);

        GameObject barrier = Object.Instantiate(GameObject.Find("Ball").GetComponent<ItemEffect>().barrier, new Vector3(0, 25, 0), Quaternion.identity);
        Transform model = barrier.transform.GetChild(0);
        Engine.Frames(5);
        // The barrier's model moves along z, reaching -1.5 after 5 frames, and stops at -4 rather
        // than moving further.
        Assert.Equal(-1.5f, model.position.z, 3);
        Engine.Frames(20);
        Assert.Equal(-4f, model.position.z);
    }
}
