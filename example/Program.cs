// Starts the game as Unity would and plays the commands read from standard input, one a line.
// An argument names the folder of leveldata.txt (Application.persistentDataPath).
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0) Application.persistentDataPath = args[0];
        Host host = new Host(Console.Out);
        Console.WriteLine("Progress is saved in " + Application.persistentDataPath);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                host.Run(line);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
