/*
 * Builds a ranking list as children of an NGUI grid from a RankItem prefab that Awake loads from
 * Resources. ShowRank first destroys every child of the grid and clears the tracked list. Offline,
 * it then adds ten placeholder entries; networked, it adds one entry per RankInfo held by
 * UserInfoManager, resets the scroll panel and closes the given message box. GetRankItemOfUid
 * searches the entries built by the last ShowRank call.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankWindow : MonoBehaviour {
	public UIGridEx gridRank;
	public RankWindow.OnDragFinished onDragFinished;
	private List<RankItem> listRankItem = new List<RankItem> ();
	private RankItem baseRankItem;

	// Use this for initialization
	private void Awake ()
	{
		// baseRankItem stays null if the prefab cannot be loaded or has no RankItem component.
		GameObject gameObject = Resources.Load ("Prefabs/RankItem") as GameObject;
		if (gameObject) {
			baseRankItem = gameObject.GetComponent<RankItem> ();
		}
	}

	// Use this for initialization
	private void Start ()
	{
	}

	private void OnEnable ()
	{
	}

	public RankItem GetRankItemOfUid (string uid)
	{
		RankItem rankItem = null;
		// There is no break, so with duplicate uids the last match in list order wins; null is
		// returned if none match.
		foreach (RankItem current in listRankItem) {
			if (current.rankInfo.Uid.Equals (uid)) {
				rankItem = current;
			}
		}
		return rankItem;
	}

	public void ShowRank (int nMsg)
	{
		listRankItem.Clear ();
		if (gridRank) {
			// Going from the last index down keeps the remaining indices valid while
			// DestroyImmediate removes each child at once.
			for (int i = gridRank.transform.childCount - 1; i >= 0; i--) {
				Transform child = gridRank.transform.GetChild (i);
				DestroyImmediate (child.gameObject);
			}
		}
		if (!GlobalValue.IsGameNet) {
			int num = 0;
			while (num < 10) {
				RankItem rankItem = Instantiate (baseRankItem) as RankItem;
				rankItem.transform.parent = gridRank.transform;
				rankItem.transform.localScale = Vector3.one;
				rankItem.transform.localPosition = new Vector3 (0f, 0f, -1f);
				rankItem.name = "RankItem_" + num.ToString ();
				RankInfo rankInfo = new RankInfo ();
				// Placeholder ranks run 0 to 9; for example the fourth item gets Rank 3 and
				// BestScore 3000.
				rankInfo.BestScore = num * 1000;
				rankInfo.Uid = "Name_" + UnityEngine.Random.Range (0, 1000);
				rankInfo.Rank = num;
				rankItem.SetInfo (rankInfo, GridListStyle.Last);
				listRankItem.Add (rankItem);
				num++;
			}
			gridRank.Reposition ();
		} else {
			// Returning here leaves the grid empty and the message box open.
			if (UserInfoManager.GetInstance.userinfoCollection == null) {
				return;
			}
			if (UserInfoManager.GetInstance.rankinfoCollection.RankInfo == null) {
				return;
			}
			foreach (RankInfo current in UserInfoManager.GetInstance.rankinfoCollection.RankInfo) {
				RankItem rankItem2 = Instantiate (baseRankItem) as RankItem;
				rankItem2.transform.parent = gridRank.transform;
				rankItem2.transform.localScale = Vector3.one;
				rankItem2.transform.localPosition = new Vector3 (0f, 0f, -1f);
				// For example, Rank 5 gives the name RankItem_10005.
				rankItem2.name = "RankItem_" + (10000 + current.Rank).ToString ();
				rankItem2.SetInfo (current, GridListStyle.Last);
				listRankItem.Add (rankItem2);
			}
			gridRank.Reposition ();
			UIDraggablePanel uIDraggablePanel = NGUITools.FindInParents<UIDraggablePanel> (gridRank.gameObject);
			// Panel y of 110 and clip center y of -110 cancel, placing the visible area at the
			// parent's origin and discarding earlier drag offsets.
			uIDraggablePanel.panel.transform.localPosition = new Vector3 (0f, 110f, 0f);
			uIDraggablePanel.panel.clipRange = new Vector4 (0f, -110f, uIDraggablePanel.panel.clipRange.z, uIDraggablePanel.panel.clipRange.w);
			MessageBoxManager.GetInstance.RemoveMessageBox (nMsg);
		}
	}

	public delegate void OnDragFinished ();
}
