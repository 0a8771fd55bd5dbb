using UnityEngine;

/// <summary>
/// Brief stretch-and-hide flash; reactivates itself on each Play and deactivates when the tween
/// ends.
/// </summary>
public class UIattackFlashEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Play()
	{
		if(!gameObject.activeSelf)
		   gameObject.SetActive(true);
		
		// Reset the start scale each time so repeated plays begin from the same shape.
		transform.localScale = new Vector3(1,2.5f,1);
		
		// Hide is invoked by name through iTween's oncomplete, so renaming it breaks the callback.
		iTween.ScaleTo(gameObject , iTween.Hash("time",0.15f,"x",3f,"y",0.4f,
			"oncomplete","Hide"));		
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
