/*
 * Stores a pressed flag that UI events toggle and CarControl2 polls each frame.
 */
using UnityEngine;

public class CheckInput : MonoBehaviour {

    public bool isButtonPressed;

    public void ButtonPressed()
    {
        isButtonPressed = true;
    }

    public void ButtonNotPressed()
    {
        isButtonPressed = false;
    }
}
