/*
 * Keeps gold, cnGb, lives, timed boosts and item counts as keys read and written through
 * DataManager on every call; only iNowPassLevelID is held in a field. Lives regenerate without a
 * timer: getPower works out the count from the stored count and the end time, and each change runs
 * getPower and then SetPower, so regenerated lives are counted before the end time moves.
 * Purchases grant only after the spend succeeds.
 */
using UnityEngine;

public class UserManager : Singleton<UserManager>
{
    //一颗心恢复的秒数
    public const int LoveTime = 30 * 60;

    public int iNowPassLevelID;
    public int iCutLove { get { return InitGame.isChina ? 5 : 1; } }

    public override void Init()
    {
        iNowPassLevelID = DataManager.Instance.GetDBKey("DB_iNowPassLevelID", 0);
    }

    public int getGold()
    {
        return DataManager.Instance.GetDBKey("DB_Gold", 0);
    }

    public void addGold(int n)
    {
        DataManager.Instance.SaveDBKey("DB_Gold", getGold() + n);
    }

    public bool delGold(int n)
    {
        // Spending the whole balance is allowed; on failure nothing is written.
        if (n > getGold()) { return false; }
        DataManager.Instance.SaveDBKey("DB_Gold", getGold() - n);
        return true;
    }

    public int GetcnGb()
    {
        return DataManager.Instance.GetDBKey("DB_cnGb", 0);
    }

    public bool UsecnGb(int n)
    {
        if (n > GetcnGb()) { return false; }
        DataManager.Instance.SaveDBKey("DB_cnGb", GetcnGb() - n);
        return true;
    }

    //体力: DB_Power is the count last stored, DB_FullLoveTime the time all lives are back
    public int getPower()
    {
        int max = DataManager.Instance.iLoveMaxAll;
        int power = DataManager.Instance.GetDBKey("DB_Power", max);
        // A count at or above max is returned unchanged, so extra lives from addPower(n, true) are
        // kept.
        if (power < max)
        {
            int left = DataManager.Instance.GetDBKey("DB_FullLoveTime", 0) - Util.GetNowTime();
            // Remaining seconds are rounded up to whole lives: 2000 s left gives (2000 + 1799) /
            // 1800 = 2, and no time left gives 0.
            int missing = left <= 0 ? 0 : (left + LoveTime - 1) / LoveTime;
            // This only ever raises the count, and it saves the result so regenerated lives stay:
            // with max 5, stored 2 and 2 missing, the count becomes 3.
            if (max - missing > power)
            {
                power = max - missing;
                DataManager.Instance.SaveDBKey("DB_Power", power);
            }
        }
        return power;
    }

    public void addPower(int n, bool overMax)
    {
        int max = DataManager.Instance.iLoveMaxAll;
        int power = getPower();
        int now = power + n;
        // A count already above max is kept rather than cut: power 7, max 5 and n 1 stays 7.
        if (!overMax && now > max)
        {
            now = Mathf.Max(power, max);
        }
        // SetPower needs the count before the change to move the end time.
        SetPower(power, now);
    }

    public void delPower(int n)
    {
        int power = getPower();
        SetPower(power, Mathf.Max(0, power - n));
    }

    void SetPower(int power, int now)
    {
        int max = DataManager.Instance.iLoveMaxAll;
        int full = DataManager.Instance.GetDBKey("DB_FullLoveTime", 0);
        // At the cap, or once the end time has passed, counting restarts from now.
        if (power >= max || full < Util.GetNowTime())
        {
            full = Util.GetNowTime();
        }
        // Only lives below the cap move the time. With max 5 and power 5, losing 2 sets it to now
        // + 3600; 1801 s later getPower sees 1 missing and gives 4.
        full += (Mathf.Min(power, max) - Mathf.Min(now, max)) * LoveTime;
        DataManager.Instance.SaveDBKey("DB_FullLoveTime", full);
        DataManager.Instance.SaveDBKey("DB_Power", now);
    }

    public bool buyPower(int gold, int love)
    {
        // Gold is taken first, and lives stop at max, so any past the cap are not granted.
        if (!delGold(gold)) { return false; }
        addPower(love, false);
        return true;
    }

    public bool buyMove(int gold)
    {
        return delGold(gold);
    }

    //无限体力剩余秒数
    public int getLoveInfinite()
    {
        return Mathf.Max(0, DataManager.Instance.GetDBKey("DB_LoveInfiniteTime", 0) - Util.GetNowTime());
    }

    public void AddLoveInfinite(float hours)
    {
        // Extends from the current end while it is still running: 600 s left plus 0.5 hours ends
        // at now + 2400.
        int start = Util.GetNowTime() + getLoveInfinite();
        DataManager.Instance.SaveDBKey("DB_LoveInfiniteTime", start + (int)(hours * 3600));
    }

    public void DelLove1()
    {
        DataManager.Instance.SaveDBKey("DB_Love1", Mathf.Max(0, DataManager.Instance.GetDBKey("DB_Love1", 0) - 1));
    }

    public void DelLove5()
    {
        DataManager.Instance.SaveDBKey("DB_Love5", Mathf.Max(0, DataManager.Instance.GetDBKey("DB_Love5", 0) - 1));
    }

    //道具
    public int getSkill(Put_SkillType t)
    {
        return DataManager.Instance.GetDBKey("DB_Skill_" + t, 0);
    }

    public void addSkill(Put_SkillType t, int n)
    {
        DataManager.Instance.SaveDBKey("DB_Skill_" + t, getSkill(t) + n);
    }

    public bool useSkill(Put_SkillType t)
    {
        // While a timed effect runs, use succeeds without spending a count.
        if (getSkillTime(t) > 0) { return true; }
        if (getSkill(t) <= 0) { return false; }
        addSkill(t, -1);
        return true;
    }

    public int getSkillTime(Put_SkillType t)
    {
        return Mathf.Max(0, DataManager.Instance.GetDBKey("DB_SkillTime_" + t, 0) - Util.GetNowTime());
    }

    public bool buySkill(int price, int count, Put_SkillType t)
    {
        // Only play1 to play3 with InitGame.isChina are paid in cnGb; everything else costs gold.
        bool cnGb = InitGame.isChina && (t == Put_SkillType.play1 || t == Put_SkillType.play2 || t == Put_SkillType.play3);
        if (!(cnGb ? UsecnGb(price) : delGold(price))) { return false; }
        addSkill(t, count);
        return true;
    }

    public int getSkill_spoon() { return getSkill(Put_SkillType.skill_spoon); }
    public int getSkill_dropper() { return getSkill(Put_SkillType.skill_dropper); }
    public int getSkill_brush() { return getSkill(Put_SkillType.skill_brush); }
    public int getSkill_xipai() { return getSkill(Put_SkillType.skill_xipai); }
    public int getSkill_cream() { return getSkill(Put_SkillType.skill_cream); }
    public int getSkill_spoonTime() { return getSkillTime(Put_SkillType.skill_spoon); }
    public int getSkill_dropperTime() { return getSkillTime(Put_SkillType.skill_dropper); }
    public int getSkill_brushTime() { return getSkillTime(Put_SkillType.skill_brush); }
    public int getSkill_xipaiTime() { return getSkillTime(Put_SkillType.skill_xipai); }
    public int getSkill_creamTime() { return getSkillTime(Put_SkillType.skill_cream); }
}
