using UnityEngine;

/// <summary>
/// Shows the round's mission during a run and marks it complete once every target it sets (score,
/// distance in meters, kills) is reached.
/// </summary>
public class MissionManager : MonoBehaviour
{
	private static MissionManager s_instance = null;

	public GameObject	goMission;
	public UILabel		labelMission;

	private bool		m_bWatching = false;

	public static MissionManager GetInstance
	{
		get
		{
			if (s_instance == null)
				s_instance = FindObjectOfType(typeof(MissionManager)) as MissionManager;
			if (s_instance == null)
				s_instance = new GameObject("MissionManager").AddComponent<MissionManager>();
			return s_instance;
		}
	}

	void OnApplicationQuit()
	{
		s_instance = null;
	}

	public void SetMissionInfo()
	{
		MissionInfo info = UserInfoManager.GetInstance.missionInfo;
		m_bWatching = !string.IsNullOrEmpty(info.szMissionIndex);
		if (goMission)
			goMission.SetActive(m_bWatching);
		if (labelMission)
			labelMission.text = info.szMissionName;
	}

	public void HideMission()
	{
		m_bWatching = false;
		if (goMission)
			goMission.SetActive(false);
	}

	void Update()
	{
		GameManager gameManager = GameManager.GetInstance;
		if (!m_bWatching || gameManager.bMissionComplete || gameManager.labelScore == null || gameManager.szAccumDistance == null)
			return;
		MissionInfo info = UserInfoManager.GetInstance.missionInfo;
		// The score shown on the HUD, which the round end sends.
		int nScore;
		int.TryParse(gameManager.labelScore.text, out nScore);
		int nMeters = (int)(GlobalUtil.GetSecureFloat(gameManager.szAccumDistance) / 50f);
		if (nScore >= info.nTargetScore && nMeters >= info.nTargetDistance && gameManager.nKillCount >= info.nTargetKill)
			gameManager.bMissionComplete = true;
	}
}
