/*
 * Drives the scene through Play commands and through raw mouse frames, then checks jumping, walls,
 * pause windows, save loading, gestures, the level slider, parallax, restarting and speaking
 * bubbles by their visible state. The Drag helper leaves the button down until Release, so a test
 * can wait, open a window or read positions in the middle of a gesture.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests
{
    /// <summary>
    /// Presses at x = from on a fixed y of 360 and runs one frame, then runs one more frame for
    /// each later x; nothing is released here.
    /// </summary>
    private static void Drag(float from, params float[] moves)
    {
        Input.mousePosition = new Vector3(from, 360);
        Input.SetMouseButton(true);
        Engine.Frame();
        foreach (float x in moves)
        {
            Input.mousePosition = new Vector3(x, 360);
            Engine.Frame();
        }
    }

    /// <summary>
    /// Lifts the button and runs one frame, so the scripts see the release.
    /// </summary>
    private static void Release()
    {
        Input.SetMouseButton(false);
        Engine.Frame();
    }

    /// <summary>
    /// Gives count evenly spaced positions after from, leaving from itself out: Steps(400, 30, 7)
    /// gives 430, 460 and so on up to 610.
    /// </summary>
    private static float[] Steps(float from, float step, int count)
    {
        float[] steps = new float[count];
        for (int i = 0; i < count; i++) steps[i] = from + step * (i + 1);
        return steps;
    }

    [Fact]
    public void CharacterJumpsTwiceAtMostUntilItLands()
    {
        using (Play play = new Play())
        {
            JobTests.Script(play, JobTests.LevelTwoIntro);
            play.Character.Jump();
            Assert.Equal(880, play.Character.VerticalMovementVector.y);
            // Of these two jumps, one adds 704 and the other adds nothing, because two jumps is
            // the limit before landing.
            play.Character.Jump();
            play.Character.Jump();
            Assert.Equal(880 + 704, play.Character.VerticalMovementVector.y);
            // Three seconds is long enough to fall back; the landed height must lie between -214
            // and -156, and a jump must then work again.
            play.Run("wait 3");
            Assert.Equal(CharacterInteractions.OnGround, play.Character.CurrentInteraction);
            Assert.False(play.Character.IsJumping);
            Assert.InRange(play.Character.transform.localPosition.y, -214, -156);
            play.Character.Jump();
            Assert.Equal(CharacterInteractions.Rising, play.Character.CurrentInteraction);
        }
    }

    [Fact]
    public void WallStopsTheWalkOnlyTowardsIt()
    {
        using (Play play = new Play())
        {
            // This script walks the character up against a wall, ending with x between 2600 and
            // 2700.
            JobTests.Script(play, "click LevelSelectionButton|click Level1|wait 18|hold Left 1.5|wait 8|hold Right 3|wait 4.5|key RightArrow 3");
            float x = play.Character.transform.localPosition.x;
            Assert.InRange(x, 2600, 2700);
            // Pushing right for another second leaves x unchanged and records the hit as coming
            // from the right.
            play.Run("key RightArrow 1");
            Assert.Equal(x, play.Character.transform.localPosition.x);
            Assert.Equal(ObjectDirections.Right, play.Character.CollidedDirection);
            // A 0.2 second step left must move more than 40 units, so the wall only blocks the
            // side it was hit from.
            play.Run("key LeftArrow 0.2");
            Assert.True(play.Character.transform.localPosition.x < x - 40);
        }
    }

    [Fact]
    public void ChildWindowsHideTheControllersAndSetTheTimeScale()
    {
        using (Play play = new Play())
        {
            JobTests.Script(play, JobTests.LevelTwoIntro);
            GameController controller = play.Game.GameController;
            // Pausing stops time, shows the pause menu and hides every controller pad; resuming
            // undoes all three.
            controller.PauseGame();
            Assert.Equal(0, Time.timeScale);
            Assert.True(controller.PauseMenu.activeInHierarchy);
            Assert.All(controller.Controllers, pad => Assert.False(pad.activeSelf));
            controller.ResumeGame();
            Assert.Equal(1, Time.timeScale);
            Assert.False(controller.ChildWindows.activeSelf);
            Assert.All(controller.Controllers, pad => Assert.True(pad.activeSelf));
            // Opening the main menu while paused must also restore the time scale, close the pause
            // menu and deactivate the object of Levels[1].
            controller.PauseGame();
            play.Game.OpenWindow(GGJ2014Windows.MainMenu);
            Assert.Equal(1, Time.timeScale);
            Assert.False(controller.PauseMenu.activeSelf);
            Assert.False(play.Game.Levels[1].gameObject.activeSelf);
        }
    }

    [Fact]
    public void LoadDataReadsTheLevelsThatTheFileHolds()
    {
        string folder = Directory.CreateTempSubdirectory("ggj2014").FullName;
        // The file holds only the key "0", so the second entry of each array stays 0.
        File.WriteAllText(Path.Combine(folder, "leveldata.txt"), "{\"0\":{\"highscore\":50,\"fastest\":70,\"puzzles\":[1,2]}}");
        using (Play play = new Play(folder))
        {
            Assert.Equal(new[] { 50, 0 }, play.Game.Highscores);
            Assert.Equal(new[] { 70, 0 }, play.Game.FastestTimes);
            Assert.Equal(new[] { 1, 2 }, play.Game.CollectedPuzzlesList);
            // Level selection starts on level 0, so its time and its two of six pieces show.
            string screen = play.Run("click LevelSelectionButton", "look");
            Assert.Contains("\"Fastest Turn: 70 seconds\"", screen);
            Assert.Contains("\"Puzzle Pieces: 2/6\"", screen);
        }
    }

    [Fact]
    public void GesturesAreTapsDragsAndSwipesUnlessTheyTurnBackOrStall()
    {
        using (Play play = new Play())
        {
            // Each handler appends a word, so the string records the order in which events fire.
            string events = "";
            VallarixGestureManager.OnTap += position => events += "tap ";
            VallarixGestureManager.OnDragBegin += (position, start) => events += "drag ";
            VallarixGestureManager.OnDragEnd += position => events += "end ";
            VallarixGestureManager.OnSwipe += (start, direction, velocity) => events += direction + " ";
            // A single click counts only as a tap.
            play.Run("click CreditsButton");
            Assert.Equal("tap ", events);
            // A 300 pixel move to the right gives a drag, its end and a Right swipe.
            play.Run("drag 400 360 700 360");
            Assert.Equal("tap drag end Right ", events);
            // Turning back from 600 to 620 ends the drag with no swipe.
            Drag(700, 650, 600, 620);
            Release();
            Assert.Equal("tap drag end Right drag end ", events);
            // Holding still for 1.1 seconds before release also ends the drag with no swipe.
            Drag(700, 650, 600);
            play.Run("wait 1.1");
            Release();
            Assert.Equal("tap drag end Right drag end drag end ", events);
            float speed = 0;
            VallarixGestureManager.OnSwipe += (start, direction, velocity) => speed = velocity;
            // Once switched to vertical, a move from y 200 to 500 gives an Up swipe with a speed
            // between 1500 and 1700.
            Engine.Objects().Find(o => o.name == "_VallarixGestureManager").GetComponent<VallarixGestureManager>().Direction = Directions.Vertical;
            play.Run("drag 640 200 640 500");
            Assert.EndsWith("drag end Up ", events);
            Assert.InRange(speed, 1500, 1700);
        }
    }

    [Fact]
    public void SliderCentresTheNearestItemAtDragEndUnlessMomentumCarriesOn()
    {
        using (Play play = new Play())
        {
            play.Run("click LevelSelectionButton");
            VallarixSlider slider = play.Game.LevelSelectionController.LevelSlider;
            // The finger travels 199 pixels, but the container shows -159: every step except the
            // first 40-pixel one is followed.
            Drag(900, 860, 820, 780, 740, 700, 701);
            Assert.Equal(-159, slider.SliderMenuItemContainerScript.transform.localPosition.x);
            Release();
            Assert.Equal(1, slider.CenteredSliderMenuItem.Index);
            // One second after release, item 1 sits centred, with the container at -500.
            play.Run("wait 1");
            Assert.Equal(-500, slider.SliderMenuItemContainerScript.transform.localPosition.x);
            // Seven 30-pixel steps followed by a stall leave the container near -290, still closer
            // to -500 than to 0, so item 1 stays centred; twelve steps bring it near -140, which
            // centres item 0.
            Drag(400, Steps(400, 30, 7));
            play.Run("wait 1.1");
            Release();
            Assert.Equal(1, slider.CenteredSliderMenuItem.Index);
            Drag(400, Steps(400, 30, 12));
            play.Run("wait 1.1");
            Release();
            Assert.Equal(0, slider.CenteredSliderMenuItem.Index);
        }
    }

    [Fact]
    public void SliderSwipesOneItemAndStopsAtItsEnds()
    {
        using (Play play = new Play())
        {
            play.Run("click LevelSelectionButton", "drag 900 360 800 360");
            VallarixSlider slider = play.Game.LevelSelectionController.LevelSlider;
            Assert.Equal(1, slider.CenteredSliderMenuItem.Index);
            // Item 1 is the last item, and a long drag to the left stops 200 past its -500.
            Drag(1200, Steps(1200, -110, 10));
            Assert.Equal(-700, slider.SliderMenuItemContainerScript.transform.localPosition.x);
            Release();
            Assert.Equal(1, slider.CenteredSliderMenuItem.Index);
            // At the other end the limit is 200 past item 0's 0, and the swipe moves just one item
            // back.
            Drag(100, Steps(100, 110, 10));
            Assert.Equal(200, slider.SliderMenuItemContainerScript.transform.localPosition.x);
            Release();
            Assert.Equal(0, slider.CenteredSliderMenuItem.Index);
            Assert.Contains("\"Welcome To The Jungle! (Level 1)\"", play.Look());
        }
    }

    [Fact]
    public void SliderLeftWhileTheFingerIsDownFollowsItNoMoreAndOnceWhenBack()
    {
        using (Play play = new Play())
        {
            play.Run("click LevelSelectionButton");
            Transform items = play.Game.LevelSelectionController.LevelSlider.SliderMenuItemContainerScript.transform;
            // The main menu opens while the finger is down; the rest of the drag must leave the
            // container at 0.
            Drag(900, 860);
            play.Game.OpenWindow(GGJ2014Windows.MainMenu);
            Drag(860, 800);
            Release();
            Assert.Equal(0, items.localPosition.x);
            play.Run("click LevelSelectionButton");
            // Back on the screen, following works again, with the first step skipped as before:
            // 860 to 800 gives -60.
            Drag(900, 860, 800);
            Assert.Equal(-60, items.localPosition.x);
        }
    }

    [Fact]
    public void VerticalSliderCentresItsFirstItem()
    {
        using (Play play = new Play())
        {
            VallarixSlider slider = play.Game.LevelSelectionController.LevelSlider;
            // With vertical layout and an offset of 100, centring item 0 puts the container at y =
            // -100.
            slider.Direction = Directions.Vertical;
            slider.SliderMenuItemOffset = 100;
            play.Run("click LevelSelectionButton");
            Assert.Equal(-100, slider.SliderMenuItemContainerScript.transform.localPosition.y);
            Assert.Equal(0, slider.CenteredSliderMenuItem.Index);
        }
    }

    [Fact]
    public void ParallaxStaysWithinItsBordersAndCarriesMomentum()
    {
        using (Play play = new Play())
        {
            Transform near = play.Game.MainMenuController.GetComponentsInChildren<VallarixParallaxLayer>()[1].transform;
            // A 100 pixel drag leaves layer 1 at 80, and after release momentum carries it to
            // between 100 and 150.
            Drag(600, Steps(600, 20, 5));
            Assert.Equal(80, near.localPosition.x);
            Release();
            play.Run("wait 1");
            Assert.InRange(near.localPosition.x, 100, 150);
            // Long drags in either direction clamp the layer at 200 and at -200.
            play.Run("drag 100 360 1200 360");
            Assert.Equal(200, near.localPosition.x);
            play.Run("drag 1200 360 100 360");
            Assert.Equal(-200, near.localPosition.x);
        }
    }

    [Fact]
    public void RestartPutsTheCharacterCameraAndBackgroundBack()
    {
        using (Play play = new Play())
        {
            // Walking right for two seconds moves the camera and background layer 1 away from
            // their start.
            JobTests.Script(play, JobTests.LevelTwoIntro + "|hold Right 2");
            LevelController level = play.Game.SelectedLevel;
            Assert.True(Camera.main.transform.position.x > 0.5f);
            Assert.NotEqual(0, level.BackgroundObjects[1].localPosition.x);
            // Restarting puts the character, camera and background back, and resets the mood to
            // Brave with its layer active.
            play.Game.GameController.RestartGame();
            Assert.Equal(new Vector3(-300, -180, 0), play.Character.transform.localPosition);
            Assert.Equal(Vector3.zero, Camera.main.transform.position);
            Assert.Equal(0, level.BackgroundObjects[1].localPosition.x);
            Assert.Equal(CharacterMoods.Brave, play.Character.CurrentMood);
            Assert.Same(level.BraveLayer, level.ActiveMoodLayer);
        }
    }

    [Fact]
    public void ANewBubbleReplacesTheShownOneAndOnlyItCompletes()
    {
        using (Play play = new Play())
        {
            // Counts how many times the completion event is raised.
            int completed = 0;
            SpeakingBubbleController.SpeakingBubbleOperationCompleted += () => completed++;
            Transform target = play.Game.MainMenuController.transform;
            SpeakingBubbleController.CreateBubble("first", target, new Vector3(10, 20), 1, true, false, 1);
            play.Run("wait 0.5");
            // This replaces "first" after 0.5 seconds; only "second" may then show and raise the
            // event.
            SpeakingBubbleController.CreateBubble("second", target, new Vector3(10, 20), 1, true, false, 0.5f);
            Assert.Contains("Bubble \"second\" at (10.0, 20.0", play.Run("wait 0.7", "look"));
            Assert.Equal(0, completed);
            Assert.DoesNotContain("Bubble", play.Run("wait 0.4", "look"));
            Assert.Equal(1, completed);
            // A bubble that is destroyed directly raises no completion event.
            SpeakingBubbleController.CreateBubble("third", target, Vector3.zero, 1, true, false, 1);
            SpeakingBubbleController.DestroyBubble();
            play.Run("wait 1.5");
            Assert.Equal(1, completed);
        }
    }
}
