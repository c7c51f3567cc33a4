/*
 * Drives the booster flows through the stub driver. Each test opens a level with OpenPattern,
 * OpenLevel or Boot.Start, grants boosters through UserManager, arms them from GamePanelUI or the
 * panda, and sends taps and drags as mouse presses. After a short Driver.Run, the asserts read
 * back the booster stock, the count labels, whether a skill is armed, the SkillBg mask and the
 * state of the tapped candy. Cell, Candy, Drag and the level openers come from the static import
 * of BoardTests.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static BoardTests;

/// Boosters in a level, the panda, the pre-level boosters and the tutorial.
public class BoosterTests
{
    /// <summary>
    /// Presses and releases at the one point Cell gives for the row and column, with no movement
    /// between, then advances 0.1 s so the press is handled before the caller asserts.
    /// </summary>
    static void Tap(int row, int col)
    {
        Vector3 p = Cell(row, col);
        Driver.MouseDown(p.x, p.y);
        Driver.MouseUp(p.x, p.y);
        Driver.Run(0.1f);
    }

    [Fact]
    public void TheSpoonRemovesATappedPieceAndSpendsOne()
    {
        OpenPattern(1);
        // Two spoons are granted so that one use can be seen as the stock and label going from 2
        // to 1.
        UserManager.Instance.addSkill(Put_SkillType.skill_spoon, 2);
        GamePanelUI.action.ResetSkillIcon(Put_SkillType.skill_spoon);
        Assert.Equal("2", GamePanelUI.action.SkillSpoon.Count.text);
        GamePanelUI.action.OnSkillSpoon();
        Assert.True(GamePanelUI.action.IsSkillOpen());
        Assert.True(SkillBg.action.game_icon_spoon.activeInHierarchy);
        // The candy is held before the tap because the cell may hold a different object
        // afterwards; State at REMOVE or beyond counts as removed, which relies on the order of
        // CandyState.
        CandyObj piece = Candy(3, 3);
        Tap(3, 3);
        Assert.True(piece.candy.State >= CandyState.REMOVE);
        Assert.Equal(1, UserManager.Instance.getSkill_spoon());
        Assert.Equal("1", GamePanelUI.action.SkillSpoon.Count.text);
        Assert.False(GamePanelUI.action.IsSkillOpen());
        Assert.False(SkillBg.action.gameObject.activeSelf);
        // Pattern 1 starts with 20 moves (one swap leaves 19 in EndTests), so using the spoon
        // costs no move.
        Assert.Equal(20, LevelManager.iNowMove);
    }

    [Fact]
    public void ArmingTwiceDisarmsAndWithNoneLeftTheBuyScreenOpens()
    {
        OpenPattern(1);
        UserManager.Instance.addSkill(Put_SkillType.skill_xipai, 1);
        // The second call on the same booster disarms it, and the stock stays at 1 because nothing
        // was tapped.
        GamePanelUI.action.OnSkillXipai();
        GamePanelUI.action.OnSkillXipai();
        Assert.False(GamePanelUI.action.IsSkillOpen());
        Assert.Equal(1, UserManager.Instance.getSkill_xipai());
        // the shuffle booster deals the pieces again
        GamePanelUI.action.OnSkillXipai();
        // With the shuffle armed, tapping any cell (here (2, 2)) spends it; the 1 s run gives the
        // new deal time before HasMove is checked.
        Tap(2, 2);
        Driver.Run(1f);
        Assert.Equal(0, UserManager.Instance.getSkill_xipai());
        Assert.True(RemoveControlle.Controlle.HasMove());
        // none left: the buy screen for it
        GamePanelUI.action.OnSkillBrush();
        // No brush was granted in this test, so arming it finds none and opens the buy screen with
        // the brush recorded as its type.
        Driver.Run(0.1f);
        Assert.NotNull(Boot.Find<BuySkillUI>());
        Assert.Equal(Put_SkillType.skill_brush, DataManager.Instance.OpenBuySkillSwitchIconType);
        Assert.False(GamePanelUI.action.IsSkillOpen());
    }

    [Fact]
    public void ThePandaOpensTheFrozenMaskAndATapUsesIt()
    {
        OpenPattern(1);
        // The panda is pressed at its own world position rather than at a board cell.
        Vector3 panda = pandaSkill.action.transform.position;
        Driver.MouseDown(panda.x, panda.y);
        Driver.MouseUp(panda.x, panda.y);
        Driver.Run(0.1f);
        Assert.True(pandaSkill.action.isOpen);
        Assert.True(SkillBg.action.gameObject.activeSelf);
        CandyObj piece = Candy(2, 2);
        // One tap both removes the piece and closes panda mode, so no second tap is needed to
        // disarm.
        Tap(2, 2);
        Assert.True(piece.candy.State >= CandyState.REMOVE);
        Assert.False(pandaSkill.action.isOpen);
        Assert.False(GamePanelUI.action.IsSkillOpen());
    }

    [Fact]
    public void PlayBoostersApplyWhenTheLevelStarts()
    {
        // Boot.Start is used instead of OpenPattern because the pre-level picks must be set before
        // LoadLevelData and the scene change read them.
        Boot.Start();
        UserManager.Instance.addSkill(Put_SkillType.play1, 1);
        UserManager.Instance.addSkill(Put_SkillType.play3, 1);
        DataManager.Instance.bSelectPlaySkill1 = true;
        DataManager.Instance.bSelectPlaySkill3 = true;
        LevelManager.Instance.iLevelIndex = 2;
        LevelManager.Instance.LoadLevelData(false, string.Empty);
        SceneManager.Instance.ChangeScene(EnumSceneType.GameScene);
        Driver.Run(0.1f);
        // 28 is the count the test expects for level 2 with the picks applied, and the moves label
        // must show the same number.
        Assert.Equal(28, LevelManager.iNowMove);
        Assert.Equal("28", GamePanelUI.action.MovesText.text);
        // The picks put exactly one colour bomb (C_5_SKILL) on the starting board.
        Assert.Single(RemoveControlle.Controlle.GetSkillCandys(), c => c.candy.skillType == SkillType.C_5_SKILL);
        // Only play1 is checked for being spent and unselected; play3 is not read back.
        Assert.Equal(0, UserManager.Instance.getSkill(Put_SkillType.play1));
        Assert.False(DataManager.Instance.bSelectPlaySkill1);
    }

    [Fact]
    public void TheTutorialShowsTheHandAndTheHintedSwapMovesItOn()
    {
        OpenLevel(1, 4f, true);
        Assert.True(Guide.action.isGuide);
        Assert.Equal("Swap two candies to make a line of three", GuideUI.action.GuideText.text);
        // One object sits under GuideParent while the first hint shows, and both cells of the
        // hinted pair, (4, 3) and (3, 3), show their tips.
        Assert.Equal(1, CandySpawner.spawn.GuideParent.transform.childCount);
        Assert.True(Candy(4, 3).tips.activeSelf && Candy(3, 3).tips.activeSelf);
        // another swap is refused while the hint shows
        CandyObj other = Candy(0, 0);
        Drag(0, 0, 0, 1, 0.5f);
        // The refused drag must leave the very same object at (0, 0), not just a candy of the same
        // kind.
        Assert.Same(other, Candy(0, 0));
        // The hinted pair is swapped, with 2 s to settle, which moves the guide to step 1 and its
        // second text.
        Drag(4, 3, 3, 3, 2f);
        Assert.Equal(1, Guide.action.iStep);
        Assert.Equal("Collect all targets before the moves run out", GuideUI.action.GuideText.text);
        Assert.True(GuideUI.action.BtnObj.activeSelf);
        // A press and release at (0, 10), followed by 1 s, must end the guide once its button is
        // showing.
        Driver.MouseDown(0f, 10f);
        Driver.MouseUp(0f, 10f);
        Driver.Run(1f);
        Assert.False(Guide.action.isGuide);
        Assert.False(GuideUI.action.GuideObj.activeSelf);
    }
}
