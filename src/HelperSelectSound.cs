using UnityEngine;

/// <summary>
/// The voice of each helper on the helper selection, from the select-sound bundle. Mute(false)
/// silences it, as SoundManager's flag does.
/// </summary>
public class HelperSelectSound : MonoBehaviour
{
	public AudioClip[]	helperSelectSound	= new AudioClip[0];
	private AudioSource	m_audioSource;
	private int			m_nHelperIdx	= -1;

	public void Init()
	{
		m_audioSource = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
	}

	public void Mute(bool bSound)
	{
		m_audioSource.mute = !bSound;
	}

	public void SetHelperSelectSound(int nHelperIdx)
	{
		m_nHelperIdx = nHelperIdx;
	}

	/// <summary>
	/// False when the chosen helper has no voice of its own.
	/// </summary>
	public bool PlayHelperSelectSound()
	{
		if (m_nHelperIdx < 0 || m_nHelperIdx >= helperSelectSound.Length || helperSelectSound[m_nHelperIdx] == null)
			return false;
		m_audioSource.PlayOneShot(helperSelectSound[m_nHelperIdx]);
		return true;
	}
}
