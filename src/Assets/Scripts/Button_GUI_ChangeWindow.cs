/*
 * On click, asks the game singleton to open the window picked in the inspector.
 */
using UnityEngine;

public class Button_GUI_ChangeWindow : MonoBehaviour {
    public GGJ2014Windows Window;

    void OnClick()
    {
        GGJ2014.Instance.OpenWindow(Window);
    }
}
