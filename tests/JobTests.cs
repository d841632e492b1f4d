/*
 * Plays the game end to end in the example's command language. Each test opens a Play, feeds it
 * command lines, and checks the text that Look or Run returns, the saved leveldata.txt, or state
 * read off play.Game and play.Character. The three script constants are joined into longer runs
 * through Script. Distances and positions are checked as ranges where whole frames make the exact
 * value vary. Each Play is disposed by its using block at the end of its test.
 */
using System.IO;
using UnityEngine;
using Xunit;

// One short test a job, played through the example's scene and commands.
public class JobTests
{
    /// <summary>
    /// Plays level one from the main menu to its end. The story test splits the same commands so
    /// that its wait 3 plus wait 15 makes this script's wait 18.
    /// </summary>
    public const string LevelOne = "click LevelSelectionButton|click Level1|wait 18|hold Left 1.5|wait 8|hold Right 3|wait 4.5|key RightArrow 3|wait 3.5|key LeftArrow 0.5|key Space|key LeftArrow 0.5|wait 1|key Space|key RightArrow 1.2|key RightArrow 1";
    /// <summary>
    /// Drags the level list 500 pixels left (900 to 400) so Level2 is centred before the tap, then
    /// waits 22 seconds into the level.
    /// </summary>
    public const string LevelTwoIntro = "click LevelSelectionButton|drag 900 360 400 360|click Level2|wait 22";
    /// <summary>
    /// Continues level two from where LevelTwoIntro stops, clicking Mood before the second walk.
    /// Without that click, the thorns test's same walk ends in death.
    /// </summary>
    public const string LevelTwoYard = "hold Right 2.5|wait 3|click Mood|hold Right 4|wait 12";

    /// <summary>
    /// Splits on '|' only, which works because no single command contains a '|'.
    /// </summary>
    public static string Script(Play play, string script)
    {
        return play.Run(script.Split('|'));
    }

    /// <summary>
    /// Before any command, the main menu is up and the level list is not. The save file already
    /// holds both levels at zero with empty puzzle lists, keyed "0" then "1", compared byte for
    /// byte.
    /// </summary>
    [Fact]
    public void StartOpensTheMainMenuAndWritesFreshProgress()
    {
        using (Play play = new Play())
        {
            string screen = play.Look();
            Assert.Contains("LevelSelectionButton sprite", screen);
            Assert.DoesNotContain("LevelName", screen);
            string saved = File.ReadAllText(Path.Combine(play.Folder, "leveldata.txt"));
            Assert.Equal("{\"0\":{\"highscore\":0,\"fastest\":0,\"puzzles\":[]},\"1\":{\"highscore\":0,\"fastest\":0,\"puzzles\":[]}}", saved);
        }
    }

    /// <summary>
    /// Each Back returns to the main menu. The last look also checks that the puzzle window's
    /// Piece12 has gone, not only that the menu is back.
    /// </summary>
    [Fact]
    public void MenuButtonsOpenEachWindowAndComeBack()
    {
        using (Play play = new Play())
        {
            Assert.Contains("LevelName", play.Run("click LevelSelectionButton", "look"));
            Assert.Contains("LevelSelectionButton", play.Run("click LevelSelectionBack", "look"));
            Assert.Contains("CreditsLabel", play.Run("click CreditsButton", "look"));
            Assert.Contains("Piece12", play.Run("click CreditsBack", "click PuzzleButton", "look"));
            string screen = play.Run("click PuzzleBack", "look");
            Assert.Contains("LevelSelectionButton", screen);
            Assert.DoesNotContain("Piece12", screen);
        }
    }

    /// <summary>
    /// One click turns sound off and leaves music on. A second sound click and one music click then
    /// give sound on and music off, seen both on screen and in IsMusicOn.
    /// </summary>
    [Fact]
    public void SoundAndMusicButtonsToggleTheirLabelsAndSprites()
    {
        using (Play play = new Play())
        {
            string screen = play.Run("click SoundButton", "look");
            Assert.Contains("SoundLabel \"Sound: Off\"", screen);
            Assert.Contains("SoundIcon sprite ButtonSoundOff", screen);
            Assert.Contains("MusicLabel \"Music: On\"", screen);
            screen = play.Run("click SoundButton", "click MusicButton", "look");
            Assert.Contains("SoundLabel \"Sound: On\"", screen);
            Assert.Contains("SoundIcon sprite ButtonSoundOn", screen);
            Assert.Contains("MusicIcon sprite ButtonMusicOff", screen);
            Assert.False(play.Game.IsMusicOn);
        }
    }

    /// <summary>
    /// A fresh save shows "-" for the fastest turn. The 500-pixel drag and one second of settling
    /// leave Level2 at local x 500.0. Only the start of the position is matched, so y and z are
    /// free.
    /// </summary>
    [Fact]
    public void LevelSelectionCentresADraggedLevelAndStartsItOnATap()
    {
        using (Play play = new Play())
        {
            string screen = play.Run("click LevelSelectionButton", "look");
            Assert.Contains("\"Welcome To The Jungle! (Level 1)\"", screen);
            Assert.Contains("\"Fastest Turn: -\"", screen);
            screen = play.Run("drag 900 360 400 360", "wait 1", "look");
            Assert.Contains("\"Opening Chakras! (Level 2)\"", screen);
            Assert.Contains("Level2 sprite Level2 color (1, 1, 1, 1) at (500.0", screen);
            play.Run("click Level2");
            // The tap both selects level two (index 1) and activates its object.
            Assert.Same(play.Game.Levels[1], play.Game.SelectedLevel);
            Assert.True(play.Game.Levels[1].gameObject.activeSelf);
        }
    }

    /// <summary>
    /// The ranges fit the 280 that MovementSpeed holds in Brave, the mood LevelTwoIntro ends in.
    /// One second at 280 is 280, inside 230 to 290. Half a second back is 140, inside 110 to 150.
    /// </summary>
    [Fact]
    public void PlayingMovesWithKeysAndHeldButtonsWhileTheCameraAndBackgroundFollow()
    {
        using (Play play = new Play())
        {
            Script(play, LevelTwoIntro);
            float start = play.Character.transform.localPosition.x;
            play.Run("hold Right 1");
            float held = play.Character.transform.localPosition.x;
            Assert.InRange(held - start, 230, 290);
            play.Run("key LeftArrow 0.5");
            Assert.InRange(held - play.Character.transform.localPosition.x, 110, 150);
            play.Run("key Space", "wait 0.2");
            // A y above -100 at 0.2 seconds after Space means the jump has lifted the character.
            // Two more seconds bring it back to OnGround.
            Assert.True(play.Character.transform.localPosition.y > -100);
            play.Run("wait 2");
            Assert.Equal(CharacterInteractions.OnGround, play.Character.CurrentInteraction);
            Vector3 camera = Camera.main.transform.position;
            // The camera follows the character's x to 2 decimals. The hills, BackgroundObjects[1],
            // sit at half the camera's x.
            Assert.Equal(play.Character.transform.position.x, camera.x, 2);
            Transform hills = play.Game.SelectedLevel.BackgroundObjects[1];
            Assert.Equal(camera.x * 0.5f, hills.position.x, 3);
        }
    }

    /// <summary>
    /// Each LeftControl steps Brave, Happy, Skeptical, Brave. Happy tints BackgroundObjects[0]
    /// magenta. Skeptical shows as animator state 1, speed 240 and yellow on BackgroundObjects[1].
    /// Brave gives speed 280, jump 880 and red.
    /// </summary>
    [Fact]
    public void MoodsStepThroughSpeedsAnimatorLayersAndTints()
    {
        using (Play play = new Play())
        {
            Script(play, LevelTwoIntro);
            LevelController level = play.Game.SelectedLevel;
            Assert.Equal(CharacterMoods.Brave, play.Character.CurrentMood);
            play.Run("key LeftControl");
            Assert.Equal(CharacterMoods.Happy, play.Character.CurrentMood);
            Assert.True(level.HappyLayer.gameObject.activeSelf);
            Assert.False(level.BraveLayer.gameObject.activeSelf);
            Assert.Equal(Color.magenta, level.BackgroundObjects[0].GetComponent<UISprite>().color);
            play.Run("key LeftControl");
            Assert.Equal(1, play.Character.CharacterAnimation.GetInteger("CurrentState"));
            Assert.Equal(240f, play.Character.MovementSpeed);
            Assert.True(level.SkepticalLayer.gameObject.activeSelf);
            Assert.Equal(Color.yellow, level.BackgroundObjects[1].GetComponent<UISprite>().color);
            play.Run("key LeftControl");
            Assert.Equal(CharacterMoods.Brave, play.Character.CurrentMood);
            Assert.Equal(280f, play.Character.MovementSpeed);
            Assert.Equal(880f, play.Character.JumpSpeed);
            Assert.Equal(Color.red, level.BackgroundObjects[0].GetComponent<UISprite>().color);
        }
    }

    /// <summary>
    /// The level-one script is checked at two points. Before the last part there is no
    /// congratulation yet and the jump hint is showing; after it, the CongratulationsLabel is on
    /// screen.
    /// </summary>
    [Fact]
    public void LevelOneStoryPlaysToCongratulations()
    {
        using (Play play = new Play())
        {
            Assert.Contains("\"I'm almost there! I will meet my master and complete his way of teachings.\"", play.Run("click LevelSelectionButton", "click Level1", "wait 3", "look"));
            Assert.DoesNotContain("Congratulations", Script(play, "wait 15|hold Left 1.5|wait 8|hold Right 3|wait 4.5|key RightArrow 3|look"));
            Assert.Contains("\"Hmm.. How can I go up there? If only I could jump!\"", play.Look());
            Assert.Contains("CongratulationsLabel", Script(play, "wait 3.5|key LeftArrow 0.5|key Space|key LeftArrow 0.5|wait 1|key Space|key RightArrow 1.2|key RightArrow 1|look"));
        }
    }

    /// <summary>
    /// Five stages, from the master's first line to the key and the thanks. Congratulation comes
    /// 3.5 seconds later, and Lives still at 3 shows that the run cost no life. Going back to level
    /// one then clears the CongratulationsLabel.
    /// </summary>
    [Fact]
    public void LevelTwoStoryPlaysToCongratulations()
    {
        using (Play play = new Play())
        {
            Assert.Contains("\"Don't be afraid child! I shall teach you all I know because I know that you are worthy.\"", Script(play, "click LevelSelectionButton|drag 900 360 400 360|click Level2|wait 10|look"));
            Assert.Contains("\"What is this? Where is the flowers master was talking about?\"", Script(play, "wait 12|hold Right 2.5|look"));
            Assert.Contains("\"As you can see, even thorns are tiny beautiful flowers when you set your mood right!\"", Script(play, "wait 3|click Mood|hold Right 4|wait 2|look"));
            Assert.Contains("GetKey sprite Key", Script(play, "wait 10|key RightArrow 1.4|key Space|key Space|key RightArrow 1.8|wait 1|key RightArrow 3|look"));
            Assert.Contains("\"Thank you really much!\"", Script(play, "key LeftArrow 2|key RightArrow 2|look"));
            Assert.Contains("CongratulationsLabel", play.Run("wait 3.5", "look"));
            Assert.Equal(3, play.Character.Lives);
            Assert.DoesNotContain("CongratulationsLabel", Script(play, "click CongratulationsMainMenu|click LevelSelectionButton|click Level1|click Level1|wait 7|look"));
        }
    }

    [Fact]
    public void PauseResumeRestartMainMenuAndNextLevel()
    {
        using (Play play = new Play())
        {
            // The wait 1 after NextLevel plus wait 21 gives the same 22 seconds that LevelTwoIntro
            // waits once level two starts.
            Script(play, LevelOne);
            play.Run("click NextLevel", "wait 1");
            Assert.Same(play.Game.Levels[1], play.Game.SelectedLevel);
            Script(play, "wait 21|" + LevelTwoYard + "|click Pause");
            Vector3 paused = play.Character.transform.localPosition;
            play.Run("key RightArrow 1", "wait 1");
            // While paused the held key changes nothing and timeScale is 0.
            Assert.Equal(paused, play.Character.transform.localPosition);
            Assert.Equal(0, Time.timeScale);
            play.Run("click Resume", "key RightArrow 0.5");
            // After Resume, half a second of RightArrow moves the character 100 to 140, as in the
            // movement test.
            Assert.InRange(play.Character.transform.localPosition.x - paused.x, 100, 140);
            play.Run("click Pause", "click PauseRestart");
            // Restart puts timeScale back to 1 and the character back at negative x. Going to the
            // main menu deactivates the GameController.
            Assert.Equal(1, Time.timeScale);
            Assert.True(play.Character.transform.localPosition.x < 0);
            Assert.Contains("LevelSelectionButton", play.Run("click Pause", "click PauseMainMenu", "look"));
            Assert.False(play.Game.GameController.gameObject.activeSelf);
        }
    }

    /// <summary>
    /// Lives go 3, 2, 1, 0. The first death shows DeadLabel and removes Life3, and after 2 seconds
    /// the character is back at negative x. A second death leaves Lives at 1. The third gives Game
    /// Over, removes Life1 and stops time with timeScale 0.
    /// </summary>
    [Fact]
    public void ThornsAndThePitCostLivesUntilGameOver()
    {
        using (Play play = new Play())
        {
            string screen = Script(play, LevelTwoIntro + "|hold Right 2.5|wait 3|hold Right 1|look");
            Assert.Contains("DeadLabel \"You are dead!\"", screen);
            Assert.DoesNotContain("Life3", screen);
            play.Run("wait 2");
            Assert.True(play.Character.transform.localPosition.x < 0);
            Script(play, "wait 23|hold Right 2.5|wait 3|click Mood|hold Right 4|wait 12|key RightArrow 3|wait 1");
            Assert.Equal(1, play.Character.Lives);
            screen = Script(play, "wait 23|hold Right 2.5|wait 3|hold Right 1|wait 2.5|look");
            Assert.Contains("GameOverLabel \"Game Over\"", screen);
            Assert.DoesNotContain("Life1", screen);
            Assert.Equal(0, Time.timeScale);
        }
    }

    /// <summary>
    /// A piece gathered through GatherPuzzlePiece shows at alpha 0.8, and one not gathered at alpha
    /// 1. After all twelve are added to CollectedPuzzlesList, the window is closed and reopened
    /// before looking, and Piece4 then shows at alpha 0.
    /// </summary>
    [Fact]
    public void PuzzlePiecesShowWhatWasCollected()
    {
        using (Play play = new Play())
        {
            play.Game.GatherPuzzlePiece(3);
            string screen = play.Run("click PuzzleButton", "look");
            Assert.Contains("Piece3 sprite Piece3 color (1, 1, 1, 0.8)", screen);
            Assert.Contains("Piece4 sprite Piece4 color (1, 1, 1, 1)", screen);
            for (int piece = 1; piece <= 12; piece++) play.Game.CollectedPuzzlesList.Add(piece);
            Assert.Contains("Piece4 sprite Piece4 color (1, 1, 1, 0) ", play.Run("click PuzzleBack", "click PuzzleButton", "look"));
        }
    }

    /// <summary>
    /// The label rises 120 a second: -826 after 1 second, -586 after 2 more. Twelve seconds later
    /// it must be back inside -950 to -586, which it can only reach by starting again.
    /// </summary>
    [Fact]
    public void CreditsLabelScrollsUpAndAgain()
    {
        using (Play play = new Play())
        {
            Transform label = play.Game.CreditsController.CreditsLabel.transform;
            play.Run("click CreditsButton", "wait 1");
            Assert.Equal(-826, label.localPosition.y, 1);
            play.Run("wait 2");
            Assert.Equal(-586, label.localPosition.y, 1);
            play.Run("wait 12");
            Assert.InRange(label.localPosition.y, -950, -586);
        }
    }

    /// <summary>
    /// A 100-pixel drag moves the near layer 90 to 120 and the far layer half as far.
    /// MoveToPoint(-30) puts the far layer at -15, the same half.
    /// </summary>
    [Fact]
    public void DraggingTheBackgroundMovesItsLayersByTheirFactors()
    {
        using (Play play = new Play())
        {
            VallarixParallaxLayer[] layers = play.Game.MainMenuController.GetComponentsInChildren<VallarixParallaxLayer>();
            Transform far = layers[0].transform, near = layers[1].transform;
            play.Run("drag 600 360 700 360");
            Assert.InRange(near.localPosition.x, 90, 120);
            Assert.Equal(near.localPosition.x / 2, far.localPosition.x, 3);
            play.Game.MainMenuController.GetComponentInChildren<VallarixParallaxManager>().MoveToPoint(-30);
            Assert.Equal(-15, far.localPosition.x);
        }
    }

    /// <summary>
    /// Choosing an item sets Localization's current language. The language popup offers English and
    /// Turkish. Naming an object with no popup list throws ArgumentException straight out of Run.
    /// </summary>
    [Fact]
    public void ChoosingALanguageMakesItCurrent()
    {
        using (Play play = new Play())
        {
            Assert.Equal(new[] { "English", "Turkish" }, play.Game.MainMenuController.GetComponentInChildren<UIPopupList>().items);
            Assert.Contains("Language Turkish", play.Run("choose LanguagePopup Turkish", "look"));
            Assert.Throws<System.ArgumentException>(() => play.Run("choose LevelSelectionButton English"));
        }
    }

    /// <summary>
    /// Back closes the sheet, so it no longer appears in the dump.
    /// </summary>
    [Fact]
    public void InstructionsWindowOpensAndCloses()
    {
        using (Play play = new Play())
        {
            Assert.Contains("InstructionsSheet sprite Instructions", play.Run("click InstructionsButton", "look"));
            Assert.DoesNotContain("InstructionsSheet", play.Run("click InstructionsBack", "look"));
        }
    }
}
