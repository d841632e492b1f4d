/*
 * Drives a touch-controlled platformer character. Finger events from VallarixGestureManager
 * raycast against layer mask 512 to pick a left or right on-screen button. FixedUpdate turns the
 * pressed button into horizontal velocity, applies gravity, and probes layer mask 256 with short
 * raycasts so that GameObjectBehaviour objects can react. Update then adds both velocities to
 * localPosition. Vertical velocity and CurrentInteraction drive each other through their setters.
 * Animation flags and mood are kept as Animator parameters. A fatal FireBehaviour touch runs
 * DieControl, which either resets the level or ends the game.
 */
using System;
using System.Collections;
using UnityEngine;

public class CharacterBehaviour : MonoBehaviour
{
    /// <summary>
    /// Subtracted from vertical velocity on each fixed step while the state is Falling.
    /// </summary>
    public float JumpGravity;
    /// <summary>
    /// Subtracted from vertical velocity on each fixed step while the state is Rising.
    /// </summary>
    public float DownGravity;
    public float JumpSpeed;
    public float MovementSpeed;
    public RaycastHit Hit;
    private int _lives;
    public CharacterInteractions Interaction;
    public Animator CharacterAnimation;
    public ObjectDirections PlayerCurrentDirection;
    /// <summary>
    /// Move stops horizontal motion while this equals PlayerCurrentDirection. FixedUpdate sets it
    /// back to None when the horizontal probe hits nothing.
    /// </summary>
    public ObjectDirections CollidedDirection;
    public MainAxes CollidedAxis;
    private Transform _currentSelectedMovementButton;
    private CharacterInteractions _currentInteraction;
    /// <summary>
    /// Counts the jumps since the last landing. Jump stops adding impulse once the count has passed
    /// 1, and the OnGround transition sets it back to 0.
    /// </summary>
    private int _jumpCount;
    private Vector3 _verticalMovementVector;
    private Vector3 _horizontalMovementVector;
    public static event Action ChangeModeButtonPressed;

    #region Properties
    public int Lives
    {
        get { return _lives; }
        // Every assignment refreshes the life sprites, including the reset to 3 and each decrement
        // in DieControl.
        set
        {
            _lives = value;
            GGJ2014.Instance.GameController.ReloadLifeSprites();
        }
    }

    public bool IsMovementButtonPressed { get; set; }
    public bool IsLeftButton { get; set; }
    public bool RotateWhileMoving { get; set; }
    public bool CanWalkSelf { get; set; }
    public bool IsCharacterDead { get; set; }

    public Transform CurrentSelectedMovementButton
    {
        get { return _currentSelectedMovementButton; }
        // Tweens the old button's parent back to scale 1 and the new one up to 1.1 over 0.05
        // seconds. The new value is dereferenced without a check, so the callers pass only a hit
        // transform.
        set
        {
            if (_currentSelectedMovementButton != null)
            {
                TweenScale.Begin(_currentSelectedMovementButton.parent.gameObject, 0.05f, new Vector3(1, 1, 1));
            }
            _currentSelectedMovementButton = value;
            TweenScale.Begin(_currentSelectedMovementButton.parent.gameObject, 0.05f, new Vector3(1.1f, 1.1f, 1.1f));
        }
    }

    public CharacterInteractions CurrentInteraction
    {
        get { return _currentInteraction; }
        // Keeps the public Interaction field in step with this property, then applies the entry
        // effects for the new state.
        set
        {
            _currentInteraction = value;
            Interaction = value;

            InitializeCurrenInteraction();
        }
    }

    public bool IsMoving
    {
        get { return CharacterAnimation.GetBool("IsMoving"); }
        set { CharacterAnimation.SetBool("IsMoving", value); }
    }

    public bool IsJumping
    {
        get { return CharacterAnimation.GetBool("IsJumping"); }
        set { CharacterAnimation.SetBool("IsJumping", value); }
    }

    public CharacterMoods CurrentMood
    {
        // The mood is stored as the Animator integer "CurrentState" and cast back to the enum when
        // read.
        get { return (CharacterMoods)CharacterAnimation.GetInteger("CurrentState"); }
        set
        {
            Debug.Log(value);
            CharacterAnimation.SetInteger("CurrentState", (int)value);
            ColorManager.ChangeColor(value);
        }
    }
    public Vector3 VerticalMovementVector
    {
        get { return _verticalMovementVector; }
        // The sign of y picks the state: negative gives Falling, positive gives Rising. A y of
        // exactly zero leaves the state as it is, so the zero velocity set while entering OnGround
        // does not undo the landing.
        set
        {
            _verticalMovementVector = value;
            if (_verticalMovementVector.y < 0.0f)
            {
                CurrentInteraction = CharacterInteractions.Falling;
            }
            else if (_verticalMovementVector.y > 0.0f)
            {
                CurrentInteraction = CharacterInteractions.Rising;
            }
        }
    }
    #endregion

    /// <summary>
    /// The character starts airborne and Falling, so gravity pulls it down until some collision
    /// sets OnGround.
    /// </summary>
    private void Awake()
    {
        PlayerCurrentDirection = ObjectDirections.Right;
        CurrentInteraction = CharacterInteractions.Falling;
        IsJumping = true;
        CanWalkSelf = true;

        VallarixGestureManager.OnFingerDown += VallarixGestureManager_OnFingerDown;
        VallarixGestureManager.OnDragMove += VallarixGestureManager_OnDragMove;
        VallarixGestureManager.OnFingerUp += VallarixGestureManager_OnFingerUp;
    }

    void VallarixGestureManager_OnFingerUp(Vector2 fingerPos)
    {
        // A release counts only if a movement button was pressed, so other taps do not stop
        // movement.
        if (IsMovementButtonPressed == false) return;

        IsMovementButtonPressed = false;
        if (CurrentSelectedMovementButton != null)
        {
            TweenScale.Begin(CurrentSelectedMovementButton.parent.gameObject, 0.05f, new Vector3(1, 1, 1));
        }
        
        if (IsMoving)
        {
            IsMoving = false;
        }

        _horizontalMovementVector = Vector3.zero;
    }

    void VallarixGestureManager_OnFingerDown(Vector2 fingerpos)
    {
        IsMovementButtonPressed = false;
        // The ray starts one unit back from the finger's world point and travels 100 units along
        // +Z. Only layer mask 512 is tested, which keeps the ray on the control buttons.
        if (Physics.Raycast(Camera.main.ScreenToWorldPoint(fingerpos) - Vector3.forward, Vector3.forward, out Hit, 100.0f,
            512))
        {
            if (Hit.transform.tag == "RightButton" || Hit.transform.tag == "LeftButton")
            {
                CurrentSelectedMovementButton = Hit.transform;
                IsMovementButtonPressed = true;
                // Only two tags reach this line, so any tag other than RightButton means left.
                IsLeftButton = Hit.transform.tag != "RightButton";
            }
        }
    }

    void VallarixGestureManager_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (Physics.Raycast(Camera.main.ScreenToWorldPoint(fingerPos) - Vector3.forward, Vector3.forward, out Hit, 100.0f,
            512))
        {
            // Dragging within the same button changes nothing and triggers no new tween. Sliding
            // onto the other button switches direction without lifting the finger.
            if (CurrentSelectedMovementButton == Hit.transform) return;

            if (Hit.transform.tag == "RightButton" || Hit.transform.tag == "LeftButton")
            {
                CurrentSelectedMovementButton = Hit.transform;
                IsMovementButtonPressed = true;
                IsLeftButton = Hit.transform.tag != "RightButton";
            }
        }
    }

    private void OnEnable()
    {
        RotateWhileMoving = true;
        FireBehaviour.CharacterTouched += FireBehaviour_CharacterTouched;
    }

    private void OnDisable()
    {
        FireBehaviour.CharacterTouched -= FireBehaviour_CharacterTouched;
    }

    private void Update()
    {
        // Velocities are in units per second. For example, 240 horizontal at 0.02 seconds per
        // frame moves the character 4.8 units.
        transform.localPosition += (_horizontalMovementVector + VerticalMovementVector) * Time.deltaTime;
    }

    private void FixedUpdate()
    {
        if (CurrentInteraction != CharacterInteractions.OnGround)
        {
            if (CurrentInteraction == CharacterInteractions.Falling)
            {
                VerticalMovementVector -= new Vector3(0f, (JumpGravity * Time.fixedDeltaTime), 0f);
            }
            else if (CurrentInteraction == CharacterInteractions.Rising)
            {
                VerticalMovementVector -= new Vector3(0f, (DownGravity * Time.fixedDeltaTime), 0f);
            }
        }

        RaycastHit hit;
        // Probes 0.075 units along Vector2.right scaled by the facing direction's integer value.
        if (Physics.Raycast(transform.position, (int)PlayerCurrentDirection * Vector2.right, out hit, 0.075f, 256))
        {
            GameObjectBehaviour behaviour = hit.transform.GetComponent<GameObjectBehaviour>();
            if (behaviour != null)
            {
                behaviour.OnCollide(MainAxes.Horizontal);
            }
        }
        else
        {
            CollidedDirection = ObjectDirections.None;
        }

        // The vertical probe points along Vector2.up scaled by the state's integer value and
        // reaches 0.15 units.
        if (Physics.Raycast(transform.position, (int)CurrentInteraction * Vector2.up, out hit, 0.15f, 256))
        {
            GameObjectBehaviour behaviour = hit.transform.GetComponent<GameObjectBehaviour>();
            if (behaviour != null)
            {
                behaviour.OnCollide(MainAxes.Vertical);
            }
        }
        // If nothing is within 0.2 units below a grounded character, it walked off an edge, so it
        // starts falling again.
        if (CurrentInteraction == CharacterInteractions.OnGround && Physics.Raycast(transform.position, -Vector2.up, out hit, 0.2f, 256) == false)
        {
            CurrentInteraction = CharacterInteractions.Falling;
            IsJumping = true;
        }

        if (IsMovementButtonPressed)
        {
            if (IsLeftButton)
            {
                if (RotateWhileMoving)
                {
                    // Facing left uses 0° about Y, and facing right uses 180°. This happens only
                    // while RotateWhileMoving is set.
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                PlayerCurrentDirection = ObjectDirections.Left;
            }
            else
            {
                if (RotateWhileMoving)
                {
                    transform.localRotation = Quaternion.Euler(0, 180, 0);
                }
                PlayerCurrentDirection = ObjectDirections.Right;
            }
            Move();
            if (!IsMoving)
            {
                IsMoving = true;
            }
        }
        else
        {
            // When CanWalkSelf is false, the function returns before the horizontal vector is
            // zeroed, so motion set elsewhere continues without a button held.
            if (!CanWalkSelf) return;
            if (IsMoving)
            {
                IsMoving = false;
            }

            _horizontalMovementVector = Vector3.zero;
        }
    }

    private void Move()
    {
        if (CollidedDirection != PlayerCurrentDirection)
        {
            CollidedDirection = ObjectDirections.None;
            // The speed is scaled by the facing direction's integer value, so the enum value sets
            // both the sign and the size.
            _horizontalMovementVector = Vector3.right * ((int)PlayerCurrentDirection * MovementSpeed);
        }
        else
        {
            _horizontalMovementVector = Vector3.zero;
        }
    }

    private void InitializeCurrenInteraction()
    {
        switch (CurrentInteraction)
        {
            case CharacterInteractions.OnGround:
                VerticalMovementVector = Vector3.zero;
                _jumpCount = 0;
                // Each entry into OnGround also raises localPosition by 10 units.
                transform.localPosition += new Vector3(0, 10.0f);
                break;
            case CharacterInteractions.Rising:

                break;
            case CharacterInteractions.Falling:

                break;
            default:
                break;
        }
    }

    public void Jump()
    {
        // Counts of 0 and 1 pass, so at most two jumps happen between landings.
        if (_jumpCount > 1) return;

        IsJumping = true;
        _jumpCount++;
        // Upward speed is kept and downward speed is dropped before the impulse is added. With
        // JumpSpeed 800 from rest, the first jump gives 1.0×800 = 800. A second jump adds 0.8×800
        // = 640 to whatever upward speed remains.
        VerticalMovementVector = (Math.Max(VerticalMovementVector.y, 0) + (1.2f - (_jumpCount * 0.2f)) * JumpSpeed) * Vector3.up;
    }

    /// <summary>
    /// Cycles Happy to Skeptical to Brave and back to Happy, using ++ on the enum order. Each step
    /// sets the speeds for the new mood: 800/240 for Skeptical, 880/280 for Brave, and 800/240
    /// again for Happy. Any other mood skips the switch but still notifies the level and raises the
    /// event.
    /// </summary>
    public void Change()
    {
        switch (CurrentMood)
        {
            case CharacterMoods.Happy:
                CurrentMood++;
                JumpSpeed = 800f;
                MovementSpeed = 240f;
                break;
            case CharacterMoods.Skeptical:
                CurrentMood++;
                JumpSpeed = 880f;
                MovementSpeed = 280f;
                break;
            case CharacterMoods.Brave:
                CurrentMood = CharacterMoods.Happy;
                JumpSpeed = 800f;
                MovementSpeed = 240f;
                break;
            default:
                break;
        }
        GGJ2014.Instance.SelectedLevel.SetActiveMood(CurrentMood, true);

        if (ChangeModeButtonPressed != null)
            ChangeModeButtonPressed();
    }

    public void ResetLevelVariables(bool resetLives = false)
    {
        collider.enabled = true;
        IsCharacterDead = false;
        IsMoving = false;
        IsJumping = false;
        CurrentMood = CharacterMoods.Happy;
        // The backing fields are written directly, so the VerticalMovementVector setter does not
        // change CurrentInteraction. Interaction state and jump count are left as they are.
        _verticalMovementVector = Vector3.zero;
        _horizontalMovementVector = Vector3.zero;
        if (resetLives)
        {
            Lives = 3;
        }
    }

    public IEnumerator DieControl()
    {
        GGJ2014.Instance.GameController.DeadLabel.gameObject.SetActive(true);
        // Lives is decremented before the check, so a character entering with 1 life reaches Die.
        Lives--;
        IsCharacterDead = true;
        GGJ2014.Instance.GameController.HideControllers();
        GGJ2014.Instance.GameController.PauseButton.gameObject.SetActive(false);
        // WaitForSeconds uses scaled time, so the two-second pause assumes timeScale is not 0.
        yield return new WaitForSeconds(2.0f);
        GGJ2014.Instance.GameController.DeadLabel.gameObject.SetActive(false);
        if (Lives > 0)
        {
            DecreaseLife();
        }
        else
        {
            Die();
        }
    }

    public void DecreaseLife()
    {
        GGJ2014.Instance.SelectedLevel.ResetLevelVariables(false);
    }

    private void Die()
    {
        // A timeScale of 0 stops scaled time and fixed steps, freezing the game behind the
        // game-over window.
        Time.timeScale = 0;
        GGJ2014.Instance.GameController.OpenChildWindow(GameChildWindows.GameOverMenu);
    }

    #region Events

    private void FireBehaviour_CharacterTouched(FireBehaviour behaviour)
    {
        if (behaviour.IsFatal)
        {
            // The coroutine is started by name, and each fatal touch starts another one.
            StartCoroutine("DieControl");
        }
    }

    #endregion
}
