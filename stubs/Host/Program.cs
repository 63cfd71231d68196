// Stand-in for the Unity player (not part of the game): boots the scene, then reads commands from stdin.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        HostScene.Build(args.Length > 0 ? args[0] : null);
        Console.WriteLine("ready; " + Commands.Help);
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            string output = Commands.Execute(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
        Runner.Broadcast("OnApplicationQuit");
    }
}
