/*
 * Runs a set of shadow copies of the player and weapon animators. SetPrecreate must come first: it
 * clones the given animators p_nCount times. Play then turns on the first p_nShadowCount copies,
 * capped at that pool size. While playing, Update calls Play(Run) on each active copy every frame,
 * and PlayerAnimState.Play stops and replays the clip on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShadowSpritePlayer : MonoBehaviour {
    public PlayerAnimState playerAnimState;
    public WeaponAnimState weaponAnimState;
    private List<PlayerAnimState> m_listPlayerAnimState = new List<PlayerAnimState>();
    private List<WeaponAnimState> m_listWeaponAnimState = new List<WeaponAnimState>();

    private bool m_bPlay = false;
    private int m_nMaxCount = 0;
    private int m_nCurrentCount = 0;

    // Use this for initialization
    void Start()
    {
        m_bPlay = false;
    }

    public void SetPrecreate(PlayerAnimState p_goPlayerAnimState, WeaponAnimState p_goWeaponAnimState, int p_nCount)
    {
        playerAnimState = p_goPlayerAnimState;
        weaponAnimState = p_goWeaponAnimState;
        m_nMaxCount = p_nCount;

		for (int i = 0; i < p_nCount; i++)
		{
			m_listPlayerAnimState.Add(Instantiate(playerAnimState) as PlayerAnimState);
			m_listWeaponAnimState.Add(Instantiate(weaponAnimState) as WeaponAnimState);
			m_listPlayerAnimState[i].Play(XAnimationType.Run);
		}
    }

    public void Play(int p_nShadowCount)
    {
        m_bPlay = true;
        m_nCurrentCount = p_nShadowCount;
        // Clamping keeps the index in Update inside the precreated lists.
        if (m_nCurrentCount > m_nMaxCount)
        {
            m_nCurrentCount = m_nMaxCount;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bPlay)
        {
			for (int i = 0; i < m_nCurrentCount; i++)
			{
				// Animation Play....
				m_listPlayerAnimState[i].Play(XAnimationType.Run);
                m_listWeaponAnimState[i].Play(XAnimationType.Run);
			}
        }
    }
}
