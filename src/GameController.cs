using UnityEngine;

/// <summary>
/// The cat: konum is its lane, 0 being the middle one at OrtaTransform.
/// </summary>
public class GameController : MonoBehaviour
{
    public Transform OrtaTransform;
    public int konum;
}
