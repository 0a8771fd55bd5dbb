using UnityEngine;

/// <summary>
/// Holds the cut-in picture of each of the two helpers.
/// </summary>
public class HelperCutIn : MonoBehaviour
{
	public exSprite[]	helperCutIn	= new exSprite[2];
}
