using System;
using System.Globalization;
using System.IO;
using UnityEngine;

// The start: loads the Menu scene and runs the commands read from standard input.
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.path = Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt");
        PlayerPrefs.Load();
        Commands.Start(Array.IndexOf(args, "--android") >= 0);
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null)
            Commands.Run(line, Console.Out);
        PlayerPrefs.Save();
    }
}
