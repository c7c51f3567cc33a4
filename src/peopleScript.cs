/*
 * Puts the player's Facebook profile picture on this object's Image when FaceBookApi reports a
 * login, on Start or whenever ShowImage runs again.
 */
using UnityEngine;

public class peopleScript : MonoBehaviour {
    public static peopleScript action;
    // Use this for initialization
    void Start () {

        action = this;

        ShowImage();

    }


    public void ShowImage()
    {
        if (FaceBookApi.Action.bLoginState())
            try
            {
                // Any exception here, such as a missing Image component, leaves the sprite
                // unchanged.
                gameObject.GetComponent<UnityEngine.UI.Image>().sprite = FaceBookApi.Action.MyFacebookImage;
            }
            catch(System.Exception)
            {
            }

    }
    // Update is called once per frame
    void Update () {
	
	}
}
