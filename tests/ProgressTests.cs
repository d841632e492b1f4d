/*
 * Checks that level results and gathered puzzle pieces outlive a restart: one Play saves them into
 * a temporary folder, and a second Play opened on that folder must load them and show them on the
 * level selection screen.
 */
using Xunit;

public class ProgressTests
{
    [Fact]
    public void CompletionAndPuzzlePiecesAreSavedAndShownAfterARestart()
    {
        string folder;
        using (Play play = new Play())
        {
            folder = play.Folder;
            play.Game.CurrentLevelId = 1;
            play.Game.ProcessLevelCompletionData(120, 95);
            // This run scores lower and is slower, so level 1 must keep 120 and 95.
            play.Game.ProcessLevelCompletionData(80, 110);
            play.Game.GatherPuzzlePiece(8);
        }

        using (Play play = new Play(folder))
        {
            Assert.Equal(120, play.Game.Highscores[1]);
            Assert.Equal(95, play.Game.FastestTimes[1]);
            Assert.Equal(new[] { 8 }, play.Game.CollectedPuzzles[1]);
            string screen = play.Run("click LevelSelectionButton", "click Level2", "look");
            Assert.Contains("\"Fastest Turn: 95 seconds\"", screen);
            Assert.Contains("\"Highscore: 120\"", screen);
            Assert.Contains("\"Puzzle Pieces: 1/6\"", screen);
        }
    }
}
