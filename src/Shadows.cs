/*
 * Holds four shadow references, all typed CharacterShadow, including the helper slots.
 */
using UnityEngine;

public class Shadows : MonoBehaviour 
{
	public CharacterShadow CharacterShadow;
	public CharacterShadow HelperShadow1;
	public CharacterShadow HelperShadow2;
	public CharacterShadow PetShadow;
}
