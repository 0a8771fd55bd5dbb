using UnityEngine;

/// <summary>
/// An empty component that only marks an object.
/// </summary>
public class Rival : MonoBehaviour 
{
    // Use this for initialization
    void Start () 
    {
    
    }
    
    // Update is called once per frame
    void Update () 
    {
    
    }
}
