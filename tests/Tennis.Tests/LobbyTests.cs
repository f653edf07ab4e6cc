using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : World
{
    /// <summary>
    /// Walks down from the GameEngine's "Canvas" child one name per '/'-separated segment. Empty
    /// segments are dropped, so C("") is the Canvas itself. A missing name throws
    /// NullReferenceException at the next step.
    /// </summary>
    static Transform C(string path) => path.Split('/').Where(n => n != "").Aggregate(GameEngine.instance.transform.FindChild("Canvas"), (t, n) => t.FindChild(n));
    /// <summary>
    /// Paths given to S, On and Tog are relative to Pnl_Stage.
    /// </summary>
    static GameObject S(string path) => C("Pnl_Stage/" + path).gameObject;
    static bool On(string path) => S(path).activeSelf;
    static Toggle Tog(string name) => S("Pnl_Settings/Background_sou/" + name).GetComponent<Toggle>();
    /// <summary>
    /// Gives null when the Image has no sprite.
    /// </summary>
    static string Sprite(string path) => C(path).GetComponent<Image>().sprite?.name;
    /// <summary>
    /// Every effect clip played so far, oldest first, so tests can check order and count.
    /// </summary>
    static string[] Sfx() => SoundMgr.instance.sfxSource.played.Select(c => c.name).ToArray();

    [Fact]
    public void TitleRestoresProgressAndSettingsThenPlayOpensTheStages()
    {
        PlayerPrefs.SetInt("PSCN", 2);
        // A stored 1 is the "off" value (see the settings round trip below), so vibration must
        // come up off.
        PlayerPrefs.SetInt("vibration", 1);
        GameEngine ge = Title();
        Assert.True(On("Stage2/Tombstone") && !On("Stage2/Img_Stay"));
        Assert.True(On("Stage3/Img_Stay") && On("Stage3/Img_Arrow") && On("Stage3/Image") && !On("Stage3/Tombstone"));
        Assert.False(Tog("Btn_VibrationOnOff").isOn || SoundMgr.instance.isVibrationOn);
        Assert.Equal("introSound", SoundMgr.instance.bgmSource.clip.name);
        Assert.True(SoundMgr.instance.bgmSource.isPlaying);

        ge.OnClickPlayBtn();
        Assert.True(C("Pnl_Stage").gameObject.activeSelf);
        Assert.True(C("Pnl_Title/Img_Play").GetComponent<Animator>().bools["ClickPlay"]);
        Assert.Equal("clip", Sfx().Last());
        // Touch is only checked after 31 frames, so it may be set after a delay rather than on the
        // click.
        Engine.Frames(31);
        Assert.True(C("").GetComponent<Animator>().bools["Touch"]);
        Assert.False(C("Pnl_Title").GetComponent<Animator>().bools["titleAnim"]);
        ge.BackBtn();
        Assert.False(C("").GetComponent<Animator>().bools["Touch"] || C("Pnl_Title/Img_Play").GetComponent<Animator>().bools["ClickPlay"]);
        ge.OnClickSkipBtn();
        Assert.False(C("Pnl_Intro").gameObject.activeSelf);
    }

    /// <summary>
    /// The frame counts bracket the end of the fade. The mask must still be on 12 frames before the
    /// given count and off 2 frames before it. That is frames 178 and 188 with no touch, and 33 and
    /// 43 with one.
    /// </summary>
    [Theory, InlineData(0, 190), InlineData(1, 45)]
    public void TitleFadesInAndATouchSpeedsItUp(int touch, int frames)
    {
        Input.touchCount = touch;
        GameEngine ge = Title();
        Engine.Frames(frames - 12);
        Assert.True(ge.btnMask.enabled);
        Engine.Frames(10);
        Assert.False(ge.btnMask.enabled);
        Assert.Equal(0f, ge.eyeMask.alpha);
        Assert.True(new[] { "Img_SubTitle", "Img_MainTitle", "Img_Play" }.All(n => C("Pnl_Title/" + n).GetComponent<Image>().alpha == 1f));
    }

    [Fact]
    public void StageSelectShowsTheStageAndIntoGameLoadsTheMatch()
    {
        PlayerPrefs.SetInt("PSCN", 1);
        GameEngine ge = Title();
        // Stage indexes are zero-based: index 3 shows as "Stage 04". With one stage cleared, index
        // 3 is past the next playable one, so the lock shows.
        ge.OnClickStage(3);
        Assert.Equal(3, StageMgr.stageNum);
        Assert.Equal("Stage 04", C("Pnl_Stage/Pnl_POP/Txt_StageNum").GetComponent<Text>().text);
        Assert.True(On("Pnl_POP/Img_Lock"));
        Assert.Equal("stage04", Sprite("Pnl_Stage/Pnl_POP/Img_Background"));
        ge.ShowPopup();
        Assert.True(On("Pnl_POP") && ge.popupState == GameEngine.PopupState.nextStage);
        ge.ClosePopup();
        Assert.False(On("Pnl_POP") || ge.popupState != GameEngine.PopupState.none);
        ge.IntoGame();
        Engine.Frames(1);
        Assert.Equal("scLoding", Engine.scene);
    }

    [Fact]
    public void SettingsTabsTogglesAndEquipment()
    {
        GameEngine ge = Title();
        ge.SettingsPopup();
        Assert.True(On("Pnl_Settings") && ge.popupState == GameEngine.PopupState.settings);
        ge.OnClickSetCredit();
        Assert.True(On("Pnl_Settings/Background_set") && !On("Pnl_Settings/Background_sou"));
        ge.OnClickSetSound();
        Assert.True(On("Pnl_Settings/Background_sou") && !On("Pnl_Settings/Background_set"));
        Tog("Btn_BGMOnOff").isOn = false;
        Assert.True(SoundMgr.instance.bgmSource.mute);
        // Switching a toggle off stores 1 under its key. The bgm key is expected to hold 1 right
        // after.
        Assert.Equal(1, PlayerPrefs.GetInt("bgm"));
        // One button sound is expected from each of the popup and the two tab clicks; the toggle
        // adds none.
        Assert.Equal(new[] { "btnSound", "btnSound", "btnSound" }, Sfx());
        ge.OnClickEquipBtn(2);
        Assert.Equal(2, PlayerPrefs.GetInt("Equipment"));
        Assert.Equal("settings_hard_on", ge.settingEquipmentImage.sprite.name);
        ge.DownMenuClose();
        Assert.False(On("Pnl_Settings") || ge.popupState != GameEngine.PopupState.none);
        ge.OnClickSettingBtn();
        Assert.True(On("Pnl_Settings"));
    }

    [Fact]
    public void StoreTabsAnalyticsAndAnUnpaidPurchase()
    {
        GameEngine ge = Title();
        S("Pnl_STOREPOP").SetActive(true);
        ge.StorePOP();
        Assert.Equal(new[] { "storeOpened" }, UnityEngine.Analytics.Analytics.events);
        ge.OnClickStoreWeapon();
        Assert.True(On("Pnl_STOREPOP/Img_Hard") && !On("Pnl_STOREPOP/Img_Watanabe"));
        ge.OnClickStoreLife();
        Assert.True(On("Pnl_STOREPOP/Img_Watanabe") && !On("Pnl_STOREPOP/Img_Hard"));
        // Without a UnityPurchasing.Pay call the purchase stays unpaid, so after a frame nothing
        // is unlocked.
        ge.OnClickBuyBtn(IAPMgr.wataID);
        Engine.Frames(1);
        Assert.Equal(0, PlayerPrefs.GetInt("watanabeBought"));
        Assert.False(On("Pnl_Settings/Background_sou/Img_EquipmentSelect/Btn_Watanabe"));
        Assert.Equal("$0.99", ge.storePurchaseButtons[0].transform.GetChild(0).GetComponent<Text>().text);
        ge.StorePOPExit();
        Assert.False(On("Pnl_STOREPOP") || ge.popupState != GameEngine.PopupState.none);
    }

    [Fact]
    public void PopupCloseEmptyOpensQuitAndEscapeCancelsOrQuits()
    {
        GameEngine ge = Title();
        ge.OnClickPopUpOpen(S("Pnl_Settings"));
        Assert.True(On("Pnl_Settings"));
        // With no popup open, a close opens the quit panel, and the next close shuts it again.
        ge.OnClickPopUpClose();
        Assert.False(On("Pnl_Settings") || On("Pnl_QUIT"));
        ge.OnClickPopUpClose();
        Assert.True(On("Pnl_QUIT"));
        ge.OnClickPopUpClose();
        Assert.False(On("Pnl_QUIT"));
        ge.OnHitEscape();
        Assert.True(On("Pnl_QUIT") && ge.popupState == GameEngine.PopupState.quit);
        ge.CancelEscape();
        Assert.False(On("Pnl_QUIT") || ge.popupState != GameEngine.PopupState.none);
        ge.QuitApp();
        Assert.True(Application.quitAsked);
    }

    [Fact]
    public void LinksOpenTheirPagesAndTheShareUrlIsEscaped()
    {
        GameEngine ge = Title();
        ge.OnClickShareBtn();
        // The share link is form-encoded: spaces become '+', and ':' and '/' inside values are
        // percent-escaped.
        Assert.StartsWith("http://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&link=https%3A%2F%2Fplay.google.com%2Fstore%2Fapps%2Fdetails%3Fid%3Dcom.dalvemex.tennis&name=Tennis+Ninja%3A+Revenge+of+Pong&caption=Sample+Studio&", Application.openedURL);
        Assert.EndsWith("&redirect_uri=http%3A%2F%2Fwww.facebook.com", Application.openedURL);
        ge.WatanabeURLBtn();
        Assert.Equal("https://www.wilson.com/en-us/explore/tennis/federer-pro-staff", Application.openedURL);
        ge.HardURLBtn();
        Assert.Equal("http://shop.head.com/en/tennis/racquets/graphene-xt-instinct-mp-6.html", Application.openedURL);
        ge.OnClickBtn02();
        Assert.Equal("https://www.facebook.com/selnotia", Application.openedURL);
        int shown = Social.leaderboardShown;
        ge.OnClickLeaderboardBtn();
        Assert.Equal(shown + 1, Social.leaderboardShown);
    }

    [Fact]
    public void BugReportMailHasPercentTwentyForSpaces()
    {
        Match(0);
        InGameUICtrl.instance.OnClickEmailBtn();
        Assert.StartsWith("mailto:support@studio.example?subject=Bug%20Report%20%2F%20Other%20Queries&body=Put%20your%20descriptions%20here.%0A", Application.openedURL);
        // In a mailto link '+' is not read as a space, so spaces must be %20.
        Assert.DoesNotContain("+", Application.openedURL);
    }

    [Fact]
    public void LimitTimeEndGoesToMain()
    {
        new GameObject("End").AddComponent<LimitTimeEnd>().GoMain();
        Engine.Frames(1);
        Assert.Equal("Main", Engine.scene);
    }

    [Theory, InlineData(0), InlineData(9), InlineData(10)]
    public void ProgressMarksClearedStagesTheNextOneAndTheLock(int cleared)
    {
        PlayerPrefs.SetInt("PSCN", cleared);
        GameEngine ge = Title();
        for (int i = 1; i <= 10; i++)
        {
            if (i > cleared + 1)
            {
                // Stages beyond the next playable one show none of the markers.
                Assert.DoesNotContain(new[] { "Img_Stay", "Img_Arrow", "Image", "Tombstone" }, n => On("Stage" + i + "/" + n));
                continue;
            }
            Assert.Equal(i <= cleared, On("Stage" + i + "/Tombstone"));
            Assert.Equal(i > cleared, On("Stage" + i + "/Img_Stay"));
        }
        // Index 9 is the last of ten stages, so a full clear reuses it. With 9 or more cleared
        // there is no locked stage left to try.
        ge.OnClickStage(cleared > 9 ? 9 : cleared);
        Assert.False(On("Pnl_POP/Img_Lock"));
        if (cleared >= 9) return;
        ge.OnClickStage(cleared + 1);
        Assert.True(On("Pnl_POP/Img_Lock"));
    }

    [Theory]
    [InlineData("en", "title", "settingwin", "Img_Watanabe", "Img_Hard", "stage10", "settings_watanabe_on", "Tennis+Ninja")]
    [InlineData("ko-KR", "title_kor", "Korean/settingwin_kor", "Img_Watanabe_Kor", "Img_Hard_Kor", "Korean/stage10", "Korean/kor_settings_watanabe_on", "%ED%85%8C")]
    public void LanguagePicksItsImages(string culture, string title, string settings, string life, string weapon, string stage, string equipment, string name)
    {
        // The culture is set before Title() loads the lobby, which picks images and texts from it.
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        GameEngine ge = Title();
        Assert.Equal(title, Sprite("Pnl_Title/Img_MainTitle"));
        Assert.Equal(culture == "en", ge.subScript.gameObject.activeSelf);
        Assert.NotEqual(culture == "en", ge.subScriptKor.gameObject.activeSelf);
        Assert.Equal(settings, Sprite("Pnl_Stage/Pnl_Settings/Background_sou"));
        Assert.True(On("Pnl_STOREPOP/" + life));
        ge.OnClickStoreWeapon();
        Assert.Equal(new[] { weapon }, new[] { "Img_Watanabe", "Img_Hard", "Img_Watanabe_Kor", "Img_Hard_Kor" }.Where(n => On("Pnl_STOREPOP/" + n)));
        ge.OnClickStage(9);
        Assert.Equal(stage, Sprite("Pnl_Stage/Pnl_POP/Img_Background"));
        ge.OnClickEquipBtn(1);
        Assert.Equal(equipment, ge.settingEquipmentImage.sprite.name);
        ge.OnClickShareBtn();
        // The Korean share name is UTF-8 percent-encoded, so only its escaped start is compared.
        Assert.Contains("&name=" + name, Application.openedURL);
    }

    [Fact]
    public void SettingsAreStoredAndReadBackOnTheNextLoad()
    {
        Title();
        foreach (bool on in new[] { false, true })
        {
            foreach (string n in new[] { "Btn_BGMOnOff", "Btn_EFFOnOff", "Btn_VibrationOnOff" }) Tog(n).isOn = on;
            // A toggle that is on stores 0 and one that is off stores 1, for each of the three
            // keys.
            Assert.Equal(new[] { on ? 0 : 1, on ? 0 : 1, on ? 0 : 1 }, new[] { "bgm", "sfx", "vibration" }.Select(PlayerPrefs.GetInt));
            // Reloading the lobby must read the stored values back into both the toggles and
            // SoundMgr.
            Title();
            Assert.True(new[] { "Btn_BGMOnOff", "Btn_EFFOnOff", "Btn_VibrationOnOff" }.All(n => Tog(n).isOn == on));
            Assert.Equal(on, SoundMgr.instance.IsBGMOn && SoundMgr.instance.IsSoundEffectOn && SoundMgr.instance.isVibrationOn);
            Assert.Equal(!on, SoundMgr.instance.bgmSource.mute);
        }
    }

    [Fact]
    public void StoreShowsBoughtRacketsAndAPaidPurchaseUnlocksItsOwn()
    {
        PlayerPrefs.SetInt("watanabeBought", 1);
        GameEngine ge = Title();
        string Btn(int i) => ge.storePurchaseButtons[i].GetComponent<Image>().sprite.name + "|" + ge.storePurchaseButtons[i].spriteState.pressedSprite?.name + "|" + ge.storePurchaseButtons[i].transform.GetChild(0).GetComponent<Text>().text;
        Assert.True(On("Pnl_Settings/Background_sou/Img_EquipmentSelect/Btn_Watanabe"));
        Assert.False(On("Pnl_Settings/Background_sou/Img_EquipmentSelect/Btn_Hard"));
        // A bought racket's button loses its pressed sprite and price text. An unbought one keeps
        // both and shows the price.
        Assert.Equal("store_weapon_pricebutton_purchased||", Btn(5));
        Assert.Equal("store_pricebutton|store_pricebutton1|$0.99", Btn(6));
        // Pay completes the pending hard purchase, and the unlock is expected one frame later.
        UnityPurchasing.Pay(IAPMgr.hardID);
        Engine.Frames(1);
        Assert.Equal(1, PlayerPrefs.GetInt("hardBought"));
        Assert.True(On("Pnl_Settings/Background_sou/Img_EquipmentSelect/Btn_Hard"));
        Assert.StartsWith("store_weapon_pricebutton_purchased|", Btn(11));
    }

    [Theory, InlineData(ShowResult.Finished), InlineData(ShowResult.Skipped), InlineData(ShowResult.Failed)]
    public void RewardedAdEntersTheStageOnlyWhenFinished(ShowResult result)
    {
        Advertisement.result = result;
        Title().AdsInToGame();
        Engine.Frames(1);
        // Only a finished ad enters the stage and sets adsState; skipped or failed leaves the
        // lobby in Main.
        Assert.Equal(result == ShowResult.Finished ? "scLoding" : "Main", Engine.scene);
        Assert.Equal(result == ShowResult.Finished, SoundMgr.instance.GetComponent<AdsState>().adsState);
    }

    [Fact]
    public void PopupStackClosesTheLastOneThenStoreGoesBackOrChallengeGoesBack()
    {
        GameEngine ge = Title();
        ge.OnClickPopUpOpen(S("Pnl_Settings"));
        ge.OnClickPopUpOpen(S("Pnl_STOREPOP"));
        // Close shuts only the most recently opened popup, so the settings panel under the store
        // stays open.
        ge.OnClickPopUpClose();
        Assert.True(On("Pnl_Settings") && !On("Pnl_STOREPOP"));
        ge.OnClickPopUpClose();
        Assert.False(On("Pnl_Settings"));
        ge.state = GameEngine.State.store;
        // In the store state close returns to the lobby, and during a challenge it fires
        // ChallengeBack. Neither opens the quit panel.
        ge.OnClickPopUpClose();
        Assert.Equal(GameEngine.State.lobby, ge.state);
        Assert.False(On("Pnl_QUIT"));
        ge.isChallengeNow = true;
        ge.OnClickPopUpClose();
        Assert.Equal(new[] { "ChallengeBack" }, C("").GetComponent<Animator>().triggers);
        Assert.False(On("Pnl_QUIT"));
    }
}
