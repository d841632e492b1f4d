/*
 * On click, makes the shared character jump, the same action the Space key triggers.
 */
using UnityEngine;

public class Button_Game_Jump : MonoBehaviour
{
    public void OnClick()
    {
        GGJ2014.Instance.CharacterBehaviour.Jump();
    }
}
