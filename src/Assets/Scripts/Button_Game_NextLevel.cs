/*
 * On click, advances the level index and reopens the game window, which loads Levels at that
 * index.
 */
using UnityEngine;

public class Button_Game_NextLevel : MonoBehaviour
{
    void OnClick()
    {
        GGJ2014.Instance.CurrentLevelId++;
        GGJ2014.Instance.OpenWindow(GGJ2014Windows.Game);
    }
}
