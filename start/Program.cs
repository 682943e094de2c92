/*
 * Reads option pairs, builds a Session and advances it one 60 Hz frame and then 2.5 seconds,
 * printing its screen after each. It then passes every standard-input line to Execute until input
 * ends or the session reports Ended, and calls End. An unknown option prints usage and returns 2.
 */
using System;
using System.Globalization;
using System.IO;

/// <summary>
/// Starts the game in the console: start [--data FOLDER] [--screen WIDTHxHEIGHT] [--seed N], then
/// one command a line on standard input (see README).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tile-puzzle");
        int width = 720, height = 1280;
        int seed = Environment.TickCount;
        // Options are read two at a time, so a trailing option with no value is never reached.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data":
                    data = args[i + 1];
                    break;
                case "--screen":
                    // For example, "1080x1920" splits into width 1080 and height 1920.
                    string[] size = args[i + 1].Split('x');
                    width = int.Parse(size[0], CultureInfo.InvariantCulture);
                    height = int.Parse(size[1], CultureInfo.InvariantCulture);
                    break;
                case "--seed":
                    seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
                    break;
                default:
                    Console.Error.WriteLine("usage: start [--data FOLDER] [--screen WIDTHxHEIGHT] [--seed N]");
                    return 2;
            }
        }

        var session = new Session(data, width, height, seed, Console.Out);
        session.Wait(1f / 60f);
        Console.Write(session.Show());
        session.Wait(2.5f);
        Console.Write(session.Show());

        string line;
        while (!session.Ended && (line = Console.ReadLine()) != null)
        {
            // Each command is echoed with "> " before it runs, so the output shows which command
            // produced what follows.
            Console.WriteLine("> " + line);
            session.Execute(line);
        }
        session.End();
        return 0;
    }
}
