/*
 * Central audio player for the game. A singleton routes each SoundType to one of three effect
 * AudioSources through a table built in Start, and plays the clip stored in aAudio at that enum's
 * integer value. Character, helper and weapon prefabs overwrite slots of aAudio, so the clip
 * played for a type depends on what was loaded last. Background music switches between a normal
 * source and a randomly chosen fury source, tracked by m_bFury and m_nCurFuryBGMIdx. Start also
 * begins loading the character-select and weapon sound bundles. Later calls such as
 * PlaySoundWeapon and SetCharacterSelectSound rely on the instances those bundles create.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
	// 이 스크립트 안에서만 인스턴스를 생성하고 다른 스크립트에서 인스턴스를 생성하지 못하도록 제한을 건다.
	private static SoundManager sInstance = null;
	// 인스턴스가 생성되면 읽기만 가능하고 쓰는건 불가능하게 한다.
	public static SoundManager GetInstance
	{
		// Searches the scene first and creates a new GameObject only when none is found, so
		// callers always get a non-null instance.
		get
		{
			// 인스턴스가 없으면 Scene 내에 있는 SoundManager를 찾는다.
			if(sInstance == null)
			{
				sInstance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
			}
			
			// SoundManager가 Scene내에 없으면 새로 생성한다.
			if(sInstance == null)
			{
				GameObject go = new GameObject("SoundManager");
				sInstance = go.AddComponent<SoundManager>();
			}
			return sInstance;
		}
	}
	
	void OnApplicationQuit()	// 어플리케이션이 종료될때 인스턴스를 없앤다.
	{
		sInstance = null;
	}

	/// <summary>
	/// Indexed by (int)SoundType, so the array order must match the enum. SetCharacterSound,
	/// SetHelperSound and ChangeWeaponSound replace slots in it at runtime.
	/// </summary>
	public AudioClip[] aAudio = null;						// 모든 사운드 리스트
	public AudioSource attackAudioSource;					// 공격 관련 사운드를 가지는 오디오 소스
	public AudioSource characterAudioSource;				// 캐릭터 관련 사운드를 가지는 오디오 소스
	public AudioSource systemAudioSource;					// 시스템 사운드를 가지는 오디오 소스
	/// <summary>
	/// Not serialized, so it cannot be set in the inspector. PlayBG, ToggleBG and ReplayBG do
	/// nothing until it is assigned from code.
	/// </summary>
	[System.NonSerialized] public AudioSource BGAudioSource;	// 배경음악 오디오 소스
	public AudioSource[] furyBGAudioSource;					// 격노상태 배경음악 리스트
	public AudioSource lobbyBGAudioSource;					// 로비에서 재생되는 배경음악 

	public float bgmVolume = 1.0f;

	/// <summary>
	/// Inspector volumes captured in Start so that MuteSound(true) can restore them after they were
	/// zeroed.
	/// </summary>
	private float m_fAttackVolume;
	private float m_fCharacterVolume;
	private float m_fSystemVolume;

	/// <summary>
	/// -1 means no fury track is chosen yet. The index is picked on first fury play and kept until
	/// ToggleBG(false), so resuming fury music reuses the same track.
	/// </summary>
	private int m_nCurFuryBGMIdx = -1;
	private Hashtable m_soundHash;

	// 캐릭터 사운드
	private GameObject m_goCharacterSound = null;
	private GameObject m_goCharSelectSound = null;
	private GameObject m_goWeaponSound = null;
	private GameObject m_goHelperSound = null;


	private AssetBundle m_charSelectSoundAssetBundle = null;
	private AssetBundle m_weaponSoundAssetBundle = null;

	/// <summary>
	/// Set only by ToggleBG. PlayBG and PlayFuryBG use it to hand off to each other, so a caller
	/// may use either one and still reach the right music.
	/// </summary>
	private bool m_bFury;

	void Start()
	{
		// Keeps the first registered instance, which GetInstance may already have set.
		if( sInstance == null )
		{
			sInstance = this;
		}
		
		if(furyBGAudioSource == null || furyBGAudioSource.Length == 0)
		{
			Debug.LogError("Fury time bgm array is empty!");
		}

		// Hashtable.Add throws on a duplicate key, so adding a type twice would stop Start at that
		// line. Types never added map to null, and PlaySoundCoroutine then plays nothing for them.
		m_soundHash = new Hashtable();
		m_soundHash.Add(SoundType.ArrowSend, systemAudioSource);
		m_soundHash.Add(SoundType.AttackRangeUp, characterAudioSource);
		m_soundHash.Add(SoundType.AttackSwing, attackAudioSource);
		m_soundHash.Add(SoundType.ButtonClick, systemAudioSource);
		m_soundHash.Add(SoundType.BuyItem, systemAudioSource);
		m_soundHash.Add(SoundType.CharSelectSound, systemAudioSource);
		m_soundHash.Add(SoundType.chickenHit, attackAudioSource);
		m_soundHash.Add(SoundType.chickenSwing, attackAudioSource);
		m_soundHash.Add(SoundType.ClickChicken, systemAudioSource);
		m_soundHash.Add(SoundType.ClickHammer, systemAudioSource);
		m_soundHash.Add(SoundType.ClickOK, systemAudioSource);
		m_soundHash.Add(SoundType.ClickTuna, systemAudioSource);
		m_soundHash.Add(SoundType.CloseWindow, systemAudioSource);
		m_soundHash.Add(SoundType.Congratulation, systemAudioSource);
		m_soundHash.Add(SoundType.Dash, characterAudioSource);
		m_soundHash.Add(SoundType.DoubleKill, systemAudioSource);
		m_soundHash.Add(SoundType.FireBlaze, characterAudioSource);
		m_soundHash.Add(SoundType.FootStep, characterAudioSource);
		m_soundHash.Add(SoundType.Fury, systemAudioSource);
		m_soundHash.Add(SoundType.GameOverMan, systemAudioSource);
		m_soundHash.Add(SoundType.GameOverWoman, systemAudioSource);
		m_soundHash.Add(SoundType.Go, systemAudioSource);
		m_soundHash.Add(SoundType.GoodHit, systemAudioSource);
		m_soundHash.Add(SoundType.HaoDeath, characterAudioSource);
		m_soundHash.Add(SoundType.HaoSkill, characterAudioSource);
		m_soundHash.Add(SoundType.hitCombo01, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo02, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo03, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo04, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo05, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo06, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo07, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo08, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo09, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo10, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo11, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo12, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo13, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo14, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo15, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo16, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo17, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo18, systemAudioSource);
		m_soundHash.Add(SoundType.hitCombo19, systemAudioSource);
		m_soundHash.Add(SoundType.ChangeCharacter, systemAudioSource);
		m_soundHash.Add(SoundType.HitNormal, attackAudioSource);
		m_soundHash.Add(SoundType.ItemGet, characterAudioSource);
		m_soundHash.Add(SoundType.ItemGetInvisible, characterAudioSource);
		m_soundHash.Add(SoundType.Jump, characterAudioSource);
		m_soundHash.Add(SoundType.Jump2, characterAudioSource);
		m_soundHash.Add(SoundType.LevelupClick, systemAudioSource);
		m_soundHash.Add(SoundType.NakoDeath, characterAudioSource);
		m_soundHash.Add(SoundType.HitByEnemy, systemAudioSource);
		m_soundHash.Add(SoundType.OpenWindow, systemAudioSource);
		m_soundHash.Add(SoundType.OrbGet, systemAudioSource);
		m_soundHash.Add(SoundType.PerfectHit, systemAudioSource);
		m_soundHash.Add(SoundType.PetHit, characterAudioSource);
		m_soundHash.Add(SoundType.Ready, systemAudioSource);
		m_soundHash.Add(SoundType.Start, systemAudioSource);
		m_soundHash.Add(SoundType.SpecialHit, attackAudioSource);
		m_soundHash.Add(SoundType.SpecialSwing, attackAudioSource);
		m_soundHash.Add(SoundType.TreasureBox, systemAudioSource);
		m_soundHash.Add(SoundType.TripleKill, systemAudioSource);
		m_soundHash.Add(SoundType.tunaHit, attackAudioSource);
		m_soundHash.Add(SoundType.tunaSwing, attackAudioSource);
		m_soundHash.Add(SoundType.Warning, systemAudioSource);
		m_soundHash.Add(SoundType.Helper1_Enter, systemAudioSource);
		m_soundHash.Add(SoundType.Helper1_Attack, systemAudioSource);
		m_soundHash.Add(SoundType.Helper1_Hit, systemAudioSource);
		m_soundHash.Add(SoundType.Helper1_Summon, systemAudioSource);
		m_soundHash.Add(SoundType.Helper2_Enter, systemAudioSource);
		m_soundHash.Add(SoundType.Helper2_Attack, systemAudioSource);
		m_soundHash.Add(SoundType.Helper2_Hit, systemAudioSource);
		m_soundHash.Add(SoundType.Helper2_Summon, systemAudioSource);
		m_soundHash.Add(SoundType.HelperSelectSound, systemAudioSource);

		// Read before the mute below, so the real volumes survive even when effects start
		// silenced.
		m_fAttackVolume = attackAudioSource.volume;
		m_fCharacterVolume = characterAudioSource.volume;
		m_fSystemVolume = systemAudioSource.volume;
		// With effects off, the sources are zeroed here, and PlaySound also returns early under
		// the same setting.
		if(UserInfoManager.GetInstance.settingInfo.bUseFXSound == false)
		{
			attackAudioSource.volume = 0;
			characterAudioSource.volume = 0;
			systemAudioSource.volume = 0;
		}

		SoundManager.GetInstance.LoadSoundAssets();
    }

    void OnDestroy()
	{
        if (m_charSelectSoundAssetBundle)
        {
        }
    }

	/// <summary>
	/// True restores the saved volumes and false sets them to zero. The same flag is forwarded to
	/// the character-select sound component, if one has been created.
	/// </summary>
	public void MuteSound(bool i_bMute)
	{
		if(i_bMute == true)
		{
			attackAudioSource.volume = m_fAttackVolume;
			characterAudioSource.volume = m_fCharacterVolume;
			systemAudioSource.volume = m_fSystemVolume;
		}
		else
		{
			attackAudioSource.volume = 0;
			characterAudioSource.volume = 0;
			systemAudioSource.volume = 0;
		}
		if(m_goCharSelectSound)
		{
			m_goCharSelectSound.GetComponent<CharacterSelectSound>().Mute(i_bMute);
		}
	}

	public void PlayLobbyBG(bool bPlay)
	{
		// Only starting is blocked when background sound is off; stopping is still allowed.
		if(UserInfoManager.GetInstance.settingInfo.bUseBGSound == false && bPlay == true)
			return;

		if(lobbyBGAudioSource != null)
		{
			if(bPlay == true)
			{
				// Volume is reapplied on every start, so a changed bgmVolume takes effect the next
				// time the lobby music plays.
				lobbyBGAudioSource.volume = bgmVolume;
				lobbyBGAudioSource.Play();
			}
			else
			{
				lobbyBGAudioSource.Stop();
			}
		}
	}

	// 사운드 재생
	public void PlaySound(SoundType eType)
	{
		// With effects off, no coroutine is even started.
		if(UserInfoManager.GetInstance.settingInfo.bUseFXSound == false)
			return;

		StartCoroutine(PlaySoundCoroutine(eType));
	}

	IEnumerator PlaySoundCoroutine(SoundType eType)
	{
		// Types missing from the table yield null, so nothing plays.
		AudioSource audioSource = m_soundHash[eType] as AudioSource;

		// When the routed source reports isPlaying, this request is dropped, not queued.
		if(audioSource && audioSource.isPlaying == false )			// 오디오 소스가 있으면,
		{
			audioSource.PlayOneShot(aAudio[(int)eType]);			// 재생.
		}
		yield return true;
	}

	public void PlayBG(bool bPlay)
	{
		if(UserInfoManager.GetInstance.settingInfo.bUseBGSound == false && bPlay == true)
			return;

		// Fury mode redirects to PlayFuryBG. That method sends the call back here only when
		// m_bFury is false, so the two never loop.
		if(m_bFury)
		{
			PlayFuryBG(bPlay);
			return;
		}

		if(BGAudioSource != null)
		{
			if(bPlay == true)
			{
				if(BGAudioSource.volume != bgmVolume)
				{
					BGAudioSource.volume = bgmVolume;
				}

				// Play is called only when the source is not already playing, so repeated
				// PlayBG(true) calls do not restart the track.
				if(BGAudioSource.isPlaying == false)
				{
					BGAudioSource.Play();
				}
			}
			else
			{
				// Paused rather than stopped.
				BGAudioSource.Pause();
			}
		}
	}

	public void PlayFuryBG(bool bPlay)
	{
		if(UserInfoManager.GetInstance.settingInfo.bUseBGSound == false && bPlay == true)
			return;

		// Mirror of the check in PlayBG: outside fury mode the normal music is handled instead.
		if(!m_bFury)
		{
			PlayBG(bPlay);
			return;
		}

		// 격노타임 배경음악 배열안에서 하나를 임의로 재생.
		if(furyBGAudioSource != null)
		{
			if(bPlay)
			{
				if(m_nCurFuryBGMIdx == -1)
				{
					// The integer Random.Range excludes its upper bound. With three fury sources
					// it yields 0, 1 or 2.
					m_nCurFuryBGMIdx = Random.Range(0, furyBGAudioSource.Length);
				}

				// Every fury source is paused before the chosen one plays, so only one fury track
				// is heard.
				for(int i = 0;i < furyBGAudioSource.Length;i++)
				{
					furyBGAudioSource[i].Pause();
				}

				furyBGAudioSource[m_nCurFuryBGMIdx].Play();
			}
			else
			{
				for(int i = 0;i < furyBGAudioSource.Length;i++)
				{
					furyBGAudioSource[i].Pause();
				}
			}
		}	// if(furyBGAudioSource != null)
	}
	
	// i_bFury가 true면 격노 배경음악을, false면 일반 배경음악을 재생합니다.
	public void ToggleBG(bool i_bFury)
	{
		if(UserInfoManager.GetInstance.settingInfo.bUseBGSound == false)
			return;

		// Requires both the normal source and at least one fury source; otherwise neither the
		// music nor m_bFury changes.
		if(BGAudioSource && furyBGAudioSource.Length > 0 )
		{
			if(i_bFury == true)
			{
				// Entering fury stops, rather than pauses, the normal track and all fury tracks,
				// so the chosen fury track starts from its beginning.
				BGAudioSource.Stop();
				
				if(m_nCurFuryBGMIdx == -1)
				{
					m_nCurFuryBGMIdx = Random.Range(0, furyBGAudioSource.Length);
				}

				for(int i = 0;i < furyBGAudioSource.Length;i++)
				{
					furyBGAudioSource[i].Stop();
				}

				furyBGAudioSource[m_nCurFuryBGMIdx].Play();
			}
			else
			{
				BGAudioSource.Play();
				for(int i = 0;i < furyBGAudioSource.Length;i++)
				{
					furyBGAudioSource[i].Stop();
				}

				// Cleared so the next fury entry picks a new random track.
				m_nCurFuryBGMIdx = -1;
			}
			// Recorded only after the switch succeeds, keeping PlayBG and PlayFuryBG consistent
			// with what is actually playing.
			m_bFury = i_bFury;
		}
	}


	// 배경음악 재생 셋팅은 유지한채로 처음부터 다시 재생합니다.
	public void ReplayBG()
	{
		if(UserInfoManager.GetInstance.settingInfo.bUseBGSound == false)
			return;

		if(BGAudioSource)
		{
			// Stopping before playing restarts the track from the beginning.
			BGAudioSource.Stop();
			BGAudioSource.Play();
		}
	}

	/// <summary>
	/// Weapons listed in the weapon bundle use the Special slots, which ChangeWeaponSound fills;
	/// all others use the default attack clips. Needs LoadWeaponSound to have created
	/// m_goWeaponSound first.
	/// </summary>
	public void PlaySoundWeapon(string weaponIndex, bool bSwing = false)
	{
		WeaponSound weaponSound = m_goWeaponSound.GetComponent<WeaponSound>();

		if(weaponSound.IsSoundInBundle(weaponIndex) == true)
		{
			if(bSwing == true)
				PlaySound(SoundType.SpecialSwing);
			else
				PlaySound(SoundType.SpecialHit);

		}
		else
		{
			if(bSwing == true)
				PlaySound(SoundType.AttackSwing);
			else
				PlaySound(SoundType.HitNormal);
		}		
	}

	public void SetCharacterSound(GameObject goCharacterSound)
	{
		if(aAudio == null)
			return;

		// 캐릭터가 바뀌는 것일 경우, 파괴.
		if(m_goCharacterSound)
		{
			// Removes the clone made for the previous character before making a new one.
			Destroy(m_goCharacterSound);
		}

		// 캐릭터 사운드 리소스 생성.
		goCharacterSound.SetActive(true);
		// The prefab is briefly activated so the clone starts active, then the prefab is
		// deactivated again.
		m_goCharacterSound = Instantiate(goCharacterSound) as GameObject;
		goCharacterSound.SetActive(false);
		m_goCharacterSound.transform.parent = this.transform;
		CharacterSound characterSoundOfPrefab = m_goCharacterSound.GetComponent<CharacterSound>();
		// Copies clip i into the aAudio slot for arrSoundType[i] and stops at the first null clip,
		// so later slots keep their old clips. Example: types {Jump, Dash} with clips {c, null}
		// replace only Jump.
		for(int i = 0;i < characterSoundOfPrefab.arrSoundType.Length;i++)
		{
			if(characterSoundOfPrefab.characterSound[i] == null)
				break;

			aAudio[(int)(characterSoundOfPrefab.arrSoundType[i])] = characterSoundOfPrefab.characterSound[i];
		}
	}

	public void SetHelperSound(GameObject goHelperSound, int nHelperNumber)
	{
		if(aAudio == null)
			return;
		
		// 캐릭터가 바뀌는 것일 경우, 파괴.
		if(m_goHelperSound)
		{
			Destroy(m_goHelperSound);
		}
		
		// 캐릭터 사운드 리소스 생성.
		goHelperSound.SetActive(true);
		m_goHelperSound = Instantiate(goHelperSound) as GameObject;
		goHelperSound.SetActive(false);
		m_goHelperSound.transform.parent = this.transform;
		HelperSound helperSoundOfPrefab = m_goHelperSound.GetComponent<HelperSound>();

		// Helper number 1 selects the first type list and any other number selects the second.
		// Both lists share the helperSound clips by position.
		SoundType[] helperSoundTypes = (nHelperNumber == 1 ? helperSoundOfPrefab.arrSoundType1 : helperSoundOfPrefab.arrSoundType2);

		for(int i = 0; i < helperSoundTypes.Length; i++)
		{
			if(helperSoundOfPrefab.helperSound[i] == null)
				break;
			
			aAudio[(int)(helperSoundTypes[i])] = helperSoundOfPrefab.helperSound[i];
		}
	}

	public void PlayCharacterSelectSound()
	{
		// When the component returns false, the generic CharSelectSound clip from aAudio plays
		// instead.
		bool bValue = m_goCharSelectSound.GetComponent<CharacterSelectSound>().PlayCharacterSelectSound();
		if(!bValue)
		{
			PlaySound(SoundType.CharSelectSound);
		}
	}

	public void PlayHelperSelectSound()
	{
		// The helper component lives on the same character-select bundle instance.
		bool bValue = m_goCharSelectSound.GetComponent<HelperSelectSound>().PlayHelperSelectSound();
		if(!bValue)
		{
			PlaySound(SoundType.HelperSelectSound);
		}
	}
	
	/// <summary>
	/// 이 함수는 캐릭터 선택 화면에서, 캐릭터를 변경할 때 호출됩니다.
	/// 캐릭터 선택 화면이 열릴때 다운받은 사운드 번들을 사용합니다.
	/// </summary>
	/// <param name="i_nCharacterIdx">
	/// 캐릭터 번호.
	/// 캐릭터 DB 순서로 되어있습니다.
	/// </param>
	public void SetCharacterSelectSound(int i_nCharacterIdx)
	{
		m_goCharSelectSound.GetComponent<CharacterSelectSound>().SetCharSelectSound(i_nCharacterIdx);
	}

	public void SetHelperSelectSound(int i_nHelperIdx)
	{
		m_goCharSelectSound.GetComponent<HelperSelectSound>().SetHelperSelectSound(i_nHelperIdx);
	}
	
	/// <summary>
	/// 캐릭터 선택 화면에서 사용되는 사운드 번들을 로드합니다.
	/// </summary>
	/// <param name="i_assetBundle">
	/// 다운로드 받은 사운드 번들.
	/// </param>
	public void LoadCharSelectSound(object i_assetBundle = null)
	{
		// A null argument reuses the stored bundle. A new bundle replaces the stored one, and the
		// old one goes to AssetBundleManager.RemoveAssetBundle.
		if(i_assetBundle != null)
		{
			if(m_charSelectSoundAssetBundle != null)
			{
				AssetBundleManager.GetInstance.RemoveAssetBundle(m_charSelectSoundAssetBundle);
			}

			m_charSelectSoundAssetBundle = i_assetBundle as AssetBundle;
		}
		
		// The instance is created once; a later bundle does not replace an existing instance.
		if(m_goCharSelectSound == null)
		{
			m_goCharSelectSound = Instantiate(m_charSelectSoundAssetBundle.mainAsset) as GameObject;
			m_goCharSelectSound.transform.parent = this.transform;
			m_goCharSelectSound.name = "CharSelectSoundBundle";
			CharacterSelectSound characterSelectSound = m_goCharSelectSound.GetComponent<CharacterSelectSound>();
			if(characterSelectSound != null)
			{
				characterSelectSound.Init();
			}

			// Mute(false) matches MuteSound(false), which silences, so the component starts quiet
			// when effects are off.
			if(UserInfoManager.GetInstance.settingInfo.bUseFXSound == false)
				characterSelectSound.Mute(false);

			HelperSelectSound helperSelectSound = m_goCharSelectSound.GetComponent<HelperSelectSound>();
			if(helperSelectSound != null)
			{
				helperSelectSound.Init();
			}
			
			if(UserInfoManager.GetInstance.settingInfo.bUseFXSound == false)
				helperSelectSound.Mute(false);
		}
	}

	/// <summary>
	/// 트리거스톤 사운드 번들을 로드합니다.
	/// </summary>
	public void LoadWeaponSound(object i_assetBundle = null)
	{
		if(i_assetBundle != null)
		{
			if(m_weaponSoundAssetBundle != null)
			{
				AssetBundleManager.GetInstance.RemoveAssetBundle(m_weaponSoundAssetBundle);
			}

			m_weaponSoundAssetBundle = i_assetBundle as AssetBundle;
		}
		
		// 다운로드 받은 사운드 번들을 인스턴스로 만들어 자식으로 넣음.
		if(m_goWeaponSound == null)
		{
			m_goWeaponSound = Instantiate(m_weaponSoundAssetBundle.mainAsset) as GameObject;
			m_goWeaponSound.transform.parent = this.transform;
			m_goWeaponSound.name = "WeaponSoundBundle";
			WeaponSound weaponSoundOfPrefab = m_goWeaponSound.GetComponent<WeaponSound>();
			if(weaponSoundOfPrefab != null)
			{
				weaponSoundOfPrefab.Init();
			}
		}
	}

	/// <summary>
	/// 트리거스톤 사운드 번들 중, 특정 무기에 대한 사운드를 칼공격/공격 사운드에 맵핑합니다.
	/// </summary>
	/// <param name="i_szWeaponIdx">
	/// 무기 사운드를 대체할 무기의 인덱스값
	/// </param>
	public void ChangeWeaponSound(string i_szWeaponIdx)
	{
		// Overwrites the SpecialSwing and SpecialHit slots. An unknown index gives null clips,
		// because Hashtable returns null for missing keys.
		WeaponSound weaponSoundOfPrefab = m_goWeaponSound.GetComponent<WeaponSound>();
		aAudio[(int)(SoundType.SpecialSwing)] = weaponSoundOfPrefab.GetSwingSound(i_szWeaponIdx);
		aAudio[(int)(SoundType.SpecialHit)] = weaponSoundOfPrefab.GetHitSound(i_szWeaponIdx);
	}

	public void LoadSoundAssets()
	{
		// Only the character-select bundle is checked; when it is missing, both bundles are
		// requested. The callback names passed to ReqData match LoadCharSelectSound and
		// LoadWeaponSound.
		if(m_charSelectSoundAssetBundle == null)
		{
			DownloadManager.GetInstance.ReqData(DownloadType.AssetBundle, "CharSelectSoundBundle.unity3d", 1, this.gameObject, "LoadCharSelectSound");
			DownloadManager.GetInstance.ReqData(DownloadType.AssetBundle, "WeaponSound.unity3d", 1, this.gameObject, "LoadWeaponSound");
		}
		else
		{
			// Bundles already held are reused; these calls create instances only if they are
			// missing.
			LoadCharSelectSound();
			LoadWeaponSound();
		}
	}
	
	public void Reset()
	{
		// Only the flag is cleared. Playing audio and the chosen fury index are left as they are.
		m_bFury = false;
	}
}
