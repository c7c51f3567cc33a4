/*
 * Drives the map and its panels end to end: each test boots the game, optionally seeding
 * PlayerPrefs through the before callback, then calls button handlers directly and advances time
 * with Driver.Run so animations and scene changes can finish. State is read back from the
 * DataManager and UserManager singletons and from the live UI objects that Boot.Find locates, so
 * waits such as 0.2 or 1 second are the times these flows must fit in.
 */
using UnityEngine;
using Xunit;

/// Boot, the level map, the Play panel, the sound switches, the rate prompt.
public class ScreenTests
{
    [Fact]
    public void BootOpensTheMapWithItsLevelsStarsGoldAndLives()
    {
        // Seeds 120 gold and level 1 passed with two stars.
        Boot.Start(before: () =>
        {
            PlayerPrefs.SetInt("DB_Gold", 120);
            PlayerPrefs.SetInt("DB_iNowPassLevelID", 1);
            PlayerPrefs.SetInt("DB_LevelStar_1", 2);
        });

        Assert.Equal(EnumSceneType.MainScene, Singleton<DataManager>.Instance.ChangeSceneType);
        LevelSceneUI map = Boot.Find<LevelSceneUI>();
        int levels = Singleton<DataManager>.Instance.dDataLevelSelect.Count;
        Assert.Equal(levels, Object.FindObjectsOfType<SelcetLevel>().Length);
        SelcetLevel one = Boot.Find<SelcetLevel>("1");
        // With two stars, starLv[0] is off and starLv[1] and starLv[2] are on; level 2 has no
        // stars, so its starLv[2] stays off.
        Assert.False(one.starLv[0].enabled);
        Assert.True(one.starLv[1].enabled && one.starLv[2].enabled);
        Assert.False(Boot.Find<SelcetLevel>("2").starLv[2].enabled);
        Assert.Equal("120", map.GoldText.text);
        // With no saved power the map shows the full 5 lives.
        Assert.Equal("5", map.LivesText.text);
    }

    [Fact]
    public void ALockedLevelIsRefusedAndLevelOneOpensThePlayPanel()
    {
        Boot.Start();

        // Level 3 is locked in a fresh save, so selecting it opens no Play panel.
        Boot.Find<SelcetLevel>("3").SelectMap();
        Driver.Run(0.2f);
        Assert.Null(Boot.Find<PlayUI>());

        Boot.Find<SelcetLevel>("1").SelectMap();
        Driver.Run(0.2f);
        PlayUI play = Boot.Find<PlayUI>();
        Assert.NotNull(play);
        Assert.Equal("Level 1", play.Level_Interface_LevelS.text);
        // Level 1's remark text must include 20.
        Assert.Contains("20", play.TextRemark.text);

        play.Play_CloseUI();
        // Closing animates, so the wait is longer before the map is checked.
        Driver.Run(0.5f);
        Assert.Null(Boot.Find<PlayUI>());
        Assert.NotNull(Boot.Find<LevelSceneUI>());
    }

    [Fact]
    public void PlaySpendsALifeAndStartsTheLevel()
    {
        Boot.Start();
        Boot.Find<SelcetLevel>("1").SelectMap();
        Driver.Run(0.2f);

        Boot.Find<PlayUI>().PlayGame();
        Driver.Run(1f);

        // Play spends one of the five lives, switches to the game scene and removes the map UI.
        Assert.Equal(4, Singleton<UserManager>.Instance.getPower());
        Assert.Equal(EnumSceneType.GameScene, Singleton<DataManager>.Instance.ChangeSceneType);
        Assert.Null(Boot.Find<LevelSceneUI>());
        Assert.NotNull(Boot.Find<GameSceneUI>());
    }

    [Fact]
    public void PlayWithNoLivesOffersLivesInstead()
    {
        Boot.Start(before: () =>
        {
            PlayerPrefs.SetInt("DB_Power", 0);
            // Zero lives with the full time five intervals ahead, so no refill lands during the
            // test.
            PlayerPrefs.SetInt("DB_FullLoveTime", Util.GetNowTime() + 5 * UserManager.LoveTime);
        });
        Boot.Find<SelcetLevel>("1").SelectMap();
        Driver.Run(0.2f);

        Boot.Find<PlayUI>().PlayGame();
        Driver.Run(1f);

        // The scene stays on the map and the lives shop replaces the Play panel.
        Assert.Equal(EnumSceneType.MainScene, Singleton<DataManager>.Instance.ChangeSceneType);
        Assert.Null(Boot.Find<PlayUI>());
        Assert.NotNull(Boot.Find<BuyLivesChinaUI>());
    }

    [Fact]
    public void DecliningTheVideoOfferForLivesOpensTheLivesShop()
    {
        Boot.Start(before: () =>
        {
            PlayerPrefs.SetInt("DB_Power", 0);
            PlayerPrefs.SetInt("DB_FullLoveTime", Util.GetNowTime() + 5 * UserManager.LoveTime);
            // Having passed level 27 changes the no-lives path: the video panel comes first, and
            // closing it leads on to the lives shop.
            PlayerPrefs.SetInt("DB_iNowPassLevelID", 27);
        });
        Boot.Find<SelcetLevel>("1").SelectMap();
        Driver.Run(0.2f);
        Boot.Find<PlayUI>().PlayGame();
        Driver.Run(1f);
        Assert.Null(Boot.Find<BuyLivesChinaUI>());

        Boot.Find<GoogleVideoPanel>().OnS_CloseButton();
        Driver.Run(0.1f);
        Assert.Null(Boot.Find<GoogleVideoPanel>());
        BuyLivesChinaUI lives = Boot.Find<BuyLivesChinaUI>();
        Assert.NotNull(lives);
        lives.CloseUI();
        Driver.Run(0.1f);
        Assert.Null(Boot.Find<BuyLivesChinaUI>());

        // the map's video offer screen, closed, is followed by the lives shop too
        Boot.Open(EnumUIType.GoogleVideoUI);
        Boot.Find<GoogleVideoUI>()._Close();
        Driver.Run(0.1f);
        Assert.NotNull(Boot.Find<BuyLivesChinaUI>());
    }

    [Fact]
    public void BoostersOnThePlayPanelAreSelectedOnlyWhenOwnedAndBoughtFromIt()
    {
        // Two play2 boosters owned and 50 gold; play1 is not owned.
        Boot.Start(before: () => { PlayerPrefs.SetInt("DB_Skill_play2", 2); PlayerPrefs.SetInt("DB_Gold", 50); });
        Boot.Find<SelcetLevel>("1").SelectMap();
        Driver.Run(0.2f);

        SkillPlayBtn second = Boot.Find<SkillPlayBtn>("SkillPlayBtn2");
        Assert.Equal("2", second.Count.text);
        second.ClickSkill();
        Assert.True(Singleton<DataManager>.Instance.bSelectPlaySkill2);

        // Clicking an unowned booster leaves it unselected, records play1 as the type to buy and
        // opens the booster shop.
        Boot.Find<SkillPlayBtn>("SkillPlayBtn1").ClickSkill();
        Driver.Run(0.2f);
        Assert.False(Singleton<DataManager>.Instance.bSelectPlaySkill1);
        Assert.Equal(Put_SkillType.play1, Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType);
        Assert.NotNull(Boot.Find<BuySkillUI>());

        // after the buy the shop closes and the Play panel shows the three bought
        Boot.Find<BuySkillUI>().buySkill();
        // Three seconds let the shop finish closing and the Play panel refresh its count.
        Driver.Run(3f);
        Assert.Null(Boot.Find<BuySkillUI>());
        Assert.Equal("3", Boot.Find<SkillPlayBtn>("SkillPlayBtn1").Count.text);
    }

    [Fact]
    public void TheRatePromptClosesOnATapOutsideIt()
    {
        Boot.Start();
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.GoodRepuationUI);
        Driver.Run(0.1f);

        // A tap at (0, 0) lands on the prompt and keeps it open; only the tap at (400, -300),
        // outside it, closes it.
        Driver.MouseDown(0, 0);
        Driver.MouseUp(0, 0);
        Driver.Run(0.1f);
        Assert.NotNull(Boot.Find<GoodRepuationUI>());

        Driver.MouseDown(400, -300);
        Driver.MouseUp(400, -300);
        Driver.Run(0.1f);
        Assert.Null(Boot.Find<GoodRepuationUI>());
    }

    [Fact]
    public void AfterAWinTheMapPopsTheLevelsStars()
    {
        Boot.Start(before: () => { PlayerPrefs.SetInt("DB_iNowPassLevelID", 1); PlayerPrefs.SetInt("DB_LevelStar_1", 2); });
        // The selected level 1 and the win flag make the map play the star animation when it
        // loads.
        DataManager.iSelectNowLv = 1;
        PassLevel.isWinFlag = true;
        Singleton<SceneManager>.Instance.ChangeScene(EnumSceneType.LevelScene);
        Driver.Run(0.05f);
        SelcetLevel one = Boot.Find<SelcetLevel>("1");
        // At 0.05 seconds the new stars have not appeared yet.
        Assert.False(one.starLv[1].enabled);

        Driver.Run(1f);
        // After a second, three stars show at full scale, a star particle has been spawned and the
        // win flag has been consumed.
        Assert.True(one.starLv[1].enabled && one.starLv[2].enabled && one.starLv[3].enabled);
        Assert.False(one.starLv[0].enabled);
        Assert.Equal(1f, one.starLv[1].transform.localScale.x);
        Assert.NotNull(Boot.Find<ParticleSystem>("LeveStarAni(Clone)"));
        Assert.False(PassLevel.isWinFlag);
    }

    [Fact]
    public void TheSoundAndMusicSwitchesAreKeptAcrossRuns()
    {
        Boot.Start();
        Boot.Find<SelcetLevel>("1").SelectMap();
        Driver.Run(0.2f);
        Boot.Find<PlayUI>().PlayGame();
        // Four seconds let the game scene load before the pause panel opens.
        Driver.Run(4f);
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.PauseUI);
        Driver.Run(0.1f);
        Boot.Find<PauseUI>().setMusicBtn();
        Boot.Find<PauseUI>().setSoundBtn();
        Assert.False(Singleton<DataManager>.Instance.MusicSwitch);
        Assert.False(Singleton<DataManager>.Instance.SoundSwitch);

        // The old data folder is kept and the runtime is reset onto it, so the switches must come
        // back from storage.
        string folder = Application.persistentDataPath;
        TestWorld.Fresh();
        Driver.Reset(folder);
        Assert.False(Singleton<DataManager>.Instance.MusicSwitch);
        Assert.False(Singleton<DataManager>.Instance.SoundSwitch);
    }
}
