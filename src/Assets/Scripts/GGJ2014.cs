/*
 * Acts as the central singleton. It switches between windows, passes keyboard input to the
 * character during play, and keeps per-level progress in a JSON file. Awake publishes Instance,
 * sizes the score and time tables to the level list and loads saved data, so Levels must be filled
 * before it runs. OpenWindow always closes the active window first, and opening the game window
 * activates the level at CurrentLevelId. Puzzle pickups and level results update the in-memory
 * tables and then rewrite the whole save file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GGJ2014 : MonoBehaviour
{
    public float ScreenSizeHalved;
    public SmoothCamera2D SmoothCamera;
    public CharacterBehaviour CharacterBehaviour;
    public MainMenuController MainMenuController;
    public CreditsController CreditsController;
    public LevelSelectionController LevelSelectionController;
    public GameController GameController;
    public InstructionsController InstructionsController;
    public PuzzleController PuzzleController;
    public Transform MasterTransform;

    public bool IsSoundOn;
    public bool IsMusicOn;

    public int[] Highscores;
    public int[] FastestTimes;
    public int[] PuzzlePieceCounts;
    /// <summary>
    /// Maps a level index to its collected piece ids; Awake creates one empty list for each level.
    /// </summary>
    public Dictionary<int, List<int>> CollectedPuzzles;
    /// <summary>
    /// Holds every collected piece id from all levels in one list. This class never allocates it,
    /// so it must already exist before LoadData or GatherPuzzlePiece add to it.
    /// </summary>
    public List<int> CollectedPuzzlesList;

    public List<LevelController> Levels;

    int LevelCount { get { return Levels.Count; } }

    public LevelController SelectedLevel { get; set; }
    public int CurrentLevelId { get; set; }

    /// <summary>
    /// Records the window OpenWindow must close next; Update ignores input unless it is Game.
    /// </summary>
    private GGJ2014Windows _activeWindow;

    public static GGJ2014 Instance;

    private void Update()
    {
        // Left wins when both arrows are held because it is checked first. Movement stops only on
        // a key release while CanWalkSelf is true; otherwise the pressed flag stays set.
        if (_activeWindow != GGJ2014Windows.Game) return;
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            CharacterBehaviour.IsLeftButton = true;
            CharacterBehaviour.IsMovementButtonPressed = true;
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            CharacterBehaviour.IsLeftButton = false;
            CharacterBehaviour.IsMovementButtonPressed = true;
        }
        else if(CharacterBehaviour.CanWalkSelf && (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow)))
        {
            CharacterBehaviour.IsMovementButtonPressed = false;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            CharacterBehaviour.Jump();
        }

        if (Input.GetKeyDown(KeyCode.LeftControl))
        {
            CharacterBehaviour.Change();
        }
    }

    private void Awake()
    {
        // Assigned first so other scripts can reach the singleton once Awake has run.
        Instance = this;

        Highscores = new int[LevelCount];
        FastestTimes = new int[LevelCount];
        CollectedPuzzles = new Dictionary<int, List<int>>();
        // Each level index gets a list up front because GatherPuzzlePiece and LoadData index the
        // dictionary directly.
        for (var i = 0; i < LevelCount; i++)
        {
            CollectedPuzzles.Add(i, new List<int>());
        }
        // Runs after the tables exist because it writes into them.
        LoadData();
    }

    public void OpenWindow(GGJ2014Windows window)
    {
        // For Game this hides the old SelectedLevel. Example: NextLevel raises the id from 0 to 1,
        // so level 0 is hidden here and level 1 is then shown.
        CloseWindow(_activeWindow);
        _activeWindow = window;
        switch (window)
        {
            case GGJ2014Windows.MainMenu:
                MainMenuController.gameObject.SetActive(true);
                break;
            case GGJ2014Windows.LevelSelection:
                LevelSelectionController.gameObject.SetActive(true);
                break;
            case GGJ2014Windows.Game:
                GameController.gameObject.SetActive(true);
                // The level is fixed here, so changing CurrentLevelId later has no effect until
                // Game is reopened.
                SelectedLevel = Levels[CurrentLevelId];
                SelectedLevel.gameObject.SetActive(true);

                break;
            case GGJ2014Windows.Credits:
                CreditsController.gameObject.SetActive(true);
                break;
            case GGJ2014Windows.Instructions:
                InstructionsController.gameObject.SetActive(true);
                break;
            case GGJ2014Windows.Puzzle:
                PuzzleController.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    public void CloseWindow(GGJ2014Windows window)
    {
        switch (window)
        {
            case GGJ2014Windows.MainMenu:
                MainMenuController.gameObject.SetActive(false);
                break;
            case GGJ2014Windows.LevelSelection:
                LevelSelectionController.gameObject.SetActive(false);
                break;
            case GGJ2014Windows.Game:
                // Hides the level chosen when Game was opened, not the one at the current id.
                SelectedLevel.gameObject.SetActive(false);
                GameController.gameObject.SetActive(false);
                break;
            case GGJ2014Windows.Credits:
                CreditsController.gameObject.SetActive(false);
                break;
            case GGJ2014Windows.Instructions:
                InstructionsController.gameObject.SetActive(false);
                break;
            case GGJ2014Windows.Puzzle:
                PuzzleController.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    public void GatherPuzzlePiece(int pieceId)
    {
        // Writes to both collections and keeps a repeated id a second time, then saves at once.
        CollectedPuzzles[CurrentLevelId].Add(pieceId);
        CollectedPuzzlesList.Add(pieceId);
        SaveData();
    }
    
    public void ProcessLevelCompletionData(int score, int time) 
    {
        // Only a strictly higher score replaces the stored one; a tie keeps it.
        if (score > Highscores[CurrentLevelId])
        {
            Highscores[CurrentLevelId] = score;            
        }

        // Zero means no time yet, so the first completion always records one. Example: stored 0
        // and time 42 gives 42; a later 50 leaves 42.
        if (FastestTimes[CurrentLevelId] == 0 || time < FastestTimes[CurrentLevelId])
        {
            FastestTimes[CurrentLevelId] = time;
        }

        SaveData();
    }

    public void SaveData()
    {
        // Builds one object keyed by the level index as text ("0", "1", ...), each entry holding
        // highscore, fastest and a puzzles array; the file is overwritten every time.
        var levelObj = new JSONObject();
        for (var i = 0; i < LevelCount; i++)
        {
            var dataObj = new JSONObject();
            dataObj.Add("highscore", new JSONValue(Highscores[i]));
            dataObj.Add("fastest", new JSONValue(FastestTimes[i]));
            var collection = new JSONArray();
            foreach (var collectedPuzzle in CollectedPuzzles[i])
            {
                collection.Add(new JSONValue(collectedPuzzle));
            }

            dataObj.Add("puzzles", new JSONValue(collection));
            levelObj.Add(string.Format("{0}", i), new JSONValue(dataObj));
        }

        File.WriteAllText(Path.Combine(Application.persistentDataPath, "leveldata.txt"), levelObj.ToString());
    }

    public void LoadData()
    {
        if (File.Exists(Path.Combine(Application.persistentDataPath, "leveldata.txt")) == false)
        {
            // On first run, writes the zeroed defaults so the file exists next time.
            SaveData();
            return;
        }

        var levelObj = JSONObject.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "leveldata.txt")));

        for (var i = 0; i < LevelCount; i++)
        {
            var dataObj = levelObj.GetObject(string.Format("{0}", i));
            // Levels missing from the file keep their defaults, so a file covering fewer levels
            // than the list still loads.
            if (dataObj == null) continue;

            // Numbers are cast to int, which drops any fraction.
            Highscores[i] = (int)dataObj.GetNumber("highscore");
            FastestTimes[i] = (int)dataObj.GetNumber("fastest");

            var collection = dataObj.GetArray("puzzles");
            // Ids are appended to what is already held, so a second load would store them twice.
            foreach (var puzzles in collection)
            {
                CollectedPuzzles[i].Add((int)puzzles.Number);
                CollectedPuzzlesList.Add((int)puzzles.Number);
            }
        }
    }
}
