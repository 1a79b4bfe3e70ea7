using UnityEngine;

namespace Player
{
    /// <summary>The KTG game: its boot objects and the scenes its code names, built in code.</summary>
    public static class KTGScenes
    {
        /// <summary>Builds the boot objects and loads the first screen.</summary>
        public static void Start()
        {
        }
    }
}
