using UnityEngine;

namespace Player
{
    /// <summary>The DD game: its boot objects and the scenes its code names, built in code.</summary>
    public static class DDScenes
    {
        /// <summary>Builds the boot objects and loads the first screen.</summary>
        public static void Start()
        {
        }
    }
}
