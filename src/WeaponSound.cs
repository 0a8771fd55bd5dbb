using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

/// <summary>
/// Maps weapon index strings to swing and hit clips from parallel arrays, so SoundManager can check
/// whether a weapon has its own sounds and fetch them.
/// </summary>
public class WeaponSound : MonoBehaviour {
	public AudioClip[] weaponSwingSound;
	public AudioClip[] weaponHitSound;

	public string[] weaponIndex;

	private Hashtable m_weaponSwingSoundHash;
	private Hashtable m_weaponHitSoundHash;

	public void Init()
	{
		m_weaponHitSoundHash = new Hashtable();
		m_weaponSwingSoundHash = new Hashtable();

		// Arrays are paired by position, so both clip arrays must be at least as long as
		// weaponIndex. A repeated index makes Hashtable.Add throw.
		for(int i = 0; i < weaponIndex.Length; i++)
		{
			m_weaponHitSoundHash.Add(weaponIndex[i], weaponHitSound[i]);
			m_weaponSwingSoundHash.Add(weaponIndex[i], weaponSwingSound[i]);
		}
	}

	public AudioClip GetSwingSound(string i_szWeaponIdx)
	{
		AudioClip worinAudioClip = m_weaponSwingSoundHash[i_szWeaponIdx] as AudioClip;
		return worinAudioClip;
	}

	public AudioClip GetHitSound(string i_szWeaponIdx)
	{
		AudioClip worinAudioClip = m_weaponHitSoundHash[i_szWeaponIdx] as AudioClip;
		return worinAudioClip;
	}

	public bool IsSoundInBundle(string i_szWeaponIdx)
	{
		// True if either table has the index, so a weapon with only one kind of clip still counts
		// as present.
		if(m_weaponSwingSoundHash.ContainsKey(i_szWeaponIdx) == true || m_weaponHitSoundHash.ContainsKey(i_szWeaponIdx) == true)
		{
			return true;
		}
		return false;
	}


}
