using UnityEngine;

/// <summary>
/// Holds the cat's lives and energy, set in the scene, and whether the game is paused.
/// </summary>
public class GameManagerr : MonoBehaviour
{
    public int Life;
    public float Energy, MaxEnergy;
    public bool isPaused;

    public void Pause()
    {
        isPaused = !isPaused;
    }
}
