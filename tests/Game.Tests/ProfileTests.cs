using System.Reflection;
using UnityEngine;
using Xunit;

/// The player profile (UserManager) and the saved keys (DataManager on PlayerPrefs).
public class ProfileTests
{
    static UserManager User => UserManager.Instance;
    static DataManager Data => DataManager.Instance;

    [Fact]
    public void LivesRefillOneEveryIntervalUpToTheMaximum()
    {
        TestWorld.Fresh();
        Assert.Equal(5, User.getPower());
        User.delPower(2);
        Assert.Equal(3, User.getPower());
        int now = Util.GetNowTime();
        Assert.InRange(Data.GetDBKey("DB_FullLoveTime", 0) - now, 2 * UserManager.LoveTime - 2, 2 * UserManager.LoveTime);

        // one interval has gone by
        Data.SaveDBKey("DB_FullLoveTime", now + UserManager.LoveTime - 5);
        Assert.Equal(4, User.getPower());
        // the full time has come
        Data.SaveDBKey("DB_FullLoveTime", now - 1);
        Assert.Equal(5, User.getPower());
        User.addPower(3, false);
        Assert.Equal(5, User.getPower());
    }

    [Fact]
    public void UnlimitedLivesRunOut()
    {
        TestWorld.Fresh();
        Assert.Equal(0, User.getLoveInfinite());
        User.AddLoveInfinite(2f);
        Assert.InRange(User.getLoveInfinite(), 2 * 3600 - 2, 2 * 3600);
        Data.SaveDBKey("DB_LoveInfiniteTime", Util.GetNowTime() - 1);
        Assert.Equal(0, User.getLoveInfinite());
    }

    [Fact]
    public void SpendingMoreGoldOrCnGbThanHeldIsRefused()
    {
        TestWorld.Fresh();
        User.addGold(100);
        Assert.False(User.delGold(150));
        Assert.False(User.buyMove(101));
        Assert.False(User.buySkill(120, 3, Put_SkillType.skill_dropper));
        Assert.Equal(0, User.getSkill_dropper());
        Assert.Equal(100, User.getGold());
        Assert.True(User.buySkill(90, 3, Put_SkillType.skill_brush));
        Assert.Equal(3, User.getSkill_brush());
        Assert.Equal(10, User.getGold());

        Assert.False(User.UsecnGb(1));
        InitGame.isChina = true;
        Assert.False(User.buySkill(50000, 3, Put_SkillType.play1));
        Assert.Equal(10, User.getGold());
    }

    [Fact]
    public void SavedKeysReadBackAfterAFreshProfileLoad()
    {
        string folder = TestWorld.Fresh();
        User.addGold(250);
        Data.SaveDBKey("DB_iNowPassLevelID", 4);
        Data.SaveDBKey("SEND_friend", "2024-01-31");

        Driver.Reset(folder);
        typeof(Singleton<UserManager>).GetField("_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(Singleton<DataManager>).GetField("_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);

        Assert.Equal(250, User.getGold());
        Assert.Equal(4, User.iNowPassLevelID);
        Assert.Equal("2024-01-31", Data.GetDBKey("SEND_friend", string.Empty));
    }

    [Fact]
    public void ChinaBuildCostsFiveLivesOfThirty()
    {
        TestWorld.Fresh();
        Assert.Equal(1, User.iCutLove);
        InitGame.isChina = true;
        Assert.Equal(5, User.iCutLove);
        Assert.Equal(30, Data.iLoveMaxAll);
    }
}
