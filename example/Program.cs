using System;
using UnityEngine;

/// <summary>
/// The console host: dotnet run --project example -- SCENE [LEVEL], then one command a line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "game", args.Length > 1 ? int.Parse(args[1]) : 0);
        Console.WriteLine("Commands: a button's name clicks it, wait SECONDS, show, quit.");

        string line;
        while (!EngineHost.isQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "quit")
            {
                break;
            }
            if (line.Length > 0)
            {
                // As the engine logs an exception thrown by a script and goes on.
                try
                {
                    Console.Write(Host.Execute(line));
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception);
                }
            }
        }
    }
}
