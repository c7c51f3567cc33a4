/*
 * Exercises the map's buying paths: lives refills, boosters, gold packs, the China build's cnGb
 * and sale screens, free gifts, video rewards, the backpack and the exit panel. Tests seed wallets
 * and lives through PlayerPrefs before boot, open a panel with Boot.Open, press its handlers, then
 * check gold, lives and booster counts on UserManager, keys in DataManager and the map's texts.
 * Billing and ad outcomes come from AndroidBridge answers the test sets; without PayAnswer set, a
 * pack goes unpaid.
 */
using UnityEngine;
using Xunit;

/// Lives, boosters, gold and packs, free gifts, and the exit panel on the map.
public class ShopTests
{
    /// <summary>
    /// Seeds a save with lives out of max and the full-refill time one interval ahead per missing
    /// life: Tired(2) puts it 3 intervals out, Tired(3, 30) 27 intervals out.
    /// </summary>
    static void Tired(int lives, int max = 5)
    {
        PlayerPrefs.SetInt("DB_Power", lives);
        PlayerPrefs.SetInt("DB_FullLoveTime", Util.GetNowTime() + (max - lives) * UserManager.LoveTime);
    }

    [Fact]
    public void ARefillIsBoughtWithGoldTheFirstOfTheDayCheaper()
    {
        Boot.Start(before: () => { Tired(2); PlayerPrefs.SetInt("DB_Gold", 100); });
        Boot.Open(EnumUIType.BuyLivesUI);

        // The first refill of the day costs 30 (100 to 70), fills lives to 5, updates the map text
        // and closes the shop.
        Boot.Find<BuyLivesChinaUI>().buyPower();
        Driver.Run(0.5f);

        Assert.Equal(5, Singleton<UserManager>.Instance.getPower());
        Assert.Equal(70, Singleton<UserManager>.Instance.getGold());
        Assert.Equal("5", Boot.Find<LevelSceneUI>().LivesText.text);
        Assert.Null(Boot.Find<BuyLivesChinaUI>());

        Tired(4);
        Boot.Open(EnumUIType.BuyLivesUI);
        Boot.Find<BuyLivesChinaUI>().buyPower();
        Driver.Run(0.5f);
        // The second refill on the same day costs 60: 70 to 10.
        Assert.Equal(10, Singleton<UserManager>.Instance.getGold());
    }

    [Fact]
    public void WithTooLittleGoldTheGoldShopOpensAndReturnsToTheRefill()
    {
        Boot.Start(before: () => { Tired(2); PlayerPrefs.SetInt("DB_Gold", 10); });
        Boot.Open(EnumUIType.BuyLivesUI);

        Boot.Find<BuyLivesChinaUI>().buyPower();
        // With 10 gold the refill fails: lives and gold stay as they were, and the gold shop
        // replaces the lives shop.
        Driver.Run(0.5f);
        Assert.Equal(2, Singleton<UserManager>.Instance.getPower());
        Assert.Equal(10, Singleton<UserManager>.Instance.getGold());
        Assert.Null(Boot.Find<BuyLivesChinaUI>());
        BuyGoldUI shop = Boot.Find<BuyGoldUI>();
        Assert.Equal("100", Boot.Find<LSaleGold>("SaleGold1").GoldNumberObj.text);

        // Closing the gold shop returns to the refill it came from.
        shop.CloseGoldUI();
        Driver.Run(0.5f);
        Assert.Null(Boot.Find<BuyGoldUI>());
        Assert.NotNull(Boot.Find<BuyLivesChinaUI>());
    }

    [Fact]
    public void ThreeSpoonsAreBoughtForTheirPriceOrTheGoldShopOpens()
    {
        Boot.Start(before: () => PlayerPrefs.SetInt("DB_Gold", 100));
        // The booster shop is told which booster to sell before it opens.
        Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType = Put_SkillType.skill_spoon;
        Boot.Open(EnumUIType.BuySkillUI);

        Boot.Find<BuySkillUI>().buySkill();
        Driver.Run(0.5f);
        // Three spoons cost 60: 100 to 40.
        Assert.Equal(40, Singleton<UserManager>.Instance.getGold());
        Assert.Equal(3, Singleton<UserManager>.Instance.getSkill_spoon());

        // Lets the shop close before the second open.
        Driver.Run(3f);
        Boot.Open(EnumUIType.BuySkillUI);
        Boot.Find<BuySkillUI>().buySkill();
        Driver.Run(0.5f);
        // 40 gold can't pay 60, so nothing changes and the gold shop opens.
        Assert.Equal(40, Singleton<UserManager>.Instance.getGold());
        Assert.Equal(3, Singleton<UserManager>.Instance.getSkill_spoon());
        Assert.NotNull(Boot.Find<BuyGoldUI>());
    }

    [Fact]
    public void OnChinaPlayBoostersAreBoughtWithCnGb()
    {
        Boot.Start(china: true, before: () => { PlayerPrefs.SetInt("DB_cnGb", 60000); PlayerPrefs.SetInt("DB_Gold", 10); });
        Singleton<DataManager>.Instance.OpenBuySkillSwitchIconType = Put_SkillType.play1;
        Boot.Open(EnumUIType.BuySkillUI);

        Boot.Find<BuySkillUI>().buySkill();
        Driver.Run(0.5f);
        // On China, play boosters cost 50000 cnGb (60000 to 10000) and gold is untouched; the
        // second try, short of cnGb, opens the China shop.
        Assert.Equal(10000, Singleton<UserManager>.Instance.GetcnGb());
        Assert.Equal(10, Singleton<UserManager>.Instance.getGold());
        Assert.Equal(3, Singleton<UserManager>.Instance.getSkill(Put_SkillType.play1));

        Driver.Run(3f);
        Boot.Open(EnumUIType.BuySkillUI);
        Boot.Find<BuySkillUI>().buySkill();
        Driver.Run(0.5f);
        Assert.Equal(10000, Singleton<UserManager>.Instance.GetcnGb());
        Assert.NotNull(Boot.Find<BuyChinaUI>());
    }

    [Fact]
    public void TheGoogleShopSellsABoosterAfterTheConfirmOrShowsAToast()
    {
        Boot.Start(before: () => PlayerPrefs.SetInt("DB_Gold", 100));
        Boot.Open(UIPanelType.BuyGold);
        Assert.Equal("60", Boot.Find<ByGoogleDaoJu>("Daoju1").GbText.text);
        Boot.Find<ByGoogleDaoJu>("Daoju1").ClickBuyDaoju();
        Driver.Run(0.1f);
        // The purchase waits for the ReadBuy confirm; Daoju1 lists 60, so 100 gold becomes 40 and
        // the gold shop closes.
        Boot.Find<ReadBuy>().Buy();
        Driver.Run(0.1f);
        Assert.Equal(40, Singleton<UserManager>.Instance.getGold());
        Assert.Equal(3, Singleton<UserManager>.Instance.getSkill_spoon());
        Assert.Null(Boot.Find<BuyGoldUI>());

        Boot.Open(UIPanelType.BuyGold);
        Boot.Find<ByGoogleDaoJu>("Daoju1").ClickBuyDaoju();
        Driver.Run(0.1f);
        Boot.Find<ReadBuy>().Buy();
        Driver.Run(0.1f);
        Assert.Equal(40, Singleton<UserManager>.Instance.getGold());
        // At 40 gold the second confirm charges nothing and shows the toast.
        Assert.Equal("Not enough gold", GameController.Instance.ToastText.text);
    }

    [Fact]
    public void AFreeGiftIsGivenOnceInEachWindowOfTheDay()
    {
        Boot.Start();
        LevelSceneUI map = Boot.Find<LevelSceneUI>();
        void Gift(int hour)
        {
            // TimeOfDay is swapped so each call opens the gift at a chosen hour, ten minutes past.
            LevelSceneUI.TimeOfDay = () => new System.TimeSpan(hour, 10, 0);
            map.OpenFreeDrops();
            Driver.Run(0.1f);
        }

        // 15:10 falls outside any gift window: no panel.
        Gift(15);
        Assert.Null(Boot.Find<FreeDropsPanel>());
        // 12:10 gives one spoon, shown as X1.
        Gift(12);
        Assert.Equal("X1", Boot.Find<FreeDropsPanel>().TextCount.text);
        Assert.Equal(1, Singleton<UserManager>.Instance.getSkill_spoon());
        Boot.Find<FreeDropsPanel>().OnRetryt_Button();
        Driver.Run(0.5f);
        // A second try in the same window gives nothing; 20:10 is another window and gives a
        // second spoon.
        Gift(12);
        Assert.Null(Boot.Find<FreeDropsPanel>());
        Gift(20);
        Assert.Equal(2, Singleton<UserManager>.Instance.getSkill_spoon());
    }

    [Fact]
    public void AGoldPackIsNotGrantedUnpaidAndIsWhenBillingPays()
    {
        Boot.Start();
        Boot.Open(EnumUIType.BuyGoldUI);

        // PayAnswer is not set yet, so the first pack is unpaid: no gold and no pay log entry.
        Boot.Find<LSaleGold>("SaleGold1").Pay();
        Driver.Run(0.5f);
        Assert.Equal(0, Singleton<UserManager>.Instance.getGold());
        Assert.Equal(0, Singleton<DataManager>.Instance.GetDBKey("db_PayLog", 0));

        // A paid second pack grants 550 gold, a dropper and over 3500 seconds of unlimited lives,
        // marks its product key and logs one payment.
        AndroidBridge.PayAnswer = true;
        Boot.Find<LSaleGold>("SaleGold2").Pay();
        Driver.Run(0.5f);
        Assert.Equal(550, Singleton<UserManager>.Instance.getGold());
        Assert.Equal(1, Singleton<UserManager>.Instance.getSkill_dropper());
        Assert.True(Singleton<UserManager>.Instance.getLoveInfinite() > 3500);
        Assert.Equal(1, Singleton<DataManager>.Instance.GetDBKey("PayKeyLogcandy_gold_2", 0));
        Assert.Equal(1, Singleton<DataManager>.Instance.GetDBKey("db_PayLog", 0));
        Assert.Equal("550", Boot.Find<LevelSceneUI>().GoldText.text);
    }

    [Fact]
    public void AVideoGivesALife()
    {
        Boot.Start(before: () => Tired(3));
        Boot.Open(UIPanelType.Lives);

        // The video gives one life (3 to 4), closes the panel and marks the reward under a key
        // built from Util.getInterNetTime().
        Boot.Find<GoogleVideoPanel>().OnRetryt_Button();
        Driver.Run(0.2f);

        Assert.Equal(4, Singleton<UserManager>.Instance.getPower());
        Assert.Null(Boot.Find<GoogleVideoPanel>());
        Assert.Equal(1, Singleton<DataManager>.Instance.GetDBKey("GGVideoCallBack" + Util.getInterNetTime(), 0));
    }

    [Fact]
    public void OnChinaAVideoNotReadyOpensTheAdNotice()
    {
        Boot.Start(china: true, before: () => Tired(3, 30));
        // With the ad answer "13", the China video reports not ready, so the notice opens and
        // lives stay at 3.
        AndroidBridge.AdAnswer = "13";
        Boot.Open(UIPanelType.Lives);

        Boot.Find<GoogleVideoPanel>().OnRetryt_Button();
        Driver.Run(0.2f);

        Assert.Equal("The video is not ready yet. Try again later.", Boot.Find<ADNotificationPanel>().NoticeText.text);
        Assert.Equal(3, Singleton<UserManager>.Instance.getPower());
    }

    [Fact]
    public void ALifeFromTheBackpackIsUsed()
    {
        Boot.Start(before: () => { Tired(3); PlayerPrefs.SetInt("DB_Love1", 2); PlayerPrefs.SetInt("DB_Skill_skill_spoon", 4); });
        Boot.Open(UIPanelType.BeiBao);
        // Item1 shows the four seeded spoons.
        Assert.Equal("x4", Boot.Find<beibaoScript>("Item1").Count.text);

        // Item6 is the life item; using it gives one life (3 to 4) and takes one from DB_Love1 (2
        // to 1).
        Boot.Find<beibaoScript>("Item6").ClickRemark();
        BeiBaoPanel bag = Boot.Find<BeiBaoPanel>();
        Assert.Equal("One life", bag.detail.Name_Text.text);
        bag.OnUseBtn();
        Driver.Run(0.1f);

        Assert.Equal(4, Singleton<UserManager>.Instance.getPower());
        Assert.Equal(1, Singleton<DataManager>.Instance.GetDBKey("DB_Love1", 0));
        Assert.Equal("4", Boot.Find<LevelSceneUI>().LivesText.text);
    }

    [Fact]
    public void ExitOnTheMapGoesBackToThePanelUnderItOrQuits()
    {
        Boot.Start();
        Boot.Open(UIPanelType.BeiBao);
        // The exit panel is opened over the backpack.
        Boot.Open(UIPanelType.Exit);
        Assert.NotNull(Boot.Find<ExitPanel>());

        // Continue closes only the exit panel, leaving the backpack below it.
        Boot.Find<ExitPanel>().OnContinue_Button();
        Driver.Run(0.1f);
        Assert.Null(Boot.Find<ExitPanel>());
        Assert.NotNull(Boot.Find<BeiBaoPanel>());

        Boot.Find<BtnAnimationBase>("S_CloseButton").OnClick();
        Driver.Run(0.5f);
        Assert.Null(Boot.Find<BeiBaoPanel>());

        // On the bare map, Sure requests a quit.
        Boot.Open(UIPanelType.Exit);
        Assert.False(Driver.QuitRequested);
        Boot.Find<ExitPanel>().OnSure_Button();
        Assert.True(Driver.QuitRequested);
    }

    [Fact]
    public void TheChinaShopSellsABoosterForGoldAfterTheConfirm()
    {
        Boot.Start(china: true, before: () => PlayerPrefs.SetInt("DB_Gold", 100));
        Boot.Open(UIPanelType.BuyChina);
        BuyChinaDaoju[] rows = Object.FindObjectsOfType<BuyChinaDaoju>();
        // The China shop lists nine booster rows.
        Assert.Equal(9, rows.Length);

        rows[0].ClickBuyDaoju();
        Driver.Run(0.1f);
        ReadBuy confirm = Boot.Find<ReadBuy>();
        Assert.Equal("x3", confirm.SkillCount.text);
        // The first row sells three spoons; confirming charges 30 gold once, 100 to 70.
        confirm.Buy();
        confirm.Buy(); // a second tap before the dialog closes buys nothing more
        Driver.Run(0.1f);

        Assert.Equal(70, Singleton<UserManager>.Instance.getGold());
        Assert.Equal(3, Singleton<UserManager>.Instance.getSkill_spoon());
        Assert.Equal("70", Boot.Find<LevelSceneUI>().GoldText.text);
        Assert.Null(Boot.Find<ReadBuy>());
    }

    [Fact]
    public void OnChinaTooFewLivesOrTheDaysFirstPlayPastLevel20OffersASale()
    {
        // 2 of 30 lives and level 20 passed, on China.
        Boot.Start(china: true, before: () => { Tired(2, 30); PlayerPrefs.SetInt("DB_iNowPassLevelID", 20); });
        Boot.Find<SelcetLevel>("1").SelectMap();
        Driver.Run(0.1f);
        // Selecting a level then opens the lives pack sale instead of the Play panel.
        Assert.Null(Boot.Find<PlayUI>());
        SaleChinaUI sale = Boot.Find<SaleChinaUI>();
        Assert.Equal("Lives pack", sale.SaleTitle.text);

        AndroidBridge.PayAnswer = true;
        sale.Pay();
        Driver.Run(0.2f);
        Assert.Null(Boot.Find<SaleChinaUI>());
        // Paying for the pack adds 5 lives: 2 to 7.
        Assert.Equal(7, Singleton<UserManager>.Instance.getPower());

        // with lives, the day's first Play closes the Play panel and the starter pack follows, once
        Boot.Find<SelcetLevel>("1").SelectMap();
        Driver.Run(0.2f);
        Boot.Find<PlayUI>().PlayGame();
        Driver.Run(1f);
        // The day's first Play then stays on the map and shows the starter pack; closing it leaves
        // no sale open.
        Assert.Null(Boot.Find<PlayUI>());
        Assert.Equal(EnumSceneType.MainScene, Singleton<DataManager>.Instance.ChangeSceneType);
        Assert.Equal("Starter pack", Boot.Find<SaleChinaUI>().SaleTitle.text);
        Boot.Find<SaleChinaUI>().Close();
        Driver.Run(0.2f);
        Assert.Null(Boot.Find<SaleChinaUI>());
    }
}
