using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FingerController : MonoBehaviour {
    private Vector2 downPos;
    private void OnFingerDown(FingerDownEvent e) {
        // Events are ignored whenever more than one touch is active, so only single-finger input
        // reaches the logging below.
        if(Input.touchCount > 1) {
            return;
        }

        Debug.Log(e.Position);
    }
    private void OnFingerUp(FingerUpEvent e) {
        if(Input.touchCount > 1) {
            return;
        }
    }
    private void OnFingerMove(FingerMotionEvent e) {
        // Same multi-touch guard as in the down handler.
        if(Input.touchCount > 1) {
            return;
        }

        Debug.Log(e.Position);
    }
}
