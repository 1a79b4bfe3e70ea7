// Stand-in for the Unity player itself (no Unity type): what the player program and the tests drive: reset, scenes, prefabs, frames, keys, lookups.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        public static float FrameTime = 1f / 30f;

        public static void Reset(string dataPath)
        {
            Engine.Reset();
            FrameTime = 1f / 30f;
            Time.Reset();
            Input.Reset();
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            Application.targetFrameRate = -1;
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Load(dataPath);
        }

        public static void AddScene(string name, Action build) { Engine.s_Scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static void Build(Action build) { Engine.Build(build); }
        public static void LoadScene(string name) { Engine.LoadScene(name); }
        public static string SceneName { get { return Engine.s_SceneName; } }
        public static void MakePrefab(GameObject root) { Engine.MakePrefab(root); }

        public static void Frame() { Engine.Frame(); }

        public static void Run(float seconds)
        {
            int n = Math.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < n; i++)
            {
                Engine.Frame();
                if (QuitRequested) break;
            }
        }

        public static void PressKey(KeyCode key) { Input.s_Queued.Add(key); }
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Input.s_Held.Add(key);
            else Input.s_Held.Remove(key);
        }

        public static bool QuitRequested { get { return Engine.s_Quit; } }

        public static List<GameObject> Objects
        {
            get
            {
                List<GameObject> r = new List<GameObject>();
                foreach (GameObject go in Engine.s_Objects)
                    if (go.InScene) r.Add(go);
                return r;
            }
        }

        public static GameObject Find(string pathOrName)
        {
            foreach (GameObject go in Engine.s_Objects)
            {
                if (!go.InScene || !go.activeInHierarchy) continue;
                if (go.name == pathOrName) return go;
                string path = PathOf(go);
                if (path == pathOrName || path.EndsWith("/" + pathOrName, StringComparison.Ordinal)) return go;
            }
            return null;
        }

        public static string PathOf(GameObject go)
        {
            StringBuilder sb = new StringBuilder(go.name);
            for (Transform t = go.transform.parent; (object)t != null; t = t.parent) sb.Insert(0, t.name + "/");
            return sb.ToString();
        }
    }
}
