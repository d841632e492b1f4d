/*
 * Runs the second level: the character walks in and trades a chain of speech bubbles with the
 * master, who then moves away, and after that the player crosses a flower yard, learns the mood
 * button and brings back a key. Dialogue stages are chained through
 * SpeakingBubbleOperationCompleted, and each handler removes itself and subscribes the next. A
 * single trigger handler stays subscribed while the level is enabled and picks its action by
 * trigger name. The base OnEnable runs the reset, which starts the intro, before this override
 * places MasterTransform and hides the pause button. Reset clears the key state, places the master
 * and always restarts the intro, whatever isReset is.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class Level_2 : LevelController
{
    public Transform MasterCurryTransform;
    public Transform KeyTransform;

    /// <summary>
    /// Set by the GetKey trigger, read by the KeyCheck trigger, and cleared on every reset.
    /// </summary>
    private bool _isKeyCollected;

    protected override void Awake()
    {
        base.Awake();
        LevelId = 2;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // MasterTransform is a separate object from MasterCurryTransform. It is placed at x 150 at
        // the start point's height, then hidden during the dialogue.
        GGJ2014.Instance.MasterTransform.parent = transform;
        GGJ2014.Instance.MasterTransform.localPosition = new Vector3(150, StartingPoint.localPosition.y, 0);

        // Runs after the base OnEnable has shown the pause button, so the button ends up hidden.
        GGJ2014.Instance.GameController.PauseButton.SetActive(false);

        // Paired with the removal in OnDisable, so exactly one subscription exists while the level
        // is enabled.
        TriggerBehavior.CharacterTouched += TriggerBehavior_CharacterTouched;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        TriggerBehavior.CharacterTouched -= TriggerBehavior_CharacterTouched;
    }

    public override void ResetLevelVariables(bool isReset = false)
    {
        base.ResetLevelVariables(isReset);

        _isKeyCollected = false;
        KeyTransform.gameObject.SetActive(false);

        CharacterBehaviour.Change();
        CharacterBehaviour.Change();
        
        GGJ2014.Instance.SmoothCamera.target = null;

        GGJ2014.Instance.GameController.HideControllers();

        // The master goes back to a fixed local spot and the same 180-degree facing given to the
        // character.
        MasterCurryTransform.localPosition = new Vector3(160, 124);
        MasterCurryTransform.localRotation = Quaternion.Euler(0, 180, 0);
        MasterCurryTransform.gameObject.SetActive(true);

        // Unlike the first level, the intro starts on every reset, including the reset with false.
        StartCoroutine(FirstAnimation());
    }

    private IEnumerator FirstAnimation()
    {
        CharacterBehaviour.CanWalkSelf = false;
        // SetActiveMood hides the Happy layer that the base reset showed and shows the Brave
        // layer.
        SetActiveMood(CharacterMoods.Brave, true);

        // Drives the character right on each fixed step until x reaches 0.
        while (CharacterBehaviour.transform.localPosition.x < 0)
        {
            GGJ2014.Instance.CharacterBehaviour.IsLeftButton = false;
            GGJ2014.Instance.CharacterBehaviour.IsMovementButtonPressed = true;
            yield return new WaitForFixedUpdate();
        }

        CharacterBehaviour.CanWalkSelf = true;

        GGJ2014.Instance.CharacterBehaviour.IsMovementButtonPressed = false;
        GGJ2014.Instance.SmoothCamera.target = GGJ2014.Instance.CharacterBehaviour.transform;

        SpeakingBubbleController.SpeakingBubbleOperationCompleted += FirstMessageToMasterCompleted;
        SpeakingBubbleController.CreateBubble("Master! I have made it this far! On my way I have faced strange happenings and experienced complex emotions...", GGJ2014.Instance.CharacterBehaviour.transform, new Vector3(80, 30), 5, true, false, 1f);
    }

    private void FirstMessageToMasterCompleted()
    {
        SpeakingBubbleController.SpeakingBubbleOperationCompleted -= FirstMessageToMasterCompleted;
        SpeakingBubbleController.SpeakingBubbleOperationCompleted += SecondMessageToMasterCompleted;
        SpeakingBubbleController.CreateBubble("... Master! Lend me your wisdom so that I can complete my journey.", GGJ2014.Instance.CharacterBehaviour.transform, new Vector3(80, 30), 3, true, false, 1f);
    }

    private void SecondMessageToMasterCompleted()
    {
        SpeakingBubbleController.SpeakingBubbleOperationCompleted -= SecondMessageToMasterCompleted;
        SpeakingBubbleController.SpeakingBubbleOperationCompleted += FirstMessageFromMasterCompleted;
        SpeakingBubbleController.CreateBubble("Don't be afraid child! I shall teach you all I know because I know that you are worthy.", MasterCurryTransform, new Vector3(90, 30), 4, true, false, 1f);
        // MasterTransform is hidden while MasterCurryTransform speaks, and the next two handlers
        // do the same.
        GGJ2014.Instance.MasterTransform.gameObject.SetActive(false);
    }

    private void FirstMessageFromMasterCompleted()
    {
        SpeakingBubbleController.SpeakingBubbleOperationCompleted -= FirstMessageFromMasterCompleted;
        SpeakingBubbleController.SpeakingBubbleOperationCompleted += SecondMessageFromMasterCompleted;
        // The master turns to face the other way and the bubble offset is mirrored to -90. Both
        // are restored at the next stage.
        MasterCurryTransform.localRotation = Quaternion.Euler(0, 0, 0);
        SpeakingBubbleController.CreateBubble("I will teach you that, we don't see things as they are but we are! You will learn to control your emotions and use them in your needs.", MasterCurryTransform, new Vector3(-90, 20), 5, true, false, 1f, true);
        GGJ2014.Instance.MasterTransform.gameObject.SetActive(false);
    }

    private void SecondMessageFromMasterCompleted()
    {
        SpeakingBubbleController.SpeakingBubbleOperationCompleted -= SecondMessageFromMasterCompleted;
        SpeakingBubbleController.SpeakingBubbleOperationCompleted += ThirdMessageFromMasterCompleted;
        MasterCurryTransform.localRotation = Quaternion.Euler(0, 180, 0);
        SpeakingBubbleController.CreateBubble("For your first test, meet me at the down hill, across the flower yard!", MasterCurryTransform, new Vector3(90, 30), 3, true, false, 1f);
        GGJ2014.Instance.MasterTransform.gameObject.SetActive(false);
    }

    private void ThirdMessageFromMasterCompleted()
    {
        SpeakingBubbleController.SpeakingBubbleOperationCompleted -= ThirdMessageFromMasterCompleted;
        StartCoroutine(SecondAnimation());
    }

    private IEnumerator SecondAnimation()
    {
        // 31 steps of (15,15) move the master 465 units right and 465 up before the right control
        // appears.
        for (int i = 0; i < 31; i++)
        {
            MasterCurryTransform.localPosition += new Vector3(15, 15);
            yield return new WaitForFixedUpdate();
        }

        GGJ2014.Instance.GameController.ShowController(GamepadControllers.RightButton);
    }

    private void TriggerBehavior_CharacterTouched(string triggerName)
    {
        if (triggerName.Equals("BeforeFlowerYard", StringComparison.InvariantCultureIgnoreCase))
        {
            // Stops forced movement and moves the master to (1700,-180), past the yard, to wait
            // there.
            CharacterBehaviour.IsMovementButtonPressed = false;
            MasterCurryTransform.localPosition = new Vector3(1700, -180);
            SpeakingBubbleController.SpeakingBubbleOperationCompleted += BeforeFlowerYardCompleted;
            SpeakingBubbleController.CreateBubble("What is this? Where is the flowers master was talking about?", GGJ2014.Instance.CharacterBehaviour.transform, new Vector3(80, 30), 3, true, false, 1f);
        }
        else if (triggerName.Equals("AfterFlowerYard", StringComparison.InvariantCultureIgnoreCase))
        {
            StartCoroutine(AfterFlowerYardAnimation());
        }
        else if (triggerName.Equals("Dead", StringComparison.InvariantCultureIgnoreCase))
        {
            // DieControl is started on the character, so that coroutine runs on the character's
            // object and not on this level.
            CharacterBehaviour.StartCoroutine(CharacterBehaviour.DieControl());
        }
        else if (triggerName.Equals("GetKey", StringComparison.InvariantCultureIgnoreCase))
        {
            _isKeyCollected = true;
            // The key is hidden on pickup, and the flag stays true until the next reset.
            KeyTransform.gameObject.SetActive(false);
        }
        else if (triggerName.Equals("KeyCheck", StringComparison.InvariantCultureIgnoreCase))
        {
            // With the key, a bubble plays and then the congratulations window opens. Without it,
            // the key is shown so the player can go and find it.
            if (_isKeyCollected)
            {
                SpeakingBubbleController.SpeakingBubbleOperationCompleted += KeyFoundCompleted;
                SpeakingBubbleController.CreateBubble("Thank you really much!", GGJ2014.Instance.CharacterBehaviour.transform, new Vector3(80, 30), 3, false, false, 1f);
            }
            else
            {
                KeyTransform.gameObject.SetActive(true);
                SpeakingBubbleController.CreateBubble("I have lost my key while walking in thorns! Can you find it for me?", GGJ2014.Instance.CharacterBehaviour.transform, new Vector3(80, 30), 3, false, false, 1f);
            }
        }
        else if (triggerName.Equals("FearOfDeath", StringComparison.InvariantCultureIgnoreCase))
        {
            // The hint appears only when the mood isn't Brave, and it has no completion handler.
            if (CharacterBehaviour.CurrentMood != CharacterMoods.Brave)
                SpeakingBubbleController.CreateBubble("Hmm, I really need some courage to jump from here!", GGJ2014.Instance.CharacterBehaviour.transform, new Vector3(80, 30), 2, false, true, 0.5f);
        }
    }

    private void KeyFoundCompleted()
    {
        SpeakingBubbleController.SpeakingBubbleOperationCompleted -= KeyFoundCompleted;
        GGJ2014.Instance.GameController.OpenChildWindow(GameChildWindows.CongratulationsMenu);
    }

    private void BeforeFlowerYardCompleted()
    {
        SpeakingBubbleController.SpeakingBubbleOperationCompleted -= BeforeFlowerYardCompleted;
        // The first mood-button press hides the button again, and that handler then unsubscribes.
        CharacterBehaviour.ChangeModeButtonPressed += CharacterBehaviour_ChangeModeButtonPressed;
        GGJ2014.Instance.GameController.ShowController(GamepadControllers.MoodButton);
    }

    private IEnumerator AfterFlowerYardAnimation()
    {
        GGJ2014.Instance.GameController.HideControllers();
        CharacterBehaviour.CanWalkSelf = false;
        // Walks the character to x 1620, just short of the master at 1700.
        while (CharacterBehaviour.transform.localPosition.x < 1620)
        {
            GGJ2014.Instance.CharacterBehaviour.IsLeftButton = false;
            GGJ2014.Instance.CharacterBehaviour.IsMovementButtonPressed = true;
            yield return new WaitForFixedUpdate();
        }

        CharacterBehaviour.CanWalkSelf = true;
        GGJ2014.Instance.CharacterBehaviour.IsMovementButtonPressed = false;

        SpeakingBubbleController.SpeakingBubbleOperationCompleted += AfterFlowerYardCompleted;
        SpeakingBubbleController.CreateBubble("As you can see, even thorns are tiny beautiful flowers when you set your mood right!", MasterCurryTransform, new Vector3(90, 30), 4, true, false, 1f);
    }

    private void AfterFlowerYardCompleted()
    {
        SpeakingBubbleController.SpeakingBubbleOperationCompleted -= AfterFlowerYardCompleted;
        SpeakingBubbleController.SpeakingBubbleOperationCompleted += AfterFlowerYardCompleted2;
        SpeakingBubbleController.CreateBubble("You can use B button to set your mood! You can see 'instructions' for more information!", MasterCurryTransform, new Vector3(90, 30), 4, true, false, 1f);
    }

    private void AfterFlowerYardCompleted2()
    {
        SpeakingBubbleController.SpeakingBubbleOperationCompleted -= AfterFlowerYardCompleted2;
        StartCoroutine(AfterFlowerYardAnimation2());
    }

    private IEnumerator AfterFlowerYardAnimation2()
    {
        // 81 steps of (10,20) move the master 810 units right and 1620 up, and then all controls
        // and the pause button are shown.
        for (int i = 0; i < 81; i++)
        {
            MasterCurryTransform.localPosition += new Vector3(10, 20);
            yield return new WaitForFixedUpdate();
        }

        GGJ2014.Instance.GameController.ShowControllers();
        GGJ2014.Instance.GameController.PauseButton.gameObject.SetActive(true);
    }

    private void CharacterBehaviour_ChangeModeButtonPressed()
    {
        CharacterBehaviour.ChangeModeButtonPressed -= CharacterBehaviour_ChangeModeButtonPressed;
        GGJ2014.Instance.GameController.HideController(GamepadControllers.MoodButton);
    }
}
