using UnityEngine;

public class CheckpointSystem : MonoBehaviour
{
    public static CheckpointSystem instance;
    public Transform[] checkpoints;
    public Transform player;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The checkpoint with the greatest x not beyond the player, or the first when the player is
    /// behind them all.
    /// </summary>
    public Vector3 GetLastCheckpoint()
    {
        Transform last = checkpoints[0];
        foreach (Transform checkpoint in checkpoints)
        {
            if (checkpoint.position.x <= player.position.x && checkpoint.position.x > last.position.x)
            {
                last = checkpoint;
            }
        }

        return last.position;
    }
}
