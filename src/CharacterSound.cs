using UnityEngine;

/// <summary>
/// A character's own sounds in its package: each clip replaces the sound of its SoundType.
/// </summary>
public class CharacterSound : MonoBehaviour
{
	public SoundType[]	arrSoundType	= new SoundType[0];
	public AudioClip[]	characterSound	= new AudioClip[0];

	public void SwitchSound()
	{
		SoundManager.GetInstance.SetCharacterSound(gameObject);
	}
}
