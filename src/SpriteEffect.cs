/*
 * Drives one reusable visual effect object. Create takes an effect type and a number, places the
 * object (often under the main camera so it keeps a fixed screen position, or under the player)
 * and starts iTween tweens. Their string "oncomplete" callbacks chain into a fade and finally
 * Remove, which passes the object to EffectManager.GetInstance.RegisterSpriteEffect. Init caches
 * the scene lookups that Create reads, so it has to run (Start does this) before Create touches
 * the camera, the player or the multiplier text. OnEnable puts alpha back to 1 each time the
 * object is enabled, undoing the previous fade. Alpha tweens reach the sprite through UpdateAlpha,
 * and the fade coroutines lower alpha in 0.1 steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpriteEffect : MonoBehaviour
{
	/// <summary>
	/// Init reads this before Create overwrites it, so the spriteFont array is only allocated when
	/// the inspector value, or the value left by an earlier Create, is FuryScoreMultiplierEffect at
	/// that time.
	/// </summary>
	public SpriteEffectType m_eType;

	/// <summary>
	/// Effects reparented under this object keep a fixed screen offset while the camera moves.
	/// </summary>
	private GameObject	gObjMainCam;			// 메인 카메라
	private GameManager	gameManager;
	/// <summary>
	/// Holds the multiplier text's top, bottom and outline colors from the first multiplier Create.
	/// Later calls restore them, so the darkening and the faded alpha do not pile up across reuses.
	/// </summary>
	private Color[] m_saveColor;
	private MovePlayer movePlayer;				// 플레이어

	private exSprite exSprite;					// 보호막 페이드 효과를 위해 추가
	/// <summary>
	/// Its length is the child count at Init time. FadeMultiSpriteFont fills slots 0 and 1 and
	/// fades every slot.
	/// </summary>
	private exSpriteFont[] spriteFont;			// 타격콤보 페이드 효과를 위해 추가

	private exSpriteFont m_valueText;
	/// <summary>
	/// May stay null when no object of that name exists; the ItemExplosion branch checks for this
	/// before reparenting.
	/// </summary>
	private GameObject	m_goGameShopItemViwer;

	public int poolSize = 5;

	void Start()
	{
		Init();
	}

	/// <summary>
	/// Each lookup is guarded by a null check, so repeat calls only fill in what is still missing.
	/// Because Init is public, it can also be run before Start.
	/// </summary>
	public void Init()
	{
		if (gameManager == null)
		{
			gameManager = GameManager.GetInstance;
		}

		if (movePlayer == null)
		{
			// Needs a scene object named "MovePlayer"; the shield and body-skill effects attach to
			// its transform.
			movePlayer = GameObject.Find("MovePlayer").GetComponent<MovePlayer>();
		}

		if (m_eType == SpriteEffectType.FuryScoreMultiplierEffect)
		{
			if (spriteFont == null)
			{
				spriteFont = new exSpriteFont[gameObject.transform.GetChildCount()];
			}
		}

		if (gObjMainCam == null)
		{
			gObjMainCam = GameObject.FindWithTag ("MainCamera");
		}

		// The child is looked up again only while m_valueText is still null, so only the first
		// successful Init assigns it.
		if (transform.FindChild("MultiplierValueText") && m_valueText == null)
		{
			m_valueText = transform.FindChild("MultiplierValueText").gameObject.GetComponent<exSpriteFont>();
		}

		if (m_goGameShopItemViwer == null)
		{
			m_goGameShopItemViwer = GameObject.Find("GameShopItemViwer");
		}
	}

	/// <summary>
	/// Runs on every enable, before Start on the first one. Which branch runs depends on the
	/// components present: an exSprite on this object, a lone font object with a MeshRenderer, or a
	/// parent whose first two children carry fonts.
	/// </summary>
	void OnEnable()
	{
		// 퓨어리 보호막 Alpha 값을 위한 코드
		exSprite exsprite = gameObject.GetComponent<exSprite>();
		if (exsprite)
		{
			exsprite.color = new Color(exsprite.color.r, exsprite.color.g, exsprite.color.b, 1.0f);
		}
		else if (gameObject.GetComponent<MeshRenderer>())		// 혼자 나오는 Sprite Font들은 Alpha 값 초기화를 위한 코드
		{
			exSpriteFont exspritefont = gameObject.GetComponent<exSpriteFont>();
			
			Color curColor;
			
			curColor = exspritefont.topColor;
			curColor.a = 1.0f;
			exspritefont.topColor = curColor;
			
			curColor = exspritefont.botColor;
			curColor.a = 1.0f;
			exspritefont.botColor = curColor;
			
			curColor = exspritefont.outlineColor;
			curColor.a = 1.0f;
			exspritefont.outlineColor = curColor;
		}
		else
		{
			// 비행기 아래 붙는 Sprite Font와 비행기의 Alpha값 초기화를 위한 코드
			exSpriteFont[] spriteFont = new exSpriteFont[gameObject.transform.GetChildCount()];
			spriteFont[0] = transform.GetChild(0).gameObject.GetComponent<exSpriteFont>();
			spriteFont[1] = transform.GetChild(1).gameObject.GetComponent<exSpriteFont>();

			// 따로 떨어져서 존재하는 Sprite Effect 이펙트에 Alpha 값을 초기화 해준다.
			if (spriteFont[0] == null || spriteFont[1] == null)
			{
				return;
			}

			// All three colors of each font get alpha 1, matching the fade coroutines, which lower
			// all three together.
			foreach (exSpriteFont item in spriteFont)
			{
				Color curColor;

				curColor = item.topColor;
				curColor.a = 1.0f;
				item.topColor = curColor;

				curColor = item.botColor;
				curColor.a = 1.0f;
				item.botColor = curColor;

				curColor = item.outlineColor;
				curColor.a = 1.0f;
				item.outlineColor = curColor;
			}
		}
	}

	// 타입에 맞는 효과 생성
	public void Create(SpriteEffectType eType, int nPoint = 0)
	{
		m_eType = eType;

		if (eType == SpriteEffectType.FuryScoreMultiplierEffect)
		{
			// The first call captures the base colors; later calls restore them, including alpha,
			// before they are darkened again.
			if (m_saveColor == null)
			{
				m_saveColor = new Color[3];
				m_saveColor[0] = m_valueText.topColor;
				m_saveColor[1] = m_valueText.botColor;
				m_saveColor[2] = m_valueText.outlineColor;
			}
			else
			{
				m_valueText.topColor = m_saveColor[0];
				m_valueText.botColor = m_saveColor[1];
				m_valueText.outlineColor = m_saveColor[2];
			}

			// For example, nPoint 3 shows "X3".
			m_valueText.text = "X" + nPoint.ToString();

			// 로켓 배율은 기존 x배율 텍스트보다 더 진하게
			Color color = m_valueText.topColor;
			// The darkening grows with the multiplier. Starting from the restored base color,
			// nPoint 3 lowers green by 0.4 and blue by 0.2, while nPoint 1 leaves the color
			// unchanged.
			color.g -= 0.2f * (nPoint - 1);
			color.b -= 0.1f * (nPoint - 1);
			m_valueText.topColor = color;

			color = m_valueText.botColor;
			color.g -= 0.2f * (nPoint - 1);
			color.b -= 0.1f * (nPoint - 1);
			m_valueText.botColor = color;

			transform.parent = gObjMainCam.transform;
			transform.localScale = Vector3.one;
			transform.localPosition = new Vector3(0.0f, 120.0f, 2.0f);

			// The scale springs to 1 over 0.2 s. The MoveTo gives no target coordinates; it fires
			// StartFadeMultiSpriteFont with 0.2 once its 0.2 s delay and 0.2 s time are over.
			iTween.ScaleTo(gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.2f, "islocal", true, "easeType", iTween.EaseType.spring));
			iTween.MoveTo(gameObject, iTween.Hash("delay", 0.2f, "time", 0.2f, "islocal", true, "oncomplete", "StartFadeMultiSpriteFont", "oncompleteparams", 0.2f));
		}
		else
		{
			// Text is set only when this object carries an exSpriteFont. For example, ComboKill
			// with 7 shows "7 Combo!", and a score type with 150 shows "+150".
			if (gameObject.GetComponent<exSpriteFont>())
			{
				if (eType == SpriteEffectType.ComboKill)
				{
					gameObject.GetComponent<exSpriteFont>().text = nPoint + " Combo!";
				}
				else if (eType == SpriteEffectType.KillPoint || eType == SpriteEffectType.StandardRedScore || eType == SpriteEffectType.TreasureText || eType == SpriteEffectType.RedScoreTextEffect)
				{
					gameObject.GetComponent<exSpriteFont>().text = "+" + nPoint;
				}
			}
			// Works like the multiplier path, but the target scale is 0.9 and a single fade is
			// used through StartFade.
			if (eType == SpriteEffectType.Fury || eType == SpriteEffectType.LastDash || eType == SpriteEffectType.SpeedupEffect)
			{
				transform.parent = gObjMainCam.transform;
				transform.localScale = Vector3.one;
				transform.localPosition = new Vector3(0.0f, 120.0f, 2.0f);
				
				iTween.ScaleTo(gameObject, iTween.Hash("x", 0.9f, "y", 0.9f, "time", 0.2f, "islocal", true, "easeType", iTween.EaseType.spring));
				iTween.MoveTo(gameObject, iTween.Hash("delay", 0.2f, "time", 0.2f, "islocal", true, "oncomplete", "StartFade", "oncompleteparams", 0.2f));
			}
			else if (m_eType == SpriteEffectType.FuryRipple)
			{
				// Not reparented, so the ripple stays where the caller placed it. It grows from 1
				// to 50 linearly over 0.9 s and is then removed without a fade.
				transform.localScale = Vector3.one;
				
				iTween.ScaleTo(gameObject, iTween.Hash("x", 50.0f, "y", 50.0f, "time", 0.9f, "islocal", true, "easeType", iTween.EaseType.linear, "oncomplete", "CompleteSpriteEffect"));
			}
			else if (eType == SpriteEffectType.DoubleKill || eType == SpriteEffectType.TripleKill || eType == SpriteEffectType.PerfectKill || eType == SpriteEffectType.GoodKill)
			{
				transform.parent = gObjMainCam.transform;
				transform.localScale = Vector3.one;
				transform.localPosition = new Vector3(0.0f, 0.0f, 2.0f);
				
				// MoveTo reads localPosition after it was just set, so the target is (0, 100, 2):
				// the text rises from the screen center over 0.3 s and then fades over 0.2 s.
				iTween.MoveTo(gameObject, iTween.Hash("x", transform.localPosition.x, "y", transform.localPosition.y + 100, "z", transform.localPosition.z, "time", 0.3f, "islocal", true, "oncomplete", "StartFade", "oncompleteparams", 0.2f));
			}
			else if (eType == SpriteEffectType.ComboKill)
			{
				transform.parent = gObjMainCam.transform;
				transform.localPosition = new Vector3(-300.0f, 110.0f, 2.0f);
				// The scale starts at a third, and ScaleBy 3 brings it back to 1. The Stop before
				// it clears tweens and coroutines from a previous combo so they don't stack.
				transform.localScale = Vector3.one / 3.0f;

				StopAllCoroutines();
				iTween.Stop(gameObject);
				// Grows threefold in 0.03 s, then calls TrembleSprite(0.3). That leads to
				// FinishTrembling, which pops the text and fades it.
				iTween.ScaleBy(gameObject, iTween.Hash("x", 3.0f, "y", 3.0f, "easeType", iTween.EaseType.easeOutCubic, "delay", 0.0f, "time", 0.03f, "oncomplete", "TrembleSprite", "oncompleteparams", 0.3f));
			}
			else if (eType == SpriteEffectType.StandardRedScore || eType == SpriteEffectType.TreasureScoreText || eType == SpriteEffectType.RedScoreTextEffect || eType == SpriteEffectType.TreasureText)
			{
				transform.parent = gObjMainCam.transform;
				// The x and y set by the caller are kept in camera space, and only z is forced to
				// 2. The text then drifts up 40 units over 0.3 s and fades over 0.3 s.
				Vector3 vPosition = transform.localPosition;
				transform.localPosition = new Vector3(vPosition.x, vPosition.y, 2.0f);
				
				iTween.MoveBy(gameObject, iTween.Hash("y", 40, "easeType", "easeOutSine", "delay", 0.0f, "time", 0.3f, "oncomplete", "StartFade", "oncompleteparams", 0.3f));
			}
			else if (eType == SpriteEffectType.TreasureGoldSprite || eType == SpriteEffectType.TreasureRubySprite)
			{
				transform.parent = gObjMainCam.transform;
				Vector3 vPosition = transform.localPosition;
				transform.localPosition = new Vector3(vPosition.x, vPosition.y, 2.0f);
				
				iTween.MoveBy(gameObject, iTween.Hash("y", 40, "easeType", "easeOutSine", "delay", 0.0f, "time", 0.3f, "oncomplete", "StartFade", "oncompleteparams", 0.3f));
			}
			else if (eType == SpriteEffectType.FireballWarningExclam || eType == SpriteEffectType.FireballWarningLine)
			{
				transform.parent = gObjMainCam.transform;
				Vector3 vPos = transform.localPosition;
				// X is pinned to 370 in camera space, while the caller's y and z are kept.
				transform.localPosition = new Vector3(370.0f, vPos.y, vPos.z);

				if (eType == SpriteEffectType.FireballWarningExclam)
				{
					// Only the exclamation mark bobs 5 units back and forth, each leg taking 0.3
					// s.
					iTween.MoveBy(gameObject, iTween.Hash("y", 5, "time", 0.3f, "easeType", iTween.EaseType.easeInQuad, "loopType", "pingPong"));
				}
				// ScaleTo gets no target scale; it calls StartFade with 0.3 after its 1 s time.
				iTween.ScaleTo(gameObject, iTween.Hash( "delay", 0.0f, "time", 1.0f, "oncomplete", "StartFade", "oncompleteparams", 0.3f));
			}
			else if (eType == SpriteEffectType.KillPoint)
			{
				// Rises 20 units over 0.6 s and is removed straight away, without a fade.
				iTween.MoveTo(gameObject, iTween.Hash("x", transform.localPosition.x, "y", transform.localPosition.y + 20, "z", transform.localPosition.z, "time", 0.6f, "islocal", true, "oncomplete", "CompleteSpriteEffect"));
			}
			else if (eType == SpriteEffectType.Hit)
			{
				transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -5.0f);
				
				// Pops from scale 1 to 1.5 in 0.15 s and is then removed.
				iTween.ScaleTo(gameObject, iTween.Hash("time", 0.15f, "x", 1.5f, "y", 1.5f, "oncomplete", "CompleteSpriteEffect"));
			}
			else if (eType == SpriteEffectType.HaoSlash)
			{
				exSprite exSprite = gameObject.GetComponent<exSprite>();
				if (exSprite)
				{
					if (!exSprite.customSize)
					{
						exSprite.customSize = true;
					}
					exSprite.width = GlobalValue.DefaultAttackRange;
					// The sprite is drawn at the default width and stretched in x, so the visible
					// width follows AttackRange. For example, a default of 100 and a current range
					// of 150 give an x scale of 1.5. No tween is started here.
					float fRatio = GlobalValue.AttackRange / GlobalValue.DefaultAttackRange;
					transform.localScale = new Vector3(fRatio, 1.0f, 1.0f);
				}
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, (transform.localPosition.z - 15));
			}
			else if (eType == SpriteEffectType.AttackFlash)
			{
			}
			else if (eType == SpriteEffectType.FireFlower)
			{
				// The colors are 0–255 RGB triples divided by 255 below, and nPoint must be 0, 1
				// or 2 to index them. Index 0 gives roughly (0.992, 1.0, 0.259), and the sprite
				// keeps its current alpha.
				Vector3[] vColor = new Vector3[3];
				vColor[0] = new Vector3(253, 255, 66);	// 노랑
				vColor[1] = new Vector3(66, 252, 24);	// 초록
				vColor[2] = new Vector3(251, 124, 140);	// 빨강

				transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
				GetComponent<exSprite>().color = new Color(vColor[nPoint].x / 255, vColor[nPoint].y / 255, vColor[nPoint].z / 255, GetComponent<exSprite>().color.a);
				GetComponent<exSpriteAnimation>().Play("Fireflower_Ani");
			}
			else if (eType == SpriteEffectType.FireFlowerLight)
			{
				// Here nPoint must be 0 to 3. The three-argument Color sets alpha to 1, which
				// DecreaseAlpha then fades to 0 over 0.4 s starting at 0.1 s.
				Vector3[] vColor = new Vector3[4];
				vColor[0] = new Vector3(253, 255, 66);
				vColor[1] = new Vector3(232, 102, 254);
				vColor[2] = new Vector3(66, 252, 24);
				vColor[3] = new Vector3(251, 124, 140);

				GetComponent<exSprite>().color = new Color(vColor[nPoint].x / 255, vColor[nPoint].y / 255, vColor[nPoint].z / 255);
				transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);

				float fScale = 1.0f;
				// The light grows from 0.01 to 1 after a 0.2 s delay, over 0.35 s, and is then
				// removed.
				iTween.ScaleTo(gameObject, iTween.Hash("delay", 0.2f, "time", 0.35f, "x", fScale, "y", fScale, "easyType", iTween.EaseType.easeInQuad, "oncomplete", "CompleteSpriteEffect"));
				DecreaseAlpha(0.4f, 0.1f, 1.0f);
			}
			else if (eType == SpriteEffectType.FootSmoke)
			{
				// The smoke grows from a tenth of its size to full size over 0.5 s, while alpha
				// falls from 1 to 0 over 0.4 s after a 0.2 s delay.
				transform.localScale = new Vector3(0.1f, 0.1f, 1.0f);
				iTween.ScaleTo(gameObject, iTween.Hash("time", 0.5f, "x", 1, "y", 1, "oncomplete", "CompleteSpriteEffect"));
				DecreaseAlpha(0.4f, 0.2f, 1.0f);
			}
			else if (eType == SpriteEffectType.LandingSmoke)
			{
				exSprite exSprite = gameObject.GetComponent<exSprite>();
				if (exSprite)
				{
					exSprite.color = new Color(exSprite.color.r, exSprite.color.g, exSprite.color.b, 1.0f);
				}
				
				// Stop clears tweens left from an earlier use before the new scale and alpha
				// tweens start.
				iTween.Stop(gameObject);	
				iTween.ScaleFrom(gameObject, iTween.Hash("x", 0.4f, "y", 0.4f));
				iTween.ScaleTo(gameObject, iTween.Hash("time", 0.3f, "x", 2.0f, "y", 2.0f, "easyType", iTween.EaseType.easeInOutCirc, "oncomplete", "CompleteSpriteEffect"));
				DecreaseAlpha(0.2f, 0.1f, 1.0f);
			}
			else if (eType == SpriteEffectType.PetGlow)
			{
				transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
				// Rotate is relative, so on reuse each call adds a random 0–360° turn about z on
				// top of the previous one.
				transform.Rotate(new Vector3(0, 0, 1), Random.Range(0.0f, 360.0f));
				iTween.ScaleTo(gameObject, iTween.Hash("time", 0.2f, "x", 1.0f, "y", 1.0f, "easyType", iTween.EaseType.easeOutSine, "oncomplete", "CompleteSpriteEffect"));
				// Alpha starts falling at once and reaches 0 after 0.19 s.
				DecreaseAlpha(0.19f, 0.0f, 1.0f);
			}
			else if (eType == SpriteEffectType.PlayerShieldEffect)
			{
				exSprite = GetComponent<exSprite>();
				// Starts invisible. The alpha rises 0→0.6 over 0.3 s, then from 0.8 s falls 0.6→0
				// over 0.3 s, so it is gone at 1.1 s, just before the 1.2 s scale tween removes
				// it.
				exSprite.color = new Color(exSprite.color.r, exSprite.color.g, exSprite.color.b, 0.0f);

				// The shield is attached to the player at a fixed local offset, so it follows the
				// player.
				gameObject.transform.parent = movePlayer.transform;
				gameObject.transform.localPosition = new Vector3(-17.0f, 0.0f, -4.0f);
				gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);

				iTween.Stop(gameObject);
				// iTween's RotateBy counts in whole turns, so -0.07 is about -25 degrees.
				iTween.RotateBy(gameObject, iTween.Hash("z", -0.07f,"easeType", "easeInOutQuad", "Time", 1.19f));

				iTween.ScaleTo(gameObject, iTween.Hash("time", 1.2f, "x", 1.0f, "y", 1.0f, "easyType", iTween.EaseType.easeOutSine, "oncomplete", "CompleteSpriteEffect"));
				IncreaseAlpha(0.3f, 0.0f, 0.0f, 0.6f, iTween.EaseType.easeInOutCubic);
				DecreaseAlpha(0.3f, 0.8f, 0.6f, 0.0f, iTween.EaseType.easeInOutCubic);
			}
			else if (eType == SpriteEffectType.ProtectiveBurstEffect)
			{
				GetComponent<exSpriteAnimation>().Play("Protective_Circle_Burst");
			}
			else if (eType == SpriteEffectType.HeartBreak)
			{
				GetComponent<HeartBreakEffect>().Create();
			}
			else if (eType == SpriteEffectType.FontEffect)
			{
				iTween.Stop(gameObject);
				iTween.MoveTo(gameObject, iTween.Hash("y", 100, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", "CompleteSpriteEffect"));
			}
			else if (eType == SpriteEffectType.ScreenBlood)
			{
				iTween.Stop(gameObject);
				float width = Screen.width;
				float height = Screen.height;

				// Random.Range with ints excludes the upper bound, giving 0, 1 or 2. Case 1 turns
				// the sprite 180° about z and case 2 flips it about x; these turns add up on
				// reuse.
				int random = Random.Range(0, 3);
				switch (random)
				{
					case 0:
						width = Screen.width;
						height = Screen.height;
						break;
					case 1:
						width = Screen.width;
						height = Screen.height;
						transform.Rotate(new Vector3(0, 0, 1), 180);
						break;
					case 2:
						width = Screen.width;
						height = Screen.height;
						transform.Rotate(new Vector3(1, 0, 0), 180);
						break;
				}

				gameObject.transform.parent = gObjMainCam.transform;
				gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);
				gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

				// Alpha rises to 1 in 0.1 s, then falls back to 0 over 0.2 s starting at 0.3 s.
				IncreaseAlpha(0.1f, 0.0f, 0.0f, 1.0f, iTween.EaseType.easeInOutCubic);
				DecreaseAlpha(0.2f, 0.3f, 1.0f, 0.0f, iTween.EaseType.easeInOutCubic);

				exSprite eSprite = GetComponent<exSprite>();
				// customSize lets the sprite take the screen's pixel width and height directly.
				eSprite.customSize = true;
				eSprite.width = width;
				eSprite.height = height;

				eSprite.color = new Color(1, 1, 1);

				// ScaleTo gets no target scale; it removes the effect after 0.6 s.
				iTween.ScaleTo(gameObject, iTween.Hash("time", 0.6f, "oncomplete", "CompleteSpriteEffect"));
			}
			else if (eType == SpriteEffectType.BodySkillEffect)
			{
				iTween.Stop(gameObject);
				GetComponent<exSpriteAnimation>().Play("SkillAni");
				// Attached to the player at a fixed offset. No completion callback is set here.
				gameObject.transform.parent = movePlayer.transform;
				gameObject.transform.localPosition = new Vector3(-20.0f, 0.0f, 0.0f);
				gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}
			else if (eType == SpriteEffectType.ProtectiveBurstEffect)
			{
				GetComponent<exSpriteAnimation>().PlayDefault();
			}
			else if (eType == SpriteEffectType.ItemExplosion)
			{
				// Reparented and doubled in size only when the shop viewer was found; otherwise
				// the animation plays where the object already is.
				if (m_goGameShopItemViwer)
				{
					gameObject.transform.parent = m_goGameShopItemViwer.transform;
					gameObject.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
				}
				GetComponent<exSpriteAnimation>().PlayDefault();
			}
			else if (eType == SpriteEffectType.EnemyDeath)
			{
				gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				GetComponent<exSpriteAnimation>().PlayDefault();
			}
			else
			{
				return;
			}
		}
	}

	/// <summary>
	/// Only ItemExplosion does anything here: it plays a slower animation without any placement.
	/// </summary>
	public void CreateLobby(SpriteEffectType eType, Transform tParent)
	{
		if (eType == SpriteEffectType.ItemExplosion)
		{
			GetComponent<exSpriteAnimation>().Play("ItemExplosionSlow_Ani");
		}
	}

	void IncreaseAlpha()
	{
		// Takes half of the cycle time; for example, a cycle of 1.0 gives a 0.5 s rise. The named
		// completion method does nothing.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", GlobalValue.ItemFlashAlhpaCycleTime / 2, "onupdate", "UpdateAlpha", "oncomplete", "IncreaseAlphaComplete"));
	}

	/// <summary>
	/// Shakes the object 2 units in x back and forth every 0.05 s until FinishTrembling stops it.
	/// </summary>
	void TrembleSprite(float i_fTrembleTime)
	{
		iTween.MoveBy(gameObject, iTween.Hash("x", 2.0f, "easeType", "linear", "loopType", "pingpong", "time", 0.05f));
		StartCoroutine(FinishTrembling(i_fTrembleTime));
	}

	/// <summary>
	/// Elapsed time is real time, but the 0.1 s waits use scaled time. The elapsed value is sampled
	/// before each wait, so at timeScale 1 with 0.3 the loop ends about 0.4–0.5 s later.
	/// </summary>
	IEnumerator FinishTrembling(float i_fTrembleTime)
	{
		float fStartTick = Time.realtimeSinceStartup;
		float fEndTick = fStartTick;
		while (fEndTick - fStartTick <= i_fTrembleTime)
		{
			fEndTick = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(0.1f);
		} 
		// Stopping the looping shake first means the pop and the fade run alone. The text then
		// doubles in size over 0.1 s while fading over 0.1 s.
		iTween.Stop(gameObject);
		PopSprite(0.1f);
		StartFade(0.1f);
	}

	void PopSprite(float i_fPopTime)
	{
		// ScaleBy multiplies the current scale, so a scale of 1 becomes 2.
		iTween.ScaleBy(gameObject, iTween.Hash("x", 2.0f, "y", 2.0f, "easeType", iTween.EaseType.linear, "time", i_fPopTime));
	}

	void SwipeSprite()
	{
		// Slides 3000 units left over 0.5 s and is then removed.
		iTween.MoveBy(gameObject, iTween.Hash("x", -3000.0f, "easeType", iTween.EaseType.easeInCubic, "time", 0.5f, "oncomplete", "CompleteSpriteEffect"));
	}

	void IncreaseAlphaComplete()
	{
	}

	/// <summary>
	/// Same as DecreaseAlpha apart from the default from and to values. Both send each tweened
	/// value to UpdateAlpha.
	/// </summary>
	void IncreaseAlpha(float fTime, float fDelay, float startAlpha = 0.0f, float endAlpha = 1.0f, iTween.EaseType itweenEaseType = iTween.EaseType.linear)
	{
		iTween.ValueTo(gameObject, iTween.Hash("delay", fDelay, "from", startAlpha, "to", endAlpha, "time", fTime, "onupdate", "UpdateAlpha", "easetype", itweenEaseType));
	}
	
	void DecreaseAlpha(float fTime, float fDelay, float startAlpha = 1.0f, float endAlpha = 0.0f, iTween.EaseType itweenEaseType = iTween.EaseType.linear)
	{
		iTween.ValueTo(gameObject, iTween.Hash("delay", fDelay, "from", startAlpha, "to", endAlpha, "time", fTime, "onupdate", "UpdateAlpha", "easetype", itweenEaseType));
	}
	
	/// <summary>
	/// Only exSprite is updated, so effects that carry nothing but an exSpriteFont do not react to
	/// the alpha tweens.
	/// </summary>
	void UpdateAlpha(float val)
	{
		exSprite sprite = gameObject.GetComponent<exSprite>();
		if (sprite)
		{
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, val);
		}
	}

	void Update()
	{
		// gameManager is set by Init, so Update relies on Init having run.
		if (gameManager.ePlayerState == PlayerState.Wait)
		{
			return;
		}

		if (m_eType == SpriteEffectType.AttackFlash)
		{
		}
	}

	/// <summary>
	/// This is the method named by the "oncomplete" strings and by the fade coroutines.
	/// </summary>
	void CompleteSpriteEffect()
	{
		Remove();
	}

	/// <summary>
	/// The only path in this class by which an effect leaves: it hands itself to the effect
	/// manager.
	/// </summary>
	public void Remove()
	{
		EffectManager.GetInstance.RegisterSpriteEffect(this);
	}

	/// <summary>
	/// iTween passes the parameter as a boxed object, so the cast only succeeds for a float value
	/// such as 0.2f. The coroutine is started by name, and the StopAllCoroutines call in the
	/// ComboKill branch stops it.
	/// </summary>
	void StartFade(object i_param)
	{
		float i_fFadeTime = (float)i_param;
		StartCoroutine("Fade", i_fFadeTime);
	}

	/// <summary>
	/// Alpha drops by 0.1 about ten times, with a wait of fadeTime/10 between steps. With 0.2 that
	/// is a 0.02 s wait, so the fade takes about 0.2 s from alpha 1.
	/// </summary>
	IEnumerator Fade(float i_fFadeTime)
	{
		exSprite sprite = gameObject.GetComponent<exSprite>();
		if (sprite)
		{
			// The color is copied once and only its alpha changes, so red, green and blue stay as
			// they were.
			Color curColor = sprite.color;
			while (sprite.color.a > 0.0f)
			{
				curColor.a -= 0.1f;
				sprite.color = curColor;
				yield return new WaitForSeconds(i_fFadeTime / 10.0f);
			}
			CompleteSpriteEffect();

			yield return true;
		}
		else
		{
			exSpriteFont spriteFont = gameObject.GetComponent<exSpriteFont>();
			// Only the top color's alpha ends the loop; the bottom and outline colors are lowered
			// in step with it.
			while (spriteFont.topColor.a > 0.0f)
			{
				Color curColor;

				curColor = spriteFont.topColor;
				curColor.a -= 0.1f;
				spriteFont.topColor = curColor;

				curColor = spriteFont.botColor;
				curColor.a -= 0.1f;
				spriteFont.botColor = curColor;

				curColor = spriteFont.outlineColor;
				curColor.a -= 0.1f;
				spriteFont.outlineColor = curColor;

				yield return new WaitForSeconds(i_fFadeTime / 10.0f);
			}
			CompleteSpriteEffect();

			yield return true;
		}
	}

	// 배율 : Fade 흰색 SpriteFont 만들기
	void StartFadeMultiSpriteFont(object i_param)
	{
		float i_fFadeTime = (float)i_param;
		StartCoroutine("FadeMultiSpriteFont", i_fFadeTime);
	}

	/// <summary>
	/// Needs the field array that Init allocates and at least two children. The loop ends when
	/// child 0's top alpha reaches zero.
	/// </summary>
	IEnumerator FadeMultiSpriteFont(float i_fFadeTime)
	{
		spriteFont[0] = transform.GetChild(0).gameObject.GetComponent<exSpriteFont>();
		spriteFont[1] = transform.GetChild(1).gameObject.GetComponent<exSpriteFont>();

		while (spriteFont[0].topColor.a > 0.0f)
		{
			foreach (exSpriteFont item in spriteFont)
			{
				Color curColor;

				curColor = item.topColor;
				curColor.a -= 0.1f;
				item.topColor = curColor;

				curColor = item.botColor;
				curColor.a -= 0.1f;
				item.botColor = curColor;

				curColor = item.outlineColor;
				curColor.a -= 0.1f;
				item.outlineColor = curColor;
			}

			yield return new WaitForSeconds(i_fFadeTime / 10.0f);
		}
		CompleteSpriteEffect();

		yield return true;
	}
}
