/*
 * On click, closes any open game panel and resets the current level through the game controller.
 */
using UnityEngine;

public class Button_Game_Restart : MonoBehaviour
{
    void OnClick()
    {
        GGJ2014.Instance.GameController.RestartGame();
    }
}
