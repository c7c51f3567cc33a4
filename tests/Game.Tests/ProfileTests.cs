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
}
