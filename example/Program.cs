// The example's entry: registers the scenes, loads "Main" and plays the commands read from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        Scenes.Register();
        var player = new Player(Console.Out);
        player.Start("Main");
        player.Frames(1);
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            if (!player.Command(line))
                break;
        }
        return 0;
    }
}
