using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A game started as the player starts it, on its own temporary data folder; commands are the
    /// player's.
    /// </summary>
    public sealed class Game : IDisposable
    {
        public readonly string DataPath;
        public readonly string Name;

        public Game(string name, string dataPath = null)
        {
            Name = name;
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Player.Program.Start(name, DataPath);
        }

        /// <summary>The same game started again on the same data folder (a restart).</summary>
        public Game Restart()
        {
            return new Game(Name, DataPath);
        }

        public string Do(params string[] lines)
        {
            string output = "";
            foreach (string line in lines) output += Player.Commands.Run(line);
            return output;
        }

        public string Show()
        {
            return Player.Commands.Show();
        }

        public GameObject Find(string name)
        {
            return Host.Find(name);
        }

        public T Get<T>(string name) where T : Component
        {
            GameObject go = Host.Find(name);
            Assert.True(go != null, name + " is not active in " + Host.SceneName);
            return go.GetComponent<T>();
        }

        public void Dispose()
        {
        }
    }
}
