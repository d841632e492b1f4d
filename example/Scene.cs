// The host's part: builds the scene that the scripts expect, as Unity would load it. Every object is a
// blank placeholder (a name; a BoxCollider where something is touched or hit; a UILabel or UISprite where
// the scripts set one), every public field wired as the scene holds it. Positions are in NGUI pixels:
// the root scales them to world units, as NGUI's UIRoot does.
using System.Collections.Generic;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Everything hangs under one root, and the returned GGJ2014 holds the controllers, character
    /// and levels in its fields.
    /// </summary>
    public static GGJ2014 Build()
    {
        GameObject root = new GameObject("UI Root");
        // Kept inactive until everything is wired: in Unity, scripts added to an inactive object
        // wake only once it activates, so SpeakingBubbleController's Awake, for example, finds
        // Bubble already set instead of null.
        root.SetActive(false);
        // One world unit per 360 pixels: with an orthographic size of 1, the stub camera's
        // 720-pixel height spans exactly 2 units, and a label at y 300 sits about 0.83 units above
        // centre.
        root.transform.localScale = Vector3.one * (1f / 360);
        GGJ2014 game = root.AddComponent<GGJ2014>();
        game.IsSoundOn = true;
        game.IsMusicOn = true;
        game.PuzzlePieceCounts = new[] { 6, 6 };

        GameObject cameraObject = Child(root.transform, "Camera", 0, 0);
        // Camera.main finds the camera by this tag.
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        game.SmoothCamera = cameraObject.AddComponent<SmoothCamera2D>();
        // The windows hang under the camera so they move with it; the bubbles, character and
        // levels hang under the root instead.
        Transform screen = cameraObject.transform;

        Localization localization = Child(root.transform, "Localization", 0, 0).AddComponent<Localization>();
        // Only names: these assets carry no text.
        localization.languages = new[] { new TextAsset { name = "English" }, new TextAsset { name = "Turkish" } };
        localization.currentLanguage = "English";

        // The main menu is the only window built active; every other window starts inactive.
        GameObject mainMenu = Child(screen, "MainMenu", 0, 0);
        game.MainMenuController = mainMenu.AddComponent<MainMenuController>();
        WindowButton(mainMenu.transform, "LevelSelectionButton", 0, 100, GGJ2014Windows.LevelSelection);
        WindowButton(mainMenu.transform, "CreditsButton", 0, 0, GGJ2014Windows.Credits);
        WindowButton(mainMenu.transform, "InstructionsButton", 0, -100, GGJ2014Windows.Instructions);
        WindowButton(mainMenu.transform, "PuzzleButton", 0, -200, GGJ2014Windows.Puzzle);
        // An empty prefix gives the names SoundButton, SoundIcon, MusicButton and so on; the pause
        // menu's copy uses the prefix Pause, so no two names clash.
        SoundButtons(mainMenu.transform, "", -500, 300);
        GameObject background = Child(mainMenu.transform, "Background", 0, 0);
        VallarixParallaxManager parallax = background.AddComponent<VallarixParallaxManager>();
        parallax.DragFactor = 1;
        parallax.MomentumMax = 40;
        parallax.MomentumDecrease = 200;
        Sprite(background.transform, "FarHills", 0, 0, "FarHills").gameObject.AddComponent<VallarixParallaxLayer>().ParallaxFactor = 0.5f;
        Sprite(background.transform, "NearTrees", 0, 0, "NearTrees").gameObject.AddComponent<VallarixParallaxLayer>().ParallaxFactor = 1;
        Child(background.transform, "Border", 440, 0).AddComponent<VallarixParallaxBorder>();
        GameObject languages = Child(mainMenu.transform, "LanguagePopup", 500, 300);
        languages.AddComponent<UIPopupList>();
        languages.AddComponent<LanguageSelection>();

        LevelSelectionController levelSelection = Child(screen, "LevelSelection", 0, 0, false).AddComponent<LevelSelectionController>();
        game.LevelSelectionController = levelSelection;
        levelSelection.LevelNameLabel = Label(levelSelection.transform, "LevelName", 0, 300, "");
        levelSelection.LevelDescLabel = Label(levelSelection.transform, "LevelDesc", 0, 250, "");
        levelSelection.LevelFastestLabel = Label(levelSelection.transform, "LevelFastest", -300, -250, "");
        levelSelection.LevelHighscoreLabel = Label(levelSelection.transform, "LevelHighscore", 0, -250, "");
        levelSelection.LevelPuzzleLabel = Label(levelSelection.transform, "LevelPuzzle", 300, -250, "");
        GameObject slider = Child(levelSelection.transform, "LevelSlider", 0, 0);
        slider.layer = 30;
        // The box spans the stub camera's full 1280-pixel width and is 400 pixels high.
        Box(slider, 1280, 400);
        levelSelection.LevelSlider = slider.AddComponent<VallarixSlider>();
        levelSelection.LevelSlider.SliderMenuItemSize = 400;
        levelSelection.LevelSlider.SliderMenuItemMargin = 100;
        levelSelection.LevelSlider.MomentumThreshold = 20;
        levelSelection.LevelSlider.SlideFactor = 1;
        GameObject items = Child(slider.transform, "LevelItems", 0, 0);
        items.AddComponent<VallarixSliderMenuItemContainer>().Speed = 3000;
        // Item indexes 0 and 1 follow the order of the two levels put into Levels at the end.
        for (int i = 0; i < 2; i++)
        {
            UISprite item = Sprite(items.transform, "Level" + (i + 1), 0, 0, "Level" + (i + 1));
            Box(item.gameObject, 400, 300);
            item.gameObject.AddComponent<VallarixSliderMenuItem>().Index = i;
        }
        WindowButton(levelSelection.transform, "LevelSelectionBack", -560, 300, GGJ2014Windows.MainMenu);

        game.CreditsController = Child(screen, "Credits", 0, 0, false).AddComponent<CreditsController>();
        // At y -950 the label starts far below the screen's bottom edge, which is at -360.
        game.CreditsController.CreditsLabel = Label(game.CreditsController.transform, "CreditsLabel", 0, -950, "Global Game Jam 2014");
        WindowButton(game.CreditsController.transform, "CreditsBack", -560, 300, GGJ2014Windows.MainMenu);

        game.InstructionsController = Child(screen, "Instructions", 0, 0, false).AddComponent<InstructionsController>();
        Sprite(game.InstructionsController.transform, "InstructionsSheet", 0, 0, "Instructions");
        WindowButton(game.InstructionsController.transform, "InstructionsBack", -560, 300, GGJ2014Windows.MainMenu);

        game.PuzzleController = Child(screen, "Puzzle", 0, 0, false).AddComponent<PuzzleController>();
        for (int i = 0; i < 12; i++)
        {
            // A 4-by-3 grid with columns 250 and rows 200 pixels apart: piece 6 (i = 5) has column
            // 1 and row 1, so it sits at (-125, 0); PieceNo runs from 1 to 12.
            Sprite(game.PuzzleController.transform, "Piece" + (i + 1), -375 + i % 4 * 250, 200 - i / 4 * 200, "Piece" + (i + 1)).gameObject.AddComponent<PuzzlePiece>().PieceNo = i + 1;
        }
        WindowButton(game.PuzzleController.transform, "PuzzleBack", -560, 300, GGJ2014Windows.MainMenu);

        GameController controller = Child(screen, "Game", 0, 0, false).AddComponent<GameController>();
        game.GameController = controller;
        // The pads, not their buttons, are listed, in the order of GamepadControllers; only Left
        // and Right carry a tag of their own.
        controller.Controllers = new[]
        {
            Pad<Button_Game_Left>(controller, "Left", -500, "LeftButton"),
            Pad<Button_Game_Right>(controller, "Right", -350, "RightButton"),
            Pad<Button_Game_Jump>(controller, "Jump", 500, "Untagged"),
            Pad<Button_Game_Change>(controller, "Mood", 350, "Untagged")
        };
        controller.PauseButton = Button<Button_Game_Pause>(controller.transform, "Pause", 580, 300);
        // Three hearts 60 pixels apart along the top left.
        controller.LifeSprites = new[]
        {
            Sprite(controller.transform, "Life1", -580, 300, "Heart").gameObject,
            Sprite(controller.transform, "Life2", -520, 300, "Heart").gameObject,
            Sprite(controller.transform, "Life3", -460, 300, "Heart").gameObject
        };
        controller.DeadLabel = Label(controller.transform, "DeadLabel", 0, 100, "You are dead!").gameObject;
        // The dead label stays hidden until the game shows it.
        controller.DeadLabel.SetActive(false);
        // ChildWindows and its three menus all start inactive; a menu shows only once both it and
        // ChildWindows are active.
        controller.ChildWindows = Child(controller.transform, "ChildWindows", 0, 0, false);
        controller.PauseMenu = Child(controller.ChildWindows.transform, "PauseMenu", 0, 0, false);
        Label(controller.PauseMenu.transform, "PausedLabel", 0, 250, "Paused");
        Button<Button_Game_Resume>(controller.PauseMenu.transform, "Resume", 0, 100);
        Button<Button_Game_Restart>(controller.PauseMenu.transform, "PauseRestart", 0, 0);
        Button<Button_Game_MainMenu>(controller.PauseMenu.transform, "PauseMainMenu", 0, -100);
        SoundButtons(controller.PauseMenu.transform, "Pause", 0, -200);
        controller.GameOverMenu = Child(controller.ChildWindows.transform, "GameOverMenu", 0, 0, false);
        Label(controller.GameOverMenu.transform, "GameOverLabel", 0, 250, "Game Over");
        // Restart and main menu buttons recur in several menus as separate objects carrying the
        // same scripts.
        Button<Button_Game_Restart>(controller.GameOverMenu.transform, "GameOverRestart", 0, 0);
        Button<Button_Game_MainMenu>(controller.GameOverMenu.transform, "GameOverMainMenu", 0, -100);
        controller.CongratulationsMenu = Child(controller.ChildWindows.transform, "CongratulationsMenu", 0, 0, false);
        Label(controller.CongratulationsMenu.transform, "CongratulationsLabel", 0, 250, "Congratulations!");
        Button<Button_Game_NextLevel>(controller.CongratulationsMenu.transform, "NextLevel", 0, 0);
        Button<Button_Game_MainMenu>(controller.CongratulationsMenu.transform, "CongratulationsMainMenu", 0, -100);

        GameObject bubbles = Child(root.transform, "SpeakingBubbles", 0, 0);
        SpeakingBubbleController speaking = bubbles.AddComponent<SpeakingBubbleController>();
        speaking.BubbleLabel = Label(bubbles.transform, "Bubble", 0, 0, "");
        // The bubble is the label's own transform, so moving, scaling or hiding Bubble acts on the
        // label itself.
        speaking.Bubble = speaking.BubbleLabel.transform;

        GameObject character = Child(root.transform, "Character", 0, 0, false);
        // 60 by 80 pixels: centred on a starting point at y -180, its feet are at -220, exactly
        // the top of each level's ground.
        Box(character, 60, 80);
        game.CharacterBehaviour = character.AddComponent<CharacterBehaviour>();
        game.CharacterBehaviour.CharacterAnimation = character.AddComponent<Animator>();
        game.CharacterBehaviour.JumpGravity = 1600;
        game.CharacterBehaviour.DownGravity = 1600;
        game.CharacterBehaviour.JumpSpeed = 800;
        game.CharacterBehaviour.MovementSpeed = 240;

        // Ground spans x -600 to 3300 with its top at -220; the wall (x 2700 to 2800) and the
        // hidden block (x 2450 to 2600) stand on it, while the shrubbery and the darkness exist
        // only in the skeptical layer.
        Level_1 level1 = Level<Level_1>(root.transform, "Level_1");
        Ground(level1.CommonLayer, "Ground", 1350, -320, 3900, 200);
        Ground(level1.CommonLayer, "Wall", 2750, -60, 100, 320);
        Trigger(level1.CommonLayer, "StopCamera", 2310, 0, 20, 1200);
        Trigger(level1.CommonLayer, "Gateway", 3000, 0, 100, 1200);
        Solid<FireBehaviour>(level1.SkepticalLayer, "Shrubbery", 1200, -180, 100, 80);
        Solid<DarknessBehaviour>(level1.SkepticalLayer, "Darkness", 1950, -60, 100, 320);
        // The hidden block hangs on the level itself, outside every mood layer, and the level
        // keeps it in HiddenBlock.
        level1.HiddenBlock = Ground(level1.transform, "HiddenBlock", 2525, -140, 150, 160);

        Level_2 level2 = Level<Level_2>(root.transform, "Level_2");
        // The two grounds leave a pit from x 2100 to 2300; the Dead trigger (x 2080 to 2320, y
        // -800 to -700) lies under it, and FearOfDeath stands just before its edge.
        Ground(level2.CommonLayer, "GroundBeforePit", 750, -320, 2700, 200);
        Ground(level2.CommonLayer, "GroundAfterPit", 2900, -320, 1200, 200);
        // BeforeFlowerYard and AfterFlowerYard bracket the thorns and flowers, which span x 700 to
        // 1300.
        Trigger(level2.CommonLayer, "BeforeFlowerYard", 490, 0, 20, 1200);
        Trigger(level2.CommonLayer, "AfterFlowerYard", 1410, 0, 20, 1200);
        Trigger(level2.CommonLayer, "FearOfDeath", 2010, 0, 20, 1200);
        Trigger(level2.CommonLayer, "Dead", 2200, -750, 240, 100);
        Trigger(level2.CommonLayer, "KeyCheck", 3010, 0, 20, 1200);
        Sprite(level2.HappyLayer, "Flowers", 1000, -180, "Flowers");
        Sprite(level2.HappyLayer, "FlowersAfterPit", 2650, -180, "Flowers");
        // Each of the two layers gets its own fatal thorns, at the same spots as the happy layer's
        // flowers.
        foreach (Transform layer in new[] { level2.SkepticalLayer, level2.BraveLayer })
        {
            Solid<FireBehaviour>(layer, "Thorns", 1000, -180, 600, 80).IsFatal = true;
            Solid<FireBehaviour>(layer, "ThornsAfterPit", 2650, -180, 300, 80).IsFatal = true;
        }
        game.MasterTransform = Sprite(level2.transform, "Master", 0, 0, "Master").transform;
        level2.MasterCurryTransform = Sprite(level2.transform, "MasterCurry", 0, 0, "MasterCurry").transform;
        // The key is a trigger, so entering it reports GetKey; it sits at the spot of the thorns
        // after the pit.
        level2.KeyTransform = Trigger(level2.transform, "GetKey", 2650, -170, 40, 40);
        level2.KeyTransform.gameObject.AddComponent<UISprite>().spriteName = "Key";
        game.Levels = new List<LevelController> { level1, level2 };

        root.SetActive(true);
        return game;
    }

    /// <summary>
    /// Activity is set before parenting; the position is local, in pixels under the root's scale.
    /// </summary>
    private static GameObject Child(Transform parent, string name, float x, float y, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(active);
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    /// <summary>
    /// Depth 1; width and height are in pixels and scale with the object.
    /// </summary>
    private static void Box(GameObject gameObject, float width, float height)
    {
        gameObject.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
    }

    private static UILabel Label(Transform parent, string name, float x, float y, string text)
    {
        UILabel label = Child(parent, name, x, y).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    private static UISprite Sprite(Transform parent, string name, float x, float y, string spriteName)
    {
        UISprite sprite = Child(parent, name, x, y).AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>
    /// Each button shows the sprite named after itself and gets a 100-pixel square box for touches.
    /// </summary>
    private static GameObject Button<T>(Transform parent, string name, float x, float y) where T : MonoBehaviour, new()
    {
        GameObject button = Sprite(parent, name, x, y, name).gameObject;
        Box(button, 100, 100);
        button.AddComponent<T>();
        return button;
    }

    private static void WindowButton(Transform parent, string name, float x, float y, GGJ2014Windows window)
    {
        Button<Button_GUI_ChangeWindow>(parent, name, x, y).GetComponent<Button_GUI_ChangeWindow>().Window = window;
    }

    private static void SoundButtons(Transform parent, string prefix, float x, float y)
    {
        Button_Game_Sound sound = Button<Button_Game_Sound>(parent, prefix + "SoundButton", x, y).GetComponent<Button_Game_Sound>();
        sound.IconSprite = Sprite(sound.transform, prefix + "SoundIcon", -60, 0, "");
        sound.ButtonLabel = Label(sound.transform, prefix + "SoundLabel", 60, 0, "");
        Button_Game_Music music = Button<Button_Game_Music>(parent, prefix + "MusicButton", x + 250, y).GetComponent<Button_Game_Music>();
        music.IconSprite = Sprite(music.transform, prefix + "MusicIcon", -60, 0, "");
        music.ButtonLabel = Label(music.transform, prefix + "MusicLabel", 60, 0, "");
    }

    // An on-screen controller: the button is scaled through its pad when it is held.
    private static GameObject Pad<T>(GameController controller, string name, float x, string tag) where T : MonoBehaviour, new()
    {
        // Every pad sits 250 pixels below centre; only its x differs.
        GameObject pad = Child(controller.transform, name + "Pad", x, -250);
        GameObject button = Button<T>(pad.transform, name, 0, 0);
        button.tag = tag;
        button.layer = 9;
        return pad;
    }

    private static T Level<T>(Transform root, string name) where T : LevelController, new()
    {
        // The level and its three mood layers start inactive; only Common is on.
        T level = Child(root, name, 0, 0, false).AddComponent<T>();
        level.StartingPoint = Child(level.transform, "StartingPoint", -300, -180).transform;
        level.CommonLayer = Child(level.transform, "Common", 0, 0).transform;
        level.HappyLayer = Child(level.transform, "Happy", 0, 0, false).transform;
        level.SkepticalLayer = Child(level.transform, "Skeptical", 0, 0, false).transform;
        level.BraveLayer = Child(level.transform, "Brave", 0, 0, false).transform;
        // Sky and Hills pair by index with the speeds 0.9 and 0.5.
        level.BackgroundObjects = new[] { Sprite(level.transform, "Sky", 0, 200, "Sky").transform, Sprite(level.transform, "Hills", 0, 0, "Hills").transform };
        level.BackgroundObjectSpeeds = new[] { 0.9f, 0.5f };
        return level;
    }

    private static T Solid<T>(Transform parent, string name, float x, float y, float width, float height) where T : GameObjectBehaviour, new()
    {
        GameObject gameObject = Child(parent, name, x, y);
        // Layer 8 is shared by every solid and by no trigger.
        gameObject.layer = 8;
        Box(gameObject, width, height);
        return gameObject.AddComponent<T>();
    }

    private static Transform Ground(Transform parent, string name, float x, float y, float width, float height)
    {
        return Solid<GroundBehaviour>(parent, name, x, y, width, height).transform;
    }

    private static Transform Trigger(Transform parent, string name, float x, float y, float width, float height)
    {
        GameObject gameObject = Child(parent, name, x, y);
        Box(gameObject, width, height);
        // A trigger box, not on layer 8: the character passes through it, and TriggerBehavior
        // reports the object's name on entry.
        gameObject.GetComponent<BoxCollider>().isTrigger = true;
        gameObject.AddComponent<TriggerBehavior>();
        return gameObject.transform;
    }
}
