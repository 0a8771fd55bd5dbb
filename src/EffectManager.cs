/*
 * Manages the game's visual effects: particle prefabs are instantiated by EffectList key, while
 * sprite effects are reused through per-type queues filled at startup. Start must run before any
 * sprite effect is requested, because it builds the particle map and fills the pools that
 * GetSpriteEffect and RegisterSpriteEffect index by SpriteEffectType. Every Create method takes an
 * instance from GetSpriteEffect, then parents, positions and starts it. Finished effects come back
 * through RegisterSpriteEffect, or through ResetWarningEffects for fireball warnings, and are
 * queued again only while their type's pool is below poolSize.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour {

	/// <summary>
	/// Particle prefabs, keyed in Start by their order here: the first is EffectList.Attack and
	/// each later entry takes the next enum value.
	/// </summary>
	public GameObject[] 					goParticles;
	/// <summary>
	/// Sprite effect prefabs, indexed by the integer value of SpriteEffectType; their poolSize sets
	/// how many instances each pool is filled with and can hold.
	/// </summary>
	public SpriteEffect[] 					aSpriteEffect;
	
	/// <summary>
	/// When false, GetSpriteEffect always instantiates, and RegisterSpriteEffect and
	/// ResetWarningEffects never queue anything.
	/// </summary>
	public 	bool						bPooling						= true;
	
	private Dictionary<EffectList, GameObject>	dicParticles				= new Dictionary<EffectList,GameObject>();
	private GameObject 					m_SkillEffect					= null;
	private MovePlayer					m_MovePlayer					= null;
	
	/// <summary>
	/// One queue per aSpriteEffect entry at the same index, so a type's integer value selects both
	/// its prefab and its pool.
	/// </summary>
	private List<Queue<SpriteEffect>>	poolSpriteEffect				= new List<Queue<SpriteEffect>>();
	/// <summary>
	/// Fireball warning sprites that are still on screen, kept so ResetWarningEffects can reclaim
	/// them all at once.
	/// </summary>
	private List<SpriteEffect> 			m_warningEffects				= null;
	
	static private EffectManager 		sInstance						= null;
	/// <summary>
	/// Returns the scene's EffectManager, and creates a new GameObject carrying one if the scene
	/// has none.
	/// </summary>
	static public EffectManager GetInstance {
		get {
			if(sInstance == null) {
				sInstance = FindObjectOfType(typeof(EffectManager)) as EffectManager;
			}
			if(sInstance == null) {
				GameObject go = new GameObject("EffectManager");
				sInstance = go.AddComponent<EffectManager>();
			}
			return sInstance;
		}
	}
	
	public Shader	shaderEX2DAlphaBlended;
	public Shader	shaderCartoonFXAlphaBlended;
	public Shader	shaderMobileParticlesAdditiveCulled;
	public Shader 	shaderCartoonFXAlphaBlendedTint;
	
	public GameObject ParticleFireWork = null;
	
	void OnApplicationQuit() {
		// Clears the static reference so a later GetInstance call searches again.
		sInstance = null;
	}

	void Start () {
		if(null == sInstance) sInstance = this;
		
		shaderEX2DAlphaBlended = Shader.Find("ex2D/Alpha Blended");
		shaderCartoonFXAlphaBlended = Shader.Find("Cartoon FX/Particles Alpha Blended Add");
		shaderMobileParticlesAdditiveCulled = Shader.Find("Mobile/Particles/Additive Culled");
		shaderCartoonFXAlphaBlendedTint = Shader.Find("Cartoon FX/Alpha Blended Tint");
		
		GameObject goMovePlayer = GameObject.Find("MovePlayer");
		if(goMovePlayer) m_MovePlayer = goMovePlayer.GetComponent<MovePlayer>();
		// Incrementing the enum for each prefab gives every entry its own key, so Add never meets
		// a duplicate.
		EffectList n = EffectList.Attack;
		foreach(GameObject go in goParticles) {
			dicParticles.Add(n++, go);
		}
		
		// Fills the pools before the warning list exists, and both come after the particle map.
		PrecreateEffect();
		
		m_warningEffects = new List<SpriteEffect>(10);
	}

	void Update () {	
	}
	
	public GameObject CreateEffect(EffectList eList, Vector3 vPos) {
		// Unknown keys and destroyed prefabs both yield null instead of an instance.
		if(dicParticles.ContainsKey(eList)) {
			GameObject go = dicParticles[eList];
			if(go) {
				GameObject goEffect = (GameObject)Instantiate(go);
				goEffect.transform.position = vPos;
				goEffect.gameObject.SetActive(true);
				return goEffect;
			}
			return null;
		} else {
			return null;
		}
	}
	
	public void CreateSpriteEffect(SpriteEffectType eType, Vector3 vPos, int nPoint = 0) {
		// Types with no prefab slot are ignored silently; only this overload, the lobby overload
		// and CreateScoreColorEffect check this.
		if(aSpriteEffect.Length <= (int)eType) return;
		
		SpriteEffect se = GetSpriteEffect(eType);

		se.transform.parent = transform;
		se.transform.localPosition = vPos;
		se.Create(eType, nPoint);
	}
	
	public void CreateSpriteEffect(SpriteEffectType eType, Vector3 vPos, int nPoint, bool bLobby, Transform tParent) {
		if(aSpriteEffect.Length <= (int)eType) return;
		
		SpriteEffect se = GetSpriteEffect(eType);
		// Only the lobby case positions and starts the effect; it adopts the parent's layer and
		// uses a fixed scale of 5.
		if(bLobby) {
			se.transform.parent = tParent;
			se.transform.position = vPos;
			se.transform.gameObject.layer = tParent.gameObject.layer;
			se.transform.localScale = new Vector3(5f, 5f, 1f);
			se.CreateLobby(eType, tParent);
		}
	}
	
	public void CreateTreasureEffect(Vector3 i_vPos, int i_nPoint, TreasureRewardType i_eRewardType)
	{
		SpriteEffect se;
		// Score and any unlisted reward type both use the score text sprite.
		switch(i_eRewardType)
		{
		case TreasureRewardType.Gold:
			se = GetSpriteEffect(SpriteEffectType.TreasureGoldSprite);
			se.transform.position = i_vPos;
			se.Create(SpriteEffectType.TreasureGoldSprite, 0);
			break;
		case TreasureRewardType.Ruby:
			se = GetSpriteEffect(SpriteEffectType.TreasureRubySprite);
			se.transform.position = i_vPos;
			se.Create(SpriteEffectType.TreasureRubySprite, 0);
			break;
		case TreasureRewardType.Score:
		default:
			se = GetSpriteEffect(SpriteEffectType.TreasureScoreText);
			se.transform.position = i_vPos;
			se.Create(SpriteEffectType.TreasureScoreText, 0);
			break;
		}
		
		// A second effect, TreasureText, is always added at the same spot and carries the point
		// amount.
		se = GetSpriteEffect(SpriteEffectType.TreasureText);
		se.transform.position = i_vPos;
		se.Create(SpriteEffectType.TreasureText, i_nPoint);
	}
	
	public void CreateSpriteEffect(SpriteEffectType eType, Vector3 vPos, float fAngle) {
		SpriteEffect se = GetSpriteEffect(eType);

		se.transform.parent = transform;
		se.transform.localPosition = vPos;
		se.Create(eType, 0);
		
		// The rotation is set after Create, around the back axis, so it turns the sprite within
		// the XY plane.
		Quaternion qAngle = Quaternion.AngleAxis(fAngle, Vector3.back);
		se.transform.localRotation = qAngle;
	}
	
	public void CreateSlashEffect(float i_fAngle)
	{
		SpriteEffect slashEffect = GetSpriteEffect(SpriteEffectType.HaoSlash);
		
		// Parenting to the player makes the slash follow the player; without one, the manager is
		// the parent.
		if(m_MovePlayer != null)
		{
			slashEffect.transform.parent = m_MovePlayer.gameObject.transform;
		}
		
		else
		{
			slashEffect.transform.parent = transform;
		}
		
		// The offset is relative to whichever parent was chosen, -2 on z.
		slashEffect.transform.localPosition = new Vector3(0f, 0f, -2f);
		slashEffect.Create(SpriteEffectType.HaoSlash, 0);
		
		Quaternion qAngle = Quaternion.AngleAxis(i_fAngle, Vector3.back);
		slashEffect.transform.localRotation = qAngle;
		
		// The "Hao_Slash" clip is started explicitly on the sprite animation component.
		slashEffect.GetComponent<exSpriteAnimation>().Play("Hao_Slash");
	}
	
	public void CreateAttackFlashEffect(Vector3 vPos, float fAngle, float fscaleX = 3f, float fScaleY = 0.4f, bool bLobby = false, Transform tParent = null) {
		SpriteEffect flashEffect = GetSpriteEffect(SpriteEffectType.AttackFlash);
		
		if(m_MovePlayer != null)
		{
			flashEffect.transform.parent = m_MovePlayer.gameObject.transform;
		}
		else
		{
			flashEffect.transform.parent = transform;
		}
		
		// Outside the lobby, the flash is re-parented to the manager, whatever the player check
		// above chose, and is moved 15 units lower on z than vPos.
		if(bLobby == false) {
			flashEffect.transform.parent = transform;
			flashEffect.transform.position = new Vector3(vPos.x, vPos.y, vPos.z - 15f);
			flashEffect.Create(SpriteEffectType.AttackFlash, 0);
			flashEffect.transform.localScale = new Vector3(1f, 2.5f, 1f);

			// Starting from a scale of (1, 2.5, 1), the flash tweens to (fscaleX, fScaleY) in 0.15
			// s, and iTween then calls CompleteSpriteEffect on the flash object.
			iTween.ScaleTo(flashEffect.gameObject, iTween.Hash("time", 0.15f, "x", fscaleX, "y", fScaleY, "oncomplete", "CompleteSpriteEffect"));
		} else {
			flashEffect.transform.parent = tParent;
			flashEffect.transform.position = new Vector3(vPos.x, vPos.y, vPos.z);
			// The lobby parent's layer is copied so the flash draws with that parent's layer.
			flashEffect.transform.gameObject.layer = tParent.gameObject.layer;
			flashEffect.Create(SpriteEffectType.AttackFlash, 0);
			flashEffect.transform.localScale = new Vector3(1f, 2.5f, 1f);

			iTween.ScaleTo(flashEffect.gameObject, iTween.Hash("time", 0.15f, "x", fscaleX, "y", fScaleY, "oncomplete", "CompleteSpriteEffect"));
		}

		Quaternion qAngle = Quaternion.AngleAxis(fAngle, Vector3.back);
		flashEffect.transform.localRotation = qAngle;
	}
	
	public void CreateFuryScoreBonusEffect(float i_fFuryScoreBonus)
	{
		SpriteEffect effect = GetSpriteEffect(SpriteEffectType.FuryScoreMultiplierEffect);
		// The multiplier is truncated toward zero: 2.9 is passed as 2.
		effect.Create(SpriteEffectType.FuryScoreMultiplierEffect, (int)i_fFuryScoreBonus);
	}
	
	public void CreateHeartBreakEffect()
	{
		SpriteEffect heartBreakEffect = GetSpriteEffect(SpriteEffectType.HeartBreak);
		
		// Attached to the player at z offset -2, so it follows the player.
		heartBreakEffect.transform.parent = m_MovePlayer.transform;
		heartBreakEffect.transform.localPosition = new Vector3(0f, 0f, -2f);
		heartBreakEffect.Create(SpriteEffectType.HeartBreak, 0);
	}
	
	public void CreateFontTextEffect(GameObject p_goParent, Vector3 p_vPosition, string p_szText) {
		SpriteEffect spriteEffect = GetSpriteEffect(SpriteEffectType.FontEffect);
		if(spriteEffect == false) Debug.LogError("버그");
		spriteEffect.transform.parent = p_goParent.transform;
		spriteEffect.transform.localPosition = p_vPosition;
		spriteEffect.Create(SpriteEffectType.FontEffect, 0);
		
		exSpriteFont sprtieFont = spriteEffect.GetComponent<exSpriteFont>();
		if(sprtieFont) {
			// The text is set after Create, on the exSpriteFont when one exists.
			sprtieFont.text = p_szText;
		}
	}
	
	// Effect의 스프라이트폰트만 변경
	public void CreateScoreColorEffect(SpriteEffectType eType, Vector3 vPos, int nPoint, Color cTopColor, Color cBotColor, Color cOutLineColor) {
		if(aSpriteEffect.Length <= (int)eType) return;
		

		SpriteEffect se = GetSpriteEffect(eType);

		se.transform.parent = transform;
		se.transform.localPosition = vPos;
		se.Create(eType, nPoint);
		
		// The three font colors are applied after Create, on the same exSpriteFont component.
		se.GetComponent<exSpriteFont>().topColor = cTopColor;
		se.GetComponent<exSpriteFont>().botColor = cBotColor;	
		se.GetComponent<exSpriteFont>().outlineColor = cOutLineColor;	
		
	}
	
	public void CreateWarningEffect(Vector3 i_vPos) {
		SpriteEffect exclam = GetSpriteEffect(SpriteEffectType.FireballWarningExclam);
		SpriteEffect line = GetSpriteEffect(SpriteEffectType.FireballWarningLine);
		
		exclam.transform.position = i_vPos;
		line.transform.position = i_vPos;
		
		exclam.Create(SpriteEffectType.FireballWarningExclam, 0);
		line.Create(SpriteEffectType.FireballWarningLine, 0);
		
		// Both halves are tracked so ResetWarningEffects can return them together.
		m_warningEffects.Add(exclam);
		m_warningEffects.Add(line);
	}

	public void CreateSkillEffects() {
		// Skill playback is suppressed while the player is dead or in the last dash.
		if(GameManager.GetInstance.ePlayerState != PlayerState.Die && GameManager.GetInstance.ePlayerState != PlayerState.LastDash) {
			if(!m_SkillEffect) return;
			
			CharacterSkill skill = m_SkillEffect.GetComponent<CharacterSkill>();
			// A CharacterSkill component is called directly; otherwise PlaySkill is broadcast to
			// the object's components by message.
			if(skill) {
				skill.PlaySkill();
			} else {
				m_SkillEffect.SendMessage("PlaySkill");
			}
		}
	}
	
	public void StopSkillEffect() {
		if(m_SkillEffect) {
			m_SkillEffect.SendMessage("StopSkill");
		}
	}
	
	/// <summary>
	/// Places four bursts in an assumed 800 by 480 area: left strip (x 0 to 200), right strip (x
	/// 600 to 800), then the middle columns (x 200 to 600) near y 0 to 120 and y 360 to 480.
	/// </summary>
	public void CreateFireFlowerEffect() {
		GameObject goCapture = GameObject.Find("LobbyUI").transform.FindChild("Camera").gameObject;
		
		float fWidth = 800;
		float fHeight = 480;
		
		float fPosX = fWidth / 4;
		float fPosY = fHeight / 4;
		
		float fRangeWidth = fWidth - fPosX;
		float fRangeHeight = fHeight - fRangeWidth;

		for(int i=0;i<4;i++)
		{			
			float fX = 0;
			float fY = 0;
			
			
			if(i == 0)
			{
				fX = Random.Range(0, fPosX);
				fY = Random.Range(0, fHeight);
			}
			else if(i == 1)
			{
				fX = Random.Range(fWidth - fPosX, fWidth);
				fY = Random.Range(0, fHeight);				
			}
			else if(i == 2)
			{
				fX = Random.Range(fPosX, fWidth-fPosX);
				fY = Random.Range(0, fPosY);
				
			}
			else if(i == 3)
			{
				fX = Random.Range(fPosX, fWidth-fPosX);
				fY = Random.Range(fHeight-fPosY, fHeight);				
			}
			
			// Shifts to center-origin coordinates for the lobby camera: x 100 becomes -300 and y
			// 60 becomes -180.
			fX = fX - fWidth / 2;
			fY = fY - fHeight / 2;
			
			SpriteEffect fireFlower = GetSpriteEffect(SpriteEffectType.FireFlower);
			// A reused pooled instance may still have a running tween, so it is stopped before
			// reuse.
			iTween.Stop(fireFlower.gameObject);
			fireFlower.transform.parent = goCapture.transform;
			fireFlower.transform.localPosition = new Vector3(fX, fY, -55f);		
			// The integer Range yields 0, 1 or 2, passed as the point value.
			fireFlower.Create(SpriteEffectType.FireFlower, Random.Range(0, 3));
		}
	}	
	
	public void CreateFireWorkEffet() {
		GameObject go = Instantiate(ParticleFireWork) as GameObject;
		// The firework goes on the "Lobby" layer and under the lobby camera at a fixed local
		// offset.
		go.gameObject.layer = LayerMask.NameToLayer("Lobby");
		GameObject goCapture = GameObject.Find("LobbyUI").transform.FindChild("Camera").gameObject;
	
		go.transform.parent = goCapture.transform;
		go.transform.localPosition = new Vector3(0, -50f, -155f);
	}
	
	public void SetSkillEffect(GameObject goEffect) {
		// Any previous skill object first releases its pool through RemovePool and is then
		// destroyed, so only one skill effect exists at a time.
		if(m_SkillEffect) {
			CharacterSkill skill = m_SkillEffect.GetComponent<CharacterSkill>();
			if(skill) {
				skill.RemovePool();
			}
			Destroy(m_SkillEffect);
		}
		
		if(!goEffect) return;
		
		// Instantiate copies the template's active state, so the template is activated just long
		// enough for the copy to start active, then switched off again.
		goEffect.SetActive(true);
		
		m_SkillEffect = Instantiate(goEffect) as GameObject;
		
		m_SkillEffect.transform.parent = transform;
		m_SkillEffect.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		
		CharacterSkill skill2 = m_SkillEffect.GetComponent<CharacterSkill>();
		if(skill2) {
			skill2.AddPool();
		}
		goEffect.SetActive(false);
	}
	
	public void CreatePetBullet(SpriteEffectType eType) {
		SpriteEffect se = GetSpriteEffect(SpriteEffectType.PetBullet);
		se.Create(SpriteEffectType.PetBullet, 0);
		
		// The pooled bullet is armed through its PetBullet component after Create.
		PetBullet bullet = se.GetComponent<PetBullet>();
		bullet.Ready();
	}
	
	// Pool 만들기
	private void PrecreateEffect() {
		SpriteEffect se = null;
		
		// An empty queue is still added for a missing prefab, so the pool indices stay aligned
		// with aSpriteEffect.
		for(int i = 0; i < aSpriteEffect.Length; i++) {
			Queue<SpriteEffect> poolList = new Queue<SpriteEffect>(aSpriteEffect[i].poolSize);
			
			se = aSpriteEffect[i];
			for(int j = 0; j < aSpriteEffect[i].poolSize; j++) {
				if(!se) continue;

				SpriteEffect effect = Instantiate(se) as SpriteEffect;
				effect.gameObject.name = aSpriteEffect[i].ToString();
				effect.transform.parent = gameObject.transform;
				effect.transform.parent = transform;
				effect.transform.localPosition = Vector3.zero;
				// Pooled instances are initialised once here, not again when dequeued.
				effect.Init();
				
				// The fireball family switches to the additive mobile particle shader.
				if(i == (int)SpriteEffectType.FireBall ||
					i == (int)SpriteEffectType.FireBallStar ||
					i == (int)SpriteEffectType.FireballExplosion ||
					i == (int)SpriteEffectType.FireballWarningExclam ||
					i == (int)SpriteEffectType.FireballWarningLine) {
					effect.renderer.material.shader = GetInstance.shaderMobileParticlesAdditiveCulled;
				}
				
				poolList.Enqueue(effect);
				// Stored inactive under the manager at its origin until GetSpriteEffect activates
				// it.
				effect.gameObject.SetActive(false);
			}
			
			poolSpriteEffect.Add(poolList);
		}
	}
	
	// Pool에 등록
	public bool RegisterSpriteEffect(SpriteEffect se) {
		// Returns true only when the effect was queued; a full pool destroys it, and with pooling
		// off nothing is done.
		if(bPooling) {
			// Drops the effect from the warning list so ResetWarningEffects won't also handle it.
			if(m_warningEffects.Contains(se)) {
				m_warningEffects.Remove(se);
			}
			
			if(poolSpriteEffect[(int)se.m_eType].Count < aSpriteEffect[(int)se.m_eType].poolSize) {
				se.transform.parent = transform;
				se.transform.localPosition = Vector3.zero;
				se.gameObject.SetActive(false);
				poolSpriteEffect[(int)se.m_eType].Enqueue(se);
				return true;
			} else {
				Destroy(se.gameObject);
			}
		}
		
		return false;
	}
	
	// Pool에서 꺼내오기
	public SpriteEffect GetSpriteEffect(SpriteEffectType eType) {
		// A pooled instance is reused when its queue has one; otherwise a fresh copy is created
		// and initialised. Either way, scale and world position are reset to the prefab's.
		SpriteEffect ef = aSpriteEffect[(int)eType];
		SpriteEffect effect = null;
		
		if(bPooling) {
			if(poolSpriteEffect[(int)eType].Count > 0) {
				effect = poolSpriteEffect[(int)eType].Dequeue();
				effect.gameObject.SetActive(true);
				effect.transform.localScale = ef.transform.localScale;
				effect.transform.position = ef.transform.position;
				return effect;
			}
		}
		
		effect = Instantiate(ef) as SpriteEffect;
		effect.gameObject.name = eType.ToString();
		
		effect.gameObject.SetActive(true);
		effect.transform.localScale = ef.transform.localScale;
		effect.transform.position = ef.transform.position;
		effect.Init();
		return effect;
	}
	
	IEnumerator StartCreateInstance(SpriteEffect sEffect) {
		SpriteEffect seTemp = sEffect;
		SpriteEffect se = null;
		if(se) {
			se = Instantiate(seTemp) as SpriteEffect;
			se.gameObject.name = sEffect.ToString();
			se.gameObject.SetActive(true);
		}
		
		yield return true;
	}
	
	public void ResetWarningEffects() {
		// Applies the RegisterSpriteEffect rule to each live warning, skipping destroyed entries,
		// then starts a new empty list.
		if(m_warningEffects.Count == 0) return;
		
		for(int i = 0; i < m_warningEffects.Count; i++) {
			if(m_warningEffects[i] != null && bPooling) {
				SpriteEffect effect = m_warningEffects[i];
				if(poolSpriteEffect[(int)effect.m_eType].Count < aSpriteEffect[(int)effect.m_eType].poolSize) {
					effect.transform.parent = transform;
					effect.transform.localPosition = Vector3.zero;
					effect.gameObject.SetActive(false);
					poolSpriteEffect[(int)effect.m_eType].Enqueue(effect);
				} else {
					Destroy(effect.gameObject);
				}
			}
		}
		
		m_warningEffects = new List<SpriteEffect>(10);
	}
}
