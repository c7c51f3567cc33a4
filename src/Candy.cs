/*
 * Holds one candy's state: its key, grid cell, candy type, state, skill types and many flags and
 * counters. isUseSkill, PlayMoveEndAnim and isCanTouchMove start true; every other field starts at
 * its type's default.
 */
using UnityEngine;

public class Candy  {
    public string Key;
    public Vector2 Position;

    public string Effect;
    public bool isUseSkill=true;
    public bool bshuffle;

    public int CandyType;

    public CandyState State;

    public SkillType skillType;

    public bool isCheck;

    public bool isProtect;

    public int index;

    public bool isShake;

    public bool PlayMoveEndAnim=true;

    public float RemoveIndex;

    public bool isRemoveMove;

    public bool isCanTouchMove=true;

    public bool bCandyOrientation;
    public SkillType nowSkillType;

    public bool isSelect;

    public bool isSkillRemove;

    public bool isSkillRemoveC;

    public bool bmergeScore;

    public int imergeScore;
    public bool isPostMergeCandy;

    public float Destroy_Drop_Time;

    public int iDropCount;

    public bool binclinedDrop;

    public bool isChangeC;

    public bool isSelectC;

    public bool isChangToSkillByC;

    public bool islaying;
}
