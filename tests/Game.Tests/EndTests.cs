/*
 * Plays levels to their end through the stub driver. Pieces are placed with Set, turned into
 * specials and fired, or swapped with Drag, and Driver.Run advances game time until animations,
 * bonuses and panels settle. The asserts then read the static move count, the score, the saved DB
 * keys, the gold and which UI objects Boot.Find still sees. Several tests rely on pattern 1
 * starting with 20 moves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static BoardTests;

/// Special pieces, the win with its bonus and stars, out of moves, lose, the boss turn, pause and exit.
public class EndTests
{
    /// <summary>
    /// A cell counts as gone when it holds no candy (a destroyed one also tests false through the
    /// stub's bool operator) or when its candy has reached REMOVE or a later CandyState.
    /// </summary>
    static bool Gone(int r, int c) => !Candy(r, c) || Candy(r, c).candy.State >= CandyState.REMOVE;

    /// <summary>
    /// Turns the candy into the special where it stands and sets it off directly, with no swap.
    /// </summary>
    static void Fire(int r, int c, SkillType type)
    {
        Candy(r, c).ChangeToSkill(type, false, false, true);
        RemoveControlle.Controlle.RemoveSkills(new List<CandyObj> { Candy(r, c) }, null);
    }

    [Fact]
    public void SpecialPiecesClearARowAColumnASquareAndAColour()
    {
        OpenPattern(1);
        Fire(3, 3, SkillType.H_SKILL);
        // Only columns 0 to 6 are checked, so the test treats the board as seven wide.
        Assert.True(Enumerable.Range(0, 7).All(c => Gone(3, c)));
        Assert.False(Gone(4, 3));
        // The 3 s runs between firings let the board refill, so (3, 3) holds a candy again for the
        // next special.
        Driver.Run(3f);
        Fire(3, 3, SkillType.V_SKILL);
        Assert.True(Enumerable.Range(0, 7).All(r => Gone(r, 3)));
        Assert.False(Gone(3, 2));
        Driver.Run(3f);
        Fire(3, 3, SkillType.BOMB_SKILL);
        // The corners (2, 2) and (4, 4) go while (3, 5), two columns away, stays: a 3 by 3 square
        // around (3, 3).
        Assert.True(Gone(2, 2) && Gone(4, 4) && Gone(3, 3));
        Assert.False(Gone(3, 5));
        Driver.Run(3f);
        // a colour bomb swapped with a candy takes every candy of that colour
        Set(0, 1, "F"); Set(5, 5, "F"); Set(2, 6, "F");
        Candy(0, 0).ChangeToSkill(SkillType.C_5_SKILL, false, false, true);
        Drag(0, 0, 0, 1, 0.3f);
        Assert.True(Gone(0, 0) && Gone(5, 5) && Gone(2, 6));
        // One swap is spent from 20, so 19 remain.
        Assert.Equal(19, LevelManager.iNowMove);
    }

    [Fact]
    public void WinningKeepsScoreAndStarsOpensTheNextLevelAndGoesBackToTheMap()
    {
        OpenPattern(1);
        // With three A and no B as the only targets, a single line of three A is enough to win.
        PassLevel.action.dTarget["A"] = 3;
        PassLevel.action.dTarget["B"] = 0;
        Set(0, 0, "A"); Set(0, 1, "A"); Set(1, 2, "A");
        // Dragging (1, 2) up to (0, 2) completes A at (0, 0), (0, 1) and (0, 2).
        Drag(1, 2, 0, 2, 1f);
        Assert.True(PassLevel.isWinFlag);
        Driver.Run(5f);
        // each of the 19 moves left is worth 50 and turns a candy into a special, which then go off
        Assert.Equal(0, LevelManager.iNowMove);
        // 30 for the matched line plus 19 * 50 = 950 gives 980 before any special goes off.
        Assert.Equal(30 + 19 * 50, LevelManager.Instance.GetScore());
        Assert.NotEmpty(RemoveControlle.Controlle.GetSkillCandys());
        // 25 s lets the bonus specials go off, and they must push the score above 980.
        Driver.Run(25f);
        int score = LevelManager.Instance.GetScore();
        Assert.True(score > 30 + 19 * 50);
        Assert.Equal(score, DataManager.Instance.GetDBKey("DB_LevelScore_1", 0));
        Assert.Equal(PassLevelStar(score), DataManager.Instance.GetDBKey("DB_LevelStar_1", 0));
        Assert.Equal(1, UserManager.Instance.iNowPassLevelID);
        Assert.NotNull(Boot.Find<LevelSceneUI>());
    }

    /// <summary>
    /// Star thresholds the test expects: 3000 or more gives 3, 2000 to 2999 gives 2 (for example
    /// 2500 gives 2), and anything lower gives 1.
    /// </summary>
    static int PassLevelStar(int score) => score >= 3000 ? 3 : score >= 2000 ? 2 : 1;

    /// <summary>
    /// Leaves one move and makes an F line of three on row 0, so this swap spends the last move and
    /// opens the out-of-moves screen.
    /// </summary>
    static void LastMove()
    {
        LevelManager.iNowMove = 1;
        Set(0, 0, "F"); Set(0, 1, "F"); Set(1, 2, "F");
        Drag(1, 2, 0, 2);
    }

    [Fact]
    public void OutOfMovesSellsFiveMovesAtARisingPriceOrOpensTheGoldShop()
    {
        OpenPattern(1);
        // 40 gold covers the first offer of 30 (leaving 10) but not the second offer of 35.
        UserManager.Instance.addGold(40);
        LastMove();
        LoseBuyStepUI buy = Boot.Find<LoseBuyStepUI>();
        Assert.Equal("30", buy.tIgold.text);
        // no free moves before level 20 is passed
        Assert.False(buy.FreeBtn.activeSelf);
        buy.BuyMoves();
        Driver.Run(1f);
        Assert.Equal(5, LevelManager.iNowMove);
        Assert.Equal(10, UserManager.Instance.getGold());
        // Assert.False passes through the stub's bool operator when the panel is destroyed or not
        // found.
        Assert.False(Boot.Find<LoseBuyStepUI>());
        LastMove();
        buy = Boot.Find<LoseBuyStepUI>();
        Assert.Equal("35", buy.tIgold.text);
        buy.BuyMoves();
        Driver.Run(1f);
        // At 35 with only 10 gold, buying opens the gold shop instead, and the moves stay at 0.
        Assert.NotNull(Boot.Find<BuyGoldUI>());
        Assert.Equal(0, LevelManager.iNowMove);
    }

    [Fact]
    public void OnChinaOutOfMovesOpensTheBuyMovesPanelAtTheChinaPrice()
    {
        OpenPattern(1, china: true);
        // 12 gold is exactly the China price, so buying leaves 0.
        UserManager.Instance.addGold(12);
        LastMove();
        LoseBuyStepPanel panel = Boot.Find<LoseBuyStepPanel>();
        Assert.Equal("12", panel.tIgold.text);
        // no free moves before level 30 is passed
        Assert.False(panel.FreeBtn.activeSelf);
        panel.OnBuy_Button();
        Driver.Run(0.5f);
        Assert.Equal(5, LevelManager.iNowMove);
        Assert.Equal(0, UserManager.Instance.getGold());
        Assert.False(Boot.Find<LoseBuyStepPanel>());
    }

    [Fact]
    public void TheBossDropsItsLocksEveryFewMoves()
    {
        OpenPattern(6);
        // Each pass builds the same F line and swaps it with 4 s to settle, so three moves are
        // spent and the count reaches 27.
        for (int n = 0; n < 3; n++)
        {
            Set(0, 0, "F"); Set(0, 1, "F"); Set(1, 2, "F");
            Drag(1, 2, 0, 2, 4f);
        }
        Assert.Equal(27, LevelManager.iNowMove);
        Assert.False(PassLevel.action.isWolfSkill);
        // The `t &&` test skips empty or destroyed slots before keys are compared; two Z tops are
        // expected after the boss's turn.
        Assert.Equal(2, TopSpawner.spawn.TopObjArray.Cast<TopObj>().Count(t => t && t.top.Key == "Z"));
    }

    [Fact]
    public void DecliningMoreMovesLosesTheLevel()
    {
        OpenPattern(1);
        LastMove();
        // Quitting the buy screen declines the extra moves and leads to LoseUI with the lose flag
        // set.
        Boot.Find<LoseBuyStepUI>().Quit();
        Driver.Run(1f);
        Assert.NotNull(Boot.Find<LoseUI>());
        Assert.True(PassLevel.isLoseFlag);
        // levels 1 and 2 are retried at once, with their moves back
        Boot.Find<LoseUI>().RePlay();
        Driver.Run(1f);
        // 20 is pattern 1's full move count, restored by the retry.
        Assert.Equal(20, LevelManager.iNowMove);
        Assert.False(PassLevel.isLoseFlag);
    }

    [Fact]
    public void QuitAndRestartFromPauseAskThroughExitPanelAndGoBackToTheMap()
    {
        OpenPattern(1);
        GamePanelUI.action.OnPause();
        Driver.Run(0.1f);
        // Touch is off while the pause screen is up and comes back once Quit has handed over to
        // ExitPanel.
        Assert.False(GameLogic.action.isTouch);
        Boot.Find<PauseUI>().Quit();
        Driver.Run(1f);
        Assert.True(GameLogic.action.isTouch);
        ExitPanel exit = Boot.Find<ExitPanel>();
        Assert.NotNull(exit);
        exit.OnSure_Button();
        Driver.Run(0.5f);
        Assert.NotNull(Boot.Find<LevelSceneUI>());
        // After the confirm, GameLogic.action tests false and no Play panel is open on the map.
        Assert.False(GameLogic.action);
        Assert.Null(Boot.Find<PlayUI>());

        // a restart goes back to the map too, which opens the level's Play panel again
        Boot.Find<SelcetLevel>("1").SelectMap();
        Driver.Run(0.2f);
        Boot.Find<PlayUI>().PlayGame();
        Driver.Run(1f);
        GamePanelUI.action.OnPause();
        Driver.Run(0.1f);
        // LevelReset asks through the same ExitPanel; confirming it also ends on the map, now with
        // level 1's Play panel open.
        Boot.Find<PauseUI>().LevelReset();
        Driver.Run(1f);
        Boot.Find<ExitPanel>().OnSure_Button();
        Driver.Run(0.5f);
        Assert.NotNull(Boot.Find<LevelSceneUI>());
        Assert.Equal("Level 1", Boot.Find<PlayUI>().Level_Interface_LevelS.text);
    }
}
