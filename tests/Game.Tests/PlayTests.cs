using System.Linq;
using UnityEngine;
using Xunit;
using static BoardTests;

/// The swap, the match rules, the drop and refill, obstacles and targets.
public class PlayTests
{
    static bool Full()
    {
        for (int r = 0; r < LevelManager.Instance.GribVisibleSize.height; r++)
            for (int c = 0; c < LevelManager.Instance.GribVisibleSize.width; c++)
                if (GribSpawner.spawn.CellObjArray[r, c] != null && (!Candy(r, c) || Candy(r, c).candy.State != CandyState.IDLE)) return false;
        return true;
    }

    [Fact]
    public void ASwapThatMakesALineRemovesItRefillsAndSpendsAMove()
    {
        OpenLevel(1);
        CandyObj moved = Candy(4, 3);
        Drag(4, 3, 3, 3);
        Assert.Equal(19, LevelManager.iNowMove);
        Assert.Equal("19", GamePanelUI.action.MovesText.text);
        Assert.True(PassLevel.action.dTarget["A"] <= 7);
        Assert.True(GamePanelUI.action.GetCow("A").iNumber <= 7);
        Assert.False(moved);
        Assert.True(Full());
        Assert.True(LevelManager.Instance.GetScore() >= 30);
    }

    /// Places F at the given cells on a pattern board, swaps (r1,c1) to (r2,c2) and returns the
    /// piece left at (r2,c2) straight after the removal.
    static CandyObj Match(string cells, int r1, int c1, int r2, int c2)
    {
        OpenPattern(1);
        foreach (string cell in cells.Split(' '))
            Set(cell[0] - '0', cell[1] - '0', "F");
        Drag(r1, c1, r2, c2, 0.25f);
        return Candy(r2, c2);
    }

    [Fact]
    public void MatchRules()
    {
        // three in a row go, no special
        CandyObj left = Match("00 01 12", 1, 2, 0, 2);
        Assert.True(left.candy.State >= CandyState.REMOVE);
        Assert.Equal(19, LevelManager.iNowMove);
        // four make a striped piece where the swap landed
        Assert.Equal(SkillType.H_SKILL, Match("00 01 03 12", 1, 2, 0, 2).candy.skillType);
        Assert.Equal(SkillType.V_SKILL, Match("00 10 30 21", 2, 1, 2, 0).candy.skillType);
        // five make a colour bomb
        Assert.Equal(SkillType.C_5_SKILL, Match("00 01 03 04 12", 1, 2, 0, 2).candy.skillType);
        // an L (a row and a column through one cell) makes a bomb
        CandyObj bomb = Match("00 01 12 22 03", 0, 3, 0, 2);
        Assert.Equal(SkillType.BOMB_SKILL, bomb.candy.skillType);
        Assert.True(Candy(1, 2).candy.State >= CandyState.REMOVE);
        Assert.True(Candy(0, 0).candy.State >= CandyState.REMOVE);
        // none: the pair goes back and no move is spent
        Match("00 02", 0, 0, 0, 1);
        Driver.Run(0.5f);
        Assert.Equal("F", Candy(0, 0).candy.Key);
        Assert.Equal(Ulti.GetPositionByRowCol(0, 0), Candy(0, 0).transform.localPosition);
        Assert.Equal(20, LevelManager.iNowMove);
    }

    [Fact]
    public void AChainKeepsItsCandyAndIsHitInstead()
    {
        OpenPattern(2);
        CandyObj chained = Candy(4, 2);
        Set(4, 0, "F"); Set(4, 2, "F"); Set(5, 1, "F");
        Drag(5, 1, 4, 1);
        Assert.Same(chained, Candy(4, 2));
        Assert.Null(TopSpawner.spawn.TopObjArray[4, 2]);
        Assert.Equal(1, PassLevel.action.dTarget["bgdj1"]);
    }

    [Fact]
    public void BarriersStepDownCratesStepDownAndTheLockFreesTheChains()
    {
        OpenPattern(2);
        // bottom row: a line over the B2 and B1 barriers at (0,0) and (0,1)
        Set(0, 0, "F"); Set(0, 1, "F"); Set(1, 2, "F");
        Drag(1, 2, 0, 2);
        Assert.Equal("B1", GribSpawner.spawn.BarrierArray[0, 0].barrier.Key);
        Assert.Null(GribSpawner.spawn.BarrierArray[0, 1]);
        Assert.Equal(3, PassLevel.action.dTarget["B1"]);
        // a row beside the lock at (3,3) and over the crate at (2,0): the lock opens, every chain
        // loses a layer, the crate goes
        Set(3, 0, "F"); Set(3, 1, "F"); Set(2, 2, "F");
        Drag(2, 2, 3, 2);
        Assert.Null(TopSpawner.spawn.TopObjArray[3, 3]);
        Assert.Null(TopSpawner.spawn.TopObjArray[4, 2]);
        Assert.Equal("bgdj1", TopSpawner.spawn.TopObjArray[4, 4].top.Key);
        Assert.Null(TopSpawner.spawn.TopObjArray[2, 0]);
        Assert.Equal(2, PassLevel.action.dTarget["X1"]);
        Assert.Equal(1, PassLevel.action.dTarget["bgdj1"]);
        // a row over the two-layer crate at (2,6): it becomes a crate of one layer
        Set(3, 4, "F"); Set(3, 5, "F"); Set(4, 6, "F");
        Drag(4, 6, 3, 6);
        Assert.Equal("X1", TopSpawner.spawn.TopObjArray[2, 6].top.Key);
    }

    [Fact]
    public void TheBeltStepsAfterAMoveThePortalPassesPiecesAndTheLoopCarriesThem()
    {
        OpenPattern(3);
        CandyObj[] belt = Enumerable.Range(0, 7).Select(c => Candy(0, c)).ToArray();
        Set(5, 0, "F"); Set(5, 1, "F"); Set(6, 2, "F");
        Drag(6, 2, 5, 2, 4f);
        for (int c = 0; c < 7; c++) Assert.Same(belt[c], Candy(0, (c + 1) % 7));
        // a piece gone from the exit is replaced by the one on the entrance, over the void cell
        CandyObj entrance = Candy(4, 1);
        RemoveControlle.Controlle.RemoveSkills(new System.Collections.Generic.List<CandyObj> { Candy(2, 1) }, null);
        Driver.Run(3f);
        Assert.Same(entrance, Candy(2, 1));
        Assert.True(Full());
        // under the void cells of the top row, a gap on the loop's top is filled along the loop
        OpenPattern(4);
        CandyObj behind = Candy(5, 2);
        RemoveControlle.Controlle.RemoveSkills(new System.Collections.Generic.List<CandyObj> { Candy(5, 3) }, null);
        Driver.Run(4f);
        Assert.Same(behind, Candy(5, 3));
        Assert.True(Full());
    }

    [Fact]
    public void AGapUnderAFloorThatHoldsItsPieceIsFilledFromTheSide()
    {
        OpenPattern(1);
        // a floor whose piece may not move down, over the gap: only the diagonal fill reaches it
        DataManager.Instance.dDataGameSub["G"] = new System.Collections.Generic.Dictionary<string, string> { ["ismovedown"] = "N", ["isgrid"] = "Y" };
        LevelManager.Instance.sub[4, 3] = "G#@#0#@#";
        CandyObj held = Candy(4, 3);
        RemoveControlle.Controlle.RemoveSkills(new System.Collections.Generic.List<CandyObj> { Candy(3, 3) }, null);
        Driver.Run(3f);
        Assert.Same(held, Candy(4, 3));
        Assert.True(Full());
    }

    [Fact]
    public void FleasJumpAfterAMoveAndAT2SplitsWhenHitBeside()
    {
        OpenPattern(5);
        TopObj flea = TopSpawner.spawn.TopObjArray[5, 1];
        // a row under the T2 at (4,3)
        Set(3, 2, "F"); Set(3, 4, "F"); Set(2, 3, "F");
        Drag(2, 3, 3, 3, 4f);
        Assert.Null(TopSpawner.spawn.TopObjArray[4, 3]);
        int alive = TopSpawner.spawn.TopObjArray.Cast<TopObj>().Count(t => t && t.top.Key == "T");
        int killed = 4 - PassLevel.action.dTarget["T"];
        Assert.Equal(4, alive + killed);
        // the flea hopped to a neighbour: the tile that was at (5,1) is gone
        Assert.False(flea);
    }

    [Fact]
    public void AnIceCreamFreesWhenTheBarriersOverItGo()
    {
        OpenPattern(5);
        IceCreamObj ice = GribSpawner.spawn.IceArray[3, 1];
        GribSpawner.spawn.BarrierArray[3, 1].CheckRemove();
        Assert.NotNull(GribSpawner.spawn.IceArray[3, 1]);
        GribSpawner.spawn.BarrierArray[2, 1].CheckRemove();
        Assert.Null(GribSpawner.spawn.IceArray[3, 1]);
        Assert.Equal(0, PassLevel.action.dTarget["ICE1"]);
        Driver.Run(0.5f);
        Assert.False(ice);
    }

    [Fact]
    public void ASecondWaveInOneMoveIsPraised()
    {
        OpenPattern(1);
        Set(0, 0, "F"); Set(0, 1, "F"); Set(1, 2, "F");
        Drag(1, 2, 0, 2, 0.25f);
        RemoveControlle.Controlle.RemoveSkills(new System.Collections.Generic.List<CandyObj> { Candy(5, 5) }, null);
        Assert.Equal(2, RemoveControlle.Controlle.iCombo);
        Assert.Same(GameUI.action.ListImgText[0], GameUI.action.TextEffectObj.GetComponent<UnityEngine.UI.Image>().sprite);
    }

    [Fact]
    public void AStalemateIsShuffled()
    {
        OpenLevel(1);
        for (int r = 0; r < 7; r++)
            for (int c = 0; c < 7; c++)
                Set(r, c, "ABCD"[(r % 2) * 2 + c % 2] + "");
        Assert.False(RemoveControlle.Controlle.HasMove());
        RemoveControlle.Controlle.CheckStalemateGoIEnumerator(false);
        Driver.Run(0.1f);
        Assert.True(PassLevel.action.isRestChange);
        Driver.Run(1f);
        Assert.False(PassLevel.action.isRestChange);
        Assert.True(RemoveControlle.Controlle.HasMove());
        Assert.Empty(RemoveControlle.Controlle.FindLines());
    }
}
