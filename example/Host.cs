// The host's part: loads the scene, feeds a player's input between frames and shows what the screen shows.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Builds the scene at construction and turns each command line into simulated pointer, key and
/// popup-list input, then advances frames through Engine.Frame. Look writes the labels, sprites,
/// character state and language to the output writer.
/// </summary>
public class Host
{
    /// <summary>
    /// The game that Scene.Build returns. Look reads the character from it, and it exists before
    /// Run is first called.
    /// </summary>
    public readonly GGJ2014 Game;
    /// <summary>
    /// Takes the usage line, missing-item notices and Look's dump. Exceptions thrown by Run go to
    /// the caller instead.
    /// </summary>
    private readonly TextWriter _output;

    public Host(TextWriter output)
    {
        _output = output;
        Game = Scene.Build();
        // One frame runs at once, so the first command meets a scene that has already had a frame.
        Engine.Frame();
    }

    public void Run(string line)
    {
        // Empty entries are dropped, so runs of spaces are harmless and a blank line does nothing.
        // A bad key name or number throws ArgumentException or FormatException to the caller.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Verb and word count are switched on together, which checks arity. "hold Left" is
        // "hold/2", has no case, and falls to the usage line instead of reading a missing word.
        switch (words[0] + "/" + words.Length)
        {
            case "click/2":
                Press(words[1], 0);
                break;
            case "hold/3":
                Press(words[1], Number(words[2]));
                break;
            case "drag/5":
                Drag(new Vector3(Number(words[1]), Number(words[2])), new Vector3(Number(words[3]), Number(words[4])));
                break;
            case "key/2":
            case "key/3":
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                Input.SetKey(key, true);
                // With no time given the key stays down for one frame's time, so "key Space" is a
                // tap. The frame after release lets the game see the key go up.
                Wait(words.Length == 3 ? Number(words[2]) : Engine.FrameTime);
                Input.SetKey(key, false);
                Engine.Frame();
                break;
            case "choose/3":
                UIPopupList list = Find(words[1]).GetComponent<UIPopupList>();
                if (list == null) throw new ArgumentException(words[1] + " is no popup list");
                // A missing item is reported, not thrown, and no frame runs. Setting value runs
                // the list's onChange handlers before the frame.
                if (!list.items.Contains(words[2]))
                {
                    _output.WriteLine("{0} has no item {1}", words[1], words[2]);
                    break;
                }
                list.value = words[2];
                Engine.Frame();
                break;
            case "wait/2":
                Wait(Number(words[1]));
                break;
            case "look/1":
                Look();
                break;
            default:
                _output.WriteLine("commands: click NAME | hold NAME SECONDS | drag X1 Y1 X2 Y2 | key KEY [SECONDS] | choose NAME ITEM | wait SECONDS | look");
                break;
        }
    }

    public void Wait(float seconds)
    {
        // Runs round(seconds / FrameTime) frames, but never fewer than one, so Wait(0) still runs
        // one frame.
        for (int frame = 0; frame < Math.Max(1, Mathf.RoundToInt(seconds / Engine.FrameTime)); frame++) Engine.Frame();
    }

    // A finger down over the object and up again, as NGUI's UICamera tells it: OnPress, then OnClick on a tap.
    private void Press(string name, float seconds)
    {
        GameObject target = Find(name);
        Camera camera = Camera.main;
        Vector3 viewport = camera.WorldToViewportPoint(target.transform.position);
        // World position goes to viewport (0 to 1) and then to pixels. Viewport (0.5, 0.5) on a
        // 1280×720 camera puts the pointer at (640, 360).
        Input.mousePosition = new Vector3(viewport.x * camera.pixelWidth, viewport.y * camera.pixelHeight);
        Input.SetMouseButton(true);
        target.SendMessage("OnPress", true);
        Wait(seconds);
        Input.SetMouseButton(false);
        Engine.Frame();
        target.SendMessage("OnPress", false);
        // Only a zero hold sends OnClick, so "hold NAME 0" acts exactly as "click NAME".
        if (seconds == 0) target.SendMessage("OnClick");
        Engine.Frame();
    }

    private void Drag(Vector3 from, Vector3 to)
    {
        // Unlike Press, these points are screen pixels as typed. For 900 to 400 each step moves 50
        // pixels left, with frames at press, at each of the 10 steps and after release: 12 in all.
        Input.mousePosition = from;
        Input.SetMouseButton(true);
        Engine.Frame();
        for (int step = 1; step <= 10; step++)
        {
            Input.mousePosition = from + (to - from) * (step / 10f);
            Engine.Frame();
        }
        Input.SetMouseButton(false);
        Engine.Frame();
    }

    private static GameObject Find(string name)
    {
        // The first object in Engine.Objects order whose name matches exactly wins; later
        // namesakes are never found. An unknown name throws, and Program's loop prints the
        // message.
        foreach (GameObject gameObject in Engine.Objects())
        {
            if (gameObject.name == name) return gameObject;
        }
        throw new ArgumentException("nothing named " + name + " is on the screen");
    }

    private static float Number(string word)
    {
        // Invariant culture, so "1.5" means one and a half whatever the machine's locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    public void Look()
    {
        // One line per label and one per sprite, so an object carrying both prints two lines.
        foreach (GameObject gameObject in Engine.Objects())
        {
            UILabel label = gameObject.GetComponent<UILabel>();
            UISprite sprite = gameObject.GetComponent<UISprite>();
            if (label != null) _output.WriteLine("{0} \"{1}\" at {2}", gameObject.name, label.text, gameObject.transform.localPosition);
            if (sprite != null) _output.WriteLine("{0} sprite {1} color ({2}, {3}, {4}, {5}) at {6}", gameObject.name, sprite.spriteName,
                sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a, gameObject.transform.localPosition);
        }
        CharacterBehaviour character = Game.CharacterBehaviour;
        // The character line appears only while the character is active in the hierarchy, so the
        // menus show none.
        if (character.gameObject.activeInHierarchy)
        {
            _output.WriteLine("Character at {0} mood {1} lives {2} animator IsMoving {3} IsJumping {4}",
                character.transform.localPosition, character.CurrentMood, character.Lives, character.IsMoving, character.IsJumping);
        }
        _output.WriteLine("Language {0}", Localization.instance.currentLanguage);
    }
}
