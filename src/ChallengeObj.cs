using UnityEngine;
using UnityEngine.UI;

public class ChallengeObj : MonoBehaviour
{
    public GameObject jiesuo;
    public Text H24Text;
    private int challengeId;
    private int slot;

    public void InitObj(int id, int index)
    {
        challengeId = id;
        slot = index;
    }

    public void Resbtn2()
    {
    }
}
