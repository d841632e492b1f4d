/*
 * On click, tells the shared character to perform its change action, as Left Control does.
 */
using UnityEngine;

public class Button_Game_Change : MonoBehaviour
{
    void OnClick()
    {
        GGJ2014.Instance.CharacterBehaviour.Change();
    }
}
