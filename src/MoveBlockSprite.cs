using UnityEngine;

/// <summary>
/// Holds no state or behaviour; its Start and Update are empty.
/// </summary>
public class MoveBlockSprite : MonoBehaviour 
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
