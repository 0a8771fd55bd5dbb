using UnityEngine;

/// <summary>
/// The voice of each character on the character selection, from the select-sound bundle. Mute(false)
/// silences it, as SoundManager's flag does.
/// </summary>
public class CharacterSelectSound : MonoBehaviour
{
	public AudioClip[]	charSelectSound	= new AudioClip[0];
	private AudioSource	m_audioSource;
	private int			m_nCharacterIdx	= -1;

	public void Init()
	{
		m_audioSource = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
	}

	public void Mute(bool bSound)
	{
		m_audioSource.mute = !bSound;
	}

	public void SetCharSelectSound(int nCharacterIdx)
	{
		m_nCharacterIdx = nCharacterIdx;
	}

	/// <summary>
	/// False when the chosen character has no voice of its own.
	/// </summary>
	public bool PlayCharacterSelectSound()
	{
		if (m_nCharacterIdx < 0 || m_nCharacterIdx >= charSelectSound.Length || charSelectSound[m_nCharacterIdx] == null)
			return false;
		m_audioSource.PlayOneShot(charSelectSound[m_nCharacterIdx]);
		return true;
	}
}
