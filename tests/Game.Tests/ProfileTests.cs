/*
 * Drives the life timer by rewriting the stored full-refill time through DataManager instead of
 * waiting, then reads the lives back from UserManager.
 */
using Xunit;

/// Lives over time in the player profile (UserManager).
public class ProfileTests
{
    static UserManager User => UserManager.Instance;
    static DataManager Data => DataManager.Instance;

    [Fact]
    public void LivesRefillOneEveryIntervalUpToTheMaximumAndUnlimitedLivesRunOut()
    {
        TestWorld.Fresh();
        Assert.Equal(5, User.getPower());
        User.delPower(2);
        Assert.Equal(3, User.getPower());
        int now = Util.GetNowTime();
        // Two missing lives put the full time two intervals ahead; the 2-second slack covers clock
        // ticks during the test.
        Assert.InRange(Data.GetDBKey("DB_FullLoveTime", 0) - now, 2 * UserManager.LoveTime - 2, 2 * UserManager.LoveTime);

        // one interval has gone by
        Data.SaveDBKey("DB_FullLoveTime", now + UserManager.LoveTime - 5);
        // One interval left until full means one life short of 5.
        Assert.Equal(4, User.getPower());
        // the full time has come
        Data.SaveDBKey("DB_FullLoveTime", now - 1);
        Assert.Equal(5, User.getPower());
        // Adding lives at the cap keeps them at 5.
        User.addPower(3, false);
        Assert.Equal(5, User.getPower());

        // unlimited lives run out
        Assert.Equal(0, User.getLoveInfinite());
        User.AddLoveInfinite(2f);
        // 2f counts hours: 7200 seconds, less up to two seconds of slack.
        Assert.InRange(User.getLoveInfinite(), 2 * 3600 - 2, 2 * 3600);
        Data.SaveDBKey("DB_LoveInfiniteTime", Util.GetNowTime() - 1);
        Assert.Equal(0, User.getLoveInfinite());
    }
}
