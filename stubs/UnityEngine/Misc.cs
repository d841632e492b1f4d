// Stand-ins for the smaller parts of the Unity engine that the scripts call: Animator (its parameters),
// Debug, Application, TextAsset, Touch, Random, the yield instructions and the component attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> _parameters = new Dictionary<string, int>();

        public bool GetBool(string name) { return GetInteger(name) != 0; }
        public void SetBool(string name, bool value) { SetInteger(name, value ? 1 : 0); }
        public void SetInteger(string name, int value) { _parameters[name] = value; }

        public int GetInteger(string name)
        {
            int value;
            _parameters.TryGetValue(name, out value);
            return value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        private static string _persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "GGJ2014");

        // A folder under the user's home unless the host sets another; made when asked for, as Unity does.
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(_persistentDataPath).FullName; }
            set { _persistentDataPath = value; }
        }
    }

    public class TextAsset : Object
    {
    }

    public struct Touch
    {
    }

    public static class Random
    {
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate
    {
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
