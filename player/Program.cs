using System;
using System.IO;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The start: does the host's part for one game (DD or KTG). Builds the boot objects and the
    /// first scene, then reads commands (one a line) from standard input and prints what they show.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || (args[0] != "DD" && args[0] != "KTG"))
            {
                Console.Error.WriteLine("usage: Player DD|KTG [--data DIR]");
                return 2;
            }
            string data = Path.Combine("save", args[0]);
            for (int i = 1; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data") data = args[i + 1];
            }
            Start(args[0], Path.GetFullPath(data));
            Console.Write(Commands.Show());
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Console.Write(Commands.Run(line));
            }
            Application.Quit(); // the end of input closes the game as a quit does
            return 0;
        }

        /// <summary>A fresh engine with the game's boot objects and its first screen.</summary>
        public static void Start(string game, string dataPath)
        {
            Host.Reset(dataPath);
            Unibiller.Reset();
            NerdGPG.Reset();
            if (game == "DD") DDScenes.Start();
            else KTGScenes.Start();
        }
    }
}
