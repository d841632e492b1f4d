/*
 * Shows and toggles the global sound flag, keeping the button's icon and label in step with it.
 */
using UnityEngine;

public class Button_Game_Sound : MonoBehaviour
{
    public UISprite IconSprite;
    public UILabel ButtonLabel;

    private const string ButtonOffSpriteName = "ButtonSoundOff";
    private const string ButtonOnSpriteName = "ButtonSoundOn";

    private const string LabelOffText = "Sound: Off";
    private const string LabelOnText = "Sound: On";

    void OnEnable()
    {
        // Refreshing on enable means the button shows the current flag even if it changed while
        // the button was hidden.
        IconSprite.spriteName = GGJ2014.Instance.IsSoundOn ? ButtonOnSpriteName : ButtonOffSpriteName;
        ButtonLabel.text = GGJ2014.Instance.IsSoundOn ? LabelOnText : LabelOffText;
    }

    void OnClick()
    {
        GGJ2014.Instance.IsSoundOn = !GGJ2014.Instance.IsSoundOn;
        // Reuses the refresh so the icon and label show the value just flipped.
        OnEnable();
    }
}
