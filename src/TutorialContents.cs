/*
 * Displays one tutorial step: it places a finger, an arrow and a clickable end area from table
 * data and sets the title and comment text. After the step's delay, a click or touch that hits the
 * end area makes TutorialManager hide the step and run its end action.
 */
using UnityEngine;
using System.Collections;

public class TutorialContents : MonoBehaviour
{
	public Camera uiCamera;
	public GameObject tutorialFinger;
	public GameObject tutorialArrow;
	public UILabel labelTutorialTitle;
	public UILabel labelTutorialComment;
	public BoxCollider endArea;
	

	void OnEnable ()
	{
		// Each showing starts with the end area unclickable until the delay coroutine enables it.
		if(endArea.enabled == true)
			endArea.enabled = false;
	}

	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// A disabled end area cannot be hit by the raycast. A miss leaves hit.collider null,
			// which never equals endArea.
			Physics.Raycast(ray, out hit);
			
			if(hit.collider == endArea)				// 끝 조건에 부합하면,
			{
				TutorialManager.GetInstance.HideTutorial();	// 숨기고
				TutorialManager.GetInstance.RunTutorialBehaviour();			// 끝나면 실행해야될 함수 호출
			}
		}

		if(Input.touchCount != 0)
		{
			Ray ray = uiCamera.ScreenPointToRay(Input.GetTouch(0).position);
			RaycastHit hit;
			Physics.Raycast(ray, out hit);
			
			if(hit.collider == endArea)				// 끝 조건에 부합하면,
			{
				TutorialManager.GetInstance.HideTutorial();	// 숨기고
				TutorialManager.GetInstance.RunTutorialBehaviour();			// 끝나면 실행해야될 함수 호출
			}
		}
	}

	public void SetContents(TableManager.TutorialListData i_data)
	{
		// Table coordinates are doubled, so a table value of 100 places the object at 200 in local
		// space.
		tutorialFinger.transform.localPosition = new Vector3(i_data.fFingerPosX * 2.0f, i_data.fFingerPosY * 2.0f, 0);
		tutorialArrow.transform.localPosition = new Vector3(i_data.fArrowPosX * 2.0f, i_data.fArrowPosY * 2.0f, 0);
		endArea.center = new Vector3(i_data.fEndAreaCenterX * 2.0f, i_data.fEndAreaCenterY * 2.0f, 0);
		endArea.size = new Vector3(i_data.fEndAreaWidth * 2.0f, i_data.fEndAreaHeight * 2.0f, 1);
		StartCoroutine(DelayedEnableCollider(i_data.fDelayTime));
	}

	IEnumerator DelayedEnableCollider(float i_fDelayTime)
	{
		// Real time is used, so the delay runs regardless of Time.timeScale. A delay of 0 enables
		// the area without waiting a frame.
		float fCoroutineStartTick = Time.realtimeSinceStartup;
		float fCurTick = fCoroutineStartTick;
		while(fCurTick - fCoroutineStartTick < i_fDelayTime)
		{
			fCurTick = Time.realtimeSinceStartup;
			yield return true;
		}
		endArea.enabled = true;

	}

	public void SetScripts(string i_szTitle, string i_szComments)
	{
		labelTutorialTitle.text = i_szTitle;
		labelTutorialComment.text = i_szComments;
	}
}
