/*
 * Places the shared character at a level's start point, resets the level's child objects, shows
 * one mood layer, and moves background objects in parallax with the main camera. Awake caches the
 * camera and the editor-placed background positions. OnEnable reparents the character, shows the
 * controls and calls the virtual ResetLevelVariables, which restores the character, the camera,
 * the Happy layer and the background positions. After that, LateUpdate moves each background
 * object every frame by how far the camera has moved since that reset, scaled by that object's
 * speed. Subclasses override Awake and ResetLevelVariables and call the base version first.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public int LevelId;
    public Transform StartingPoint;
    public Transform CommonLayer;
    public Transform HappyLayer;
    public Transform SkepticalLayer;
    public Transform BraveLayer;
    public Transform[] BackgroundObjects;
    /// <summary>
    /// Parallel to BackgroundObjects and read with the same index in LateUpdate, so it needs at
    /// least as many entries.
    /// </summary>
    public float[] BackgroundObjectSpeeds;
    /// <summary>
    /// The layer chosen by the last SetActiveMood call; null until the first call.
    /// </summary>
    public Transform ActiveMoodLayer { get; set; }

    /// <summary>
    /// Captured once in Awake, before any reset, so the positions placed in the scene stay the
    /// reference for resets and for parallax.
    /// </summary>
    private Vector3[] _backgroundObjectInitialPositions;
    /// <summary>
    /// Camera position at the last reset, used as the zero point for the parallax offset.
    /// </summary>
    private Vector3 _firstCameraPos;
    private Transform _cameraTransform;
    protected CharacterBehaviour CharacterBehaviour;

    protected virtual void Awake()
    {
        _cameraTransform = Camera.main.transform;
        CharacterBehaviour = GGJ2014.Instance.CharacterBehaviour;

        _backgroundObjectInitialPositions = new Vector3[BackgroundObjects.Length];
        for (int i = 0; i < BackgroundObjects.Length; i++)
        {
            _backgroundObjectInitialPositions[i] = BackgroundObjects[i].position;
        }
    }

    protected virtual void OnEnable()
    {
        // Enable character
        CharacterBehaviour.transform.parent = transform;
        // The character is reparented before it is activated, so the localPosition set during the
        // reset is relative to this level.
        CharacterBehaviour.gameObject.SetActive(true);

        GGJ2014.Instance.GameController.ShowControllers();
        GGJ2014.Instance.GameController.PauseButton.SetActive(true);

        // Passing true marks a full reset, and overrides use this flag to decide whether an intro
        // sequence runs.
        ResetLevelVariables(true);
    }



    protected virtual void OnDisable()
    {
    }

    public virtual void ResetLevelVariables(bool isReset = false)
    {
        // Clears any speech bubble left over from before the reset.
        SpeakingBubbleController.DestroyBubble();

        GameObjectBehaviour[] gameObjects = GetComponentsInChildren<GameObjectBehaviour>();
        foreach (GameObjectBehaviour behaviour in gameObjects)
        {
            behaviour.ResetVariables();
        }

        // Set character to starting position
        CharacterBehaviour.transform.localPosition = StartingPoint.localPosition;
        CharacterBehaviour.transform.localRotation = Quaternion.Euler(0, 180, 0);
        CharacterBehaviour.ResetLevelVariables(isReset);

        // Set main camera start position
        if (Camera.main != null)
        {
            // The camera is reset to the world origin and that position is stored, so the parallax
            // offset starts at zero.
            Camera.main.transform.position = Vector3.zero;

            // Store camera behaviour variables
            _firstCameraPos = Camera.main.transform.position;
        }

        // Change mood layer to initial mood
        SetActiveMood(CharacterMoods.Happy, true);
        for (int i = 0; i < BackgroundObjects.Length; i++)
        {
            // Background objects go back to their Awake positions, which matches the zero parallax
            // offset set just above.
            BackgroundObjects[i].position = _backgroundObjectInitialPositions[i];
        }
    }

    private void LateUpdate()
    {
        for (int i = 0; i < BackgroundObjects.Length; i++)
        {
            // Example: the camera has moved from (0,0,0) to (200,0,0), the speed is 0.5 and the
            // initial position is (10,5,0), so the object goes to (110,5,0). A speed of 1 moves
            // the object with the camera and a speed of 0 keeps it still.
            BackgroundObjects[i].position = (_cameraTransform.position - _firstCameraPos) * BackgroundObjectSpeeds[i] + _backgroundObjectInitialPositions[i];
        }
    }

    public Transform GetMoodLayer(CharacterMoods mood)
    {
        switch (mood)
        {
            case CharacterMoods.Happy:
                return HappyLayer;
            case CharacterMoods.Brave:
                return BraveLayer;
            case CharacterMoods.Skeptical:
                return SkepticalLayer;
            default:
                return null;
        }
    }

    public void SetActiveMood(CharacterMoods mood, bool activate)
    {
        if (ActiveMoodLayer != null)
            CloseActiveMood();

        ActiveMoodLayer = GetMoodLayer(mood);
        // With activate false the layer is still recorded as active but stays hidden.
        ActiveMoodLayer.gameObject.SetActive(activate);
    }

    public void CloseActiveMood()
    {
        ActiveMoodLayer.gameObject.SetActive(false);
    }

    public void ChangeBackgroundObjectsColor(CharacterMoods mood)
    {
        if (BackgroundObjects.Length > 0)
        {
            // A mood with no case below keeps this default color, which is transparent black.
            var color = new Color();
            switch (mood)
            {
                case CharacterMoods.Happy:
                    color = Color.magenta;
                    break;
                case CharacterMoods.Skeptical:
                    color = Color.yellow;
                    break;
                case CharacterMoods.Brave:
                    color = Color.red;
                    break;
            }

            foreach (var layer in BackgroundObjects)
            {
                // Each background object needs a UISprite component.
                layer.GetComponent<UISprite>().color = color;
            }
        }
    }
}
