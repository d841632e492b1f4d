/*
 * On click, opens the pause menu through the game controller, which also freezes time.
 */
using UnityEngine;

public class Button_Game_Pause : MonoBehaviour
{
    void OnClick()
    {
        GGJ2014.Instance.GameController.PauseGame();
    }
}
