// The start: loads the splash scene, then plays the commands typed on standard input, one a line.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Setup(args.Length > 0 ? args[0] : "example.prefs");
        var player = new Player(Console.Out);
        Console.WriteLine(Player.Help);
        string line;
        while ((line = Console.ReadLine()) != null) player.Do(line);
    }
}
