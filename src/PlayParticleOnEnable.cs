using UnityEngine;

public class PlayParticleOnEnable : MonoBehaviour
{
    /// <summary>
    /// Restarts the attached particle system from empty each time the object is enabled, and stops
    /// and empties it when disabled.
    /// </summary>
    void OnEnable()
    {
        particleSystem.Clear();
        particleSystem.Play();
    }

    void OnDisable()
    {
        particleSystem.Stop();
        particleSystem.Clear();
    }
}
