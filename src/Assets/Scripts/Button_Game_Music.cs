/*
 * Shows and toggles the global music flag, keeping the button's icon and label in step with it.
 */
using UnityEngine;

public class Button_Game_Music : MonoBehaviour
{
    public UISprite IconSprite;
    public UILabel ButtonLabel;

    private const string ButtonOffSpriteName = "ButtonMusicOff";
    private const string ButtonOnSpriteName = "ButtonMusicOn";

    private const string LabelOffText = "Music: Off";
    private const string LabelOnText = "Music: On";

    void OnEnable()
    {
        // Refreshing on enable means the button shows the current flag even if it changed while
        // the button was hidden.
        IconSprite.spriteName = GGJ2014.Instance.IsMusicOn ? ButtonOnSpriteName : ButtonOffSpriteName;
        ButtonLabel.text = GGJ2014.Instance.IsMusicOn ? LabelOnText : LabelOffText;
    }

    void OnClick()
    {
        GGJ2014.Instance.IsMusicOn = !GGJ2014.Instance.IsMusicOn;
        // Reuses the refresh so the icon and label show the value just flipped.
        OnEnable();
    }
}
