// Starts the game: builds the scene, then carries out the commands read from standard input, one a line.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        int seedAt = Array.IndexOf(args, "--seed");
        int? seed = seedAt >= 0 && seedAt + 1 < args.Length ? int.Parse(args[seedAt + 1]) : (int?)null;
        var scene = new Scene(Array.IndexOf(args, "--debug") >= 0, seed);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = scene.Run(line);
            if (output != "") Console.WriteLine(output);
        }
    }
}
