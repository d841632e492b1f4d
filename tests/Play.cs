// Plays the example's scene through the example's commands, as a fresh start of the game would.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each Play resets static state, so tests run one at a time.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string Folder;
    public readonly Host Host;
    private readonly StringWriter _output = new StringWriter();

    public Play(string folder = null)
    {
        // A new process would start with the scripts' static fields empty.
        foreach (Type type in typeof(GGJ2014).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Readonly and const fields, and fields of open generic types, are skipped; the
                // rest become null, or zero for value types.
                if (!field.IsInitOnly && !field.IsLiteral && !type.ContainsGenericParameters) field.SetValue(null, null);
            }
        }
        Engine.Reset();
        // Passing an earlier folder reuses its saved progress, as a restart would.
        Folder = folder ?? Directory.CreateTempSubdirectory("ggj2014").FullName;
        Application.persistentDataPath = Folder;
        Host = new Host(_output);
    }

    public GGJ2014 Game
    {
        get { return Host.Game; }
    }

    public CharacterBehaviour Character
    {
        get { return Host.Game.CharacterBehaviour; }
    }

    // Runs the commands and gives what the last look showed.
    public string Run(params string[] commands)
    {
        // Output of earlier calls is dropped, so the result holds only these commands.
        _output.GetStringBuilder().Clear();
        foreach (string command in commands) Host.Run(command);
        return _output.ToString();
    }

    public string Look()
    {
        return Run("look");
    }

    public void Dispose()
    {
        Engine.Reset();
    }
}
