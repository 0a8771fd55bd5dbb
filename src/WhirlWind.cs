using UnityEngine;

/// <summary>
/// The wind effect object that MovePlayer keeps a reference to.
/// </summary>
public class WhirlWind : MonoBehaviour
{
}
