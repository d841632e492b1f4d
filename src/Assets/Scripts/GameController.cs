/*
 * Runs the in-game overlay: pause, resume, restart, the pause, game-over and congratulations
 * panels, the life icons and the on-screen controls. Only one child panel is tracked at a time.
 * Opening one hides the controls and shows the panel container; closing one brings the controls
 * back and hides the container. Pausing sets Time.timeScale to 0, and resume, restart and
 * disabling the object each set it back to 1.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public GameObject[] Controllers;
    public GameObject PauseMenu;
    public GameObject PauseButton;
    public GameObject ChildWindows;
    public GameObject GameOverMenu;
    public GameObject CongratulationsMenu;
    public GameObject[] LifeSprites;
    public GameObject DeadLabel;
    private GameChildWindows _activeChildWindow;

    private void Awake()
    {
        // Awake runs once, so the controls start hidden only on first activation; after that,
        // CloseChildWindow shows them.
        HideControllers();
    }

    private void OnDisable()
    {
        Time.timeScale = 1;
        // Leaving the game window while paused therefore leaves neither an open panel nor frozen
        // time behind.
        CloseChildWindow(_activeChildWindow);
    }

    public void PauseGame()
    {
        OpenChildWindow(GameChildWindows.PauseMenu);
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        CloseChildWindow(GameChildWindows.PauseMenu);
        Time.timeScale = 1;
    }

    public void RestartGame()
    {
        // Closes whichever panel is open, so restart works from pause, game over or
        // congratulations.
        CloseChildWindow(_activeChildWindow);
        Time.timeScale = 1;
        GGJ2014.Instance.SelectedLevel.ResetLevelVariables(true);
    }

    public void OpenChildWindow(GameChildWindows window)
    {
        // Recorded so that CloseChildWindow(_activeChildWindow) hides the right panel; opening a
        // second panel replaces this record without hiding the first.
        _activeChildWindow = window;
        HideControllers();
        ChildWindows.SetActive(true);
        switch (window)
        {
            case GameChildWindows.PauseMenu:
                PauseMenu.SetActive(true);
                break;
            case GameChildWindows.GameOverMenu:
                GameOverMenu.SetActive(true);
                break;
            case GameChildWindows.CongratulationsMenu:
                CongratulationsMenu.SetActive(true);
                break;
        }
    }

    public void CloseChildWindow(GameChildWindows window)
    {
        // The controls come back even if the named panel was not open.
        ShowControllers();
        switch (window)
        {
            case GameChildWindows.PauseMenu:
                PauseMenu.SetActive(false);
                break;
            case GameChildWindows.GameOverMenu:
                GameOverMenu.SetActive(false);
                break;
            case GameChildWindows.CongratulationsMenu:
                CongratulationsMenu.SetActive(false);
                break;
        }

        ChildWindows.SetActive(false);
    }

    public void ReloadLifeSprites()
    {
        for (int i = 0; i < LifeSprites.Length; i++)
        {
            GameObject sprite = LifeSprites[i];
            // Icon i shows when Lives is at least i + 1; for example, 2 lives with 3 icons shows
            // icons 0 and 1 and hides icon 2.
            if (GGJ2014.Instance.CharacterBehaviour.Lives >= i + 1)
            {
                sprite.SetActive(true);
            }
            else
            {
                sprite.SetActive(false);
            }
        }
    }

    public void HideControllers()
    {
        foreach (GameObject controller in Controllers)
        {
            controller.SetActive(false);
        }
    }

    public void HideController(GamepadControllers controller)
    {
        // The enum value is used as an index, so Controllers must be ordered to match
        // GamepadControllers.
        Controllers[(int)controller].SetActive(false);
    }

    public void ShowControllers()
    {
        foreach (GameObject controller in Controllers)
        {
            controller.SetActive(true);
        }
    }

    public void ShowController(GamepadControllers controller)
    {
        Controllers[(int)controller].SetActive(true);
    }
}
