/*
 * A singleton drives a run's loading: StartLoad raises the loading flag, zeroes the bar and shows
 * the screen; the character and the map are built while IncreaseProgress adds steps; EndLoad hides
 * the screen and calls GameManager.BeginGame.
 */
using UnityEngine;

/// <summary>
/// The loading of a run: the character and the map are built while the loading bar fills, and the
/// run begins when the map is ready.
/// </summary>
public class LoadManager : MonoBehaviour
{
	private static LoadManager s_instance = null;

	public GameObject	goLoading;
	public UISlider		sliderProgress;

	private bool		m_bLoading = false;
	private float		m_fProgress = 0f;

	public bool loading
	{
		get { return m_bLoading; }
	}

	public static LoadManager GetInstance
	{
		get
		{
			if (s_instance == null)
				s_instance = FindObjectOfType(typeof(LoadManager)) as LoadManager;
			// With none in the scene, a new object holding one is made, so the getter never
			// returns null.
			if (s_instance == null)
				s_instance = new GameObject("LoadManager").AddComponent<LoadManager>();
			return s_instance;
		}
	}

	void OnApplicationQuit()
	{
		s_instance = null;
	}

	public void StartLoad()
	{
		m_bLoading = true;
		m_fProgress = 0f;
		if (goLoading)
			goLoading.SetActive(true);
		IncreaseProgress(0f);
	}

	public void StartLoadCharacter()
	{
		CharacterManager.GetInstance.AttachGameCharacters();
	}

	public void StartLoadMap(string szMapName)
	{
		BlockGroupManager.GetInstance.DestroyBlockGroups();
		BlockGroupManager.GetInstance.CreateBlockGroups(szMapName);
		BlockGroupManager.GetInstance.CreateFuryBlockGroups();
		BlockGroupManager.GetInstance.CreateSafeBlockGroup(szMapName);
	}

	public void IncreaseProgress(float fProgress)
	{
		// Steps add and clamp to 0..1: three steps of 0.4 fill the bar to 1, not 1.2.
		m_fProgress = Mathf.Clamp01(m_fProgress + fProgress);
		if (sliderProgress)
			sliderProgress.sliderValue = m_fProgress;
	}

	public void EndLoad()
	{
		// A repeated EndLoad does nothing, so BeginGame runs once per StartLoad.
		if (!m_bLoading)
			return;
		m_bLoading = false;
		if (goLoading)
			goLoading.SetActive(false);
		GameManager.GetInstance.BeginGame();
	}
}
