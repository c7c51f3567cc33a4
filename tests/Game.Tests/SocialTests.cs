/*
 * Covers the Facebook flows, the CD-key screens and the daily challenge panel. The Facebook side
 * reads a facebook.json graph in the persistent data folder: Graph writes one before boot, SignIn
 * presses Connect, and sends show up as new requests written back into that file, which GraphText
 * reads for the assertions. The CD-key and challenge tests drive their screens directly and check
 * gold, the passed level and counters in UserManager and DataManager.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// Facebook, the CD-key screens, the daily challenges.
public class SocialTests
{
    /// <summary>
    /// By default Ann's request carries the send-life message, so hers is a received life and Bob's
    /// is an ask.
    /// </summary>
    static void Graph() => Graph(DataManager.FacebookSendLiftString);

    /// Me with two friends; Ann's request carries `annMessage`, Bob asks for a life.
    static void Graph(string annMessage)
    {
        string ask = DataManager.FacebookAskString;
        // The request ids 9001_100 and 9002_100 are what later assertions look for once requests
        // are consumed.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "facebook.json"), @"{
  ""user"": {""id"": ""100"", ""name"": ""Me""},
  ""friends"": [{""id"": ""201"", ""name"": ""Ann"", ""level"": 3}, {""id"": ""202"", ""name"": ""Bob""}],
  ""apprequests"": [
    {""id"": ""9001_100"", ""from"": {""id"": ""201"", ""name"": ""Ann""}, ""to"": ""100"", ""message"": """ + annMessage + @""", ""data"": """", ""created_time"": ""2024-01-01T00:00:00+0000""},
    {""id"": ""9002_100"", ""from"": {""id"": ""202"", ""name"": ""Bob""}, ""to"": ""100"", ""message"": """ + ask + @""", ""data"": """", ""created_time"": ""2024-01-01T00:00:00+0000""}
  ]}");
    }

    static string GraphText() => File.ReadAllText(Path.Combine(Application.persistentDataPath, "facebook.json"));

    static void SignIn()
    {
        Boot.Open(UIPanelType.Friends);
        // Connect is pressed on the Friends panel; 0.2 seconds lets the login finish.
        Boot.Find<FriendsPanel>().OnConnect_Button();
        Driver.Run(0.2f);
    }

    [Fact]
    public void SignInLoadsTheFriendsAndInvitesGoToBoth()
    {
        Boot.Start(before: Graph);
        SignIn();
        Assert.True(FaceBookApi.Action.bLoginState());
        // Friends load in file order, with names keyed by id.
        Assert.Equal(new[] { "201", "202" }, FaceBookApi.Action.LFacebookFriend);
        Assert.Equal("Ann", FaceBookApi.Action.dFacebookName["201"]);
        // The peopleScript image shows the user's own picture sprite.
        Assert.Same(FaceBookApi.Action.MyFacebookImage, Boot.Find<peopleScript>().GetComponent<UnityEngine.UI.Image>().sprite);
        // Ann's face sits at level 3 on the map
        Assert.Equal("Ann", Boot.Find<SelcetLevel>("3").GetComponentInChildren<FaceBookLevelIcon>().FaceBookName.text);

        // Invite rows are built over time, hence the 1.5-second wait; Continue then sends an
        // invite request to each friend.
        Boot.Open(UIPanelType.Invite, 1.5f);
        LLives[] rows = Object.FindObjectsOfType<LLives>();
        Assert.Equal(2, rows.Length);
        Assert.Equal("Bob", rows.First(r => r.getFriendID() == "202").Name.text);
        Boot.Find<InvitePanel>().OnContinue_Button();
        Driver.Run(0.5f);
        Assert.Contains(@"""to"": ""201""", GraphText());
        Assert.Contains(@"""to"": ""202""", GraphText());
    }

    [Fact]
    public void FourFriendsGrowTheInviteListByOneRow()
    {
        Boot.Start(before: () => File.WriteAllText(Path.Combine(Application.persistentDataPath, "facebook.json"), @"{""user"": {""id"": ""100"", ""name"": ""Me""},
  ""friends"": [{""id"": ""201"", ""name"": ""A""}, {""id"": ""202"", ""name"": ""B""}, {""id"": ""203"", ""name"": ""C""}, {""id"": ""204"", ""name"": ""D""}]}"));
        SignIn();
        Boot.Open(UIPanelType.Invite, 1.5f);
        RectTransform content = Boot.Find<InvitePanel>().LiveParent.GetComponent<RectTransform>();
        // Four friends size the list content to 240 high and move it to -70.
        Assert.Equal(240f, content.sizeDelta.y);
        Assert.Equal(-70f, content.localPosition.y);
    }

    [Fact]
    public void WithNoAccountSignInFails()
    {
        Boot.Start();
        SignIn();
        // Without facebook.json the login fails, no friends load and the message screen shows its
        // no-login object.
        Assert.False(FaceBookApi.Action.bLoginState());
        Assert.Empty(FaceBookApi.Action.LFacebookFriend);
        Boot.Open(EnumUIType.MessageUI);
        Assert.True(Boot.Find<MessageUI>().NoFaceBookLogin.activeSelf);
    }

    [Fact]
    public void ALifeIsSentToFriendsAskingOnceADay()
    {
        Boot.Start(before: () => Graph(DataManager.FacebookAskString));
        SignIn();
        Boot.Open(UIPanelType.LivesFriends, 0.5f);
        // Both friends ask, so both rows show.
        Assert.Equal(2, Object.FindObjectsOfType<LLives>().Length);

        // Sending answers every ask: both requests are removed, a life request goes to 201 and the
        // day is stored under SEND_201.
        Boot.Find<LivesPanel>().OnLive_Button();
        Driver.Run(0.5f);
        Assert.Null(Boot.Find<LivesPanel>());
        string graph = GraphText();
        Assert.DoesNotContain("9001_100", graph);
        Assert.DoesNotContain("9002_100", graph);
        Assert.Contains(@"""to"": ""201""", graph);
        Assert.Equal(System.DateTime.Now.ToString("yyyy-MM-dd"), Singleton<DataManager>.Instance.GetDBKey("SEND_201", string.Empty));

        // Ann asks again the same day: her row shows, but no second life goes out.
        string again = @"{""id"": ""9003_100"", ""from"": {""id"": ""201"", ""name"": ""Ann""}, ""to"": ""100"", ""message"": """
            + DataManager.FacebookAskString + @""", ""data"": """", ""created_time"": ""2024-01-02T00:00:00+0000""},";
        // A new ask from Ann is spliced in front of the existing requests.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "facebook.json"), graph.Replace(@"""apprequests"": [", @"""apprequests"": [" + again));
        Boot.Open(UIPanelType.LivesFriends, 0.5f);
        Assert.Equal("201", Boot.Find<LLives>().getFriendID());
        Boot.Find<LivesPanel>().OnLive_Button();
        Driver.Run(0.5f);
        // Only one request to 201 exists afterwards, and the panel stays open.
        Assert.Single(GraphText().Split(@"""to"": ""201""").Skip(1));
        Assert.NotNull(Boot.Find<LivesPanel>());
    }

    [Fact]
    public void ALifeSentToOneFriendKeepsTheDayOfSending()
    {
        Boot.Start(before: Graph);
        SignIn();
        Boot.Open(EnumUIType.LivesUI, 0.5f);
        // Under the default graph Bob is the one asking, so the single send is recorded under
        // SEND_202 with today's date.
        Boot.Find<LivesUI>().SentLife();
        Driver.Run(0.5f);
        Assert.Null(Boot.Find<LivesUI>());
        Assert.Equal(System.DateTime.Now.ToString("yyyy-MM-dd"), Singleton<DataManager>.Instance.GetDBKey("SEND_202", string.Empty));
    }

    [Fact]
    public void AcceptingAReceivedLifeAddsOneAndRemovesTheRequest()
    {
        // 3 lives with the refill an hour away, so the accepted life can't be mistaken for the
        // timer.
        Boot.Start(before: () => { Graph(); PlayerPrefs.SetInt("DB_Power", 3); PlayerPrefs.SetInt("DB_FullLoveTime", Util.GetNowTime() + 3600); });
        SignIn();
        Boot.Open(EnumUIType.MessageUI, 0.3f);

        // Accepting Ann's life raises lives from 3 to 4 and removes request 9001_100 and its row.
        Boot.Find<LMsg>().ReceiveBtn();
        Driver.Run(0.5f);
        Assert.Equal(4, Singleton<UserManager>.Instance.getPower());
        Assert.DoesNotContain("9001_100", GraphText());
        Assert.Null(Boot.Find<LMsg>());
    }

    [Fact]
    public void TheCdKeyScreenRunsItsCommandsOnceEach()
    {
        Boot.Start();
        Boot.Open(EnumUIType.CdKeyUI);
        Assert.Null(Boot.Find<CdKeyUI>());
        // behind the GM switch, which stays shut here: the test opens the screen itself
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.CdKeyUI);
        Driver.Run(0.1f);
        CdKeyUI cd = Boot.Find<CdKeyUI>();

        cd.CdKeyText.text = "pay 100";
        // Pressed twice, pay 100 grants the gold once.
        cd.ClickCdKeyBtn();
        cd.ClickCdKeyBtn();
        Assert.Equal(100, Singleton<UserManager>.Instance.getGold());
        Assert.Equal("100", Boot.Find<LevelSceneUI>().GoldText.text);

        // open 3 sets the passed level to 3, lights level 3's first star image and closes the
        // screen.
        cd.CdKeyText.text = "open 3";
        cd.ClickCdKeyBtn();
        Driver.Run(0.2f);
        Assert.Equal(3, Singleton<UserManager>.Instance.iNowPassLevelID);
        Assert.True(Boot.Find<SelcetLevel>("3").starLv[0].enabled);
        Assert.Null(Boot.Find<CdKeyUI>());

        // clear empties the save, also for the next start
        Singleton<UIManager>.Instance.OpenUI(EnumUIType.CdKeyUI);
        Driver.Run(0.1f);
        Boot.Find<CdKeyUI>().CdKeyText.text = "clear";
        Boot.Find<CdKeyUI>().ClickCdKeyBtn();
        // The old folder is kept and the runtime is reset onto it; a new InitGame object boots the
        // game again to read the cleared save.
        string folder = Application.persistentDataPath;
        TestWorld.Fresh();
        Driver.Reset(folder);
        new GameObject("InitGame").AddComponent<InitGame>();
        Driver.Run(0.2f);
        // After clear, gold is 0 and level 3 shows no first star image.
        Assert.Equal("0", Boot.Find<LevelSceneUI>().GoldText.text);
        Assert.False(Boot.Find<SelcetLevel>("3").starLv[0].enabled);
    }

    [Fact]
    public void TheGmSwitchScreenRunsNothing()
    {
        Boot.Start();
        Boot.Open(UIPanelType.CdKey);
        Assert.Null(Boot.Find<CdKey2Panel>());
        // behind the GM switch too: the test opens the panel itself
        UI.Instance.OpenPanel(UIPanelType.CdKey, null);
        Driver.Run(0.1f);
        CdKey2Panel cd = Boot.Find<CdKey2Panel>();
        cd.CdKeyText.text = "pay 100";
        // Even after two seconds the second CD-key panel grants nothing.
        cd.OnS_CdKeyButton();
        Driver.Run(2f);
        Assert.Equal(0, Singleton<UserManager>.Instance.getGold());
    }

    [Fact]
    public void AFleaKilledOnTheBoardCountsAndTheSecondRowIsLockedForADay()
    {
        // a line of F beside the flea at (5,1): the board kills it
        BoardTests.OpenPattern(5);
        // F is placed at (6,0), (6,2) and (6,3); dragging (6,0) to (6,1) completes the line next
        // to the flea and counts one kill.
        BoardTests.Set(6, 0, "F"); BoardTests.Set(6, 2, "F"); BoardTests.Set(6, 3, "F");
        BoardTests.Drag(6, 0, 6, 1);
        Assert.Equal(1, Singleton<DataManager>.Instance.GetDBKey("DB_Challenge_killtz", 0));

        SceneManager.Instance.ChangeScene(EnumSceneType.MainScene);
        // Back on the map, the flea challenge is set with 4 before the panel opens.
        Singleton<DataManager>.Instance.SetChallenge("killtz", 4);
        Boot.Open(UIPanelType.Challenge);
        ChallengeObj first = Boot.Find<ChallengeObj>("Challenge1");
        ChallengeObj second = Boot.Find<ChallengeObj>("Challenge2");
        // The first row reads 5/5 and the second 5/15, behind its jiesuo lock object.
        Assert.Equal("5/5", first.Count.text);
        Assert.Equal("5/15", second.Count.text);
        Assert.True(second.jiesuo.activeSelf);
        Driver.Run(2f);
        // After two seconds the lock timer reads just under 24 hours.
        Assert.StartsWith("23:59:5", second.H24Text.text);

        // a slot emptied while the panel is open shows the placeholder in the list
        Singleton<DataManager>.Instance.SaveDBKey("DB_ChallengeID3", 0);
        // With slot 3 emptied, AddNull leaves four children in the list.
        Boot.Find<ChallengePanel>().AddNull();
        Assert.Equal(4, Boot.Find<ChallengePanel>().ChallengeFather.transform.childCount);
    }
}
