/*
 * Positions and skins one board corner piece. Awake sets the offset unit to half of
 * DataManager.CandySzie, so the 0.342 default is used only if InitCorner runs before Awake.
 * InitCorner places the object at the cell position from DataManager and picks a sprite from the
 * array for the corner type, indexed by the direction enum's integer value. It then shifts the
 * piece toward the cell edge or corner given by the direction and, for straight pieces, the A/B
 * half. A corner type outside Line, OutSide and InSide leaves the object untouched.
 */
using UnityEngine;

public class CornerObj : MonoBehaviour
{
    /// <summary>
    /// 内角 所有方向
    /// </summary>
    public Sprite[] InteriorCorner;
    /// <summary>
    /// 直线角 所有方向
    /// </summary>
    public Sprite[] LineCorner;
    /// <summary>
    /// 外角落 所有方向
    /// </summary>
    public Sprite[] OutSidelCorner;
    /// <summary>
    /// Half a candy's width once Awake has run; every offset below is this unit or half of it.
    /// </summary>
    float CornerSzie = 0.342f;


    void Awake()
    {
        CornerSzie = DataManager.CandySzie / 2;
    }


    public void InitCorner(int row, int col, CornerType cornerType, CornerDirectionType cornerDirectionType, CornerABType cornerABType)
    {
        //直线传送带角
        if (cornerType == CornerType.Line)
        {
            transform.localPosition = DataManager.Instance.GetPositionByRowCol(row, col);
            // Each sprite array is indexed by the integer value of CornerDirectionType, so it
            // needs an entry, in enum order, for every direction that is passed in.
            GetComponent<SpriteRenderer>().sprite = LineCorner[(int)cornerDirectionType];
            if (cornerDirectionType == CornerDirectionType.Left)
            {
                if (cornerABType == CornerABType.A)
                {
                    // Straight pieces sit a full unit out on the named edge, and A/B slide them
                    // half a unit along it: with a unit of 0.342, Left A moves by (-0.342, -0.171)
                    // and Left B by (-0.342, 0.171). Any other CornerABType value leaves the piece
                    // at the cell position.
                    transform.localPosition += new Vector3(-CornerSzie, -CornerSzie / 2, 0);
                }
                else if (cornerABType == CornerABType.B)
                {
                    transform.localPosition += new Vector3(-CornerSzie, CornerSzie / 2, 0);
                }
            }
            // Top and Bot edges swap the axes: the full unit goes on y and A/B choose the -x or +x
            // half.
            if (cornerDirectionType == CornerDirectionType.Top)
            {
                if (cornerABType == CornerABType.A)
                {
                    transform.localPosition += new Vector3(-CornerSzie / 2, CornerSzie, 0);
                }
                else if (cornerABType == CornerABType.B)
                {
                    transform.localPosition += new Vector3(CornerSzie / 2, CornerSzie, 0);
                }
            }
            if (cornerDirectionType == CornerDirectionType.Right)
            {
                if (cornerABType == CornerABType.A)
                {
                    transform.localPosition += new Vector3(CornerSzie, -CornerSzie / 2, 0);
                }
                else if (cornerABType == CornerABType.B)
                {
                    transform.localPosition += new Vector3(CornerSzie, CornerSzie / 2, 0);
                }
            }
            if (cornerDirectionType == CornerDirectionType.Bot)
            {
                if (cornerABType == CornerABType.A)
                {
                    transform.localPosition += new Vector3(-CornerSzie / 2, -CornerSzie, 0);
                }
                else if (cornerABType == CornerABType.B)
                {
                    transform.localPosition += new Vector3(CornerSzie / 2, -CornerSzie, 0);
                }
            }
        }
        //外角
        if (cornerType == CornerType.OutSide)
        {
            // Each corner type resets localPosition first, so the offsets below never add up
            // across repeated InitCorner calls.
            transform.localPosition = DataManager.Instance.GetPositionByRowCol(row, col);
            GetComponent<SpriteRenderer>().sprite = OutSidelCorner[(int)cornerDirectionType];
            if (cornerDirectionType == CornerDirectionType.Left)
            {
                // Outside corners move a full unit on both axes to a cell corner: with +y up, Left
                // goes to top-left, Bot to bottom-left, Top to top-right and Right to
                // bottom-right.
                transform.localPosition += new Vector3(-CornerSzie, CornerSzie, 0);
            }
            if (cornerDirectionType == CornerDirectionType.Bot)
            {
                transform.localPosition += new Vector3(-CornerSzie, -CornerSzie, 0);
            }
            if (cornerDirectionType == CornerDirectionType.Top)
            {
                transform.localPosition += new Vector3(CornerSzie, CornerSzie, 0);
            }
            if (cornerDirectionType == CornerDirectionType.Right)
            {
                transform.localPosition += new Vector3(CornerSzie, -CornerSzie, 0);
            }
        }
        //内角
        if (cornerType == CornerType.InSide)
        {
            transform.localPosition = DataManager.Instance.GetPositionByRowCol(row, col);
            GetComponent<SpriteRenderer>().sprite = InteriorCorner[(int)cornerDirectionType];
            if (cornerDirectionType == CornerDirectionType.Left)
            {
                // Inside corners use the same diagonals with the vertical sign flipped from the
                // outside case, so Left goes to bottom-left here and Bot to top-left.
                transform.localPosition += new Vector3(-CornerSzie, -CornerSzie, 0);
            }
            if (cornerDirectionType == CornerDirectionType.Bot)
            {
                transform.localPosition += new Vector3(-CornerSzie, CornerSzie, 0);
            }
            if (cornerDirectionType == CornerDirectionType.Top)
            {
                transform.localPosition += new Vector3(CornerSzie, -CornerSzie, 0);
            }
            if (cornerDirectionType == CornerDirectionType.Right)
            {
                transform.localPosition += new Vector3(CornerSzie, CornerSzie, 0);
            }

        }

    }
}
