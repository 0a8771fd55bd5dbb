/*
 * HelperPanel.SetData must run first, handing over the panel, the slot index that picks the
 * cut-in, and the cool time in seconds; it also clears any time left. Taps count only in Play or
 * Fury with no time left, and Update counts down except during Pause.
 */
using UnityEngine;

/// <summary>
/// A helper button of the run: a tap shows the helper's cut-in and summons it, then the button waits
/// out its cool time.
/// </summary>
public class HelperButton : MonoBehaviour
{
	public MoveHelper		moveHelper;
	public GameObject		moveHelperThumbnail;
	public UILabel			labelCoolTime;

	private HelperPanel		m_helperPanel;
	private int				m_nIndex;
	private float			m_fCoolTime;
	private float			m_fRestTime;

	public void SetData(HelperPanel panel, int nIndex, float fCoolTime)
	{
		m_helperPanel = panel;
		m_nIndex = nIndex;
		m_fCoolTime = fCoolTime;
		m_fRestTime = 0f;
		ShowCoolTime();
	}

	void Update()
	{
		if (m_fRestTime <= 0f || GameManager.GetInstance.ePlayerState == PlayerState.Pause)
			return;
		m_fRestTime = Mathf.Max(0f, m_fRestTime - Time.deltaTime);
		ShowCoolTime();
	}

	/// <summary>
	/// Shows whole seconds rounded up, so 2.1 left reads 3; at zero the label is empty.
	/// </summary>
	private void ShowCoolTime()
	{
		if (labelCoolTime)
			labelCoolTime.text = (m_fRestTime > 0f) ? Mathf.CeilToInt(m_fRestTime).ToString() : string.Empty;
	}

	void OnClick()
	{
		PlayerState eState = GameManager.GetInstance.ePlayerState;
		if (moveHelper == null || m_fRestTime > 0f || (eState != PlayerState.Play && eState != PlayerState.Fury))
			return;

		if (m_helperPanel && m_helperPanel.helperCutIn && m_helperPanel.helperCutIn.helperCutIn[m_nIndex])
		{
			GameObject goCutIn = m_helperPanel.helperCutIn.helperCutIn[m_nIndex].gameObject;
			goCutIn.SetActive(true);
			goCutIn.transform.localPosition = new Vector3(-800f, 0f, 0f);
			// The cut-in slides from x -800 to 0 over 0.3 seconds, then HideCutIn on this button
			// hides it; the helper starts at once, not after the slide.
			iTween.MoveTo(goCutIn, iTween.Hash("x", 0f, "time", 0.3f, "islocal", true, "oncomplete", "HideCutIn", "oncompletetarget", gameObject, "oncompleteparams", goCutIn));
		}
		moveHelper.gameObject.SetActive(true);
		moveHelper.Play();
		m_fRestTime = m_fCoolTime;
		ShowCoolTime();
	}

	void HideCutIn(GameObject goCutIn)
	{
		goCutIn.SetActive(false);
	}
}
