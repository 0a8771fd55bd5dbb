/*
 * Shows the last run's combo, distance, kills, reward and score from GameManager. Refresh runs on
 * Start and on every OnEnable, so a reopened window shows current values; unassigned labels are
 * skipped.
 */
using UnityEngine;

public class RecordWindow : MonoBehaviour {
	public UILabel labelCombo;
	public UILabel labelDistance;
	public UILabel labelKill;
	public UILabel labelReward;
	public UILabel labelScore;

	// Use this for initialization
	private void Start ()
	{
		Refresh ();
	}

	// Update is called once per frame
	private void Update ()
	{
	}

	private void OnEnable ()
	{
		Refresh ();
	}

	private void Refresh ()
	{
		if (labelCombo) {
			labelCombo.text = "COMBO : " + GameManager.GetInstance.nMaxComboCount;
		}
		if (labelDistance) {
			// The secure value is divided by 1000 and truncated, so 2750 shows as 2.
			labelDistance.text = "DISTANCE " + (int)(GlobalUtil.GetSecureFloat (GameManager.GetInstance.szAccumDistance) / 1000f);
		}
		if (labelKill) {
			labelKill.text = "KILL : " + GameManager.GetInstance.nKillCount;
		}
		if (labelReward) {
			labelReward.text = "REWARD : " + GameManager.GetInstance.nGameOrb;
		}
		if (labelScore) {
			labelScore.text = "SCORE " + GlobalUtil.GetSecureInteger (GameManager.GetInstance.szScore);
		}
	}
}
