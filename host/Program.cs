using System;
using System.IO;
using UnityEngine;

// The start: does what Unity would do for the game. Saves go to $GAME_DATA or ./save; scene 0 is
// loaded, then each line of standard input is a command (`help` lists them).
public static class Program
{
    public static void Main()
    {
        Start(Environment.GetEnvironmentVariable("GAME_DATA") ?? "save");
        Console.WriteLine("Game started. Type `help` for the commands.");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string answer = Commands.Execute(line);
            if (answer.Length > 0)
            {
                Console.WriteLine(answer);
            }
            if (Commands.Quitting)
            {
                break;
            }
        }
    }

    /// <summary>Points the saves at dataPath, registers the scenes and loads scene 0.</summary>
    public static void Start(string dataPath)
    {
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = Path.GetFullPath(dataPath);
        SceneTable.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.Step();
    }
}
