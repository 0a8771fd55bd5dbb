using UnityEngine;

/// <summary>
/// A helper's own sounds in its package, for the helper's first or second slot.
/// </summary>
public class HelperSound : MonoBehaviour
{
	public SoundType[]	arrSoundType1	= new SoundType[0];
	public SoundType[]	arrSoundType2	= new SoundType[0];
	public AudioClip[]	helperSound		= new AudioClip[0];

	public void SwitchSound(int nHelperNumber)
	{
		SoundManager.GetInstance.SetHelperSound(gameObject, nHelperNumber);
	}
}
