/*
 * Holds the board's sprite tables and effect prefabs for other code to read. It also shows a toast
 * that hides itself two seconds after the latest message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Sprite tables and effect prefabs of the board, and the toast message.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance;
    public Sprite[] TopSprite;
    public Sprite[] CandySprite;
    public Sprite[] BarrierSprite;
    public Sprite[] IceSprite;
    public Sprite[] CellSprite;
    public GameObject par_door_in;
    public GameObject par_door_out;
    public GameObject Toast;
    public Text ToastText;

    void Awake()
    {
        Instance = this;
        Toast.SetActive(false);
    }

    public void ShowToast(string txt)
    {
        ToastText.text = txt;
        Toast.SetActive(true);
        // Stops the pending hide so that a new message gets its full two seconds; this component
        // starts no other coroutine.
        StopAllCoroutines();
        StartCoroutine(HideToast());
    }

    IEnumerator HideToast()
    {
        yield return new WaitForSeconds(2f);
        Toast.SetActive(false);
    }
}
