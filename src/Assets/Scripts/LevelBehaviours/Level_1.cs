/*
 * Runs the first level as a scripted tutorial made of stages. Each stage subscribes the next
 * handler to a static event, and each handler unsubscribes itself first so it runs only once.
 * Coroutines drive the character right by setting its movement flags on every physics step until
 * it passes an x threshold, then show speech bubbles. Touching fire, darkness and a wall, then
 * entering named triggers, moves the story forward and reveals the left, right and jump controls
 * one at a time. ResetLevelVariables removes every handler this class adds, so a reset or disable
 * never leaves an old stage armed.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class Level_1 : LevelController
{
    public Transform HiddenBlock;

    protected override void Awake()
    {
        base.Awake();
        // Set after base.Awake, so it replaces any value set in the Inspector.
        LevelId = 1;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // A reset with false on disable removes the static handlers and hides the block without
        // starting the intro.
        ResetLevelVariables(false);
    }

    public override void ResetLevelVariables(bool isReset = false)
    {
        base.ResetLevelVariables(isReset);

        // This override runs from the base OnEnable after ShowControllers, so the intro starts
        // with every control hidden.
        GGJ2014.Instance.GameController.HideControllers();
        GGJ2014.Instance.GameController.PauseButton.SetActive(false);

        // The camera stops following while the scripted walk-in runs and starts again once the
        // walk ends.
        GGJ2014.Instance.SmoothCamera.target = null;

        // Removing a handler that isn't subscribed does nothing, so these four lines work no
        // matter which stage was reached.
        FireBehaviour.CharacterTouched -= CharacterTouchedFire;
        GroundBehaviour.CharacterTouched -= CharacterTouchedWall;
        TriggerBehavior.CharacterTouched -= CharacterTouchedTrigger;
        DarknessBehaviour.CharacterTouched -= CharacterTouchedDarkness;

        HiddenBlock.gameObject.SetActive(false);

        // Only the full reset from OnEnable replays the intro, not the reset from OnDisable.
        if (isReset)
            StartCoroutine(FirstAnimation());
    }

    private IEnumerator FirstAnimation()
    {
        // The script takes over walking and presses "right" on every fixed step until
        // localPosition.x reaches 0. The loop is skipped if the character already starts at x 0 or
        // beyond.
        GGJ2014.Instance.CharacterBehaviour.CanWalkSelf = false;
        while (CharacterBehaviour.transform.localPosition.x < 0)
        {
            GGJ2014.Instance.CharacterBehaviour.IsLeftButton = false;
            GGJ2014.Instance.CharacterBehaviour.IsMovementButtonPressed = true;
            yield return new WaitForFixedUpdate();
        }

        GGJ2014.Instance.CharacterBehaviour.CanWalkSelf = true;
        GGJ2014.Instance.CharacterBehaviour.IsMovementButtonPressed = false;

        GGJ2014.Instance.SmoothCamera.target = GGJ2014.Instance.CharacterBehaviour.transform;

        // The completion handler is subscribed before the bubble is created, so the completion is
        // not missed.
        SpeakingBubbleController.SpeakingBubbleOperationCompleted += FirstAnimationBubbleCompleted;
        SpeakingBubbleController.CreateBubble("I'm almost there! I will meet my master and complete his way of teachings.", GGJ2014.Instance.CharacterBehaviour.transform, new Vector3(80, 50), 4, true, false, 1, false);
    }

    private void FirstAnimationBubbleCompleted()
    {
        SpeakingBubbleController.SpeakingBubbleOperationCompleted -= FirstAnimationBubbleCompleted;
        StartCoroutine(SecondAnimation());
    }

    private IEnumerator SecondAnimation()
    {
        GGJ2014.Instance.CharacterBehaviour.CanWalkSelf = false;
        // Three forced walks in a row, to x 300, 1000 and 1550, with a bubble after each one.
        while (CharacterBehaviour.transform.localPosition.x < 300)
        {
            GGJ2014.Instance.CharacterBehaviour.IsLeftButton = false;
            GGJ2014.Instance.CharacterBehaviour.IsMovementButtonPressed = true;
            yield return new WaitForFixedUpdate();
        }
        // This bubble has no completion handler, so the walk keeps going while it shows.
        SpeakingBubbleController.CreateBubble("Such a beautiful place!", GGJ2014.Instance.CharacterBehaviour.transform, new Vector3(80, 50), 1, false, true, 1, false);

        while (CharacterBehaviour.transform.localPosition.x < 1000)
        {
            GGJ2014.Instance.CharacterBehaviour.IsLeftButton = false;
            GGJ2014.Instance.CharacterBehaviour.IsMovementButtonPressed = true;
            yield return new WaitForFixedUpdate();
        }
        GGJ2014.Instance.CharacterBehaviour.CanWalkSelf = true;
        GGJ2014.Instance.CharacterBehaviour.IsMovementButtonPressed = false;
        SpeakingBubbleController.CreateBubble("Hmm...", GGJ2014.Instance.CharacterBehaviour.transform, new Vector3(80, 50), 1, false, true, 1, false);
        // The player has control for 1.1 seconds before the script takes over again.
        yield return new WaitForSeconds(1.1f);
        GGJ2014.Instance.CharacterBehaviour.CanWalkSelf = false;
        while (CharacterBehaviour.transform.localPosition.x < 1550)
        {
            GGJ2014.Instance.CharacterBehaviour.IsLeftButton = false;
            GGJ2014.Instance.CharacterBehaviour.IsMovementButtonPressed = true;
            yield return new WaitForFixedUpdate();
        }
        GGJ2014.Instance.CharacterBehaviour.CanWalkSelf = true;
        GGJ2014.Instance.CharacterBehaviour.IsMovementButtonPressed = false;
        SpeakingBubbleController.SpeakingBubbleOperationCompleted += SecondAnimationBubbleCompleted;
        SpeakingBubbleController.CreateBubble("I'm not sure if this is the right path... Maybe I should go back?", GGJ2014.Instance.CharacterBehaviour.transform, new Vector3(80, 50), 3, true, false, 1, false);
    }

    private void SecondAnimationBubbleCompleted()
    {
        SpeakingBubbleController.SpeakingBubbleOperationCompleted -= SecondAnimationBubbleCompleted;
        GGJ2014.Instance.CharacterBehaviour.Change();
        GGJ2014.Instance.GameController.ShowController(GamepadControllers.LeftButton);

        // Fire only counts from this point on, so touching it earlier does nothing.
        FireBehaviour.CharacterTouched += CharacterTouchedFire;
    }

    private void CharacterTouchedFire(FireBehaviour behaviour)
    {
        FireBehaviour.CharacterTouched -= CharacterTouchedFire;

        // Turned off while ThirdAnimation pushes the character right, and turned back on once the
        // 20 steps end.
        GGJ2014.Instance.CharacterBehaviour.RotateWhileMoving = false;

        StartCoroutine(ThirdAnimation());

        GGJ2014.Instance.GameController.HideController(GamepadControllers.LeftButton);
    }

    private IEnumerator ThirdAnimation()
    {

        CharacterBehaviour.Jump();
        CharacterBehaviour.Jump();

        // Forces rightward movement for exactly 20 fixed steps.
        for (int i = 0; i < 20; i++)
        {
            GGJ2014.Instance.CharacterBehaviour.IsLeftButton = false;
            GGJ2014.Instance.CharacterBehaviour.IsMovementButtonPressed = true;
            yield return new WaitForFixedUpdate();
        }
        GGJ2014.Instance.CharacterBehaviour.RotateWhileMoving = true;
        GGJ2014.Instance.CharacterBehaviour.IsMovementButtonPressed = false;
        SpeakingBubbleController.CreateBubble("Ouch...", GGJ2014.Instance.CharacterBehaviour.transform, new Vector3(80, 50), 1, false, true, 0.3f);
        yield return new WaitForSeconds(0.9f);
        SpeakingBubbleController.SpeakingBubbleOperationCompleted += ThirdAnimationBubbleCompleted;
        SpeakingBubbleController.CreateBubble("Where did all this shrubbery come from? Maybe this is a sign! I cannot go back, I must finish this journey!", GGJ2014.Instance.CharacterBehaviour.transform, new Vector3(80, 50), 6, true, false, 1, false);
    }

    private void ThirdAnimationBubbleCompleted()
    {
        SpeakingBubbleController.SpeakingBubbleOperationCompleted -= ThirdAnimationBubbleCompleted;

        // The darkness stage and the right control are only enabled after this bubble finishes.
        DarknessBehaviour.CharacterTouched += CharacterTouchedDarkness;
        GGJ2014.Instance.GameController.ShowController(GamepadControllers.RightButton);
    }

    private void CharacterTouchedDarkness()
    {
        DarknessBehaviour.CharacterTouched -= CharacterTouchedDarkness;

        SpeakingBubbleController.SpeakingBubbleOperationCompleted += DarknessBubbleCompleted;
        SpeakingBubbleController.CreateBubble("I cannot stop here! I must overcome my fears! I must be brave to enter this cave.", GGJ2014.Instance.CharacterBehaviour.transform, new Vector3(80, 50), 4, true, false, 1, false);
    }

    private void DarknessBubbleCompleted()
    {
        SpeakingBubbleController.SpeakingBubbleOperationCompleted -= DarknessBubbleCompleted;
        GGJ2014.Instance.CharacterBehaviour.Change();

        GroundBehaviour.CharacterTouched += CharacterTouchedWall;
        // The trigger handler does not unsubscribe itself, so both named triggers can fire again
        // and again until the next reset.
        TriggerBehavior.CharacterTouched += CharacterTouchedTrigger;
    }

    private void CharacterTouchedTrigger(string triggerName)
    {
        // Names are compared case-insensitively, and any other trigger name is ignored.
        if (triggerName.Equals("StopCamera", StringComparison.InvariantCultureIgnoreCase))
        {
            GGJ2014.Instance.SmoothCamera.target = null;
        }
        else if (triggerName.Equals("Gateway", StringComparison.InvariantCultureIgnoreCase))
        {
            GGJ2014.Instance.GameController.OpenChildWindow(GameChildWindows.CongratulationsMenu);
        }
    }

    private void CharacterTouchedWall()
    {
        // Only the first wall touch shows the jump hint.
        GroundBehaviour.CharacterTouched -= CharacterTouchedWall;

        SpeakingBubbleController.SpeakingBubbleOperationCompleted += JumpBubbleCompleted;
        SpeakingBubbleController.CreateBubble("Hmm.. How can I go up there? If only I could jump!", GGJ2014.Instance.CharacterBehaviour.transform, new Vector3(80, 50), 3, true, false, 1, false);
    }

    private void JumpBubbleCompleted()
    {
        SpeakingBubbleController.SpeakingBubbleOperationCompleted -= JumpBubbleCompleted;

        // Reveals the hidden block together with the jump and left controls.
        HiddenBlock.gameObject.SetActive(true);
        GGJ2014.Instance.GameController.ShowController(GamepadControllers.JumpButton);
        GGJ2014.Instance.GameController.ShowController(GamepadControllers.LeftButton);
    }
}
