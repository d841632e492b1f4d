/*
 * Fills the level-selection labels for whichever slider item is centered, and opens the game
 * window for that level when an item is selected. Both slider events are subscribed in OnEnable
 * and removed in OnDisable, so the handlers do not pile up when the menu is enabled again.
 * _selectedLevel is the zero-based index shared by the centering handler and the selection
 * handler.
 */
using UnityEngine;

public class LevelSelectionController : MonoBehaviour {

    public VallarixSlider LevelSlider;
    public UILabel LevelNameLabel;
    public UILabel LevelDescLabel;
    public UILabel LevelFastestLabel;
    public UILabel LevelHighscoreLabel;
    public UILabel LevelPuzzleLabel;

    /// <summary>
    /// Zero-based and starts at 0. It keeps its value while the menu is disabled, so the same level
    /// is shown when the menu reopens.
    /// </summary>
    private int _selectedLevel;
    /// <summary>
    /// The name and description arrays are indexed by the slider item index, so the slider can't
    /// have more items than these arrays have entries.
    /// </summary>
    private readonly string[] _levelNames = { "Welcome To The Jungle!", "Opening Chakras!", "A New Hope!", "Pursuit Of Happyness", "Eternal Sunshine Of Spotless Mind!" };
    private readonly string[] _levelDescs = {"Welcome to mysterious realm of human feelings. You will discover how our moods effect our sight of environment and our approaches to problems we encounter!",
                                             "Chakras are the most important gateways of controlling your moods. So that you must open your chakras to control your moods easily!",
                                             "As you can see you are capable of doing great things when you combine your powers, you are the hope of human kind. Now go and improve your skills!",
                                             "Pursuit Of Happyness", "Eternal Sunshine Of Spotless Mind!" };

	
    // Loading level information when enabled
	private void OnEnable ()
    {
        // Labels are filled before the handlers are subscribed, which shows the remembered level
        // right away.
        LoadLevelInformation(_selectedLevel);
        LevelSlider.SliderMenuItemSelected += SliderMenuItemSelected;
        LevelSlider.CenteredSliderMenuItemChanged += CenteredSliderMenuItemChanged;
	}

    private void OnDisable()
    {
        LevelSlider.SliderMenuItemSelected -= SliderMenuItemSelected;
        LevelSlider.CenteredSliderMenuItemChanged -= CenteredSliderMenuItemChanged;
    }

    private void SliderMenuItemSelected(VallarixSliderMenuItem item)
    {
        // The zero-based index is stored unchanged as the current level id.
        GGJ2014.Instance.CurrentLevelId = _selectedLevel;
        GGJ2014.Instance.OpenWindow(GGJ2014Windows.Game);
    }

    private void CenteredSliderMenuItemChanged(VallarixSliderMenuItem item)
    {
        _selectedLevel = item.Index;
        LoadLevelInformation(item.Index);
    }

    private void LoadLevelInformation(int levelId)
    {
        // Index 0 is shown as "Level 1".
        LevelNameLabel.text = string.Format("{0} (Level {1})", _levelNames[levelId], levelId + 1);
        LevelDescLabel.text = _levelDescs[levelId];

        // A stored time of zero means there is no record yet, so a dash is shown instead.
        if (GGJ2014.Instance.FastestTimes[levelId] == 0)
            LevelFastestLabel.text = string.Format("Fastest Turn: -");
        else
            LevelFastestLabel.text = string.Format("Fastest Turn: {0} seconds", GGJ2014.Instance.FastestTimes[levelId]);

        LevelHighscoreLabel.text = string.Format("Highscore: {0}", GGJ2014.Instance.Highscores[levelId]);
        // Shows collected pieces out of the total for the level, for example "3/5".
        LevelPuzzleLabel.text = string.Format("Puzzle Pieces: {0}/{1}", GGJ2014.Instance.CollectedPuzzles[levelId].Count, GGJ2014.Instance.PuzzlePieceCounts[levelId]);
    }
}
