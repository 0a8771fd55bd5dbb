using UnityEngine;

/// <summary>
/// The particles over the run's background; GameFrame moves it and turns its emitter on and off.
/// </summary>
public class BGParticle : MonoBehaviour
{
}
