/*
 * Receives the left control's press state and takes no action on it; the arrow keys in
 * GGJ2014.Update drive movement.
 */
using UnityEngine;

public class Button_Game_Left : MonoBehaviour {
    public void OnPress(bool isDown)
    {
    }
}
