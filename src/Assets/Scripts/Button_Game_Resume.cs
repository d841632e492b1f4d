/*
 * On click, closes the pause menu through the game controller and restores normal time.
 */
using UnityEngine;

public class Button_Game_Resume : MonoBehaviour
{
    void OnClick()
    {
        GGJ2014.Instance.GameController.ResumeGame();
    }
}
