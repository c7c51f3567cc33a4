/*
 * Finds which UI image lies under a screen point, for touch checks.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameControllerStart : MonoBehaviour
{
    public static GameControllerStart Instance;

    private void Awake()
    {
        Instance = this;
    }

    //点击检测: the topmost UI image under the screen point, or null
    public GameObject TouchChecker(Vector3 mousePosition)
    {
        GameObject hit = null;
        // Tests every Image in the scene after converting the point into that image's local space.
        // The last match found is returned, or null when none contains the point.
        foreach (Image image in FindObjectsOfType<Image>())
        {
            if (((RectTransform)image.transform).rect.Contains(image.transform.InverseTransformPoint(mousePosition)))
            {
                hit = image.gameObject;
            }
        }
        return hit;
    }
}
