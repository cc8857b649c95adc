/*
 * Runs the game from the console. It makes a host with a save folder, boots it, then passes each
 * input line to the host until a quit command or the end of input.
 */
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    // Starts the game the way Unity would, then reads the player's commands, one a line, on standard input.
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Without arguments, a new temp folder is used, so each run starts with no save. A
            // second argument becomes the page URL the game can read.
            var saveFolder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "sbls-" + Guid.NewGuid().ToString("N"));
            using (var host = new Host(saveFolder, Console.WriteLine))
            {
                if (args.Length > 1)
                {
                    Application.absoluteURL = args[1];
                }
                Console.WriteLine("save folder: " + saveFolder);
                host.Boot();
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    // Echoes each command, so the output reads as a transcript.
                    Console.WriteLine("> " + line);
                    if (!host.Execute(line))
                    {
                        return;
                    }
                }
                // At the end of input the game also gets OnApplicationQuit, as with a quit
                // command.
                host.Quit();
            }
        }
    }
}
