/*
 * On click, restores normal time, which pausing sets to zero, then opens the main menu.
 */
using UnityEngine;

public class Button_Game_MainMenu : MonoBehaviour
{
    void OnClick()
    {
        Time.timeScale = 1;
        GGJ2014.Instance.OpenWindow(GGJ2014Windows.MainMenu);
    }
}
